/*
 * Sells in-app products through Unity IAP and applies what each purchase grants, while keeping the
 * starter-offer, VIP and warrior-buff countdowns and several purchase flags in ES2 storage. Start
 * registers fifteen consumable product ids, and once the store answers, OnInitialized fills the
 * price labels and caches a JSON description per product in _skuInform. A buy button number maps
 * to a product id, ProcessPurchase hands the receipt and cached description to _naNooManager, and
 * ReceiptSucceeded turns a product id into diamonds or pack rewards through GetDiamond and
 * GetSpecial. Save and load events from SaveLoadData and NaNooManager are subscribed only while
 * enabled; they restore flags and subtract elapsed time from the timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Events;

public class ShopManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the controller and extension provider survive across instances, and IsInitialized
    /// stops a second store initialization once both are set.
    /// </summary>
    public static IStoreController storeController;
    static IExtensionProvider extensionProvider;

    private PopUpManager _popUpManager;
    private GameManager _gameManager;
    private PlayerState _playerState;
    private SpecialShopItem _specialShopItem;
    private AdManager _adManager;
    public NaNooManager _naNooManager;

    public RectTransform _safeAreaController;

    /// <summary>
    /// These four references are never assigned in this class, yet GetSpecial, SetShopPosPannel and
    /// Load dereference them.
    /// </summary>
    [HideInInspector] public WarriorUpgrade_Level _level;
    public EquipWeapon[] _equipWeapons;
    [HideInInspector] public WarriorUpgrade_MakeStar _makeStar;
    [HideInInspector] public WarriorUpgrade_CombineStar _combineStar;
    [HideInInspector] public ClickBtnCount _clickBtnCount;

    public GameObject[] _packs;
    public GameObject[] _Info;
    public GameObject _starterClock;
    public Text _starterTimerText;
    public Text[] _priceText;
    public Text[] _popUpPriceText;
    public Text[] _currencyText;
    /// <summary>
    /// Seconds left on the starter offer. The default 259200 is what the countdown starts from on a
    /// first run, and StarterTimerCountCoroutine shows it as 72:00:00.
    /// </summary>
    public float _starterRemainTime = 259200f;
    /// <summary>
    /// One JSON product description per purchasable product, indexed in the same order as the
    /// ClickBuyBtn numbers (0 starter, 1 to 6 diamonds, 7 VIP, and so on up to 14), filled by
    /// OnInitialized.
    /// </summary>
    private string[] _skuInform = new string[15];

    /// <summary>
    /// Stays true until BuyProductID runs, so OnPurchaseFailed stays silent for failures reported
    /// before any purchase was started this session.
    /// </summary>
    public bool _first = true;
    /// <summary>
    /// Largest diamond bundle bought so far, counting only the 1100-and-up bundles; persisted under
    /// the DiaBC tag.
    /// </summary>
    public int _diaBuyCount;

    public GameObject _vipIcon;
    public GameObject _vipLockBtn;
    public Text[] _vipTimerText;
    public GameObject _bestVipIcon;
    public GameObject _vipTimerIcon;
    /// <summary>
    /// VIP time left, in seconds; _storkMaxTime caps it at 30 days (2,592,000 seconds) when
    /// restored from storage.
    /// </summary>
    public float _storkRemainTime;
    public float _storkMaxTime = 30f * 86400f;

    public GoblineShop[] _goblineShop;

    public Button _shopOnClick;

    public Text _warriorBuffTimerText;
    /// <summary>
    /// Warrior buff time left, in seconds. Each warrior pack purchase adds _storkMaxTime, and
    /// WarriorBuffTimerCoroutine takes 60 off per minute.
    /// </summary>
    public float _warriorBuffRemainTime;

    private const string STARTER_PACK = "starterpack_tier8";
    private const string MASTER_PACK = "masterpack_tier15";
    private const string VIP_PACK = "vip30_tier25";
    private const string WARRIOR_PACK = "limited_warrior_pack_tier15";
    private const string GOBLINE_EQUIP_PACK = "buy_equipment_tier3";
    private const string GOBLINE_FOREST_PACK = "tier10_pack_tier7";
    private const string GOBLINE_BEACH_PACK = "tier17_pack_tier10";
    private const string GOBLINE_DESERT_PACK = "tier25_pack_tier13";
    private const string GOBLINE_VOLCANO_PACK = "tier33_pack_tier14";
    private const string DIAMOND_200 = "gem_200_tier2";
    private const string DIAMOND_525 = "gem_525_tier5";
    private const string DIAMOND_1100 = "gem_1100_tier10";
    private const string DIAMOND_2300 = "gem_2300_tier20";
    private const string DIAMOND_6000 = "gem_6000_tier50";
    private const string DIAMOND_12500 = "gem_12500_tier60";

    /// <summary>
    /// Every ES2 write key is this prefix plus a tag such as "SpBuy", while ES2Data lookups in the
    /// load handlers use the bare tag.
    /// </summary>
    string _saveFileName = "Save.txt?tag=";

    /// <summary>
    /// Cached wait objects, reused by every timer coroutine so a tick does not allocate a new
    /// WaitForSeconds.
    /// </summary>
    private WaitForSeconds _oneSecond = new WaitForSeconds(1f);
    private WaitForSeconds _oneMinute = new WaitForSeconds(60f);

    private void Awake()
    {
        // All four managers come from the parent object's ParentComponent, so this component must
        // sit under a parent that has one.
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager; 
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
        _adManager = transform.parent.GetComponent<ParentComponent>()._adManager;
        _specialShopItem = GetComponent<SpecialShopItem>();
    }

    private void OnEnable()
    {
        // Every handler added here is removed in OnDisable, so a disabled or destroyed shop no
        // longer receives save or load events.
        SaveLoadData.LoadEventManager += Load;
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += PauseOnLoad;
        SaveLoadData.TimeSaveEvent += TimeSave;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    private void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= PauseOnLoad;
        SaveLoadData.TimeSaveEvent -= TimeSave;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    void Start()
    {
        InitializePurchasing();
    }

    private bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }

    /// <summary>
    /// Registers each product id as a consumable under the same id for the Apple App Store and
    /// Google Play. UnityPurchasing.Initialize then answers through OnInitialized or
    /// OnInitializeFailed on this object.
    /// </summary>
    public void InitializePurchasing()
    {
        // Once the static controller exists, a new instance reuses it instead of initializing the
        // store again.
        if (IsInitialized())
        { return; }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(STARTER_PACK, ProductType.Consumable, new IDs
        {
            { STARTER_PACK, AppleAppStore.Name },
            { STARTER_PACK, GooglePlay.Name },
        });

        builder.AddProduct(MASTER_PACK, ProductType.Consumable, new IDs
        {
            { MASTER_PACK, AppleAppStore.Name },
            { MASTER_PACK, GooglePlay.Name },
        });

        builder.AddProduct(VIP_PACK, ProductType.Consumable, new IDs
        {
            { VIP_PACK, AppleAppStore.Name },
            { VIP_PACK, GooglePlay.Name },
        });

        builder.AddProduct(WARRIOR_PACK, ProductType.Consumable, new IDs
        {
            { WARRIOR_PACK, AppleAppStore.Name },
            { WARRIOR_PACK, GooglePlay.Name },
        });

        builder.AddProduct(GOBLINE_EQUIP_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_EQUIP_PACK, AppleAppStore.Name },
            { GOBLINE_EQUIP_PACK, GooglePlay.Name },
        });

        builder.AddProduct(GOBLINE_FOREST_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_FOREST_PACK, AppleAppStore.Name },
            { GOBLINE_FOREST_PACK, GooglePlay.Name },
        });

        builder.AddProduct(GOBLINE_BEACH_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_BEACH_PACK, AppleAppStore.Name },
            { GOBLINE_BEACH_PACK, GooglePlay.Name },
        });

        builder.AddProduct(GOBLINE_DESERT_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_DESERT_PACK, AppleAppStore.Name },
            { GOBLINE_DESERT_PACK, GooglePlay.Name },
        });

        builder.AddProduct(GOBLINE_VOLCANO_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_VOLCANO_PACK, AppleAppStore.Name },
            { GOBLINE_VOLCANO_PACK, GooglePlay.Name },
        });

        builder.AddProduct(DIAMOND_200, ProductType.Consumable, new IDs
        {
            { DIAMOND_200, AppleAppStore.Name },
            { DIAMOND_200, GooglePlay.Name },
        });

        builder.AddProduct(DIAMOND_525, ProductType.Consumable, new IDs
        {
            { DIAMOND_525, AppleAppStore.Name },
            { DIAMOND_525, GooglePlay.Name },
        });

        builder.AddProduct(DIAMOND_1100, ProductType.Consumable, new IDs
        {
            { DIAMOND_1100, AppleAppStore.Name },
            { DIAMOND_1100, GooglePlay.Name },
        });

        builder.AddProduct(DIAMOND_2300, ProductType.Consumable, new IDs
        {
            { DIAMOND_2300, AppleAppStore.Name },
            { DIAMOND_2300, GooglePlay.Name },
        });

        builder.AddProduct(DIAMOND_6000, ProductType.Consumable, new IDs
        {
            { DIAMOND_6000, AppleAppStore.Name },
            { DIAMOND_6000, GooglePlay.Name },
        });

        builder.AddProduct(DIAMOND_12500, ProductType.Consumable, new IDs
        {
            { DIAMOND_12500, AppleAppStore.Name },
            { DIAMOND_12500, GooglePlay.Name },
        });

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Stores the controller and fills the UI from store metadata. The _popUpPriceText slots follow
    /// a different order from _priceText (for example, the master pack is popup slot 9 but price
    /// slot 8), so _priceText needs at least 10 entries and _popUpPriceText at least 13.
    /// </summary>
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        storeController = sc;
        extensionProvider = ep;

        _popUpPriceText[0].text = _priceText[0].text = storeController.products.WithID(STARTER_PACK).metadata.localizedPriceString;
        _priceText[1].text = storeController.products.WithID(DIAMOND_200).metadata.localizedPriceString;
        _priceText[2].text = storeController.products.WithID(DIAMOND_525).metadata.localizedPriceString;
        _popUpPriceText[1].text = _priceText[3].text = storeController.products.WithID(DIAMOND_1100).metadata.localizedPriceString;
        _popUpPriceText[2].text = _priceText[4].text = storeController.products.WithID(DIAMOND_2300).metadata.localizedPriceString;
        _popUpPriceText[3].text = _priceText[5].text = storeController.products.WithID(DIAMOND_6000).metadata.localizedPriceString;
        _popUpPriceText[4].text = _priceText[6].text = storeController.products.WithID(DIAMOND_12500).metadata.localizedPriceString;
        _popUpPriceText[5].text = _priceText[7].text = storeController.products.WithID(VIP_PACK).metadata.localizedPriceString;
        _popUpPriceText[9].text = _priceText[8].text = storeController.products.WithID(MASTER_PACK).metadata.localizedPriceString;
        _popUpPriceText[11].text = _priceText[9].text = storeController.products.WithID(WARRIOR_PACK).metadata.localizedPriceString;
        _popUpPriceText[7].text = storeController.products.WithID(GOBLINE_EQUIP_PACK).metadata.localizedPriceString;
        _popUpPriceText[6].text = storeController.products.WithID(GOBLINE_FOREST_PACK).metadata.localizedPriceString;
        _popUpPriceText[8].text = storeController.products.WithID(GOBLINE_BEACH_PACK).metadata.localizedPriceString;
        _popUpPriceText[10].text = storeController.products.WithID(GOBLINE_DESERT_PACK).metadata.localizedPriceString;
        _popUpPriceText[12].text = storeController.products.WithID(GOBLINE_VOLCANO_PACK).metadata.localizedPriceString;

        // Every currency label shows the starter pack's ISO currency code, so all products are
        // assumed to share one currency.
        for (int i = 0; i < _currencyText.Length; i++)
        {
            _currencyText[i].text = storeController.products.WithID(STARTER_PACK).metadata.isoCurrencyCode;
        }

        // Slot numbers here must match both ClickBuyBtn's case numbers and GetSku's lookup, or the
        // wrong description would be sent with a receipt.
        _skuInform[0] = MakeSku(STARTER_PACK);
        _skuInform[1] = MakeSku(DIAMOND_200);
        _skuInform[2] = MakeSku(DIAMOND_525);
        _skuInform[3] = MakeSku(DIAMOND_1100);
        _skuInform[4] = MakeSku(DIAMOND_2300);
        _skuInform[5] = MakeSku(DIAMOND_6000);
        _skuInform[6] = MakeSku(DIAMOND_12500);
        _skuInform[7] = MakeSku(VIP_PACK);
        _skuInform[8] = MakeSku(GOBLINE_FOREST_PACK);
        _skuInform[9] = MakeSku(GOBLINE_EQUIP_PACK);
        _skuInform[10] = MakeSku(GOBLINE_BEACH_PACK);
        _skuInform[11] = MakeSku(MASTER_PACK);
        _skuInform[12] = MakeSku(GOBLINE_DESERT_PACK);
        _skuInform[13] = MakeSku(WARRIOR_PACK);
        _skuInform[14] = MakeSku(GOBLINE_VOLCANO_PACK);

    }
    /// <summary>
    /// Builds the JSON product description sent along with a receipt. price_amount_micros is the
    /// decimal localized price times one million, so a price of 1.99 becomes "1990000.00", because
    /// a decimal keeps its scale.
    /// </summary>
    private string MakeSku(string product)
    {
        SKUInfo skuInfo = new SKUInfo();
        skuInfo.productId = product;
        skuInfo.type = "inapp";
        skuInfo.price = storeController.products.WithID(product).metadata.localizedPrice.ToString();
        skuInfo.price_amount_micros = (storeController.products.WithID(product).metadata.localizedPrice * 1000000).ToString();
        skuInfo.price_currency_code = storeController.products.WithID(product).metadata.isoCurrencyCode;
        skuInfo.title = storeController.products.WithID(product).metadata.localizedTitle;
        skuInfo.description = storeController.products.WithID(product).metadata.localizedDescription;
        return JsonUtility.ToJson(skuInfo);
    }

    /// <summary>
    /// Any initialization failure shows only failure popup 4. storeController stays null, so later
    /// purchases take BuyProductID's failure path.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        _popUpManager.FailPopUp(4);
    }

    /// <summary>
    /// The reachability check runs before any popup is closed, so with no network the player sees
    /// failure popup 1 and the open popup stays up.
    /// </summary>
    public void ClickBuyBtn(int num)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        { _popUpManager.FailPopUp(1); return; }

        // Only the first active popup among starter, VIP and shop gets its Close trigger, checked
        // in that order.
        if (_popUpManager._starterPopUp.gameObject.activeInHierarchy)
        { _popUpManager._starterPopUp.SetTrigger("Close"); }
        else if (_popUpManager._vipPopUp.gameObject.activeInHierarchy)
        { _popUpManager._vipPopUp.SetTrigger("Close"); }
        else if (_popUpManager._shopPopUp.gameObject.activeInHierarchy)
        { _popUpManager._shopPopUp.SetTrigger("Close"); }

        // Numbers follow the _skuInform order. A number outside 0 to 14 buys nothing, though a
        // popup may already have been closed above.
        switch (num)
        {
            case 0:
                BuyProductID(STARTER_PACK);
                break;
            case 1:
                BuyProductID(DIAMOND_200);
                break;
            case 2:
                BuyProductID(DIAMOND_525);
                break;
            case 3:
                BuyProductID(DIAMOND_1100);
                break;
            case 4:
                BuyProductID(DIAMOND_2300);
                break;
            case 5:
                BuyProductID(DIAMOND_6000);
                break;
            case 6:
                BuyProductID(DIAMOND_12500);
                break;
            case 7:
                BuyProductID(VIP_PACK);
                break;
            case 8:
                BuyProductID(GOBLINE_FOREST_PACK);
                break;
            case 9:
                BuyProductID(GOBLINE_EQUIP_PACK);
                break;
            case 10:
                BuyProductID(GOBLINE_BEACH_PACK);
                break;
            case 11:
                BuyProductID(MASTER_PACK);
                break;
            case 12:
                BuyProductID(GOBLINE_DESERT_PACK);
                break;
            case 13:
                BuyProductID(WARRIOR_PACK);
                break;
            case 14:
                BuyProductID(GOBLINE_VOLCANO_PACK);
                break;
        }
    }

    /// <summary>
    /// The loading popup is shown before any check, and every failure path goes through FailPopUp,
    /// which hides it again.
    /// </summary>
    public void BuyProductID(string productId)
    {
        _first = false;
        _popUpManager._loadingPopUp.SetActive(true);

        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                storeController.InitiatePurchase(product);
            }
            else
            { FailPopUp(); }
        }
        else
        { FailPopUp(); }
    }

    /// <summary>
    /// Returning Pending tells Unity IAP not to finish the transaction yet. It stays open until the
    /// controller's ConfirmPendingPurchase is called for it.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        StartCoroutine(CheckReceiptVerification(args));

        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// There is no yield before the work, so parsing and the verification request both run in the
    /// coroutine's first step, within StartCoroutine itself.
    /// </summary>
    IEnumerator CheckReceiptVerification(PurchaseEventArgs args)
    {

        UnifiedReceipt unifiedReceipt = JsonUtility.FromJson<UnifiedReceipt>(args.purchasedProduct.receipt);

        // A receipt with no payload is treated as a failure, and nothing is sent for verification.
        if (unifiedReceipt != null && !string.IsNullOrEmpty(unifiedReceipt.Payload))
        {
            UnityChannelPurchaseReceipt unityChannelPurchaseReceipt = JsonUtility.FromJson<UnityChannelPurchaseReceipt>(unifiedReceipt.Payload);

            // Sends the product id, the receipt's json and signature, and the cached product JSON
            // from GetSku, so OnInitialized must already have filled _skuInform.
            _naNooManager.ReceiptVerificationAOS(
                 args.purchasedProduct.definition.id, unityChannelPurchaseReceipt.json, unityChannelPurchaseReceipt.signature, GetSku(args.purchasedProduct.definition.id));
        }
        else
        { FailPopUp(); }
        yield return null;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (!_first)
        { FailPopUp(); }
    }

    /// <summary>
    /// Hides the loading popup only if it is showing, then always shows failure popup 2.
    /// </summary>
    private void FailPopUp()
    {
        if (_popUpManager._loadingPopUp.activeInHierarchy)
        { _popUpManager._loadingPopUp.SetActive(false); }
        _popUpManager.FailPopUp(2);
    }

    /// <summary>
    /// Returns the cached JSON for a product id, using the same slots OnInitialized filled; an
    /// unknown id returns null.
    /// </summary>
    string GetSku(string productId)
    {
        string _sku = null;

        switch (productId)
        {
            case STARTER_PACK:
                _sku = _skuInform[0];
                break;
            case DIAMOND_200:
                _sku = _skuInform[1];
                break;
            case DIAMOND_525:
                _sku = _skuInform[2];
                break;
            case DIAMOND_1100:
                _sku = _skuInform[3];
                break;
            case DIAMOND_2300:
                _sku = _skuInform[4];
                break;
            case DIAMOND_6000:
                _sku = _skuInform[5];
                break;
            case DIAMOND_12500:
                _sku = _skuInform[6];
                break;
            case VIP_PACK:
                _sku = _skuInform[7];
                break;
            case MASTER_PACK:
                _sku = _skuInform[11];
                break;
            case GOBLINE_EQUIP_PACK:
                _sku = _skuInform[9];
                break;
            case GOBLINE_FOREST_PACK:
                _sku = _skuInform[8];
                break;
            case GOBLINE_BEACH_PACK:
                _sku = _skuInform[10];
                break;
            case GOBLINE_DESERT_PACK:
                _sku = _skuInform[12];
                break;
            case WARRIOR_PACK:
                _sku = _skuInform[13];
                break;
            case GOBLINE_VOLCANO_PACK:
                _sku = _skuInform[14];
                break;
        }

        return _sku;
    }

    /// <summary>
    /// Grants the reward for a verified product id; an id not listed here grants nothing. Only the
    /// four larger diamond bundles update the highest-bundle record.
    /// </summary>
    public void ReceiptSucceeded(string productId)
    {
        switch (productId)
        {
            case STARTER_PACK:
                GetSpecial(STARTER_PACK);
                break;
            case DIAMOND_200:
                GetDiamond(200, true);
                break;
            case DIAMOND_525:
                GetDiamond(525, true);
                break;
            case DIAMOND_1100:
                GetDiamond(1100, true);
                SetDiaBuyCount(1100);
                break;
            case DIAMOND_2300:
                GetDiamond(2300, true);
                SetDiaBuyCount(2300);
                break;
            case DIAMOND_6000:
                GetDiamond(6000, true);
                SetDiaBuyCount(6000);
                break;
            case DIAMOND_12500:
                GetDiamond(12500, true);
                SetDiaBuyCount(12500);
                break;
            case VIP_PACK:
                GetSpecial(VIP_PACK);
                break;
            case MASTER_PACK:
                GetSpecial(MASTER_PACK);
                break;
            case GOBLINE_EQUIP_PACK:
                GetSpecial(GOBLINE_EQUIP_PACK);
                break;
            case GOBLINE_FOREST_PACK:
                GetSpecial(GOBLINE_FOREST_PACK);
                break;
            case GOBLINE_BEACH_PACK:
                GetSpecial(GOBLINE_BEACH_PACK);
                break;
            case GOBLINE_DESERT_PACK:
                GetSpecial(GOBLINE_DESERT_PACK);
                break;
            case WARRIOR_PACK:
                GetSpecial(WARRIOR_PACK);
                break;
            case GOBLINE_VOLCANO_PACK:
                GetSpecial(GOBLINE_VOLCANO_PACK);
                break;
        }
    }

    /// <summary>
    /// Keeps a running maximum. Buying 2300 and then 1100 leaves 2300, and the value is saved only
    /// when it rises.
    /// </summary>
    void SetDiaBuyCount(int num)
    {
        if (_diaBuyCount < num)
        {
            _diaBuyCount = num;
            ES2.Save<int>(_diaBuyCount, _saveFileName + "DiaBC");
        }
    }

    /// <summary>
    /// Applies a pack's contents and persists its purchase flag, then marks the player as a payer
    /// through PayCheck. PayCheck runs for every name, including unknown ones.
    /// </summary>
    public void GetSpecial(string name)
    {
        switch (name)
        {
            case STARTER_PACK:
                // The starter pack fixes the speed level at 15 and recalculates attack, move and
                // make speeds. It grants 1000 diamonds, schedules SpecialCoin half a second later,
                // and ends the starter countdown with pay true, which leaves the clock objects as
                // they are.
                _playerState._starterSpeed = 15;
                _playerState.AttackSpeedCalculate();
                _playerState.MoveSpeedCalculate();
                _gameManager.MakeSpeedCalculate();
                _gameManager._diamond += 1000;
                _gameManager.StartItemMoveAniCoroutine(5, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                Invoke("SpecialCoin", 0.5f);
                EndSpecial(true);
                ES2.Save<bool>(true, _saveFileName + "SpBuy");
                _packs[0].SetActive(false);
                _bestVipIcon.SetActive(true);

                SetShopPosPannel();
                break;

            case VIP_PACK:
                _naNooManager.PostboxSubscriptionRegister("YOUR_SUBSCRIPTION_ID");
                break;

            case MASTER_PACK:
                _goblineShop[0].GetShopSpecialItem();
                _level.BuyShopPack();
                _adManager._masterBuy = true;
                ES2.Save<bool>(true, _saveFileName + "MsBuy");
                _packs[1].SetActive(false);
                break;

            // If panel 4 is open, raises mark 2 so the player sees the new warrior.
            case WARRIOR_PACK:
                if (_gameManager._panel[4].activeInHierarchy)
                {
                    _gameManager._markOn[2] = true;
                    _gameManager.CheckMark();
                }
                // The buff index is fixed at 6, so only the "Robot" case of the switch runs and
                // _warriorBuy[6] is the flag set.
                const int _buffNum = 6;
                switch (_buffNum)
                {
                    case 2:
                        ES2.Save<bool>(true, _saveFileName + "Mk");
                        break;
                    case 3:
                        ES2.Save<bool>(true, _saveFileName + "Orc");
                        break;
                    case 4:
                        ES2.Save<bool>(true, _saveFileName + "Elf");
                        break;
                    case 5:
                        ES2.Save<bool>(true, _saveFileName + "Monk");
                        break;
                    case 6:
                        ES2.Save<bool>(true, _saveFileName + "Robot");
                        break;
                }
                _playerState._warriorBuy[_buffNum] = true;
                _playerState.CheckPriceBox();

                // Stacks time: with 5 days left, a purchase makes 35 days, which shows as "35d".
                _warriorBuffRemainTime += _storkMaxTime;
                _warriorBuffTimerText.text = WarriorTimeText(_warriorBuffRemainTime);

                ES2.Save<float>(_warriorBuffRemainTime, _saveFileName + "MkBT");
                // Starts the minute ticker only when the buff was not already running, so one
                // ticker at most comes from this path.
                if (!_gameManager._warriorPack)
                {
                    _gameManager._warriorPack = true;
                    StartCoroutine(WarriorBuffTimerCoroutine());
                }
                _combineStar.SetWarrior();
                _makeStar.SetWarrior();
                _gameManager.SetLimitedWarrior(false);
                _packs[2].SetActive(false);
                break;

            // The equipment pack uses shop 1; the four area packs use shop 0 with item numbers 0,
            // 2, 3 and 4 and set matching _goblinSetBuy slots 0 to 3.
            case GOBLINE_EQUIP_PACK:
                _goblineShop[1].GetShopItem(1);
                break;

            case GOBLINE_FOREST_PACK:
                _goblineShop[0].GetShopItem(0);
                _adManager._goblinSetBuy[0] = true;
                ES2.Save<bool>(true, _saveFileName + "FPACK");
                break;

            case GOBLINE_BEACH_PACK:
                _goblineShop[0].GetShopItem(2);
                _adManager._goblinSetBuy[1] = true;
                ES2.Save<bool>(true, _saveFileName + "BPACK");
                break;

            case GOBLINE_DESERT_PACK:
                _goblineShop[0].GetShopItem(3);
                _adManager._goblinSetBuy[2] = true;
                ES2.Save<bool>(true, _saveFileName + "DPACK");
                break;

            case GOBLINE_VOLCANO_PACK:
                _goblineShop[0].GetShopItem(4);
                _adManager._goblinSetBuy[3] = true;
                ES2.Save<bool>(true, _saveFileName + "VPACK");
                break;
        }
        PayCheck();
    }

    void SpecialCoin()
    {
        _specialShopItem.Upgrade();
    }

    /// <summary>
    /// Adds diamonds and plays the diamond fly animation. Only purchases (buy true) mark the player
    /// as a payer.
    /// </summary>
    public void GetDiamond(int num, bool buy)
    {
        _gameManager._diamond += num;
        _gameManager.StartItemMoveAniCoroutine(5, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
        if (buy)
        { PayCheck(); }
    }

    /// <summary>
    /// Runs once: the first call flips _pay, swaps the info panels and saves the Pay flag, and
    /// later calls do nothing.
    /// </summary>
    public void PayCheck()
    {
        if (!_clickBtnCount._pay)
        {
            _clickBtnCount._pay = true;
            SetInfo();
            ES2.Save<bool>(true, _saveFileName + "Pay");
        }
    }

    /// <summary>
    /// Turns VIP on and starts its countdown. A first activation shows "30d" and sets the full 30
    /// days; otherwise time is the seconds left.
    /// </summary>
    public void SetVip(bool first, double time)
    {
        _gameManager._vip = true;
        _vipIcon.SetActive(true);
        _vipTimerIcon.SetActive(true);
        _vipLockBtn.SetActive(true);
        _bestVipIcon.SetActive(false);

        string _vipDate = null;
        if (first)
        {
            _vipDate = "30d";
        }
        else
        {
            // Shows whole days if any, else whole hours. For example 90000 seconds shows "1d" and
            // 7200 shows "2h", while under one hour leaves the label null.
            TimeSpan ts = TimeSpan.FromSeconds(time);

            if (ts.Days > 0)
            {
                _vipDate = ts.Days.ToString() + "d";
            }
            else if (ts.Hours > 0)
            {
                _vipDate = ts.Hours.ToString() + "h";
            }
        }

        for (int i = 0; i < _vipTimerText.Length; i++)
        {
            _vipTimerText[i].text = _vipDate;
        }

        if (first)
        {
            _storkRemainTime = _storkMaxTime;
        } 
        else
        {
            _storkRemainTime = (float)time;
        }

        // Each call starts another StorkTimerCountCoroutine.
        StartCoroutine(StorkTimerCountCoroutine());
    }

    /// <summary>
    /// doubleTime is taken as minutes, so 1440 adds 86400 seconds. Nothing caps the total here;
    /// only CheckVipStork clamps to _storkMaxTime.
    /// </summary>
    public void MailStorkReward(double doubleTime)
    {
        _storkRemainTime += (float)doubleTime * 60;
        StartCoroutine(StorkTimerCountCoroutine());
    }

    /// <summary>
    /// Shows the starter time as HH:MM:SS once per second. 3725 seconds shows "01:02:05" (hours 1,
    /// minutes 125/60 cut to 2, seconds 5).
    /// </summary>
    IEnumerator StarterTimerCountCoroutine()
    {
        do
        {
            float _hourTimerFloat = Mathf.Floor(_starterRemainTime / 3600);
            float _minTimerFloat = (_starterRemainTime % 3600) / 60;
            float _secTimerFloat = ((_starterRemainTime % 3600) % 60);
            _starterTimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)_hourTimerFloat, (int)_minTimerFloat, (int)_secTimerFloat);
            yield return _oneSecond;
            // The decrement runs after the wait. If EndSpecial set the time to 0 meanwhile, it
            // drops to -1, the loop exits and the clock is hidden.
            _starterRemainTime -= 1;
        } 
        while (_starterRemainTime >= 1);

        EndSpecial(false);
    }

    /// <summary>
    /// Ends the starter offer and saves 0 under SpT. TimeLoad reads that 0 as "offer over" and
    /// TimeSave skips zero, so the stored 0 stays. Only pay false hides the clock and timer text.
    /// </summary>
    public void EndSpecial(bool pay)
    {
        if (!pay)
        {
            _starterClock.SetActive(false);
            _starterTimerText.gameObject.SetActive(false);
        }

        _starterRemainTime = 0;
        ES2.Save<float>(_starterRemainTime, _saveFileName + "SpT");
    }

    /// <summary>
    /// Shows _Info[1] for payers and _Info[0] otherwise, never both.
    /// </summary>
    void SetInfo()
    {
        if (_clickBtnCount._pay)
        {
            _Info[1].SetActive(true);
            _Info[0].SetActive(false);
        }
        else
        {
            _Info[0].SetActive(true);
            _Info[1].SetActive(false);
        }
    }

    /// <summary>
    /// Restores or ends the warrior buff from loaded time. With buy true, it starts the ticker and
    /// hides pack 2 if warrior 6 is owned. With buy false, it clears the running flag and stores 0
    /// once the time is used up. Both paths refresh the star upgrade panels.
    /// </summary>
    private void SetWarriorPack(bool buy)
    {
        if (buy)
        {
            _gameManager._warriorPack = true;
            StartCoroutine(WarriorBuffTimerCoroutine());
            _warriorBuffTimerText.text = WarriorTimeText(_warriorBuffRemainTime);
            if (_playerState._warriorBuy[6])
            {
                _packs[2].SetActive(false);
            }
        }
        else
        {
            _gameManager._warriorPack = false;
            if (_warriorBuffRemainTime <= 0)
            {
                _warriorBuffRemainTime = 0;
                ES2.Save<float>(_warriorBuffRemainTime, _saveFileName + "MkBT");
            }
        }
        _combineStar.SetWarrior();
        _makeStar.SetWarrior();
    }

    /// <summary>
    /// Ticks once a minute. When the time reaches zero or below, it ends the buff through
    /// SetWarriorPack(false) and stops; otherwise it refreshes the label.
    /// </summary>
    IEnumerator WarriorBuffTimerCoroutine()
    {
        while (true)
        {
            yield return _oneMinute;
            _warriorBuffRemainTime -= 60;
            if (_warriorBuffRemainTime <= 0)
            {
                SetWarriorPack(false);
                yield break;
            }
            _warriorBuffTimerText.text = WarriorTimeText(_warriorBuffRemainTime);
        }
    }

    /// <summary>
    /// Counts which of three shop packs are gone: master pack hidden by the level and tear
    /// thresholds, starter speed 15, warrior 6 owned. The count picks the safe-area bottom offset,
    /// with separate values when _s8Plus is set; a count of 0 leaves the offset unchanged.
    /// </summary>
    private void SetShopPosPannel()
    {
        int _useNum = 0;  
        // Needs at least three _equipWeapons entries; Load applies the same thresholds to the
        // master-pack ad flag.
        if (_level._curLevel >= 1200 && _equipWeapons[0]._maxMakeTearLevel >= 40 && _equipWeapons[1]._maxMakeTearLevel >= 40 && _equipWeapons[2]._maxMakeTearLevel >= 40)
        { 
            _packs[1].SetActive(false);
            _useNum++;
        }
        if (_playerState._starterSpeed.Equals(15))
        { _useNum++; }
        if (_playerState._warriorBuy[6])
        { _useNum++; }

        if (_gameManager._s8Plus)
        {
            switch (_useNum)
            {
                case 3:
                    _safeAreaController.offsetMin = new Vector2(0, -2050);
                    break;
                case 2:
                    _safeAreaController.offsetMin = new Vector2(0, -2250);
                    break;
                case 1:
                    _safeAreaController.offsetMin = new Vector2(0, -2400);
                    break;
            }
        }
        else
        {
            switch (_useNum)
            {
                case 3:
                    _safeAreaController.offsetMin = new Vector2(0, -2150);
                    break;
                case 2:
                    _safeAreaController.offsetMin = new Vector2(0, -2350);
                    break;
                case 1:
                    _safeAreaController.offsetMin = new Vector2(0, -2500);
                    break;
            }
        }
    }

    public void ClickShopBtn()
    {
        _shopOnClick.onClick.Invoke();
    }

    /// <summary>
    /// Counts VIP time down by 60 each minute. Because it is a do-while, it always waits at least
    /// one minute, then turns VIP off and deletes the saved STRT value.
    /// </summary>
    IEnumerator StorkTimerCountCoroutine()
    {
        do
        {
            yield return _oneMinute;
            _storkRemainTime -= 60;
        }
        while (_storkRemainTime >= 1);

        _storkRemainTime = 0;
        _gameManager._vip = false;

        if (ES2.Exists(_saveFileName + "STRT"))
        {
            ES2.Delete(_saveFileName + "STRT");
        }
    }

    /// <summary>
    /// Shows whole days only: 2,592,000 seconds gives "30d", and anything under 86400 gives "0d".
    /// </summary>
    private string WarriorTimeText(float time)
    {
        string _warriorDate = null;

        TimeSpan ts = TimeSpan.FromSeconds(time);
        if (ts.Days > 0)
        {
            _warriorDate = ts.Days.ToString() + "d";
        }
        else
        {
            _warriorDate = "0d";
        }

        return _warriorDate;
    }

    /// <summary>
    /// Restores VIP from the saved STRT seconds minus the time since the saved ET timestamp, read
    /// from UnbiasedTime. Saved 100000 with 13600 elapsed leaves 86400, which shows "1d".
    /// </summary>
    public void CheckVipStork(ES2Data es2data)
    {
        if (es2data.TagExists("STRT"))
        {
            _storkRemainTime = es2data.Load<float>("STRT");
            DateTime date = Convert.ToDateTime(es2data.Load<string>("ET"));
            TimeSpan time = (UnbiasedTime.Instance.Now() - date);
            _storkRemainTime -= (float)time.TotalSeconds;

            // Caps restored time at 30 days, whatever was stored.
            if (_storkRemainTime > _storkMaxTime)
            {
                _storkRemainTime = _storkMaxTime;
            }

            // Expired VIP deletes its key instead of starting the countdown; exactly 0 still goes
            // to SetVip.
            if (_storkRemainTime < 0)
            {
                if (ES2.Exists(_saveFileName + "STRT"))
                {
                    ES2.Delete(_saveFileName + "STRT");
                }
            }
            else
            {
                SetVip(false, _storkRemainTime);
            }
        }
    }

    /// <summary>
    /// Writes only live values, so a finished starter offer (0) keeps its stored 0, and expired VIP
    /// or warrior time is not rewritten.
    /// </summary>
    private void TimeSave()
    {
        if (_starterRemainTime != 0)
        { ES2.Save<float>(_starterRemainTime, _saveFileName + "SpT"); }
        if (_storkRemainTime > 0)
        { ES2.Save<float>(_storkRemainTime, _saveFileName + "STRT"); }
        if (_warriorBuffRemainTime > 0)
        { ES2.Save<float>(_warriorBuffRemainTime, _saveFileName + "MkBT"); }
    }

    /// <summary>
    /// Restores purchase flags from loaded tags and sets the info panels to match _pay.
    /// </summary>
    private void Load(ES2Data es2data)
    {
        if (es2data.TagExists("SpBuy"))
        {
            _playerState._starterSpeed = 15;
            _gameManager.MakeSpeedCalculate();
            _packs[0].SetActive(false);
            _bestVipIcon.SetActive(true);
        }

        // The ad manager's master flag is true only while the level and tear thresholds are not
        // all met, even though the pack was bought.
        if (es2data.TagExists("MsBuy"))
        {
            if (_level._curLevel >= 1200 && _equipWeapons[0]._maxMakeTearLevel >= 40 && _equipWeapons[1]._maxMakeTearLevel >= 40 && _equipWeapons[2]._maxMakeTearLevel >= 40)
            { _adManager._masterBuy = false; }
            else
            { _adManager._masterBuy = true; }
        }

        if (es2data.TagExists("FPACK"))
        { _adManager._goblinSetBuy[0] = true; }

        if (es2data.TagExists("BPACK"))
        { _adManager._goblinSetBuy[1] = true; }

        if (es2data.TagExists("DPACK"))
        { _adManager._goblinSetBuy[2] = true; }

        if (es2data.TagExists("VPACK"))
        { _adManager._goblinSetBuy[3] = true; }

        if (es2data.TagExists("Pay"))
        { _clickBtnCount._pay = true; }

        // No SpT tag means the offer has never been saved, so the countdown starts from the field
        // default.
        if (!es2data.TagExists("SpT"))
        { StartCoroutine(StarterTimerCountCoroutine()); }

        if (es2data.TagExists("DiaBC"))
        { _diaBuyCount = es2data.Load<int>("DiaBC"); }

        SetInfo();
    }

    /// <summary>
    /// time is subtracted from each saved countdown before it resumes. Saved SpT 3600 with time 600
    /// restarts the starter timer at 3000.
    /// </summary>
    private void TimeLoad(ES2Data es2data, float time)
    {
        if (es2data.TagExists("SpT"))
        {
            _starterRemainTime = es2data.Load<float>("SpT");
            // If the subtraction leaves zero or less, no coroutine starts and EndSpecial is not
            // called, so the clock objects stay as they are.
            if (_starterRemainTime != 0)
            {
                _starterRemainTime -= time;
                if (_starterRemainTime > 0)
                { StartCoroutine(StarterTimerCountCoroutine()); }
            }
            else
            {
                // A stored 0 means the offer ended. With SpBuy the clock objects are left as they
                // are; without it they are hidden.
                if (es2data.TagExists("SpBuy"))
                { EndSpecial(true); }
                else
                { EndSpecial(false); }
            }
        }
            
        if (es2data.TagExists("MkBT"))
        {
            _warriorBuffRemainTime = es2data.Load<float>("MkBT");
            if (_warriorBuffRemainTime > 0)
            {
                _warriorBuffRemainTime -= time;
                if (_warriorBuffRemainTime > 0)
                { SetWarriorPack(true); }
                else
                { SetWarriorPack(false);  }
            }
            else
            { SetWarriorPack(false); }
        }

        // Runs after the warrior state is restored, since the warrior-owned flag feeds the pack
        // count.
        SetShopPosPannel();
    }

    /// <summary>
    /// Same time subtraction as TimeLoad, but it starts no coroutines and touches no UI; the
    /// already running tickers keep using the adjusted fields.
    /// </summary>
    private void PauseOnLoad(ES2Data es2data, float time)
    {
        if (es2data.TagExists("SpT"))
        {
            _starterRemainTime = es2data.Load<float>("SpT");
            if (_starterRemainTime != 0)
            {
                _starterRemainTime -= time;
            }
        }

        if (es2data.TagExists("MkBT"))
        {
            _warriorBuffRemainTime = es2data.Load<float>("MkBT");
            if (_warriorBuffRemainTime > 0)
            {
                _warriorBuffRemainTime -= time;
            }
        }
    }

    /// <summary>
    /// Copies flags as "1" and timers as their current in-memory values, but only for tags present
    /// in storage. The keys must not already be in dic, since Dictionary.Add throws on duplicates.
    /// </summary>
    private void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists("FPACK"))
        { dic.Add("FPACK", "1"); }

        if (es2data.TagExists("BPACK"))
        { dic.Add("BPACK", "1"); }

        if (es2data.TagExists("DPACK"))
        { dic.Add("DPACK", "1"); }

        if (es2data.TagExists("VPACK"))
        { dic.Add("VPACK", "1"); }

        if (es2data.TagExists("Pay"))
        { dic.Add("Pay", "1"); }

        if (es2data.TagExists("SpBuy"))
        { dic.Add("SpBuy", "1"); }

        if (es2data.TagExists("MsBuy"))
        { dic.Add("MsBuy", "1"); }

        if (es2data.TagExists("SpT"))
        { dic.Add("SpT", _starterRemainTime.ToString()); }

        if (es2data.TagExists("DiaBC"))
        { dic.Add("DiaBC", _diaBuyCount.ToString()); }

        if (es2data.TagExists("MkBT"))
        { dic.Add("MkBT", _warriorBuffRemainTime.ToString()); }
    }

    /// <summary>
    /// Writes the server copy back into ES2 storage only; live fields change on the next load. For
    /// flags only the key's presence counts, not its value.
    /// </summary>
    private void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("FPACK"))
        { ES2.Save<bool>(true, _saveFileName + "FPACK"); }

        if (dic.ContainsKey("BPACK"))
        { ES2.Save<bool>(true, _saveFileName + "BPACK"); }

        if (dic.ContainsKey("DPACK"))
        { ES2.Save<bool>(true, _saveFileName + "DPACK"); }

        if (dic.ContainsKey("VPACK"))
        { ES2.Save<bool>(true, _saveFileName + "VPACK"); }

        if (dic.ContainsKey("Pay"))
        { ES2.Save<bool>(true, _saveFileName + "Pay"); }

        if (dic.ContainsKey("SpBuy"))
        { ES2.Save<bool>(true, _saveFileName + "SpBuy"); }

        if (dic.ContainsKey("MsBuy"))
        { ES2.Save<bool>(true, _saveFileName + "MsBuy"); }

        if (dic.ContainsKey("SpT"))
        { ES2.Save<float>(float.Parse(dic["SpT"].ToString()), _saveFileName + "SpT"); }

        if (dic.ContainsKey("DiaBC"))
        { ES2.Save<int>(int.Parse(dic["DiaBC"].ToString()), _saveFileName + "DiaBC"); }

        if (dic.ContainsKey("MkBT"))
        { ES2.Save<float>(float.Parse(dic["MkBT"].ToString()), _saveFileName + "MkBT"); }
    }
}
