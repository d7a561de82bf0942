/*
 * Pet equipment type built on EquipWeapon. New and merged items appear on this type's field after
 * a short delay. CheckFieldLevel mirrors the highest-tier field items into pet objects under
 * _petForder, taking them from the pool and placing each on the next ground or sky slot according
 * to its tag. A new highest tier hides the top pet and raises popups, and ChangePlayerEquip later
 * shows hidden pets again with a boom effect. First load places one tier-1 pet; later loads
 * rebuild the pets from the field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders objects by Pet tier, highest first; negating CompareTo reverses the ascending order.
/// </summary>
internal class UpPetSort : IComparer<GameObject>
{
    int IComparer<GameObject>.Compare(GameObject _objA, GameObject _objB)
    {
        int tierA = _objA.GetComponent<Pet>()._tearLevel;
        int tierB = _objB.GetComponent<Pet>()._tearLevel;

        return -tierA.CompareTo(tierB);
    }
}
/// <summary>
/// Same descending order, but by the MouseEventEquip tier of field items.
/// </summary>
internal class FieldPetSort : IComparer<GameObject>
{
    int IComparer<GameObject>.Compare(GameObject _objA, GameObject _objB)
    {
        int tierA = _objA.GetComponent<MouseEventEquip>()._tearLevel;
        int tierB = _objB.GetComponent<MouseEventEquip>()._tearLevel;

        return -tierA.CompareTo(tierB);
    }
}

public class EquipPet : EquipWeapon
{
    private Vector3 _objScalePet = new Vector3(1f, 1f, 1f);

    public Transform _petForder;
    public Transform[] _petGroundPos;
    public Transform[] _petSkyPos;
    public GameObject[] _pets;
    public Sprite[] _petImages;

    /// <summary>
    /// Field items past the top _maxPutPetNum get no pet.
    /// </summary>
    public int _maxPutPetNum;
    /// <summary>
    /// Number of ground and sky slots filled so far in a rebuild; these counts index _petGroundPos
    /// and _petSkyPos.
    /// </summary>
    public int _petGroundNum;
    public int _petSkyNum;

    private WaitForSeconds waitCheckCoroutineTime = new WaitForSeconds(0.25f);
    private WaitForSeconds changePlayerEquipTime = new WaitForSeconds(0.5f);

    /// <summary>
    /// After 0.25 s, spawns a default-tier item from _objects at index default tier minus one. It
    /// goes under this type's tab folder with a move target 15 units to the left. Pets are then
    /// resynced, and the weapon state's totals are recomputed when its artifact flag is set.
    /// </summary>
    protected override IEnumerator WaitCoroutine(int type, Vector2 tr, bool auto)
    {
        yield return new WaitForSeconds(0.25f);

        _soundManager._boom.PlaySound();

        GameObject poolObj = EquipObjectPool.current.GetObject(_objects[_defaultTearLevel - 1]);

        poolObj.transform.position = tr;
        poolObj.SetActive(true);
        poolObj.transform.parent = _gameManager._tapForder[type].transform;

        var mouseMove = poolObj.GetComponent<MouseEventEquip>();

        mouseMove._pocketNum = _gameManager._curPocket;
        mouseMove._oriPos = tr;
        mouseMove._movePos = new Vector2(tr.x - 15, tr.y);

        CheckFieldLevel(false);

        if (_playerWpState._artifact == true)
        {
            _playerWpState.TotalValue();
        }
    }

    /// <summary>
    /// Rebuilds the pets when they no longer match the field. With maxTear true, the highest pet is
    /// hidden after a rebuild until ChangePlayerEquip shows it.
    /// </summary>
    public void CheckFieldLevel(bool maxTear)
    {
        List<GameObject> curPetList = new List<GameObject>();

        // Children tagged ObjPool are left out of the comparison.
        foreach (Transform tr in _petForder)
        {
            if (!tr.CompareTag("ObjPool"))
            {
                curPetList.Add(tr.gameObject);
            }
        }
        curPetList.Sort(new UpPetSort());

        List<GameObject> petList = new List<GameObject>();

        foreach (Transform child in _gameManager._tapForder[_type].transform)
        {
            if (child.CompareTag("Equip"))
            {
                petList.Add(child.gameObject);
            }
        }
        petList.Sort(new FieldPetSort());

        int petCount = petList.Count;

        // With _maxPutPetNum 3 and field tiers 5, 4, 4 and 2, pets are made for 5, 4 and 4.
        if (petCount > _maxPutPetNum)
        {
            petCount = _maxPutPetNum;
        }

        int sameCount = 0;

        int forCount;

        // forCount is the smaller of the two counts, so the pairwise loop stays inside both lists.
        if (petCount < curPetList.Count)
        {
            forCount = petCount;
        }
        else
        {
            forCount = curPetList.Count;
        }

        // Pets are compared pairwise with the sorted field items; when every slot matches and no
        // pet is left over, the rebuild is skipped.
        for (int i = 0; i < forCount; i++)
        {
            if (curPetList[i].GetComponent<Pet>()._tearLevel == petList[i].GetComponent<MouseEventEquip>()._tearLevel)
            {
                sameCount += 1;
            }
        }

        // A count mismatch also triggers the rebuild: with fewer pets sameCount cannot reach
        // petCount, and surplus pets for removed items must go.
        if (sameCount != petCount || petCount != curPetList.Count)
        {
            GameObject[] _pet = new GameObject[petCount];

            _petGroundNum = 0;
            _petSkyNum = 0;

            // Every current pet goes back to the pool before the rebuild; none is kept in place.
            for (int ii = 0; ii < curPetList.Count; ii++)
            {
                EquipObjectPool.current.PoolObject(curPetList[ii].gameObject);
            }

            for (int i = 0; i < petCount; i++)
            {
                int tearLevel = petList[i].GetComponent<MouseEventEquip>()._tearLevel;

                // _pets is indexed by tier minus one.
                _pet[i] = EquipObjectPool.current.GetObject(_pets[tearLevel - 1]);

                _pet[i].transform.position = transform.position;
                _pet[i].transform.parent = _petForder.transform;
                _pet[i].transform.localScale = _objScalePet;

                // Slot numbers start at 1.
                _pet[i].GetComponent<Pet>()._posNum = i + 1;

                // The tag picks the row: PetGround pets fill ground slots in order, and all others
                // fill sky slots.
                if (_pet[i].CompareTag("PetGround"))
                {
                    _pet[i].transform.position = _petGroundPos[_petGroundNum].position;
                    _petGroundNum += 1;
                }
                else
                {
                    _pet[i].transform.position = _petSkyPos[_petSkyNum].position;
                    _petSkyNum += 1;
                }

                _pet[i].SetActive(true);
            }

            // This only runs after a rebuild; when the pets already match, nothing is hidden.
            if (maxTear == true)
            {
                _pet[0].SetActive(false);
            }
        }
    }

    /// <summary>
    /// After 0.25 s, spawns the given item under this type's tab folder and sets its rest and move
    /// positions. Its tier then decides how the pets react.
    /// </summary>
    protected override IEnumerator WaitCheckCoroutine(int type, GameObject obj, Vector2 tr, int pocketNum)
    {
        yield return waitCheckCoroutineTime;

        _soundManager._boom.PlaySound();

        GameObject poolObj = EquipObjectPool.current.GetObject(obj);

        poolObj.transform.position = tr;
        poolObj.SetActive(true);
        poolObj.transform.parent = _gameManager._tapForder[type].transform;

        var mouseMove = poolObj.GetComponent<MouseEventEquip>();

        mouseMove._pocketNum = pocketNum;

        // An item from another pocket starts 15 units to the right and moves to tr. An item in the
        // current pocket starts at tr and moves 15 units to the left.
        if (mouseMove._pocketNum != _gameManager._curPocket) 
        {
            mouseMove._oriPos = new Vector2(tr.x + 15, tr.y);
            mouseMove._movePos = tr;
        } 
        else
        {
            mouseMove._oriPos = tr;
            mouseMove._movePos = new Vector2(tr.x - 15, tr.y);
        }

        // Tier 1 items stop here with no pet resync.
        if (mouseMove._tearLevel.Equals(1))
        {
            yield break;
        }

        // A tier above the highest made so far shows the item popup, rebuilds the pets with the
        // top one hidden, and opens the pet popup.
        if (mouseMove._tearLevel > _maxMakeTearLevel)
        {
            CheckPopUp(mouseMove._tearLevel, mouseMove._power, poolObj, _objectsName[mouseMove._tearLevel - 1].text);
            CheckFieldLevel(true);
            CheckPet(mouseMove._tearLevel);
            yield break;
        }

        CheckFieldLevel(false);
    }

    public void CheckPet(int level)
    {
        // The sprite is chosen by _maxMakeTearLevel, while the name comes from level.
        Sprite sp = _petImages[_maxMakeTearLevel - 1];

        _popUpManager.EquipPopUp(sp, _objectsName[level - 1].text, _type, _maxMakeTearPower, this, level);
    }

    /// <summary>
    /// After 0.5 s, activates every inactive pet not tagged ObjPool, such as the one
    /// CheckFieldLevel(true) hid, with a boom effect and sound at its position.
    /// </summary>
    protected override IEnumerator ChangePlayerEquip(Sprite sp)
    {
        yield return changePlayerEquipTime;

        foreach (Transform child in _petForder)
        {
            if (child.gameObject.activeInHierarchy == false)
            {
                if (!child.gameObject.CompareTag("ObjPool"))
                {
                    child.gameObject.SetActive(true);
                    _gameManager.StartObjPool(_gameManager._boomPrefab, child.transform.position);

                    _soundManager._boom.PlaySound();
                }
            }
        }
    }

    /// <summary>
    /// After the base setup, places one tier-1 pet on the first ground slot with slot number 1.
    /// </summary>
    protected override void FirstLoad()
    {
        base.FirstLoad();

        GameObject pet1 = EquipObjectPool.current.GetObject(_pets[0]);

        pet1.transform.position = _petGroundPos[0].position;
        pet1.transform.parent = _petForder.transform;
        pet1.transform.localScale = _objScalePet;

        pet1.GetComponent<Pet>()._posNum = 1;
        pet1.SetActive(true);
    }

    /// <summary>
    /// Once the base load has restored the field items, the pets are rebuilt to match them.
    /// </summary>
    protected override void LoadEquip(ES2Data es2data)
    {
        base.LoadEquip(es2data);
        CheckFieldLevel(false);
    }
}
