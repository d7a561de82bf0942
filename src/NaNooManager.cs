/*
 * Connects the game to the PlayNANOO service: when the save data loads it takes the player's
 * identity from it, starts the plugin, and on success chains the mailbox fetch, the game-info
 * plugin (update check, ad rates, cross-promotion), the news threads and the player's ranking.
 * Most requests follow one pattern: SetInfo with the current identity, assign a callback to one
 * delegate slot of the shared event handler, then send. The callback maps status SUCCESS, INTERNET
 * (fail popup 1) or anything else (usually fail popup 4). Cloud save gathers tags into a JSON
 * string through NanooSaveEvent subscribers, and cloud load hands them back through
 * NanooLoadEvent. Load must run before the other requests, since the identity fields start null
 * and most public methods refuse to work without them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using PlayNANOO;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class NaNooManager : MonoBehaviour
{
    [HideInInspector]
    public RankingManager _rankingManager;
    [HideInInspector]
    public SaveLoadData _saveLoadData;
    [HideInInspector]
    public WarriorUpgrade_OffAddCoin _offAddCoin;
    /// <summary>
    /// These four are read in Awake from the parent's ParentComponent, so this object must sit
    /// under a parent that has one, or Awake throws.
    /// </summary>
    AdManager _adManager;
    ShopManager _shopManager;
    PopUpManager _popUpManager;
    GameManager _gameManager;

    [HideInInspector]
    public NANOOGames.Plugin _nanooGames;

    /// <summary>
    /// Both components are taken from this same GameObject. The handler holds one delegate per kind
    /// of reply (access, forum, receipt, coupon, postbox, storage), and each request overwrites its
    /// slot. A reply therefore goes to whichever callback of that kind was set last, so postbox
    /// requests of different kinds should not overlap.
    /// </summary>
    PlayNANOO.Plugin _playNANOO;
    PlayNANOO.EventHandler _playNANOOHandler;

    /// <summary>
    /// Ranking table id shared by RankingRecord, RankingMy and ViewRanking.
    /// </summary>
    string _ranking_uid = "mergestar-RANK-3F64576F-63563D3F";

    /// <summary>
    /// userID is the storage key. It comes from the saved "StID" tag and is replaced by the social
    /// user id just before each cloud save or load. gameUUID and gameNickname stay null until Load
    /// finds their tags, and most requests check both and show fail popup 4 when either is missing.
    /// </summary>
    string userID;
    string gameUUID;
    string gameNickname;

    /// <summary>
    /// Sent with every SetInfo call.
    /// </summary>
    public int versionCode;

    /// <summary>
    /// Prefix for single-tag ES2 keys: _saveFileName + "LangNum" reads or writes the LangNum tag
    /// inside Save.txt, the same file JsonSave loads whole.
    /// </summary>
    string _saveFileName = "Save.txt?tag=";

    /// <summary>
    /// _langNum is an index from 0 to 14 that SetLanguage maps to a locale. _nationCode is the
    /// country sent with ranking records and stays "US" until SetLanguage runs.
    /// </summary>
    int _langNum;
    string _nationCode = "US";

    /// <summary>
    /// Slots 0 to 2 hold the news thread links filled by OnForumThread, and slot 3 holds the event
    /// banner link from ForumThread. OpenForumView opens the slot given by its index, and a slot is
    /// null until it is filled.
    /// </summary>
    string[] _url = new string[4];

    public Text[] _newsTitleText;
    public GameObject[] _blockIcon;
    public Image _crossProImg;
    public Image _eventImg;
    /// <summary>
    /// Starts at 100 and is replaced by the server value in NANOOGamesInfo.
    /// </summary>
    public int _admobRate = 100;
    public Text _uuidText; 
    public InputField _couponInputField;
    public Text _couponText;
    /// <summary>
    /// Index 0 is the spinner for the cross-promotion image and index 1 the spinner for the event
    /// banner.
    /// </summary>
    public GameObject[] _imageLoading;
    public RectOffset _rectOffset;

    private ES2Data _es2data;

    /// <summary>
    /// MailEventStart raises NanooMailEventStart without a null check, so it throws if no handler
    /// is subscribed. NanooMailEventEnd is raised inside a try that swallows
    /// NullReferenceException.
    /// </summary>
    public delegate void NanooMailEventHandler();
    public static event NanooMailEventHandler NanooMailEventStart;
    public static event NanooMailEventHandler NanooMailEventEnd;

    /// <summary>
    /// Subscribers add their own tags to the dictionary, which becomes the uploaded JSON. JsonSave
    /// raises this without a null check, so saving needs at least one subscriber.
    /// </summary>
    public delegate void NanooSaveEventHandler(ES2Data es2data, Dictionary<string,string> tempData);
    public static event NanooSaveEventHandler NanooSaveEvent;

    /// <summary>
    /// Raised after a cloud restore with every restored tag, so subscribers can write their own
    /// data back.
    /// </summary>
    public delegate void NanooLoadEventHandler(Dictionary<string, string> dic);
    public static event NanooLoadEventHandler NanooLoadEvent;

    /// <summary>
    /// Mail row waiting for the PostboxItemUse reply. It is destroyed after a successful claim and
    /// reset to null on any failure.
    /// </summary>
    public GameObject _delMail;
    public GameObject _mailBlankText;
    public GameObject _cautionText;
    public Transform _mailTr;
    public GameObject[] _packMail;//0시작 1마스터 2vip 3원숭이
    public GameObject[] _buffMail;//0골드x3 1속업x3 2제작x3 3골드x2 4속업x2 5제작x2
    public GameObject _storkMail;
    public GameObject _noAdsMail;
    /// <summary>
    /// Indices 0 to 3 match the codes WP, SD, HM and PT in OnPostboxItem.
    /// </summary>
    public GameObject[] _goblinMail;
    public GameObject[] _achMail; //0자귀 1방패 2투구 3은신처
    public GameObject _coinMail;
    public GameObject _diaMail;

    /// <summary>
    /// Index order here differs from _buffMail: Reward uses 0 for CRAFT, 1 for GOLD and 2 for SPEED
    /// in both _shopBuff and _ad_MakeDouble.
    /// </summary>
    public ShopBuff[] _shopBuff;
    public Ad_MakeDouble[] _ad_MakeDouble;
    public GameObject[] _bts;//0new 1event 2 inform
    public AchieveWeapon _achieveWeapon;
    public AchieveShield _achieveShield;
    public AchieveHelmet _achieveHelmet;
    public AchievePet _achievePet;

    /// <summary>
    /// True when the last successful mailbox fetch listed at least one item.
    /// </summary>
    public bool _mailCount;

    /// <summary>
    /// In test mode Load swaps in a fixed identity, RankingRecord sends nothing, and StorageLoad
    /// skips the social sign-in.
    /// </summary>
    public bool _test;

    void Awake()
    {
        // GetComponent returns null when the parent lacks ParentComponent, and the field access
        // then throws.
        _adManager = transform.parent.GetComponent<ParentComponent>()._adManager;
        _shopManager = transform.parent.GetComponent<ParentComponent>()._shopManager;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;

        // Both PlayNANOO components must be on this GameObject, or Init and every request fail
        // with a null reference.
        _playNANOO = GetComponent<PlayNANOO.Plugin>();
        _playNANOOHandler = GetComponent<PlayNANOO.EventHandler>();
    }

    /// <summary>
    /// OnDisable removes the subscription, so a re-enabled object runs Load once on each later load
    /// event.
    /// </summary>
    void OnEnable()
    {
        SaveLoadData.LoadEventManager += new SaveLoadData.LoadEventHandler(Load);
    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= new SaveLoadData.LoadEventHandler(Load);
    }

    /// <summary>
    /// Runs on each save-load event. A missing tag leaves its field at its previous value (null on
    /// first load). Init then runs whatever the outcome, so every load event restarts the service
    /// chain.
    /// </summary>
    private void Load(ES2Data es2data)
    {
        _es2data = es2data;

        if (es2data.TagExists("UUID"))
        {
            gameUUID = es2data.Load<string>("UUID");
            // The UUID label is only refreshed when the tag exists.
            _uuidText.text = gameUUID;
        }
        if (es2data.TagExists("NickName"))
        {
            gameNickname = es2data.Load<string>("NickName");
        }
        if (es2data.TagExists("StID"))
        {
            userID = es2data.Load<string>("StID");
        }
        if(es2data.TagExists("LangNum"))
        {
            _langNum = es2data.Load<int>("LangNum");
        }

        // The test override runs after the saved tags are read, so in test mode the saved identity
        // is ignored.
        if (_test)
        {
            userID = "g01234567890123456789";
            gameUUID = "00000000-0000-4000-8000-000000000000";
            gameNickname = "TestPlayer01";
        }

        Init();
    }



    /*------------init method-------------*/

    public void Init()
    {
        // The identity is set before Init so the access request carries it. The plugin's reply
        // comes back through OnInit.
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnAccessDelegate = OnInit;
        _playNANOO.Init(true);
    }
    void OnInit(Dictionary<string, object> dic)
    {
        // On success the mailbox is fetched without switching screens (click false). The game
        // plugin then gets its identity and language, SetLanguage running before its Init. After
        // that come VIP subscriptions and rank lookup. On failure the news chain ends at once,
        // just as in the blocked case of CheckCrossPromotion.
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            PostboxItem(false);

            _nanooGames.GameUUID = gameUUID;
            _nanooGames.GameNickname = gameNickname;
            _nanooGames.VersionCode = versionCode;

            SetLanguage();

            _nanooGames.OnNANOOGamesDelegate = OnNANOOGamesInit;
            _nanooGames.Init();

            if (dic.ContainsKey("postbox_subscription"))
            {
                // Each subscription's "ttl" is parsed as a double and passed to SetVip in list
                // order, so with several subscriptions the last one is applied last.
                ArrayList postboxSubscription = (ArrayList)dic["postbox_subscription"];
                if (postboxSubscription.Count > 0)
                {
                    foreach (Dictionary<string, object> postboxItem in postboxSubscription)
                    {
                        double dT = double.Parse(postboxItem["ttl"].ToString());
                        _shopManager.SetVip(false, dT);
                    }
                }
            }

            _rankingManager.RankingMyRecord();
            // Mode 0 stores the fetched rank as both the new and the current ranking.
            RankingMy(0);
        }
        else
        {
            _offAddCoin.NewsPopUpEnd();
            _shopManager.CheckVipStork(_es2data);
        }
    }

    private void OnNANOOGamesInit()
    {
        NANOOGamesInfo();
    }
    /// <summary>
    /// An available update opens the update popup instead of starting the cross-promotion and news
    /// chain. The ad rates are read in either case.
    /// </summary>
    public void NANOOGamesInfo()
    {
        if (_nanooGames.GetUpdate())
        {
            _popUpManager._updatePopUp.gameObject.SetActive(true);
            _popUpManager._updatePopUp.SetTrigger("Open");
        }
        else
        {
            CheckCrossPromotion();
        }

        _adManager._unityRate = _nanooGames.GetADPercent("unityads");
        _admobRate = _nanooGames.GetADPercent("admob");
    }

    /*------------CrossPromotion-------------*/

    public void CheckCrossPromotion()
    {
        // In the blocked case button 0 is hidden and the others move up one slot. Button 2 takes
        // button 1's place before button 1 moves, so button 1's old position is read before it is
        // overwritten. The news chain then ends without fetching threads.
        if (_nanooGames.GetBlock())
        {
            _bts[2].transform.position = _bts[1].transform.position;
            _bts[1].transform.position = _bts[0].transform.position;
            _bts[0].SetActive(false);

            _offAddCoin.NewsPopUpEnd();
            _shopManager.CheckVipStork(_es2data);
        }
        else
        {
            // Without a promotion the chain goes straight to the news threads. With one, it shows
            // the image and waits for ClickCrossPromotion.
            Dictionary<string, string> dic = _nanooGames.GetCrossPromotion();
            if (dic != null)
            {
                _imageLoading[0].SetActive(true);
                StartCoroutine(GetTexturePromotion(dic["image"]));
            }
            else
            {
                ForumThread(false);
            }
        }
    }

    IEnumerator GetTexturePromotion(string url)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
        yield return www.SendWebRequest();

        // Network errors and HTTP error answers are treated as failure here. On success the loading
        // icon is swapped for the image and the popup opens. ForumThread is then reached only
        // through ClickCrossPromotion.
        if (www.isNetworkError || www.isHttpError)
        {
            ForumThread(false);
        }
        else
        {
            Texture2D myTexture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            Rect rect = new Rect(0, 0, myTexture.width, myTexture.height);
            _imageLoading[0].SetActive(false);
            _crossProImg.gameObject.SetActive(true);
            // A pivot of (0,0) puts the sprite's pivot at its bottom-left corner, and the rect
            // covers the whole texture.
            _crossProImg.sprite = Sprite.Create(myTexture, rect, new Vector2(0, 0));
            _popUpManager._crossProPopUp.gameObject.SetActive(true);
            _popUpManager._crossProPopUp.SetTrigger("Open");
        }
        // Dispose releases the request and its texture download buffers on both branches.
        www.Dispose();
    }

    public void ClickCrossPromotion()
    {
        _nanooGames.OpenCrossPromotion();
        _popUpManager._crossProPopUp.SetTrigger("Close");
        // After opening the promotion, the news chain continues with the threads.
        ForumThread(false);
    }

    /*----------- common method -------------*/
    public void OpenForum()
    {
        // Unlike OpenForumView and OpenHelp, this does not check reachability first.
        if (gameUUID != null && gameNickname != null)
        {
            _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
            _playNANOO.OpenForum();
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
    }

    public void OpenForumView(int num)
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            if (gameUUID != null && gameNickname != null)
            {
                _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
                // For example, num 3 opens the event banner link stored by ForumThread.
                _playNANOO.OpenForumView(_url[num]);
            }
            else
            {
                _popUpManager.FailPopUp(4);
            }
        }
    }

    public void OpenHelp()
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            if (gameUUID != null && gameNickname != null)
            {
                _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
                _playNANOO.OpenHelp();
            }
            else
            {
                _popUpManager.FailPopUp(4);
            }
        }
    }

    /*----------pop up------*/
    public void ForumThread(bool click)
    {
        // Only a click from the player checks reachability here. The automatic call from the
        // startup chain goes on and lets the plugin report INTERNET.
        if (click)
        {
            if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
            {
                _popUpManager.FailPopUp(1);
                return;
            }
        }

        // Shown before the identity check; it is hidden by OnForumThread or by the else branch
        // below.
        _popUpManager._loadingPopUp.SetActive(true);
        
        if (gameUUID != null && gameNickname != null)
        {
            string langCode;
            if (!click)
            {
                // Only the automatic call loads banners. Each banner starts its own download into
                // the same _eventImg, and _url[3] ends up holding the url of the last banner in
                // the list.
                ArrayList banner = _nanooGames.GetBanner();
                if (banner.Count > 0)
                {
                    _imageLoading[1].SetActive(true);
                    foreach (Dictionary<string, string> b in banner)
                    {
                        StartCoroutine(GetTextureEvent(b["image"]));
                        _url[3] = b["url"];
                    }
                }
            }
            // LangNum is saved only once a language is chosen.
            if (click && ES2.Exists(_saveFileName + "LangNum"))
            {
                _langNum = ES2.Load<int>(_saveFileName + "LangNum");
            }

            // Threads use a narrower mapping than SetLanguage: only 1 gives ko_KR and 6 gives
            // ja_JP, so for example 2 (French) reads en_US threads.
            langCode = "en_US";
            if (_langNum.Equals(1))
            {
                langCode = "ko_KR";//1
            }
            else if (_langNum.Equals(6))
            {
                langCode = "ja_JP";
            }

            _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
            _playNANOOHandler.OnForumDelegate = OnForumThread;
            // Asks for 3 sticky threads, matching the three title rows filled in OnForumThread.
            _playNANOO.ForumThread( langCode, "sticky", 3);
        }
        else
        {
            _popUpManager._loadingPopUp.SetActive(false);
            _popUpManager.FailPopUp(4);
        }
    }

    IEnumerator GetTextureEvent(string url)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
        yield return www.Send();
        // The spinner is hidden whatever the outcome. On an error the image simply stays hidden.
        _imageLoading[1].SetActive(false);
        if (!www.isNetworkError && !www.isHttpError)
        {
            Texture2D myTexture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            Rect rect = new Rect(0, 0, myTexture.width, myTexture.height);

            _eventImg.gameObject.SetActive(true);
            _eventImg.sprite = Sprite.Create(myTexture, rect, new Vector2(0, 0));
        }
        www.Dispose();
    }

    void OnForumThread(Dictionary<string, object> dic)
    {
        _popUpManager._loadingPopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            // The news popup opens on success, and the three rows are then filled from the first
            // three threads.
            _popUpManager.NewsPopUp();
            JSONArray thread = (JSONArray)dic["thread"];

            if (thread.Count > 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    JSONNode node = thread[i];
                    _newsTitleText[i].text = node["title"].Value;
                    _url[i] = node["url"].Value;
                }
            }
        }
        else
        {
            if (dic["status"].Equals(ResultType.INTERNET))
            {
                _popUpManager.FailPopUp(1);
            }
            else
            {
                _popUpManager.FailPopUp(4);
            }
        }
    }


    public void ReceiptVerificationAOS(string productID, string receipt, string signature, string sku)
    {
        // These callers do not show the loading popup themselves, yet OnReceiptVerification hides
        // it, and both platforms share the same receipt callback.
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnReceiptDelegate = OnReceiptVerification;
        _playNANOO.ReceiptVerification(productID, receipt, signature, sku); //aos
    }
    public void ReceiptVerificationIOS(string productID, string receipt, string currency, string price)
    {
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnReceiptDelegate = OnReceiptVerification;
        _playNANOO.ReceiptVerification(productID, receipt, currency, price); //ios
    }
    void OnReceiptVerification(Dictionary<string, object> dic)
    {
        _popUpManager._loadingPopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            // The verified product id from the reply, not the one sent, is passed to the shop. Any
            // other failure shows popup 2.
            _shopManager.ReceiptSucceeded(dic["product_id"].ToString());
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager.FailPopUp(2);
        }
    }

    public void CouponCheck()
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager._loadingPopUp.SetActive(true);

            if (gameUUID != null && gameNickname != null)
            {
                _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
                _playNANOOHandler.OnCouponDelegate = OnCouponCheck;
                // The code is read from the input field's display text. The input field is only
                // cleared once the coupon is accepted.
                _playNANOO.CouponCheck(_couponText.text);
            }
            else
            {
                _popUpManager._loadingPopUp.SetActive(false);
                _popUpManager.FailPopUp(4);
            }
        }
    }

    void OnCouponCheck(Dictionary<string, object> dic)
    {
        _popUpManager._loadingPopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            string itemcode = dic["item_code"].ToString();
            int itemcount = int.Parse(dic["item_count"].ToString());
            _couponInputField.text = "";

            // The reward is not granted here. It is sent as mail that expires after 99 days, and
            // the player claims it from the mailbox through PostboxItemUse.
            PostboxItemSend(itemcode, itemcount, 99, null);
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            // Any non-network failure, such as an unknown or used coupon, shows popup 3.
            _popUpManager.FailPopUp(3);
        }
    }

    private void PostboxItemSend(string itemCode, int itemCount, short itemExpireDay, string itemMessage)
    {
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        // Overwrites the shared postbox slot, so a list, use or clear request still waiting would
        // have its reply routed to OnPostboxItemSend.
        _playNANOOHandler.OnPostboxDelegate = OnPostboxItemSend;
        _playNANOO.PostboxItemSend(itemCode, itemCount, itemExpireDay, itemMessage);
    }
    void OnPostboxItemSend(Dictionary<string, object> dic)
    {
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            // SetFirstVipCoroutine sends through here too, so each of its successful sends also
            // opens this popup.
            _popUpManager.CouponMailPopUp();
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
    }

    public void PostboxItem(bool click)
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            // Only a click switches to main screen 7. The startup call from OnInit refreshes the
            // mailbox in the background.
            if(click) _gameManager.ClickMainBtn(7);
            _popUpManager._loadingPopUp.SetActive(true);

            if (gameUUID != null && gameNickname != null)
            {
                _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
                _playNANOOHandler.OnPostboxDelegate = OnPostboxItem;
                _playNANOO.PostboxItem();
            }
            else
            {
                _popUpManager._loadingPopUp.SetActive(false);
                _popUpManager.FailPopUp(4);
            }
        }
    }

    void OnPostboxItem(Dictionary<string, object> dic)
    {
        _popUpManager._loadingPopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            // Every existing row is destroyed before the list is rebuilt, so the reply fully
            // replaces the listing. Destroy takes effect at the end of the frame.
            foreach (Transform tr in _mailTr.transform)
            {
                Destroy(tr.gameObject);
            }

            int mailCount = 0;

            if (dic.ContainsKey("item"))
            {
                ArrayList postbox = (ArrayList)dic["item"];
                foreach (Dictionary<string, object> item in postbox)
                {
                    string itemCode = item["item_code"].ToString();
                    GameObject gameObj = null;
                    // The item codes here must match those in Reward. A code with no row shows the
                    // failure popup and is skipped; the items after it are still listed.
                    switch (itemCode)
                    {
                        case "GOLD_X3":
                            gameObj = Instantiate(_buffMail[0], transform.position, Quaternion.identity);
                            break;
                        case "SPEED_X3":
                            gameObj = Instantiate(_buffMail[1], transform.position, Quaternion.identity);
                            break;
                        case "CRAFT_X3":
                            gameObj = Instantiate(_buffMail[2], transform.position, Quaternion.identity);
                            break;
                        case "GOLD_X2":
                            gameObj = Instantiate(_buffMail[3], transform.position, Quaternion.identity);
                            break;
                        case "SPEED_X2":
                            gameObj = Instantiate(_buffMail[4], transform.position, Quaternion.identity);
                            break;
                        case "CRAFT_X2":
                            gameObj = Instantiate(_buffMail[5], transform.position, Quaternion.identity);
                            break;
                        case "GOLD":
                            gameObj = Instantiate(_coinMail, transform.position, Quaternion.identity);
                            break;
                        case "GEM":
                            gameObj = Instantiate(_diaMail, transform.position, Quaternion.identity);
                            break;
                        case "STARTERPACK":
                            gameObj = Instantiate(_packMail[0], transform.position, Quaternion.identity);
                            break;
                        case "MASTERPACK":
                            gameObj = Instantiate(_packMail[1], transform.position, Quaternion.identity);
                            break;
                        case "VIP30":
                            gameObj = Instantiate(_packMail[2], transform.position, Quaternion.identity);
                            break;
                        case "MONKEYPACK":
                            gameObj = Instantiate(_packMail[3], transform.position, Quaternion.identity);
                            break;
                        case "STORK":
                            gameObj = Instantiate(_storkMail, transform.position, Quaternion.identity);
                            break;
                        case "NOADS":
                            gameObj = Instantiate(_noAdsMail, transform.position, Quaternion.identity);
                            break;
                        case "WP":
                            gameObj = Instantiate(_goblinMail[0], transform.position, Quaternion.identity);
                            break;
                        case "SD":
                            gameObj = Instantiate(_goblinMail[1], transform.position, Quaternion.identity);
                            break;
                        case "HM":
                            gameObj = Instantiate(_goblinMail[2], transform.position, Quaternion.identity);
                            break;
                        case "PT":
                            gameObj = Instantiate(_goblinMail[3], transform.position, Quaternion.identity);
                            break;
                        case "Ach_W":
                            gameObj = Instantiate(_achMail[0], transform.position, Quaternion.identity);
                            break;
                        case "Ach_S":
                            gameObj = Instantiate(_achMail[1], transform.position, Quaternion.identity);
                            break;
                        case "Ach_H":
                            gameObj = Instantiate(_achMail[2], transform.position, Quaternion.identity);
                            break;
                        case "Ach_P":
                            gameObj = Instantiate(_achMail[3], transform.position, Quaternion.identity);
                            break;
                        default:
                            _popUpManager.FailPopUp(4);
                            continue;
                    }

                    // SetParent keeps world scale by default, so the local scale is reset to 1.
                    // Without the reset, rows under a scaled canvas would come out the wrong size.
                    gameObj.transform.SetParent(_mailTr);
                    gameObj.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                    gameObj.SetActive(true);
                    Mail mail = gameObj.GetComponent<Mail>();
                    // expire_sec is parsed as a float and item_count as a double. The row keeps
                    // this manager so it can call PostboxItemUse with its uid.
                    float dT = float.Parse(item["expire_sec"].ToString());
                    double mount = double.Parse(item["item_count"].ToString());
                    mail.Init(this, item["uid"].ToString(), mount, dT, item["message"].ToString());
                    mailCount = mailCount + 1;
                }

                // Called only when the reply has an "item" list. A reply without one leaves
                // mailCount at 0 and falls into the empty state below.
                _rectOffset.MailCount(mailCount);
            }
            // The flag at _markOn[1] and the blank and caution texts follow whether any row was
            // built. Skipped unknown codes do not count.
            if (mailCount.Equals(0))
            {
                _gameManager._markOn[1] = false;
                _gameManager.CheckMark();
                _cautionText.SetActive(false);
                _mailBlankText.SetActive(true);
                _mailCount = false;
            }
            else
            {
                _gameManager._markOn[1] = true;
                _gameManager.CheckMark();
                _cautionText.SetActive(true);
                _mailBlankText.SetActive(false);
                _mailCount = true;
            }
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
    }

    /// <summary>
    /// The reward is granted only after the server confirms the claim, and the row is kept in
    /// _delMail until then.
    /// </summary>
    public void PostboxItemUse(string itemUID, GameObject obj)
    {
        _popUpManager._loadingPopUp.SetActive(true);

        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnPostboxDelegate = OnPostboxItemUse;
        _playNANOO.PostboxItemUse(itemUID);

        _delMail = obj;
    }
    void OnPostboxItemUse(Dictionary<string, object> dic)
    {
        _popUpManager._loadingPopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            string itemCode = dic["item_code"].ToString();
            double itemCount = double.Parse(dic["item_count"].ToString());
            // Reward runs before the row is removed, so the grant happens even though
            // DelPostboxItem then refetches the list.
            Reward(itemCode, itemCount);
            DelPostboxItem();
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
            _delMail = null;
        }
        else
        {
            _popUpManager.FailPopUp(4);
            _delMail = null;
        }
    }

    /// <summary>
    /// After destroying the claimed row it refetches the mailbox without switching screens, then
    /// raises NanooMailEventEnd. With no subscriber the event is null, and the
    /// NullReferenceException is caught and ignored.
    /// </summary>
    private void DelPostboxItem()
    {
        if(_delMail != null)
        { 
            Destroy(_delMail);
            _delMail = null;
            
            PostboxItem(false);
            try
            {
                NanooMailEventEnd();
            }
            catch(System.NullReferenceException)
            {

            }
        }
    }

    public void MailEventStart()
    {
        NanooMailEventStart();
    }

    /// <summary>
    /// The meaning of count depends on the code. Buff codes pass it to MailUpgrade, GOLD and GEM
    /// add it to the currency, goblin codes truncate it to a bag tier, achievement codes truncate
    /// it to an achievement value, and pack codes ignore it. For example, GOLD with 5000 adds 5000
    /// to _coin and plays the coin fly animation three times from the prefab chosen by _PrefabNum.
    /// </summary>
    void Reward(string code, double count)
    {
        switch (code)
        {
            case "GOLD_X3":
                _shopBuff[1].MailUpgrade(count);
                break;
            case "SPEED_X3":
                _shopBuff[2].MailUpgrade(count);
                break;
            case "CRAFT_X3":
                _shopBuff[0].MailUpgrade(count);
                break;
            case "GOLD_X2":
                _ad_MakeDouble[1].MailUpgrade(count);
                break;
            case "SPEED_X2":
                _ad_MakeDouble[2].MailUpgrade(count);
                break;
            case "CRAFT_X2":
                _ad_MakeDouble[0].MailUpgrade(count);
                break;
            case "GOLD":
                _gameManager._coin = _gameManager._coin + count;
                _gameManager.StartItemMoveAniCoroutine(3, _gameManager._boxCoinPrefab[_gameManager._PrefabNum], _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                break;
            case "GEM":
                _gameManager._diamond = _gameManager._diamond + count;
                _gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                break;
            case "MASTERPACK":
                _shopManager.GetSpecial("masterpack_tier15");
                break;
            case "STARTERPACK":
                _shopManager.GetSpecial("starterpack_tier8");
                break;
            case "VIP30":
                // VIP30 first leaves the current screen, and VipCoroutine grants the pack one
                // second later.
                _gameManager.ClickBackBtn();
                StartCoroutine(VipCoroutine());
                break;
            case "MONKEYPACK":
                _shopManager.GetSpecial("limited_warrior_pack_tier15");
                break;
            case "STORK":
                _shopManager.MailStorkReward(count);
                break;
            case "NOADS":
                _shopManager.PayCheck();
                break;
            case "WP":
                StartObjPool(0, (int)count);
                break;
            case "SD":
                StartObjPool(1, (int)count);
                break;
            case "HM":
                StartObjPool(2, (int)count);
                break;
            case "PT":
                StartObjPool(3, (int)count);
                break;
            case "Ach_W":
                _achieveWeapon.CheckAchieve((int)count);
                break;
            case "Ach_S":
                _achieveShield.CheckAchieve((int)count);
                break;
            case "Ach_H":
                _achieveHelmet.CheckAchieve((int)count);
                break;
            case "Ach_P":
                _achievePet.CheckAchieve((int)count);
                break;
            default:
                _popUpManager.FailPopUp(4);
                break;
        }
    }

    /// <summary>
    /// Places one pooled goblin bag at a random point inside the hammer area and parents it to the
    /// tab folder for its kind. For example, code SD with count 4 gives a tier-4 bag under
    /// _tapForder[1]. The position is set before parenting, and assigning transform.parent keeps
    /// the world position.
    /// </summary>
    private void StartObjPool(int typeNum, int lv)
    {
        Vector2 vec = new Vector2(UnityEngine.Random.Range(_gameManager._makeHammerXpos[0], _gameManager._makeHammerXpos[1]), UnityEngine.Random.Range(_gameManager._makeHammerYpos[0], _gameManager._makeHammerYpos[1]));
        GameObject gobligeBagObj = CObjectPool.current.GetObject(_gameManager._goblineBagPrefab);
        gobligeBagObj.GetComponent<MouseEventGobline>()._tearLevel = lv;
        gobligeBagObj.transform.position = vec;
        gobligeBagObj.transform.parent = _gameManager._tapForder[typeNum].transform;
        gobligeBagObj.SetActive(true);
    }

    IEnumerator VipCoroutine()
    {
        yield return new WaitForSeconds(1f);
        _shopManager.GetSpecial("vip30_tier25");
    }

    /// <summary>
    /// Called only after a successful cloud restore. Its callback closes the load popup and shows
    /// the load success message, so that message waits until the mailbox is cleared.
    /// </summary>
    private void PostboxClear()
    {
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnPostboxDelegate = OnPostboxClear;
        _playNANOO.PostboxClear();
    }
    void OnPostboxClear(Dictionary<string, object> dic)
    {
        _popUpManager._loadPopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            _popUpManager.SaveLoadSuccess(false);
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
    }

    public void PostboxSubscriptionRegister(string productUID)
    {
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnPostboxDelegate = OnPostboxSubscriptionRegister;
        _playNANOO.PostboxSubscriptionRegister(productUID);
    }

    /// <summary>
    /// On success the VIP welcome items are mailed and VIP is set for 30.
    /// </summary>
    void OnPostboxSubscriptionRegister(Dictionary<string, object> dic)
    {
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            StartCoroutine(SetFirstVipCoroutine());
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
    }

    /// <summary>
    /// Sends 200 GEM and 60 each of the three x3 buffs as 7-day mails tagged "VIP", with 0.2 s
    /// between sends. Each send overwrites the postbox slot with the same OnPostboxItemSend. The
    /// mark and VIP state are set after the last send is started, without waiting for its reply.
    /// </summary>
    IEnumerator SetFirstVipCoroutine()
    {
        PostboxItemSend("GEM", 200, 7, "VIP");//우편지급으로 변경
        yield return new WaitForSeconds(.2f);
        PostboxItemSend("CRAFT_X3", 60, 7, "VIP");//우편지급으로 변경
        yield return new WaitForSeconds(.2f);
        PostboxItemSend("GOLD_X3", 60, 7, "VIP");//우편지급으로 변경
        yield return new WaitForSeconds(.2f);
        PostboxItemSend("SPEED_X3", 60, 7, "VIP");//우편지급으로 변경
        _gameManager._markOn[1] = true;
        _gameManager.CheckMark();
        _shopManager.SetVip(true, 30);
    }

    public void RankingRecord(double score, string jsonData)
    {
        // The reply status is read but has no effect either way. The nation code is "US" until
        // SetLanguage has run.
        if (!_test) {
            _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
            _playNANOO.RankingRecord(_ranking_uid, _nationCode, score, jsonData,
                dic =>
                {
                    if (dic["status"].Equals(ResultType.SUCCESS))
                    {
                        //success
                    }
                    else
                    {
                        //fail
                    }
                }
            );
        }
    }

    /// <summary>
    /// num selects what the result updates: 0 sets both new and current rank, 1 only the new rank,
    /// and 2 shows the player's own row by nickname. Any other num, and any failed reply, changes
    /// nothing.
    /// </summary>
    public void RankingMy(int num)
    {
        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOO.RankingMy(_ranking_uid,
            dic =>
            {
                if (dic["status"].Equals(ResultType.SUCCESS))
                {
                    switch (num)
                    {
                        case 0:
                            _rankingManager._newRanking = _rankingManager._curRanking = int.Parse(dic["ranking"].ToString());
                            break;
                        case 1:
                            _rankingManager._newRanking = int.Parse(dic["ranking"].ToString());
                            break;
                        case 2:
                            _rankingManager.MyRankingView(dic["nickname"].ToString());
                            break;
                    }
                }
            }
        );
    }

    public void ViewRanking()
    {
        // When CheckUser is true, the popup appears and no ranking request is sent.
        if (_rankingManager.CheckUser())
        {
            _popUpManager.RankCrackPopUp();
        }
        else
        {
            try
            {
                _popUpManager._loadPopUp.SetActive(true);
                // The player's own rank and the top 50 are requested at the same time, and their
                // callbacks run independently.
                RankingMy(2);
            
                _playNANOO.Ranking(_ranking_uid, 50,
                dic =>
                {
                    if (dic["status"].Equals(ResultType.SUCCESS))
                    {
                        // The ranking tab opens on success even with an empty list. RankingView
                        // only runs when there is at least one entry, and it gets nicknames and
                        // player data in rank order.
                        _gameManager.ClickMainBtn(8);
                        if (dic.ContainsKey("order"))
                        {
                            ArrayList ranking = (ArrayList)dic["order"];
                            ArrayList nickname = new ArrayList();
                            ArrayList player_data = new ArrayList();

                            if (ranking.Count > 0)
                            {                                
                                foreach (Dictionary<string, object> rank in ranking)
                                {
                                    nickname.Add(rank["nickname"].ToString());
                                    player_data.Add(rank["player_data"].ToString());
                                }

                                _rankingManager.RankingView(nickname, player_data, ranking.Count);
                            }
                        }
                    }
                    else
                    {
                        if (dic["status"].Equals(ResultType.INTERNET))
                        {
                            _popUpManager.FailPopUp(1);
                        }
                        else
                        {
                            _popUpManager.FailPopUp(4);
                        }
                    }
                    // Reached for every status, so the load popup closes on success and failure
                    // alike.
                    _popUpManager._loadPopUp.SetActive(false);
                });
            }
            catch (System.NullReferenceException)
            {
                _popUpManager.FailPopUp(4);
            }
        }
    }

    /// <summary>
    /// Sets both the plugin's language and the ranking nation from _langNum. Any value outside 0 to
    /// 14 falls back to the same values as 0. For example, 7 gives pt_BR and BR.
    /// </summary>
    private void SetLanguage()
    {
        switch (_langNum)
        {
            case 0://English(United States)
                _nanooGames.GameLanguage = "en_US";
                _nationCode = "US";
                break;
            case 1://Korean(South Korea)
                _nanooGames.GameLanguage = "ko_KR";
                _nationCode = "KR";
                break;
            case 2://French(France)
                _nanooGames.GameLanguage = "fr_FR";
                _nationCode = "FR";
                break;
            case 3://German(Germany)
                _nanooGames.GameLanguage = "de_DE";
                _nationCode = "DE";
                break;
            case 4://Indonesian(Indonesia)
                _nanooGames.GameLanguage = "id_ID";
                _nationCode = "ID";
                break;
            case 5://Italian(Italy)
                _nanooGames.GameLanguage = "it_IT";
                _nationCode = "IT";
                break;
            case 6://Japanese(Japan)
                _nanooGames.GameLanguage = "ja_JP";
                _nationCode = "JP";
                break;
            case 7://Portuguese(Brazil)
                _nanooGames.GameLanguage = "pt_BR";
                _nationCode = "BR";
                break;
            case 8://Russian(Russia)
                _nanooGames.GameLanguage = "ru_RU";
                _nationCode = "RU";
                break;
            case 9://Spanish(Spain)
                _nanooGames.GameLanguage = "es_ES";
                _nationCode = "ES";
                break;
            case 10://Turkish(Turkey)
                _nanooGames.GameLanguage = "tr_TR";
                _nationCode = "TR";
                break;
            case 11://Chinese(China), simplified
                _nanooGames.GameLanguage = "zh_CN";
                _nationCode = "CN";
                break;
            case 12://Chinese(Taiwan), traditional
                _nanooGames.GameLanguage = "zh_TW";
                _nationCode = "TW";
                break;
            case 13://Thai(Thailand)
                _nanooGames.GameLanguage = "th_TH";
                _nationCode = "TH";
                break;
            case 14://Vietnamese(Vietnam)
                _nanooGames.GameLanguage = "vi_VN";
                _nationCode = "VN";
                break;
            default://English(United States)
                _nanooGames.GameLanguage = "en_US";
                _nationCode = "US";
                break;
        }
        
    }

    /*------------ SaveLoad -------------*/


    public void StorageSave()
    {
        // The storage key is the platform social user id, read at the moment of saving. If no one
        // is signed in, that id does not identify the player, so nothing is saved.
        if (!Social.localUser.authenticated)
        {
            _popUpManager.FailPopUp(5);
        }
        else if (gameUUID != null && gameNickname != null)
        {
            userID = Social.localUser.id;
            StorageSaveCheck();
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
    }

    public void StorageSaveCheck()
    {
        // The save popup stays open until OnStorageSave. EndTimeSave runs before JsonSave reads
        // Save.txt, so whatever it stores there is in the upload.
        _popUpManager._savePopUp.SetActive(true);

        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);

        _saveLoadData.EndTimeSave();

        string s = JsonSave();
        _playNANOOHandler.OnStorageDelegate = OnStorageSave;
        // The saved JSON is stored under userID, the social id set by StorageSave.
        _playNANOO.StorageSave(userID, s, false); //storeid, value, canmove(mail)
    }


    void OnStorageSave(Dictionary<string, object> dic)
    {
        _popUpManager._savePopUp.SetActive(false);
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            _popUpManager.SaveLoadSuccess(true);
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager.FailPopUp(4);
        }
        Debug.Log(3333);
    }

    public string JsonSave()
    {
        // Subscribers receive the whole Save.txt and copy the tags they own into the dictionary.
        ES2Data tempES2 = ES2.LoadAll("Save.txt");

        Dictionary<string, string> tags = new Dictionary<string, string>();

        // Dictionary.Add throws on a duplicate key, so NanooSaveEvent subscribers must not add
        // UUID or NickName again.
        tags.Add("UUID", gameUUID);
        tags.Add("NickName", gameNickname);

        NanooSaveEvent(tempES2, tags);

        return JsonWriter.Serialize(tags);
    }


    void StorageLoadCheck(string data)
    {
        // The JSON is parsed before DeleteAll, so data that fails to parse throws here and leaves
        // the local save as it was.
        Dictionary<string, string> tempData = JsonReader.Deserialize<Dictionary<string, string>>(data);
        // The local save is wiped first so the restore starts clean. Only UUID and NickName are
        // written back here; the other tags are left to NanooLoadEvent subscribers.
        _saveLoadData.DeleteAll();
        if (tempData.ContainsKey("UUID"))
        {
            ES2.Save(tempData["UUID"], _saveFileName + "UUID");
        }

        if (tempData.ContainsKey("NickName"))
        {
            ES2.Save(tempData["NickName"], _saveFileName + "NickName");
        }

        // These three tags are always forced to the same values after a restore, whatever the
        // cloud data held.
        ES2.Save(3, _saveFileName + "ScPro");
        ES2.Save(true, _saveFileName + "PFir");
        ES2.Save(true, _saveFileName + "GDRP");


        // Raised without a null check. The identity fields in memory are not updated here; they
        // change on the next Load event.
        NanooLoadEvent(tempData);
    }

    /// <summary>
    /// Restores from a JSON string given by the caller without contacting the server, and so does
    /// not clear the mailbox.
    /// </summary>
    public void JsonLoad(string data)
    {
        StorageLoadCheck(data);
        _popUpManager.SaveLoadSuccess(false);
    }

    public void StorageLoad()
    {
        _popUpManager._saveLoadPopUp.SetTrigger("Close");

        if (_test)
        {
            // Test mode loads with the userID that Load set and skips social sign-in.
            StorageLoadCheck();
        }
        else
        {
            if (Social.localUser.authenticated)
            {
                if (gameUUID != null && gameNickname != null)
                {
                    userID = Social.localUser.id;
                    StorageLoadCheck();
                }
                else
                {
                    _popUpManager.FailPopUp(4);
                }
            }
            else
            {
                // When not signed in, the player is asked to sign in first. A refused or failed
                // sign-in shows popup 5.
                Social.localUser.Authenticate(success =>
                {
                    if (success)
                    {
                        if (gameUUID != null && gameNickname != null)
                        {
                            userID = Social.localUser.id;
                            StorageLoadCheck();
                        }
                        else
                        {
                            _popUpManager.FailPopUp(4);
                        }
                    }
                    else
                    {
                        _popUpManager.FailPopUp(5);
                    }
                });
            }
        }
    }

    private void StorageLoadCheck()
    {
        // Stays open until the restore finishes. The failure branches of OnStorageLoad close it,
        // and on success OnPostboxClear closes it.
        _popUpManager._loadPopUp.SetActive(true);

        _playNANOO.SetInfo(gameUUID, gameNickname, versionCode);
        _playNANOOHandler.OnStorageDelegate = OnStorageLoad;
        _playNANOO.StorageLoad(userID);
    }

    void OnStorageLoad(Dictionary<string, object> dic)
    {
        if (dic["status"].Equals(ResultType.SUCCESS))
        {
            // Formats whatever object the plugin returned as text before parsing it as JSON.
            string value = string.Format("{0}", dic["value"]);
            
            StorageLoadCheck(value);

            // Started only after the local restore has finished, so the load popup stays up across
            // both steps.
            PostboxClear();
        }
        else if (dic["status"].Equals(ResultType.INTERNET))
        {
            _popUpManager._loadPopUp.SetActive(false);
            _popUpManager.FailPopUp(1);
        }
        else
        {
            _popUpManager._loadPopUp.SetActive(false);
            _popUpManager.FailPopUp(4);
        }
    }

    public void CopyId()
    {
        // Copies the UUID held in memory, which a cloud restore changes on disk only.
        UniClipboard.SetText(gameUUID);
        _popUpManager._copyIdPopUpAni.gameObject.SetActive(true);
        _popUpManager._copyIdPopUpAni.SetTrigger("Caution");
    }

    /*-------------Community-------------*/

    public void FacebookFanPage()
    {
        // Code before a coroutine's first yield runs inside StartCoroutine, so the page opens at
        // once and the coroutine ends one frame later.
        StartCoroutine(_FacebookFanPage());
    }
    public void TwitterFanPage()
    {
        StartCoroutine(_TwitterFanPage());
    }

    IEnumerator _FacebookFanPage()
    {
        _nanooGames.FacebookFanPage();
        yield return null;
    }

    IEnumerator _TwitterFanPage()
    {
        _nanooGames.TwitterFanPage();
        yield return null;
    }
}
