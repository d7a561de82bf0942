// 광고 관리
// 게임 내 광고 방송 종류별로 출력 빈도 조절
// 광고 시청하는 타임 카운팅

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Names the reward that a pending popup or ad will grant; _curState holds it until a payout,
    /// and both payout methods, Reward and RewardPopUp, reset it to Null.
    /// </summary>
    public enum RewardState
    {
        Null,
        // 중앙 방송
        RewardCoin, RewardDiamond,
        // 상시 방송
        MakeX2, CoinX2, SpeedX2, AdCoin, AdDiamond,
        // 오프라인 보상
        OffLine
    }
    // 중앙 방송의 경우에만 광고를 끄는 기능이 존재

    // 컴포넌트
    public AdColonyManager _adColonyManager;
    // 겜매
    private GameManager _gameManager;
    private Generator _generator;
    private PopUpManager _popUpManager;
    private BigNumber _bigNumber;
    private PlayerState _playerState;
    private StageManager _stageManager;
    // 버프
    public Ad_MakeDouble[] _ad_MakeDouble, _shop_MakeDouble;
    public BuffOnOff[] _buffOnOff;
    // 오프라인 코인계산
    public WarriorUpgrade_OffAddCoin _offAddCoin;
    // 광고시청 보상 상태
    [HideInInspector] public RewardState _curState;
    // 광고를 통한 증가 값
    public double _curReward;
    /// <summary>
    /// Index 0 is the treasure flyer and index 1 the goblin flyer; the timer places one of them at
    /// _storkPos and activates it.
    /// </summary>
    public GameObject[] _stork;
    /// <summary>
    /// Counts paid-out rewarded views; it is saved under AdVC and reported as the leaderboard
    /// score.
    /// </summary>
    [HideInInspector] public int _adViewCount;
    /// <summary>
    /// _storkCount counts treasure appearances since the last shop popup. _storkShopPopUp picks
    /// what the next treasure click opens: 0 is the reward roll, and 1 to 4 are popups. _countTime
    /// cycles 0, 1, 2 to rotate which popup that is.
    /// </summary>
    public int _storkCount, _storkShopPopUp, _countTime;
    private EquipWeapon[] _equipWeapon = new EquipWeapon[4];
    /// <summary>
    /// One cached wait object is reused by every timer run, so each appearance comes 60 seconds
    /// after the timer starts.
    /// </summary>
    private WaitForSeconds _storkTime = new WaitForSeconds(60);
    private static readonly Vector3 _storkPos = new Vector3(6f, 6f, -1f);

    // 광고
    private const string rewarded_video_id = "rewardedVideo";
    private static readonly string _unityAd_android_id = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    private static readonly string _unityAd_ios_id = "YOUR_UNITY_ADS_IOS_GAME_ID";
    public int _unityRate = 100;
    public bool _testMode;

    // 저장
    private string _saveFileName = "Save.txt?tag=";

    // 고블린 상점
    public GoblineShop[] _goblineItemNum;
    public GameObject[] _goblineNum1;
    /// <summary>
    /// Per tier, true marks that tier's goblin set as bought, which lets GoblineClick pass that
    /// tier without meeting the weapon requirement.
    /// </summary>
    public bool[] _goblinSetBuy;
    /// <summary>
    /// Per tier, true once that tier's popup has been shown for the first time; after that it
    /// appears only on a losing RandomCheckGobline roll.
    /// </summary>
    public bool[] _goblinSetBuyRate;
    // 마스터 할인 구매
    public bool _masterBuy;

    /// <summary>
    /// Every reference comes from components on the parent object, so this object must be a child
    /// of one carrying BigNumber and ParentComponent; the first four _equips entries are copied
    /// into the fixed array.
    /// </summary>
    private void Awake()
    {
        _bigNumber = transform.parent.GetComponent<BigNumber>();
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _generator = transform.parent.GetComponent<ParentComponent>()._generator;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
        _stageManager = transform.parent.GetComponent<ParentComponent>()._stageManager;

        for (int i=0; i < _equipWeapon.Length; i++)
            _equipWeapon[i] = transform.parent.GetComponent<ParentComponent>()._equips[i];
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
    /// disabled or destroyed instance.
    /// </summary>
    private void OnEnable()
    {
        SaveLoadData.LoadEventManager += Load;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    private void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    void Start()
    {
        _curState = RewardState.Null;

        Initialize();
        // Starts the first 60-second wait; StorkMove restarts the wait each time a flyer is
        // disabled.
        StartAdTimerCoroutine();
    }

    private void Initialize()
    {
        Advertisement.Initialize(_unityAd_android_id, _testMode);
    }

    public void StartAdTimerCoroutine()
    {
        StartCoroutine(AdTimerCoroutine());
    }

    /// <summary>
    /// Runs once per start. After 60 seconds it shows the goblin with a one in five chance,
    /// otherwise the treasure. Only treasure appearances advance the shop-popup counter.
    /// </summary>
    private IEnumerator AdTimerCoroutine()
    {
        yield return _storkTime;

        // 1/5 확률 고블린
        if (Random.Range(0, 5).Equals(0))
        {
            _stork[1].transform.position = _storkPos;
            _stork[1].SetActive(true);
        }
        else
        {
            _stork[0].transform.position = _storkPos;
            _stork[0].SetActive(true);

            _storkCount++;
            ES2.Save(_storkCount, _saveFileName + "StC");

            // Players with _starterSpeed 0 reach a shop popup after 60 treasure appearances,
            // others after 180. The choice then follows _countTime: 1 opens the VIP offer unless
            // the player is already VIP, 2 opens the master offer unless it was bought, and
            // anything else opens the plain shop. For example, _countTime 1 with _vip true falls
            // through to the shop popup.
            if (_playerState._starterSpeed.Equals(0))
            {
                if (_storkCount >= 60)
                {
                    if (_countTime.Equals(1) && !_gameManager._vip)
                    {
                        _storkShopPopUp = 3;
                    }
                    else if (_countTime.Equals(2) && !_masterBuy)
                    {
                        _storkShopPopUp = 4;
                    }
                    else
                    {
                        _storkShopPopUp = 1;
                    }

                    // The counter is not reset here; SetStorkCount clears it on the treasure
                    // click. Until then, every further appearance re-chooses the popup and
                    // advances _countTime again.
                    SetCountTime();
                }
            }
            else
            {
                if (_storkCount >= 180)
                {
                    if (_countTime.Equals(1) && !_gameManager._vip)
                    {
                        _storkShopPopUp = 3;
                    }
                    else if (_countTime.Equals(2) && !_masterBuy)
                    {
                        _storkShopPopUp = 4;
                    }
                    else
                    {
                        _storkShopPopUp = 2;
                    }

                    SetCountTime();
                }
            }
        }
    }

    /// <summary>
    /// Advances _countTime through 0, 1, 2 and back to 0, saving each value under CT.
    /// </summary>
    private void SetCountTime()
    {
        _countTime++;

        if (_countTime > 2)
            _countTime = 0;

        ES2.Save(_countTime, _saveFileName + "CT");
    }

    // 실제 광고 띄우기
    public void ShowRewardedAd()
    {
        // 인터넷 연결 확인
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
            return;
        }

        // With the default _unityRate of 100, every call tries Unity Ads first. Lower values send
        // that share of calls straight to AdColonyManager; for example, 70 sends about 30 calls in
        // 100.
        if (Random.Range(0, 100) < _unityRate)
        {
            if (Advertisement.IsReady(rewarded_video_id))
            {
                ShowOptions options = new ShowOptions{ resultCallback = HandleShowResult };
                Advertisement.Show(rewarded_video_id, options);
            }
            // 광고가 없으면
            else
            {
                // _curState is left as set, so whichever callback later pays out still knows the
                // pending reward.
                _adColonyManager.ShowInterstitial(false);
            }
        }
        else
        {
            _adColonyManager.ShowInterstitial(false);
        }
    }
    /// <summary>
    /// Only a finished view pays out; skipped or failed views show failure popup 0 and leave
    /// _curState unchanged.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Reward();
                break;
            default:
                _popUpManager.FailPopUp(0);
                break;
        }
    }

    // 보상 방식
    public void Reward()
    {
        // Pays according to _curState, which TreasureClick, StartAdReward or OffLineClickYes set
        // before the ad. Null, RewardCoin and RewardDiamond match no case, so they pay nothing
        // here but are still counted as a view below.
        switch(_curState)
        {
            // Each doubling buff starts its timer with the delay from the matching _buffOnOff
            // entry; indices 0, 1 and 2 line up with make, coin and speed.
            case RewardState.MakeX2:
                // 제조 발생 수
                _ad_MakeDouble[0].StartTimerCountCoroutine(_buffOnOff[0]._delayTime);
                break;
            case RewardState.CoinX2:
                // 코인 획득량
                _ad_MakeDouble[1].StartTimerCountCoroutine(_buffOnOff[1]._delayTime);
                break;
            case RewardState.SpeedX2:
                // 기본 속도 증가
                _ad_MakeDouble[2].StartTimerCountCoroutine(_buffOnOff[2]._delayTime);
                break;
            case RewardState.AdCoin:
                _gameManager.StartItemMoveAniCoroutine(3, _gameManager._boxCoinPrefab[_gameManager._PrefabNum],
                    _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                _gameManager._coin += _curReward;
                break;
            case RewardState.AdDiamond:
                // 리워드에 따라 다이아
                _gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum],
                    _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                _gameManager._diamond += _curReward;
                break;
            case RewardState.OffLine:
                // 오프라인 보상 (광고보고)
                _offAddCoin.ClickGet(true);
                break;
        }
        _curState = RewardState.Null;

        _adViewCount++;
        ES2.Save(_adViewCount, _saveFileName + "AdVC");

        // Leaderboard reporting is skipped unless the local user is signed in; the reported score
        // is the running view total.
        if (!Social.localUser.authenticated)
            return;
        GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(_adViewCount, "YOUR_LEADERBOARD_ID", null);
    }

    #region 메소드
    /// <summary>
    /// A treasure click depends on _storkShopPopUp as set by the timer. 0 rolls a reward; 1 to 4
    /// reset the counters and open a shop, VIP or master popup; any other value only hides the
    /// treasure.
    /// </summary>
    public void TreasureClick()
    {
        _stork[0].SetActive(false);

        switch (_storkShopPopUp)
        {
            default:
                break;
            case 0:
                // Seven clicks in ten offer a free reward popup, split evenly between diamonds and
                // coins; the other three lead to an ad offer through StartAdReward.
                if (Random.Range(0, 10) < 7)
                {
                    // VIP doubles both free rewards: 2 diamonds instead of 1, and CoinCalcul(10)
                    // instead of CoinCalcul(5).
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            _curState = RewardState.RewardDiamond;
                            if (_gameManager._vip)
                                _curReward = 2;
                            else
                                _curReward = 1;
                            _popUpManager.RewardPopUp(1, _curReward);
                            break;
                        case 1:
                            _curState = RewardState.RewardCoin;
                            if (_gameManager._vip)
                                _curReward = CoinCalcul(10);
                            else
                                _curReward = CoinCalcul(5);
                            _popUpManager.RewardPopUp(0, _curReward);
                            break;
                    }
                }
                else
                {
                    StartAdReward();
                }
                break;
            case 1:
                SetStorkCount();
                _popUpManager.ShopPopUp(true);
                break;
            case 2:
                SetStorkCount();
                _popUpManager.ShopPopUp(false);
                break;
            case 3:
                SetStorkCount();
                _popUpManager.VipPopUp();
                break;
            case 4:
                SetStorkCount();
                _popUpManager.MasterPopUp();
                break;
        }
    }

    /// <summary>
    /// Unless the master purchase is owned, the goblin checks four tiers in order. A tier is passed
    /// when all three checked equip slots have _maxMakeTearLevel above 9, 16, 24 and 32
    /// respectively, or when that tier's set was bought. Failing tier one opens popup 1. Failing a
    /// later tier shows its popup (2, 3 or 4) on the first visit, and afterwards only when
    /// RandomCheckGobline rolls it. Passing all four opens the default goblin.
    /// </summary>
    public void GoblineClick()
    {
        _stork[1].SetActive(false);

        if (_masterBuy)
        {
            DefaultGoblinOpen();
        }
        else
        {
            int _maxTear = 0;
            // The loop stops one short of the array length, so only slots 0 to 2 are checked and 3
            // is the passing count.
            for (int i = 0; i < _equipWeapon.Length - 1; i++)
            {
                if (_equipWeapon[i]._maxMakeTearLevel > 9)
                    _maxTear++;
            }

            // Example: levels 12, 18 and 8 give a count of 2 above 9, so without _goblinSetBuy[0]
            // popup 1 opens.
            if (_maxTear.Equals(3) || _goblinSetBuy[0])
            {
                _maxTear = 0;
                for (int i = 0; i < _equipWeapon.Length - 1; i++)
                {
                    if (_equipWeapon[i]._maxMakeTearLevel > 16)
                        _maxTear++;
                }

                if (_maxTear.Equals(3) || _goblinSetBuy[1])
                {
                    _maxTear = 0;
                    for (int i = 0; i < _equipWeapon.Length - 1; i++)
                    {
                        if (_equipWeapon[i]._maxMakeTearLevel > 24)
                            _maxTear++;
                    }

                    if (_maxTear.Equals(3) || _goblinSetBuy[2])
                    {
                        _maxTear = 0;
                        for (int i = 0; i < _equipWeapon.Length - 1; i++)
                        {
                            if (_equipWeapon[i]._maxMakeTearLevel > 32)
                                _maxTear++;
                        }

                        if (_maxTear.Equals(3) || _goblinSetBuy[3])
                        {
                            DefaultGoblinOpen();
                        }
                        else
                        {
                            if (!_goblinSetBuyRate[2])
                            {
                                _goblinSetBuyRate[2] = true;
                                _popUpManager.GoblinePopUp(4);
                            }
                            else
                                RandomCheckGobline(4);
                        }
                    }
                    else
                    {
                        if (!_goblinSetBuyRate[1])
                        {
                            _goblinSetBuyRate[1] = true;
                            _popUpManager.GoblinePopUp(3);
                        }
                        else
                            RandomCheckGobline(3);
                    }
                }
                else
                {
                    if (!_goblinSetBuyRate[0])
                    {
                        _goblinSetBuyRate[0] = true;
                        _popUpManager.GoblinePopUp(2);
                    }
                    else
                        RandomCheckGobline(2);
                }
            }
            else
            {
                _popUpManager.GoblinePopUp(1);
            }
        }

        // These resets run after every branch, so items from index 4 on are cleared and all items
        // are re-initialized even when a tier popup opened instead of the default goblin.
        for (int i = 4; i < _goblineItemNum.Length; i++)
            _goblineItemNum[i].GoblineItems(false, false, 0);

        for (int i = 0; i < _goblineItemNum.Length; i++)
            _goblineItemNum[i].Init(false, true);
    }

    /// <summary>
    /// Range(0, 20) gives 0 to 19, and values above 7 are 12 out of 20: the default goblin opens
    /// 60% of the time and the tier popup 40%.
    /// </summary>
    private void RandomCheckGobline(int num)
    {
        if (Random.Range(0, 20) > 7)
            DefaultGoblinOpen();
        else
            _popUpManager.GoblinePopUp(num);
    }

    /// <summary>
    /// Opens popup 0 and hides every _goblineNum1 entry, then picks one of all four equip slots at
    /// random and offers either the money item or item 1 for it. Items 2 and 3 are filled on every
    /// call.
    /// </summary>
    private void DefaultGoblinOpen()
    {
        _popUpManager.GoblinePopUp(0);

        for (int i = 0; i < _goblineNum1.Length; i++)
            _goblineNum1[i].SetActive(false);

        int _equipRand = Random.Range(0, _equipWeapon.Length);
        // Slots below make tier 10 get the money offer with true, and slots within 10 of their
        // _maxTearLevel get item 1; for example, max 50 and current 42 gives item 1. All other
        // slots get the money offer with false.
        if (_equipWeapon[_equipRand]._maxMakeTearLevel < 10)
        {
            _goblineNum1[0].SetActive(true);
            _goblineItemNum[0].GoblineEquipItemMoney(true, _equipRand);
        }
        else if (_equipWeapon[_equipRand]._maxMakeTearLevel >= (_equipWeapon[_equipRand]._maxTearLevel - 10))
        {
            _goblineItemNum[1].GoblineItems(true, true, _equipRand);
            _goblineNum1[1].SetActive(true);
        }
        else
        {
            _goblineItemNum[0].GoblineEquipItemMoney(false, _equipRand);
            _goblineNum1[0].SetActive(true);
        }

        _goblineItemNum[2].GoblineItems(true, false, 0);
        _goblineItemNum[3].GoblineItems(true, false, 0);
    }

    /// <summary>
    /// Clears the appearance count and the popup choice, so the next treasure click rolls a reward
    /// again; only the count is saved, not _storkShopPopUp.
    /// </summary>
    private void SetStorkCount()
    {
        _storkCount = 0;
        _storkShopPopUp = 0;
        ES2.Save(_storkCount, _saveFileName + "StC");
    }

    /// <summary>
    /// Pays the free reward chosen in TreasureClick without an ad: diamonds for RewardDiamond,
    /// coins for any other state, then clears _curState.
    /// </summary>
    public void RewardPopUp()
    {
        if (_curState.Equals(RewardState.RewardDiamond))
        {
            _gameManager.StartItemMoveAniCoroutine(1, _gameManager._diamondPrefab[_gameManager._PrefabNum],
            _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
            _gameManager._diamond += _curReward;
        }
        else
        {
            _gameManager.StartItemMoveAniCoroutine(3, _gameManager._boxCoinPrefab[_gameManager._PrefabNum],
            _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
            _gameManager._coin += _curReward;
        }
        _curState = RewardState.Null;
    }

    /// <summary>
    /// Rolls 0 to 199. Below 30 offers the make buff, below 60 the coin buff and below 90 the speed
    /// buff (15% each); below 145 offers coins (27.5%) and the rest diamonds (27.5%). A buff roll
    /// whose ad or shop version is already active re-rolls by recursion, so with all three buffs
    /// running only coin and diamond offers remain.
    /// </summary>
    private void StartAdReward()
    {
        int rewardRand = Random.Range(0, 200);

        if (rewardRand < 30)
        {
            if (_ad_MakeDouble[0]._buffIcon.gameObject.activeInHierarchy || _shop_MakeDouble[0]._buffIcon.gameObject.activeInHierarchy)
            {
                StartAdReward();
                return;
            }
            else
            {
                _curState = RewardState.MakeX2;
                _popUpManager.AdPopUp(2, null);
            }
        }
        else if (rewardRand < 60)
        {
            if (_ad_MakeDouble[1]._buffIcon.gameObject.activeInHierarchy || _shop_MakeDouble[1]._buffIcon.gameObject.activeInHierarchy)
            {
                StartAdReward();
                return;
            }
            else
            {
                _curState = RewardState.CoinX2;
                _popUpManager.AdPopUp(3, null);
            }
        }
        else if (rewardRand < 90)
        {
            if (_ad_MakeDouble[2]._buffIcon.gameObject.activeInHierarchy || _shop_MakeDouble[2]._buffIcon.gameObject.activeInHierarchy)
            {
                StartAdReward();
                return;
            }
            else
            {
                _curState = RewardState.SpeedX2;
                _popUpManager.AdPopUp(4, null);
            }
        }
        else if (rewardRand < 145)
        {
            _curState = RewardState.AdCoin;
            if (_gameManager._vip)
                _curReward = CoinCalcul(200);
            else
                _curReward = CoinCalcul(100);
            // The text shows the amount already stored in _curReward, which Reward later adds
            // unchanged; VIP players get CoinCalcul(200) instead of CoinCalcul(100).
            _popUpManager.AdPopUp(0, "X " + _bigNumber.ChangeBigNumber(_curReward));
        }
        else
        {
            _curState = RewardState.AdDiamond;
            if (_gameManager._vip)
                _curReward = 20;
            else
                _curReward = 10;
            _popUpManager.AdPopUp(1, "X " + _curReward.ToString());
        }
    }

    // 중앙 방송 광고 클릭에 따른 분기
    public void TreasureClickYes(bool yes)
    {
        if (yes)
        {
            ShowRewardedAd();
        }
        else
        {
            // Declining clears the pending state, so a later Reward call pays nothing for this
            // offer.
            _curState = RewardState.Null;
        }
    }

    // 오프라인 보상 광고보고 보상 받기
    public void OffLineClickYes()
    {
        // The state is set before the ad so that Reward, once the view finishes, routes to the
        // offline coin claim.
        _curState = RewardState.OffLine;
        ShowRewardedAd();
    }
    #endregion
    #region
    // 보상 돈 계산
    // 돈 계산 > 현재 챕터 기준

    private double CoinCalcul(int multi)
    {
        // _allstage sums 1 through _chapter - 1, and _chapter must be at least 1 for the
        // _chapterMaxStage index below.
        int _allstage = 0;
        int _chapter = _stageManager._chapNum;

        for (int i = 1; i < _chapter; i++)
            _allstage = _allstage + i;

        // Example: chapter 3 with a max stage of 20 gives _allstage 3 and _totalstage 300 + 60 =
        // 360.
        int _totalstage = (100 * _allstage) + (_chapter * _generator._chapterMaxStage[_chapter - 1]);

        // Coins grow by 5% per counted stage, are scaled by 30 and the chapter number, rounded,
        // raised by the summed coin-rate percentages (rates 10 and 20 give a factor of 1.3),
        // rounded again and multiplied by multi.
        double _maxStageCoin = System.Math.Pow(1.05, _totalstage);
        // 기본 코인(시작 30) * (클리어한 최대 스테이지의 코인 획득량) * 챕터 배수 + 코인 획득량 증가 퍼센트
        return System.Math.Round(System.Math.Round(30 * _maxStageCoin * _chapter)
                * (1 + 0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1]))) * multi;
    }
    #endregion
    #region 세이브&로드
    /// <summary>
    /// Each counter is read only when its tag exists; otherwise the field keeps its current value.
    /// </summary>
    void Load(ES2Data es2data)
    {
        // 광고 정보
        if (es2data.TagExists("AdVC"))
            _adViewCount = es2data.Load<int>("AdVC");
        if (es2data.TagExists("StC"))
            _storkCount = es2data.Load<int>("StC");
        if (es2data.TagExists("CT"))
            _countTime = es2data.Load<int>("CT");
    }

    /// <summary>
    /// Copies only values already present in the save file, under the same tags; Dictionary.Add
    /// throws if a key is already present.
    /// </summary>
    protected virtual void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        // 광고 정보
        if (es2data.TagExists("AdVC"))
            dic.Add("AdVC", _adViewCount.ToString());
        if (es2data.TagExists("StC"))
            dic.Add("StC", _storkCount.ToString());
        if (es2data.TagExists("CT"))
            dic.Add("CT", _countTime.ToString());
    }

    /// <summary>
    /// Incoming values go to the save file, not to the fields, and reach the fields on the next
    /// Load; int.Parse throws on a non-numeric value.
    /// </summary>
    protected virtual void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("AdVC"))
        {
            ES2.Save(int.Parse(dic["AdVC"].ToString()), _saveFileName + "AdVC");
        }
        if (dic.ContainsKey("StC"))
        {
            ES2.Save(int.Parse(dic["StC"].ToString()), _saveFileName + "StC");
        }
        if (dic.ContainsKey("CT"))
        {
            ES2.Save(int.Parse(dic["CT"].ToString()), _saveFileName + "CT");
        }
    }
    #endregion
}
