/*
 * Manages the mergeable equipment items of one category, chosen by _type, on the board under
 * _gameManager._tapForder[_type]. DeleteObject takes two colliding items and returns them to
 * EquipObjectPool. After a 0.25 s coroutine it spawns the result from _objects, where index i
 * holds the item of level i+1. A result above _maxMakeTearLevel goes through CheckPopUp, which
 * raises and saves the record and runs the book, popup and map checks. TimeSave writes the board's
 * item levels and gobline bags as ES2 tags, LoadEquip rebuilds the board from them, and NanooSave
 * and NanooLoad copy the same tags to and from a string dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipWeapon : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake from the parent's EquipChange and ParentComponent and from this object's
    /// PlayerWpState, so Awake must run before any other method uses them.
    /// </summary>
    protected EquipChange _equipChange;
    protected GameManager _gameManager;
    protected PlayerState _playerState;
    protected SoundManager _soundManager;
    protected PlayerWpState _playerWpState;
    protected PopUpManager _popUpManager;
    protected StageManager _stageManager;
    public WeaponBook _weaponBook;
    public EquipStar _equipStar;

    public GameObject[] _objects;
    public Text[] _objectsName;
    public SpriteRenderer[] _objectSprite;

    /// <summary>
    /// _maxMakeTearLevel is the highest item level made so far, counted from 1, so
    /// _objects[_maxMakeTearLevel - 1] is the record item; CheckPopUp and LoadEquip raise it and
    /// save it under MMTLv plus _type.
    /// </summary>
    public int _maxTearLevel;
    public int _maxMakeTearLevel;
    public int _defaultTearLevel;
    /// <summary>
    /// Compared against Random.Range(0, 200), so a value of 10 gives a 5% chance per merge of
    /// keeping one source item.
    /// </summary>
    public int _makeSaveRate;

    /// <summary>
    /// Power of the record item, read from its MouseEventEquip; PlayerHmState adds it to its base
    /// damage.
    /// </summary>
    public double _maxMakeTearPower;
    /// <summary>
    /// Compared against Random.Range(0, 1000), so 5 gives a 0.5% chance per merge of an extra item
    /// from _equipStar.
    /// </summary>
    public int _combineStarRate;

    /// <summary>
    /// Category index that selects the board in _tapForder, the counter in _curPutNum and the
    /// suffix of every save tag; category 3 skips the warrior sprite and uses the pet map check.
    /// </summary>
    public int _type;

    /// <summary>
    /// ES2 path prefix: a tag name is appended to address one value in the save file, while the
    /// ES2Data given to LoadEquip and NanooSave is queried with bare tag names.
    /// </summary>
    private string _saveFilename = "Save.txt?tag=";

    /// <summary>
    /// Cached waits, so the coroutines don't allocate a new WaitForSeconds on each run.
    /// </summary>
    private WaitForSeconds waitCoroutineTime = new WaitForSeconds(0.25f);
    private WaitForSeconds changeTime01 = new WaitForSeconds(0.5f);
    private WaitForSeconds changeTime02 = new WaitForSeconds(0.3f);
    /// <summary>
    /// Scratch lists, cleared and refilled on each TimeSave.
    /// </summary>
    private List<GameObject> equipList = new List<GameObject>();
    private List<GameObject> goblineList = new List<GameObject>();

    private ES2Data _loadData;

    protected virtual void Awake()
    {
        _equipChange = transform.parent.GetComponent<EquipChange>();
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
        _soundManager = transform.parent.GetComponent<ParentComponent>()._soundManager;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _stageManager = transform.parent.GetComponent<ParentComponent>()._stageManager;

        _playerWpState = GetComponent<PlayerWpState>();
    }

    protected virtual void OnEnable()
    {
        // TimeSave is attached to two save events, so either one writes this category's board.
        SaveLoadData.TimeSaveEvent += TimeSave;
        SaveLoadData.CoroutineSaveEvent += TimeSave;
        SaveLoadData.LoadEventEquip += LoadEquip;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    protected virtual void OnDisable()
    {
        SaveLoadData.TimeSaveEvent -= TimeSave;
        SaveLoadData.CoroutineSaveEvent -= TimeSave;
        SaveLoadData.LoadEventEquip -= LoadEquip;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    /// <summary>
    /// Merges obj with colObj at boomTr. tearLv is the level of the pair, so _objects[tearLv] is
    /// one level up. Both objects need a MouseEventEquip.
    /// </summary>
    public virtual void DeleteObject(int type, int tearLv, GameObject obj, GameObject colObj, Vector2 boomTr, bool auto)
    {
        var mEquip = obj.GetComponent<MouseEventEquip>();
        var cMEquip = colObj.GetComponent<MouseEventEquip>();
        var mEquipAuto = mEquip._autoMoving;
        var cMEquipAuto = cMEquip._autoMoving;
        int cMEquipPocket = cMEquip._pocketNum;
        // Clamps the effect and result position to obj's vertical move range, between
        // _moveYPosDown and _moveYPosUp.
        if (boomTr.y > mEquip._moveYPosUp) { boomTr = new Vector2(boomTr.x, mEquip._moveYPosUp); }
        else if (boomTr.y < mEquip._moveYPosDown)
        { boomTr = new Vector2(boomTr.x, mEquip._moveYPosDown); }

        // A manual merge needs both items not auto-moving, and an auto merge needs both
        // auto-moving; on a mismatch both flags are cleared and nothing merges.
        if (!auto)
        {
            if (mEquipAuto || cMEquipAuto)
            {
                obj.GetComponent<MouseEventEquip>()._autoMoving = colObj.GetComponent<MouseEventEquip>()._autoMoving = false;
                return;
            }
        }
        else
        {
            if (!mEquipAuto || !cMEquipAuto)
            {
                obj.GetComponent<MouseEventEquip>()._autoMoving = colObj.GetComponent<MouseEventEquip>()._autoMoving = false;
                return;
            }
        }

        var issave = false;

        _gameManager.StartObjPool(_gameManager._boomPrefab, boomTr, _gameManager._tapForder[type].transform, null);

        // Save roll: with _makeSaveRate 10, rolls 0 to 9 hit, a 5% chance, but never within five
        // levels of the record. On a hit obj moves 1 unit right and stays, so the board count is
        // not decremented.
        if (Random.Range(0, 200) < _makeSaveRate && tearLv < _maxMakeTearLevel - 5)
        {
            var tr = new Vector2(obj.transform.position.x + 1, obj.transform.position.y);
            _gameManager.StartObjPool(_gameManager._boomPrefab, tr, _gameManager._tapForder[type].transform, null);
            obj.transform.position = tr;
            _gameManager.StartObjPool(_gameManager._makeSavePrefab, tr, _gameManager._tapForder[type].transform, null);
            issave = true;
        }
        else
        {
            // Otherwise obj goes back to the pool and the put count drops by one. colObj is pooled
            // in both cases, so a plain merge removes two items, spawns one and lowers the count
            // by one.
            EquipObjectPool.current.PoolObject(obj);
            _gameManager._curPutNum[type]--;
            _gameManager.PutNumCalcul(type);
        }

        EquipObjectPool.current.PoolObject(colObj);

        if (!issave)
        {
            // The fast rolls use cumulative thresholds over 0 to 1999. With _makeFastRateArt[1] =
            // 10, _makeFastRateUp = 20 and _makeFastRateArt[0] = 30, rolls 0 to 9 give
            // _objects[tearLv + 2], 10 to 49 give _objects[tearLv + 1], and the rest give the
            // normal result. Both jumps apply only more than five levels below the record.
            var ran = Random.Range(0, 2000);
            if (tearLv < _maxMakeTearLevel - 5 && ran < _gameManager._makeFastRateArt[1])
            {
                StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv + 2], boomTr, cMEquipPocket));
                _gameManager.StartObjPool(_gameManager._makeFastPrefab[1], boomTr, _gameManager._tapForder[type].transform, null);
            }
            else if (tearLv < _maxMakeTearLevel - 5 && ran < _gameManager._makeFastRateUp + _gameManager._makeFastRateArt[0])
            {
                StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv + 1], boomTr, cMEquipPocket));
                _gameManager.StartObjPool(_gameManager._makeFastPrefab[0], boomTr, _gameManager._tapForder[type].transform, null);
            }
            else
            {
                StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv], boomTr, cMEquipPocket));
            }
        }
        else
        {
            // After a save roll the result is always the plain next level, with no fast roll.
            StartCoroutine(WaitCheckCoroutine(type, _objects[tearLv], boomTr, cMEquipPocket));
        }

        // Star roll: it can grant an item on every manual merge, but on an auto merge only while
        // _anvilSkill is set.
        if (Random.Range(0, 1000) < _combineStarRate)
        {
            if ((!auto) || (auto && _gameManager._anvilSkill))
            {
                _equipStar.CreateDefultEquip(type, 2);
            }
        }
    }

    /// <summary>
    /// Spawns a level _defaultTearLevel item at tr after the effect and a 0.25 s delay.
    /// </summary>
    public virtual void CreateDefultEquip(int type, Vector2 tr, bool auto)
    {
        _gameManager.StartObjPool(_gameManager._boomPrefab, tr, _gameManager._tapForder[type].transform, null);
        StartCoroutine(WaitCoroutine(type, tr, auto));
    }

    protected virtual IEnumerator WaitCoroutine(int type, Vector2 tr, bool auto)
    {
        yield return waitCoroutineTime;
        // _defaultTearLevel counts from 1, hence the - 1 index.
        var tear = _defaultTearLevel - 1;
        _soundManager._boom.PlaySound();
        var tearObj = EquipObjectPool.current.GetObject(_objects[tear]);
        tearObj.transform.position = tr;
        tearObj.transform.parent = _gameManager._tapForder[type].transform;
        tearObj.SetActive(true);
        var mEquipTear = tearObj.GetComponent<MouseEventEquip>();
        // The new item joins the current pocket, so _oriPos is tr and _movePos is 15 units left,
        // as in the current-pocket case of WaitCheckCoroutine.
        mEquipTear._pocketNum = _gameManager._curPocket;
        mEquipTear._oriPos = tr;
        mEquipTear._movePos = new Vector2(tr.x - 15, tr.y);
        // Totals are recomputed here only with _artifact set, whereas WaitCheckCoroutine
        // recomputes them for every result above level 1.
        if (_playerWpState._artifact)
        {
            _playerWpState.TotalValue();
        }

    }

    /// <summary>
    /// Public entry, so other components can spawn an item through the same delayed path.
    /// </summary>
    public virtual void StartWaitCheckCoroutine(int type, GameObject obj, Vector2 tr, int pocketNum)
    {
        StartCoroutine(WaitCheckCoroutine(type, obj, tr, pocketNum));
    }

    protected virtual IEnumerator WaitCheckCoroutine(int type, GameObject obj, Vector2 tr, int pocketNum)
    {
        yield return waitCoroutineTime;
        _soundManager._boom.PlaySound();
        var tearObj = EquipObjectPool.current.GetObject(obj);
        tearObj.transform.position = tr;
        tearObj.transform.parent = _gameManager._tapForder[type].transform;
        tearObj.SetActive(true);
        var mEquipTear = tearObj.GetComponent<MouseEventEquip>();
        mEquipTear._pocketNum = pocketNum;
        // An item for a pocket other than the current one gets _oriPos 15 units right of tr and
        // _movePos at tr, the reverse of the current-pocket case. For example, tr.x = 2 gives 17
        // and 2 instead of 2 and -13.
        if (mEquipTear._pocketNum != _gameManager._curPocket)
        {
            mEquipTear._oriPos = new Vector2(tr.x + 15, tr.y);
            mEquipTear._movePos = tr;
        }
        else
        {
            mEquipTear._oriPos = tr;
            mEquipTear._movePos = new Vector2(tr.x - 15, tr.y);
        }


        // A level-1 result ends here, with no record check and no TotalValue.
        if (mEquipTear._tearLevel.Equals(1)) { yield break; }

        // Only a level above the record opens the popup; the name comes from _objectsName at the
        // same index as _objects.
        if (mEquipTear._tearLevel > _maxMakeTearLevel)
        {
            CheckPopUp(mEquipTear._tearLevel, mEquipTear._power, tearObj, _objectsName[mEquipTear._tearLevel - 1].text);
        }

        _playerWpState.TotalValue();
    }

    /// <summary>
    /// Sets the record to lv and power, updates the book, saves MMTLv, shows the popup, then runs
    /// the map check.
    /// </summary>
    public virtual void CheckPopUp(int lv, double power, GameObject newObj, string name)
    {
        _maxMakeTearLevel = lv;
        _maxMakeTearPower = power;

        _weaponBook.BookNewItem(_maxMakeTearLevel - 1, _maxTearLevel);

        ES2.Save(_maxMakeTearLevel, _saveFilename + "MMTLv" + _type);

        var sp = newObj.GetComponent<SpriteRenderer>().sprite;
        _popUpManager.EquipPopUp(sp, name, _type, _maxMakeTearPower, this, lv);

        // Category 3 runs only the pet map check.
        if (_type.Equals(3))
        {
            _stageManager.CheckPetMapLevel();
            return;
        }

        // A record of exactly 33 runs CheckMapLevel three times instead of once.
        if (_maxMakeTearLevel.Equals(33))
        {
            for (int i = 0; i < 3; i++)
            {
                _stageManager.CheckMapLevel();
            }
            return;
        }
        else
        {
            _stageManager.CheckMapLevel();
        }
    }

    public virtual void ChangeEquip(int level, Sprite sp)
    {
        StartCoroutine(ChangePlayerEquip(sp));
    }

    /// <summary>
    /// The warrior sprite changes 0.8 s after BoxAniStart: 0.5 s until the level-up effect and
    /// sound, then 0.3 s more.
    /// </summary>
    protected virtual IEnumerator ChangePlayerEquip(Sprite sp)
    {
        _equipChange.BoxAniStart(sp);
        yield return changeTime01;
        CObjectPool.current.GetObject(_gameManager._lvUpPrefab).SetActive(true);
        _soundManager._lvUp.PlaySound();
        yield return changeTime02;
        _objectSprite[_playerState._warriorId].sprite = sp;
    }

    /// <summary>
    /// Writes this category's board as ES2 tags: LC for the item count, FLv0 to FLv(n-1) prefixed
    /// with _type, CurPN, CurGo and the GoFLv entries.
    /// </summary>
    protected virtual void TimeSave()
    {
        equipList.Clear();
        foreach (Transform child in _gameManager._tapForder[_type].transform)
        {
            // Children tagged ObjPool are not equipment and are skipped. The list index becomes
            // the tag suffix, so saved order follows hierarchy order.
            if (!child.CompareTag("ObjPool")) { equipList.Add(child.gameObject); }
        }

        ES2.Save(equipList.Count, _saveFilename + "LC" + _type);

        var num = 0;
        for (int i = 0; i < equipList.Count; i++)
        {
            var mEquipTear = equipList[i].GetComponent<MouseEventEquip>();
            ES2.Save(mEquipTear._tearLevel, _saveFilename + _type + "FLv" + i);
            // CurPN counts only items above level 0; LoadEquip takes level-0 entries from
            // _equipStar's pool.
            if (mEquipTear._tearLevel > 0)
            {
                num++;
            }
        }
        ES2.Save(num, _saveFilename + "CurPN" + _type);

        goblineList.Clear();
        foreach (Transform child in _gameManager._tapForder[_type].transform)
        {
            // Gobline bags are the ObjPool-tagged children that carry MouseEventGobline, and only
            // their level is stored, not their position.
            if (child.CompareTag("ObjPool") && child.GetComponent<MouseEventGobline>() != null) { goblineList.Add(child.gameObject); }
        }

        ES2.Save(goblineList.Count, _saveFilename + "CurGo" + _type);

        if (goblineList.Count > 0)
        {
            for (int i = 0; i < goblineList.Count; i++)
            {
                ES2.Save(goblineList[i].GetComponent<MouseEventGobline>()._tearLevel, _saveFilename + _type + "GoFLv" + i);
            }
        }
    }

    /// <summary>
    /// Rebuilds the board from the loaded data in this order: warrior id, record, put count, items,
    /// RootValue, then gobline bags.
    /// </summary>
    protected virtual void LoadEquip(ES2Data es2data)
    {
        _loadData = es2data;
        if (es2data.TagExists("ID"))
        {
            // The ID is read first, so the sprite assignments below go to the right warrior slot.
            _playerState._warriorId = es2data.Load<int>("ID");
        }

        if (es2data.TagExists("MMTLv" + _type))
        {
            _maxMakeTearLevel = es2data.Load<int>("MMTLv" + _type);

            _maxMakeTearPower = _objects[_maxMakeTearLevel - 1].GetComponent<MouseEventEquip>()._power;
            if (!_type.Equals(3))
            {
                _objectSprite[_playerState._warriorId].sprite = _objects[_maxMakeTearLevel - 1].GetComponent<SpriteRenderer>().sprite;
            }
        }
        else
        {
            // With no record tag, FirstLoad places the starting item and saves the record.
            FirstLoad();
        }

        if (es2data.TagExists("CurPN" + _type))
        {
            _gameManager._curPutNum[_type] = es2data.Load<int>("CurPN" + _type);
            _gameManager._curPutNumText[_type].text = _gameManager._curPutNum[_type].ToString();
        }

        if (es2data.TagExists("LC" + _type))
        {


            int count = es2data.Load<int>("LC" + _type);

            for (int i = 0; i < count; i++)
            {
                // A missing level tag defaults to level 1.
                int fLevel = 1;
                if (es2data.TagExists(_type + "FLv" + i))
                {
                    fLevel = es2data.Load<int>(_type + "FLv" + i);
                }

                // FPo and FTr tags still in the file are deleted, and positions are not restored
                // here.
                if (es2data.TagExists(_type + "FPo" + i))
                {
                    ES2.Delete(_saveFilename + _type + "FPo" + i);
                }

                if (es2data.TagExists(_type + "FTr" + i))
                {
                    ES2.Delete(_saveFilename + _type + "FTr" + i);
                }


                GameObject tearObj = null;
                // Level 0 takes _equipStar's first object from CObjectPool; any other level takes
                // _objects[fLevel - 1] from EquipObjectPool.
                if (fLevel.Equals(0))
                {
                    tearObj = CObjectPool.current.GetObject(_equipStar._objects[0]);
                }
                else
                {
                    tearObj = EquipObjectPool.current.GetObject(_objects[fLevel - 1]);
                }
                tearObj.transform.parent = _gameManager._tapForder[_type].transform;
                tearObj.SetActive(true);
                // A stored item above the record raises it and saves it, so the record never
                // trails an item on the board.
                if (fLevel > _maxMakeTearLevel)
                {
                    _maxMakeTearLevel = fLevel;
                    ES2.Save(_maxMakeTearLevel, _saveFilename + "MMTLv" + _type);

                    _maxMakeTearPower = _objects[_maxMakeTearLevel - 1].GetComponent<MouseEventEquip>()._power;
                    if (!_type.Equals(3))
                    {
                        _objectSprite[_playerState._warriorId].sprite = _objects[_maxMakeTearLevel - 1].GetComponent<SpriteRenderer>().sprite;
                    }
                }
            }
        }

        // RootValue runs only after all items are placed.
        _playerWpState.RootValue();

        if (es2data.TagExists("CurGo" + _type))
        {
            var num = es2data.Load<int>("CurGo" + _type);

            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    if (es2data.TagExists(_type + "GoFLv" + i))
                    {
                        var goblineObj = CObjectPool.current.GetObject(_gameManager._goblineBagPrefab);
                        var goblineComp = goblineObj.GetComponent<MouseEventGobline>();
                        goblineComp._tearLevel = es2data.Load<int>(_type + "GoFLv" + i);
                        // Each bag gets a random position inside the _makeHammerXpos and
                        // _makeHammerYpos ranges.
                        goblineObj.transform.position = new Vector2(Random.Range(_gameManager._makeHammerXpos[0], _gameManager._makeHammerXpos[1]),
                        Random.Range(_gameManager._makeHammerYpos[0], _gameManager._makeHammerYpos[1]));
                        goblineObj.transform.parent = _gameManager._tapForder[_type].transform;
                        goblineObj.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a single tier-1 item at (0,-2.5), with its move position 15 units to the left, counts
    /// it on the board, takes the record's power, and stores the current record.
    /// </summary>
    protected virtual void FirstLoad()
    {
        var tearObj = EquipObjectPool.current.GetObject(_objects[0]);
        tearObj.transform.position = new Vector2(0, -2.5f);
        tearObj.transform.parent = _gameManager._tapForder[_type].transform;
        var mEquipTear = tearObj.GetComponent<MouseEventEquip>();
        mEquipTear._pocketNum = _gameManager._curPocket;
        mEquipTear._oriPos = tearObj.transform.position;
        mEquipTear._movePos = new Vector2(-15, -2.5f);
        tearObj.SetActive(true);
        _gameManager._curPutNum[_type]++;
        // No record tag exists here, so _maxMakeTearLevel keeps its current field value, which
        // must be at least 1 for this index.
        _maxMakeTearPower = _objects[_maxMakeTearLevel - 1].GetComponent<MouseEventEquip>()._power;
        ES2.Save(_maxMakeTearLevel, _saveFilename + "MMTLv" + _type);
    }

    /// <summary>
    /// Copies this category's tags from es2data into dic as strings, and only the tags that exist.
    /// </summary>
    protected virtual void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        // ID has no _type suffix, so only category 0 adds it; Dictionary.Add throws on a key that
        // is already present.
        if (es2data.TagExists("ID") && _type.Equals(0))
        {
            dic.Add("ID", _playerState._warriorId.ToString());
        }

        if (es2data.TagExists("MMTLv" + _type))
        {
            dic.Add("MMTLv" + _type, _maxMakeTearLevel.ToString());
        }

        if (es2data.TagExists("LC" + _type))
        {
            dic.Add("LC" + _type, es2data.Load<int>("LC" + _type).ToString());
        }

        if (es2data.TagExists("CurPN" + _type))
        {
            dic.Add("CurPN" + _type, es2data.Load<int>("CurPN" + _type).ToString());
        }

        // Item tags are walked only up to the stored LC count.
        var lc = es2data.TagExists("LC" + _type) ? es2data.Load<int>("LC" + _type) : 0;
        for (int i = 0; i < lc; i++)
        {
            if (es2data.TagExists(_type + "FLv" + i))
            {
                dic.Add(_type + "FLv" + i, es2data.Load<int>(_type + "FLv" + i).ToString());
            }
        }

        if (es2data.TagExists("CurGo" + _type))
        {
            var cGo = es2data.Load<int>("CurGo" + _type);
            dic.Add("CurGo" + _type, cGo.ToString());
            if (cGo > 0)
            {
                for (int i = 0; i < cGo; i++)
                {
                    if (es2data.TagExists(_type + "GoFLv" + i))
                    {
                        dic.Add(_type + "GoFLv" + i, es2data.Load<int>(_type + "GoFLv" + i).ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes dic's values back into the ES2 file under the same tags; int.Parse throws if a value
    /// is not an integer.
    /// </summary>
    private void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("ID") && _type.Equals(0))
        {
            ES2.Save(int.Parse(dic["ID"].ToString()), _saveFilename + "ID");
        }

        if (dic.ContainsKey("MMTLv" + _type))
        {
            ES2.Save(int.Parse(dic["MMTLv" + _type].ToString()), _saveFilename + "MMTLv" + _type);
        }
        if (dic.ContainsKey("LC" + _type))
        {
            ES2.Save(int.Parse(dic["LC" + _type].ToString()), _saveFilename + "LC" + _type);
        }

        if (dic.ContainsKey("CurPN" + _type))
        {
            ES2.Save(int.Parse(dic["CurPN" + _type].ToString()), _saveFilename + "CurPN" + _type);
        }

        // LC from dic bounds the FLv loop, just as CurGo bounds the GoFLv loop.
        var lc = dic.ContainsKey("LC" + _type) ? int.Parse(dic["LC" + _type].ToString()) : 0;
        for (int i = 0; i < lc; i++)
        {
            if (dic.ContainsKey(_type + "FLv" + i))
            {
                ES2.Save(int.Parse(dic[_type + "FLv" + i].ToString()), _saveFilename + _type + "FLv" + i);
            }
        }

        if (dic.ContainsKey("CurGo" + _type))
        {
            ES2.Save(int.Parse(dic["CurGo" + _type].ToString()), _saveFilename + "CurGo" + _type);
            var curGo = int.Parse(dic["CurGo" + _type].ToString());
            for (int i = 0; i < curGo; i++)
            {
                if (dic.ContainsKey(_type + "GoFLv" + i))
                {
                    ES2.Save(int.Parse(dic[_type + "GoFLv" + i].ToString()), _saveFilename + _type + "GoFLv" + i);
                }
            }
        }
    }

    /// <summary>
    /// Whole values print without decimals and others use N2: 3f gives "3" and 2.5f gives "2.50",
    /// with separators following the current culture.
    /// </summary>
    protected virtual string GetN2(float value)
    {
        string text = string.Empty;
        if (value == (int)value)
            text = value.ToString();
        else
            text = value.ToString("N2");
        return text;
    }
}
