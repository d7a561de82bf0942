/*
 * Star equipment type that rolls tiers for the other equipment types. DeleteObject handles a
 * merge: it pools both objects, counts the placement and draws a tier from StarTable, which the
 * chosen type's EquipWeapon then spawns. A bonus roll can lift that tier by one. CreateDefultEquip
 * and ClickGoblineBag spawn items directly, and ClickGoblineBag also fills the type's book for
 * skipped tiers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipStar : EquipWeapon
{
    /// <summary>
    /// StarTable rows, read in Awake; DeleteObject reads the column named "Rank" plus the tier
    /// range.
    /// </summary>
    public List<Dictionary<string, object>> _starTable;

    /// <summary>
    /// The first four entries of ParentComponent._equips, indexed by type number.
    /// </summary>
    private EquipWeapon[] _equipWeapon = new EquipWeapon[4];

    private WaitForSeconds waitCoroutineTime = new WaitForSeconds(0.25f);

    public WeaponBook[] _wBook;

    /// <summary>
    /// Entries 0 and 1 are added for the bonus roll; Artifact_15 writes entry 1.
    /// </summary>
    public int[] _bonusStar;

    public SaveLoadData _saveLoadData;

    protected override void Awake()
    {
        base.Awake();

        _starTable = CSVReader.Read("StarTable");

        for (int i = 0; i < _equipWeapon.Length; i++)
        {
            _equipWeapon[i] = transform.parent.GetComponent<ParentComponent>()._equips[i];
        }
    }

    /// <summary>
    /// The empty override keeps the base OnEnable from running for this type.
    /// </summary>
    protected override void OnEnable()
    {

    }

    public override void DeleteObject(int typeNum, int lv, GameObject obj, GameObject colObj, Vector2 boomTr, bool auto)
    {
        _gameManager.StartObjPool(_gameManager._boomPrefab, boomTr, _gameManager._tapForder[typeNum].transform);

        // maxTier is the highest tier made so far for this type; minTier is its lowest rollable
        // tier.
        int maxTier = _equipWeapon[typeNum]._maxMakeTearLevel;

        int minTier = 1;

        // The roll window spans at most 24 tiers below maxTier, but never below the default tier.
        if (maxTier > 24)
        {
            minTier = maxTier - 24;
        }

        if(minTier < _equipWeapon[typeNum]._defaultTearLevel)
        {
            minTier = _equipWeapon[typeNum]._defaultTearLevel;
        }

        // With maxTier 30 and default tier 1, minTier is 6, tierRange is 24, and rows 0 through 24
        // are checked.
        int tierRange = maxTier - minTier;
        // The roll is drawn in the range 1 to 1,000,000 and checked against cumulative thresholds
        // in column "Rank" + tierRange.
        int objRand = Random.Range(1, 1000001);
        int[] starPercent = new int[tierRange + 1];

        CObjectPool.current.PoolObject(obj);
        CObjectPool.current.PoolObject(colObj);

        _gameManager._curPutNum[typeNum] += 1;
        _gameManager.PutNumCalcul(typeNum);

        // Invoke finds SoundYeah by name, so renaming that method would silence this sound.
        Invoke("SoundYeah", 0.5f);

        // Takes the first row whose cumulative threshold reaches the roll. A roll of 300000
        // against thresholds 100000 and 400000 stops at row 1, which gives tier maxTier minus 1.
        for (int i = 0; i < starPercent.Length; i++)
        {
            starPercent[i] = int.Parse(_starTable[i]["Rank" + tierRange].ToString());

            if (objRand <= starPercent[i])
            {
                // Row i yields tier maxTier minus i.
                int tier = maxTier - i;

                // The bonus chance is the bonus-star sum over 200, so a sum of 10 gives 5 percent.
                // It only applies to tiers more than 5 below the highest made.
                if (Random.Range(0, 200) < _bonusStar[0] + _bonusStar[1] && tier < _equipWeapon[typeNum]._maxMakeTearLevel - 5)
                {
                    // _objects[tier] is one tier above tier, because the objects array is indexed by
                    // tier minus one.
                    _equipWeapon[typeNum].StartWaitCheckCoroutine(typeNum, _equipWeapon[typeNum]._objects[tier], boomTr, _gameManager._curPocket);
                    _gameManager.StartObjPool(_gameManager._bonusStarPrefab, boomTr, _gameManager._tapForder[typeNum].transform);
                }
                else
                {
                    _equipWeapon[typeNum].StartWaitCheckCoroutine(typeNum, _equipWeapon[typeNum]._objects[tier - 1], boomTr, _gameManager._curPocket);
                }

                // Setting i to the array length ends the loop after the first match.
                i = starPercent.Length;
            }
        }
    }

    private void SoundYeah()
    {
        _soundManager._yeah.PlaySound();
    }

    /// <summary>
    /// This does not override the three-argument base coroutine. It spawns this component's first
    /// object from CObjectPool under the given tab folder.
    /// </summary>
    protected IEnumerator WaitCoroutine(int typeNum, Vector2 tr)
    {
        yield return waitCoroutineTime;

        _soundManager._boom.PlaySound();

        GameObject poolObj = CObjectPool.current.GetObject(_objects[0]);

        poolObj.transform.position = tr;
        poolObj.SetActive(true);
        poolObj.transform.parent = _gameManager._tapForder[typeNum].transform;

        var mouseMove = poolObj.GetComponent<MouseEventEquip>();

        mouseMove._pocketNum = _gameManager._curPocket;
        mouseMove._oriPos = tr;
        mouseMove._movePos = new Vector2(tr.x - 15, tr.y);
    }

    /// <summary>
    /// Picks a random spot inside the hammer X and Y ranges. Skill 1 adds the make-star effect,
    /// skill 2 the combine-star effect and other values neither. Every call adds a boom and spawns
    /// the item through WaitCoroutine.
    /// </summary>
    public void CreateDefultEquip(int typeNum, int skill)
    {
        Vector2 createTr = new Vector2(Random.Range(_gameManager._makeHammerXpos[0], _gameManager._makeHammerXpos[1]),
            Random.Range(_gameManager._makeHammerYpos[0], _gameManager._makeHammerYpos[1]));

        switch (skill)
        {
            case 1:
                _gameManager.StartObjPool(_gameManager._makeStarPrefab, createTr, _gameManager._tapForder[typeNum].transform);
                break;
            case 2:
                _gameManager.StartObjPool(_gameManager._combineStarPrefab, createTr, _gameManager._tapForder[typeNum].transform);
                break;
        }

        _gameManager.StartObjPool(_gameManager._boomPrefab, createTr, _gameManager._tapForder[typeNum].transform);

        StartCoroutine(WaitCoroutine(typeNum, createTr));
    }

    public void ClickGoblineBag(int typeNum, int tearLevel, GameObject obj, Vector2 boomTr)
    {
        _gameManager.StartObjPool(_gameManager._boomPrefab, boomTr, _gameManager._tapForder[typeNum].transform);

        CObjectPool.current.PoolObject(obj);

        _gameManager._curPutNum[typeNum] += 1;
        _gameManager.PutNumCalcul(typeNum);

        Invoke("SoundYeah", 0.5f);

        // For a bag above the highest tier made, registers book entries at indices from
        // _maxMakeTearLevel up to tearLevel minus 2. With highest 5 and bag tier 8, indices 5 and
        // 6 are registered.
        if (_equipWeapon[typeNum]._maxMakeTearLevel < tearLevel)
        {
            for (int i = _equipWeapon[typeNum]._maxMakeTearLevel; i < tearLevel - 1; i++)
            {
                _wBook[typeNum].BookNewItem(i, _equipWeapon[typeNum]._maxTearLevel);
            }
        }

        // A tier below the type's default is raised to it before the object is looked up at tier
        // minus one.
        if (tearLevel < _equipWeapon[typeNum]._defaultTearLevel)
        {
            tearLevel = _equipWeapon[typeNum]._defaultTearLevel;
        }

        _equipWeapon[typeNum].StartWaitCheckCoroutine(typeNum, _equipWeapon[typeNum]._objects[tearLevel - 1], boomTr, _gameManager._curPocket);
    }
}
