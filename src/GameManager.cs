using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Central game state: the coin and diamond balances, the four boards (0 weapon, 1 shield,
/// 2 helmet, 3 pet) with their bags, making and auto merging, the main panels and badges, the
/// shared effects, and the pay of a kill.
/// </summary>
public class GameManager : MonoBehaviour
{
    private ParentComponent _parent;
    private Generator _generator;
    private PlayerState _playerState;
    private PopUpManager _popUpManager;
    private SoundManager _soundManager;
    private BigNumber _bigNumber;
    private CheckPriceColor _checkPriceColor;

    [Header("Balance")]
    public double _coin;
    public double _diamond;
    // All the coins kills have paid; the goblin shop prices its coin items from it.
    public double _totalCoin;
    public Text _coinText;
    public Text _diamondText;
    public Animator _diamondScaleAni;
    public int _firstBossReward = 100;

    [Header("Board")]
    public GameObject[] _tapForder;
    public int _curTap;
    public int _curPocket;
    public int[] _curPutNum = new int[4];
    public Text[] _curPutNumText;
    public int _maxPutNum;
    public Text[] _maxPutNumText;
    public GameObject[] _pocketCol;
    public GameObject _pocketBack;
    // [min, max] of the area where new items and bags drop.
    public float[] _makeHammerXpos = new float[2];
    public float[] _makeHammerYpos = new float[2];

    [Header("Make")]
    // Seconds between makes before the bonuses; MakeSpeedCalculate applies them.
    public float _defaultMakeTime;
    public int _makeNum;
    public Text _makeNumText;
    // Bonus items per make (diamond upgrade).
    public int _makeBonus;
    // Chances out of 1000, like the combine star: an item made twice, a star made with a make.
    public int _doubleRate;
    public int _starRate;
    // Make speed % of the ad/shop buff and of the dungeon; time % cut of artifact 18.
    public int _rewardSpeed;
    public int _specialSpeed = 100;
    public float _artifactSpeed;
    public int _makeFastRateUp;
    public int[] _makeFastRateArt = new int[2];
    public bool _anvilSkill;
    public float _anvilSkillTime;
    public Text _makeTimeText;
    public WarriorUpgrade_MakeTime _makeTimeUpgrade;
    public AutoMakeOnOff _autoMakeTimer;
    public AutoMakeOnOff _autoCombineTimer;
    // Seconds an auto-merged item takes to slide onto its pair.
    public float _autoMoveTime = 0.2f;
    // Seconds a flying icon stays out before it goes back to the pool.
    public float _effectTime = 1f;

    [Header("Reward")]
    // Coin bonus %: [0] upgrade, [1] artifact 11; _rewardCoin is the coin buff.
    public int[] _getCoinRate = new int[2];
    public int _rewardCoin;
    public bool _vip;
    public bool _warriorPack;
    public GameObject _limitedWarrior;

    [Header("Layout")]
    public bool _iphoneX;
    public bool _s8Plus;
    public int _PrefabNum;

    [Header("Effect")]
    public GameObject _boomPrefab;
    public GameObject _makeSavePrefab;
    public GameObject[] _makeFastPrefab;
    public GameObject _bonusStarPrefab;
    public GameObject _makeStarPrefab;
    public GameObject _combineStarPrefab;
    public GameObject _goblineBagPrefab;
    public GameObject _lvUpPrefab;
    public GameObject _dmgPrefab;
    public GameObject _criDmgPrefab;
    public GameObject _hitPrefab;
    public GameObject _skullPrefab;
    public GameObject _dieSmokePrefab;
    public GameObject _lightningPrefab;
    public GameObject _criLightningPrefab;
    public GameObject[] _boxCoinPrefab;
    public GameObject[] _diamondPrefab;

    [Header("Power")]
    public Text[] _powerText;
    public Animator[] _powerScaleAni;

    [Header("Panel")]
    // _panel[0] is the main screen; 4 shop, 7 mailbox, 8 ranking.
    public GameObject[] _panel;
    public GameObject[] _panelBacks;
    // Badges: [0] chapter or dungeon, [1] mail, [2] warrior; _markObjects shows them.
    public bool[] _markOn = new bool[3];
    public GameObject[] _markObjects;

    private float _makeTime = 1f;
    private float _makeRemainTime;
    private bool _firstBossGet;
    private bool _firstBossShow;

    private string _saveFileName = "Save.txt?tag=";
    // Warrior-unlock tags written by ShopManager; index = warrior id.
    private readonly string[] _warriorTags = { "", "", "Mk", "Orc", "Elf", "Monk", "Robot" };
    private WaitForSeconds _itemMoveWait = new WaitForSeconds(0.1f);
    // Times each pooled effect was handed out, so a late return skips an effect in use again.
    private Dictionary<GameObject, int> _effectNum = new Dictionary<GameObject, int>();

    void Awake()
    {
        _parent = transform.root.GetComponent<ParentComponent>();
        _generator = _parent._generator;
        _playerState = _parent._playerState;
        _popUpManager = _parent._popUpManager;
        _soundManager = _parent._soundManager;
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _checkPriceColor = transform.root.GetComponent<CheckPriceColor>();

        SetReferences();
    }

    void OnEnable()
    {
        SaveLoadData.LoadEventManager += Load;
        SaveLoadData.TimeSaveEvent += Save;
        SaveLoadData.CoroutineSaveEvent += Save;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        SaveLoadData.TimeSaveEvent -= Save;
        SaveLoadData.CoroutineSaveEvent -= Save;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    void Start()
    {
        for (int i = 0; i < _tapForder.Length; i++)
            _tapForder[i].SetActive(i == _curTap);
        for (int i = 0; i < _curPutNumText.Length; i++)
            PutNumCalcul(i);
        ShowBalance();
        CheckMark();
        MakeSpeedCalculate();

        // Play Games sign-in at launch: the score and achievement reports run only when signed in.
        Social.localUser.Authenticate(success => { });
    }

    void Update()
    {
        if (_makeRemainTime > 0f)
        {
            _makeRemainTime -= Time.deltaTime;
            if (_makeRemainTime < 0f)
                _makeRemainTime = 0f;
            _makeTimeText.text = string.Format("{0:0.0}", _makeRemainTime);
        }
    }

    #region Make

    /// <summary>
    /// The main screen's make button: one make on the open board once the make time has passed
    /// since the last one.
    /// </summary>
    public void ClickMakeBtn()
    {
        if (_makeRemainTime > 0f)
            return;

        if (!Make(_curTap, false))
        {
            _popUpManager.CautionPopUp(2);
            return;
        }
        _soundManager._hammer.PlaySound();
        _makeRemainTime = _makeTime;
    }

    /// <summary>
    /// The auto-make timer's make; the timer then counts down again.
    /// </summary>
    public void AutoMakeButton(int tap)
    {
        Make(tap, true);
        StartCoroutine(RestartTimer(_autoMakeTimer));
    }

    /// <summary>
    /// Makes _makeNum + _makeBonus items of the board's default tier, each made twice with
    /// _doubleRate out of 1000, while the board has room; a star comes with _starRate out of 1000.
    /// Stars are not counted on the board. False when the board is already full.
    /// </summary>
    private bool Make(int tap, bool auto)
    {
        if (_curPutNum[tap] >= _maxPutNum)
            return false;

        int num = _makeNum + _makeBonus;
        for (int i = 0; i < num; i++)
        {
            int count = Random.Range(0, 1000) < _doubleRate ? 2 : 1;
            for (int c = 0; c < count && _curPutNum[tap] < _maxPutNum; c++)
            {
                // Counted now: the item itself appears after the board's short delay.
                _curPutNum[tap]++;
                _parent._equips[tap].CreateDefultEquip(tap, RandomMakePos(), auto);
            }
        }
        PutNumCalcul(tap);

        if (Random.Range(0, 1000) < _starRate)
            _parent._equipStar.CreateDefultEquip(tap, 1);

        return true;
    }

    private Vector2 RandomMakePos()
    {
        return new Vector2(Random.Range(_makeHammerXpos[0], _makeHammerXpos[1]),
            Random.Range(_makeHammerYpos[0], _makeHammerYpos[1]));
    }

    /// <summary>
    /// Make time = base time less the starter, master and artifact % (as WarriorUpgrade_MakeTime
    /// shows it), divided by the speed-up of the make buff and of the dungeon.
    /// </summary>
    public void MakeSpeedCalculate()
    {
        float cut = 1f - 0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _artifactSpeed);
        float speed = 1f + 0.01f * (_rewardSpeed + (_generator._special ? _specialSpeed : 0));
        _makeTime = System.Math.Max(0.1f, _defaultMakeTime * cut / speed);
        if (_makeRemainTime > _makeTime)
            _makeRemainTime = _makeTime;

        _makeTimeUpgrade.CalCulText();
    }

    /// <summary>
    /// The auto-merge timer's merge: the lowest-tier pair in the shown bag; one item slides onto
    /// the other and the board merges them as an auto merge.
    /// </summary>
    public void AutoCombineButton(int tap)
    {
        EquipWeapon equip = _parent._equips[tap];
        Dictionary<int, MouseEventEquip> single = new Dictionary<int, MouseEventEquip>();
        MouseEventEquip mover = null, target = null;

        foreach (Transform child in _tapForder[tap].transform)
        {
            if (!child.CompareTag("Equip") || !child.gameObject.activeInHierarchy)
                continue;
            MouseEventEquip m = child.GetComponent<MouseEventEquip>();
            // Stars merge through the star board, and the top tier has nothing to merge into.
            if (m == null || m is MouseEventStar || m._autoMoving || m._pocketNum != _curPocket
                || m._tearLevel < 1 || m._tearLevel >= equip._maxTearLevel)
                continue;

            MouseEventEquip other;
            if (single.TryGetValue(m._tearLevel, out other))
            {
                if (mover == null || m._tearLevel < mover._tearLevel)
                {
                    mover = m;
                    target = other;
                }
            }
            else
                single.Add(m._tearLevel, m);
        }

        if (mover != null)
            StartCoroutine(AutoCombineCoroutine(tap, mover, target));

        StartCoroutine(RestartTimer(_autoCombineTimer));
    }

    /// <summary>
    /// A manual merge that takes one of the two clears both flags, which stops this one.
    /// </summary>
    private IEnumerator AutoCombineCoroutine(int tap, MouseEventEquip mover, MouseEventEquip target)
    {
        mover._autoMoving = target._autoMoving = true;
        Vector2 from = mover.transform.position;

        float t = 0f;
        while (t < 1f)
        {
            yield return null;
            if (!mover._autoMoving || !target._autoMoving || !mover.gameObject.activeInHierarchy || !target.gameObject.activeInHierarchy)
            {
                mover._autoMoving = target._autoMoving = false;
                mover._oriPos = mover.transform.position;
                mover._movePos = new Vector2(mover._oriPos.x - 15, mover._oriPos.y);
                yield break;
            }

            t += Time.deltaTime / _autoMoveTime;
            float k = t > 1f ? 1f : t;
            Vector2 to = target.transform.position;
            mover.transform.position = new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k);
        }

        _parent._equips[tap].DeleteObject(tap, mover._tearLevel, mover.gameObject, target.gameObject, target.transform.position, true);
        mover._autoMoving = target._autoMoving = false;
    }

    /// <summary>
    /// An auto timer fires once and its countdown ends; toggling its object starts it again
    /// (as Upgrade_Auto does), unless the player switched it off.
    /// </summary>
    private IEnumerator RestartTimer(AutoMakeOnOff timer)
    {
        // Waits for the timer's own coroutine to end first.
        yield return null;
        if (timer.gameObject.activeInHierarchy)
        {
            timer.gameObject.SetActive(false);
            timer.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The board-count label of a board; its capacity has labels of its own (_maxPutNumText).
    /// </summary>
    public void PutNumCalcul(int type)
    {
        _curPutNumText[type].text = _curPutNum[type].ToString();
    }

    #endregion

    #region Board and panel buttons

    /// <summary>
    /// Shows board tap; the others wait hidden.
    /// </summary>
    public void ClickTapBtn(int tap)
    {
        _soundManager.BtnSound();
        _curTap = tap;
        for (int i = 0; i < _tapForder.Length; i++)
            _tapForder[i].SetActive(i == tap);
        PutNumCalcul(tap);
    }

    /// <summary>
    /// Shows bag num: its items go home, the items of the other bags wait 15 units to the left.
    /// </summary>
    public void ClickPocketBtn(int num)
    {
        _soundManager.BtnSound();
        _curPocket = num;

        for (int i = 0; i < _tapForder.Length; i++)
        {
            foreach (Transform child in _tapForder[i].transform)
            {
                if (child.CompareTag("ObjPool"))
                    continue;
                MouseEventEquip m = child.GetComponent<MouseEventEquip>();
                if (m != null)
                    child.position = m._pocketNum == num ? m._oriPos : m._movePos;
            }
        }
    }

    /// <summary>
    /// Opens main panel num (0 is the main screen) and, over any other, the back overlays.
    /// </summary>
    public void ClickMainBtn(int num)
    {
        _soundManager.BtnSound();
        for (int i = 0; i < _panel.Length; i++)
            _panel[i].SetActive(i == num);
        for (int i = 0; i < _panelBacks.Length; i++)
            _panelBacks[i].SetActive(num != 0);
    }

    public void ClickBackBtn()
    {
        ClickMainBtn(0);
    }

    public void CheckMark()
    {
        for (int i = 0; i < _markObjects.Length; i++)
            _markObjects[i].SetActive(_markOn[i]);
    }

    #endregion

    #region Effects

    /// <summary>
    /// A pooled effect at pos, under parent when given; a name is an animator trigger to play on
    /// it ("Smoke", "Skull"). Tagged "ObjPool", so board scans never take it for an item; its clip
    /// hides it at its end, which frees it for the pool.
    /// </summary>
    public void StartObjPool(GameObject prefab, Vector3 pos, Transform parent = null, string name = null)
    {
        GameObject obj = CObjectPool.current.GetObject(prefab);
        obj.tag = "ObjPool";
        if (parent != null)
            obj.transform.parent = parent;
        obj.transform.position = pos;
        obj.SetActive(true);

        if (name != null)
            obj.GetComponent<Animator>().SetTrigger(name);
    }

    /// <summary>
    /// num coin or diamond icons fly from pos to the counter, 0.1 s apart: the last one with
    /// lastMove, the others with move; the counters show the new balances when they arrive.
    /// </summary>
    public void StartItemMoveAniCoroutine(int num, GameObject prefab, Vector3 pos, string move, string lastMove)
    {
        StartCoroutine(ItemMoveAniCoroutine(num, prefab, pos, move, lastMove));
    }

    private IEnumerator ItemMoveAniCoroutine(int num, GameObject prefab, Vector3 pos, string move, string lastMove)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject obj = CObjectPool.current.GetObject(prefab);
            obj.transform.parent = prefab.transform.parent;
            obj.transform.position = pos;
            obj.SetActive(true);

            obj.GetComponent<Animator>().SetTrigger(i == num - 1 ? lastMove : move);
            PoolLater(obj);
            yield return _itemMoveWait;
        }
        yield return _itemMoveWait;

        _soundManager._coin.PlaySound();
        ShowBalance();
    }

    private void PoolLater(GameObject obj)
    {
        int num;
        _effectNum.TryGetValue(obj, out num);
        _effectNum[obj] = ++num;
        StartCoroutine(PoolLaterCoroutine(obj, num));
    }

    private IEnumerator PoolLaterCoroutine(GameObject obj, int num)
    {
        yield return new WaitForSeconds(_effectTime);
        // Skipped when the effect already put itself away (and maybe went out again).
        if (obj != null && obj.activeSelf && _effectNum[obj] == num)
            CObjectPool.current.PoolObject(obj);
    }

    /// <summary>
    /// Writes value into text and pulses scaleAni ("Scale"): always for a balance, for a power
    /// only when it changed.
    /// </summary>
    public void ShowPowertext(bool balance, Text text, double value, Animator scaleAni)
    {
        string s = _bigNumber.ChangeBigNumber(value);
        if ((balance || text.text != s) && scaleAni != null)
            scaleAni.SetTrigger("Scale");
        text.text = s;
    }

    /// <summary>
    /// PrefabMove hands over a scrolling object that has left the screen.
    /// </summary>
    public void Destroyer(GameObject obj)
    {
        Destroy(obj);
    }

    private void ShowBalance()
    {
        _coinText.text = _bigNumber.ChangeBigNumber(_coin);
        _diamondText.text = _bigNumber.ChangeBigNumber(_diamond);
        _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
    }

    #endregion

    #region Battle

    /// <summary>
    /// The pay of a kill (Generator's coins of a monster or a boss); with the chance of artifact 00,
    /// the kill also starts rage.
    /// </summary>
    public void MonsterDieEvent(bool boss)
    {
        double coin = boss ? _generator._bossCoin : _generator._monsterCoin;
        _coin += coin;
        _totalCoin += coin;
        _coinText.text = _bigNumber.ChangeBigNumber(_coin);
        _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);

        if (!_playerState._crazyMode && Random.Range(0, 1000) < _generator._crazyModeRate)
            _playerState.CrazyAttackStart(true);
    }

    /// <summary>
    /// A boss died: until the first-boss reward is taken, its pop-up opens (once a session).
    /// </summary>
    public void CheckFirstBossKill()
    {
        if (_firstBossGet || _firstBossShow)
            return;
        _firstBossShow = true;
        _popUpManager.FirstRewardPopUp();
    }

    /// <summary>
    /// The first-boss reward, from its pop-up: _firstBossReward diamonds, once.
    /// </summary>
    public void FirstBossKill()
    {
        if (_firstBossGet)
            return;
        _firstBossGet = true;
        _diamond += _firstBossReward;
        StartItemMoveAniCoroutine(5, _diamondPrefab[_PrefabNum], _diamondPrefab[_PrefabNum].transform.position, "Move", "LastMove");
        ES2.Save(true, _saveFileName + "FBoss");
        ES2.Save(_diamond, _saveFileName + "Dia");
    }

    /// <summary>
    /// offered: the limited warrior is still offered. After its purchase (false) the bought warriors
    /// are counted again, and each one triples every power.
    /// </summary>
    public void SetLimitedWarrior(bool offered)
    {
        _limitedWarrior.SetActive(offered);
        CountWarrior();
    }

    private void CountWarrior()
    {
        int count = 0;
        for (int i = 2; i < _warriorTags.Length; i++)
        {
            if (_playerState._warriorBuy[i])
                count++;
        }
        _playerState._warriorBuyCount = count;
        RefreshPower();
    }

    private void RefreshPower()
    {
        for (int i = 0; i < _parent._equips.Length; i++)
            _parent._equips[i].GetComponent<PlayerWpState>().TotalValue();
    }

    #endregion

    #region References

    /// <summary>
    /// Fills the hidden references of other managers that nothing else sets.
    /// </summary>
    private void SetReferences()
    {
        NaNooManager naNooManager = FindObjectOfType<NaNooManager>(true);
        RankingManager rankingManager = FindObjectOfType<RankingManager>(true);
        ClickBtnCount clickBtnCount = FindObjectOfType<ClickBtnCount>(true);
        ShopManager shopManager = _parent._shopManager;

        naNooManager._rankingManager = rankingManager;
        naNooManager._saveLoadData = FindObjectOfType<SaveLoadData>(true);
        naNooManager._offAddCoin = FindObjectOfType<WarriorUpgrade_OffAddCoin>(true);
        naNooManager._nanooGames = FindObjectOfType<NANOOGames.Plugin>(true);

        rankingManager._weaponBook = _parent._weaponBook;
        rankingManager._equipWeapon = _parent._equips;
        rankingManager._equipPet = _parent._equips[3] as EquipPet;
        rankingManager._naNooManager = naNooManager;
        rankingManager._clickBtnCount = clickBtnCount;

        // The warrior level upgrade is the one StageManager checks chapters with.
        shopManager._level = _parent._stageManager._warriorUpgrade;
        shopManager._makeStar = FindObjectOfType<WarriorUpgrade_MakeStar>(true);
        shopManager._combineStar = FindObjectOfType<WarriorUpgrade_CombineStar>(true);
        shopManager._clickBtnCount = clickBtnCount;
    }

    #endregion

    #region Save & load

    // Balances are saved on pause, quit and autosave, so coins from kills are kept too.
    private void Save()
    {
        ES2.Save(_coin, _saveFileName + "Coin");
        ES2.Save(_diamond, _saveFileName + "Dia");
        ES2.Save(_totalCoin, _saveFileName + "TCoin");
    }

    /// <summary>
    /// Runs after the upgrades, artifacts and boards have loaded: balances, the first-boss flag,
    /// the bought warriors, then the values the loads leave to recompute (coins of a kill, make
    /// time, every power) and the place of items the board restored without one.
    /// </summary>
    private void Load(ES2Data es2data)
    {
        if (es2data.TagExists("Coin"))
            _coin = es2data.Load<double>("Coin");
        if (es2data.TagExists("Dia"))
            _diamond = es2data.Load<double>("Dia");
        if (es2data.TagExists("TCoin"))
            _totalCoin = es2data.Load<double>("TCoin");
        if (es2data.TagExists("FBoss"))
            _firstBossGet = es2data.Load<bool>("FBoss");

        for (int i = 2; i < _warriorTags.Length; i++)
        {
            if (es2data.TagExists(_warriorTags[i]) && es2data.Load<bool>(_warriorTags[i]))
                _playerState._warriorBuy[i] = true;
        }
        _generator.MonsterCoinCalculate();
        // Also sums every power, which the loads before leave undone.
        if (_playerState._warriorBuy[6])
            SetLimitedWarrior(false);
        else
            CountWarrior();

        PlaceLoadedItems();
        for (int i = 0; i < _curPutNumText.Length; i++)
            PutNumCalcul(i);
        ShowBalance();
        MakeSpeedCalculate();
    }

    /// <summary>
    /// Saved items keep no position: one never placed gets a spot in the drop area of the shown bag.
    /// </summary>
    private void PlaceLoadedItems()
    {
        for (int i = 0; i < _tapForder.Length; i++)
        {
            foreach (Transform child in _tapForder[i].transform)
            {
                if (child.CompareTag("ObjPool"))
                    continue;
                MouseEventEquip m = child.GetComponent<MouseEventEquip>();
                if (m == null || m._oriPos.x != m._movePos.x)
                    continue;

                Vector2 pos = RandomMakePos();
                m._pocketNum = _curPocket;
                m._oriPos = pos;
                m._movePos = new Vector2(pos.x - 15, pos.y);
                child.position = pos;
            }
        }
    }

    private void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        dic.Add("Coin", _coin.ToString("R"));
        dic.Add("Dia", _diamond.ToString("R"));
        dic.Add("TCoin", _totalCoin.ToString("R"));
        if (es2data.TagExists("FBoss"))
            dic.Add("FBoss", _firstBossGet.ToString());
        for (int i = 2; i < _warriorTags.Length; i++)
        {
            if (es2data.TagExists(_warriorTags[i]))
                dic.Add(_warriorTags[i], es2data.Load<bool>(_warriorTags[i]).ToString());
        }
    }

    private void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("Coin"))
            ES2.Save(double.Parse(dic["Coin"]), _saveFileName + "Coin");
        if (dic.ContainsKey("Dia"))
            ES2.Save(double.Parse(dic["Dia"]), _saveFileName + "Dia");
        if (dic.ContainsKey("TCoin"))
            ES2.Save(double.Parse(dic["TCoin"]), _saveFileName + "TCoin");
        if (dic.ContainsKey("FBoss"))
            ES2.Save(bool.Parse(dic["FBoss"]), _saveFileName + "FBoss");
        for (int i = 2; i < _warriorTags.Length; i++)
        {
            if (dic.ContainsKey(_warriorTags[i]))
                ES2.Save(bool.Parse(dic[_warriorTags[i]]), _saveFileName + _warriorTags[i]);
        }
    }

    #endregion
}
