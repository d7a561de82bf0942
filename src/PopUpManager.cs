/*
 * Opens and fills the game's pop-up windows and turns the Escape key into a back action. Most show
 * methods activate the pop-up's GameObject and fire its Animator "Open" trigger. They then set
 * texts and sprites, and pick one child in a group by turning every member off and one index on.
 * Start launches a coroutine that polls Escape each frame and closes the first open pop-up listed
 * in _popUpTotal; only when none is open does it fall back to the option panel, the back button or
 * the exit pop-up. Awake fetches managers from the parent's ParentComponent and a BigNumber on the
 * parent, so both must be there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{
    private ShopManager _shopManager;
    private SoundManager _soundManager;
    private AdManager _adManager;
    private GameManager _gameManager;
    private AniEvent _aniEvent;
    private Generator _generator;

    private BigNumber _bigNumber;

    /// <summary>
    /// Order matters: CheckPopUp closes only the first active entry, so earlier entries take
    /// priority when several are open.
    /// </summary>
    public Animator[] _popUpTotal;

    public GameObject[] _options;
    public ClickPannel _clickPannel;

    /// <summary>
    /// Set by CheckPopUp when it closes something, then read and cleared by ExitCoroutine in the
    /// same frame, so one Escape press does one thing.
    /// </summary>
    private bool _popUpOpen;

    [Header("Equip")]
    public Animator _equipPopUp;

    public Text _equipTitleText;
    public Image _equipImage;
    public Text _equipKindText;
    public Text _equipPowerText;
    public Text[] _powerKindText;

    public UnityEngine.UI.Button _equipPopUpBtn;

    [Header("News")]
    public Animator _newsPopUp;

    [Header("Book")]
    public Animator _bookPopUp;

    public Text _bookTitleText;
    public Image _bookImage;
    public Text _bookLvText;

    [Header("Artifact")]
    public Animator _artifactPopUp;
    public Text _artifactTitleText;
    public Image _artifactImage;

    [Header("Reward")]
    public Animator[] _rewardPopUp;
    public UnityEngine.UI.Button _rewardPopUpBtn;
    public Text[] _rewardText;
    public GameObject[] _rewardKindNom;
    public GameObject[] _rewardKindAd;

    [Header("Fail")]
    public Animator _failPopUp;
    public GameObject[] _failKind;
    public GameObject[] _failSocial;

    [Header("Exit")]
    public Animator _exitPopUp;

    [Header("Caution")]
    public Animator _cautionPopUpAni;
    public GameObject[] _cautionText;

	[Header("Stage")]
    public Animator _stagePopUp;

    public GameObject[] _unLock;
    public Text _chapterTitleText;
    public Image _chapterTitleImge;

    public Text _coinGetRateText;
    public Text _curChapMaxStageText;

    public Text _powerRateText;
    public Text[] _stageLockBoxText;
    public Image[] _stageUnLockBoxImage;

    [Header("SpecialStage")]
    public Animator _specialPopUp;
    public GameObject[] _specialBox;

    public Text _specialTimeText;

    [Header("Buff")]
    public Animator[] _buffPopUp;
    public Text[] _buffTimerText;

    [Header("OffLineReward")]
    public Animator _offLineRewardPopUp;
    public Text _offLineRewardText;
    public UnityEngine.UI.Button[] _offLineBtn;

    [Header("Review")]
    public Animator _reviewPopUp;

    [Header("FirstReward")]
    public Animator _firstRewardPopUp;

    public GameObject[] _alram;

    [Header("SaveLoad")]
    public Animator _saveLoadPopUp;
    public GameObject[] _saveLoadExplain;

    public GameObject _loadingPopUp;
    public GameObject _savePopUp;
    public GameObject _loadPopUp;

    [Header("Update")]
    public Animator _updatePopUp;

    [Header("CrossProMotion")]
    public Animator _crossProPopUp;

    [Header("Mail")]
    public Animator _copyIdPopUpAni;

    public Animator _couponMailPopUp;

    public Animator _buffMailPopUp;
    public GameObject[] _buffMailExplain;

    [Header("Shop")]
    public ShopItem _starterShopItem;

    public Text _starterText;

    public Animator _starterPopUp;

    public Animator _shopPopUp;
    public GameObject[] _shopPopUpExplain;
    public GameObject[] _vipBuff;
    public Animator _vipPopUp;

    public Animator _masterPopUp;

    public Animator _rankingPopUp;
    public Text[] _rankingText;

    [Header("Goblin")]
    public Animator _goblinePopUp;
    public GameObject[] _goblineSet;

    [Header("GoblinShop")]
    public GoblineShop _goblineShop;

    [Header("Caution")]
    public Animator _goblineCautionPopUpAni;

    public GameObject[] _goblineCautionText;

    [Header("Crack")]
    public Animator _crackPopUp;

    void Awake()
    {
        _shopManager = transform.parent.GetComponent<ParentComponent>()._shopManager;
        _soundManager = transform.parent.GetComponent<ParentComponent>()._soundManager;
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        // The AniEvent must sit on the equip pop-up's own object; EquipPopUp hands it the weapon
        // data.
        _aniEvent = _equipPopUp.gameObject.GetComponent<AniEvent>();
        _generator = transform.parent.GetComponent<ParentComponent>()._generator;

        _bigNumber = transform.parent.GetComponent<BigNumber>();
    }

    void Start()
    {
        StartCoroutine(ExitCoroutine());
    }

    /// <summary>
    /// Runs for the component's lifetime; yielding null before the key check makes it test once per
    /// frame.
    /// </summary>
    IEnumerator ExitCoroutine()
    {
        while (true)
        {
            yield return null;

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CheckPopUp();

                if (_popUpOpen.Equals(false))
                {
                    // With no pop-up open, an active option panel is closed first through
                    // ClickPannel button 2, then an open game panel through ClickBackBtn; only on
                    // the main view does Escape open the exit pop-up.
                    if (_options[0].activeInHierarchy.Equals(true) || _options[1].activeInHierarchy.Equals(true))
                    {
                        _clickPannel.OptionClickPanelBtn(2);
                    }
                    else if (_gameManager._panelBacks[0].activeInHierarchy.Equals(true))
                    {
                        _gameManager.ClickBackBtn();
                    }
                    else
                    {
                        _exitPopUp.gameObject.SetActive(true);
                        _exitPopUp.SetTrigger("Open");
                    }
                }
                else
                {
                    _popUpOpen = false;
                }
            }
        }
    }

    /// <summary>
    /// Fires "Close" on the first active entry and stops, so with two pop-ups open Escape must be
    /// pressed twice. If none is active, _popUpOpen is left unchanged.
    /// </summary>
    void CheckPopUp()
    {
        for(int i = 0; i < _popUpTotal.Length; ++i)
        {
            if (_popUpTotal[i].gameObject.activeInHierarchy.Equals(true))
            {
                _popUpTotal[i].SetTrigger("Close");
                _popUpOpen = true;

                return;
            }
        }
    }

    public void NewsPopUp()
    {
        // The object is activated before SetTrigger because an Animator on an inactive object does
        // not play; the other show methods repeat this order.
        _newsPopUp.gameObject.SetActive(true);
        _newsPopUp.SetTrigger("Open");
    }

    public void ArtifactPopUp(Sprite sp, string name)
    {
        _artifactImage.sprite = sp;
        _artifactTitleText.text = name;

        _artifactPopUp.gameObject.SetActive(true);
        _artifactPopUp.SetTrigger("Open");        

        _soundManager._yeah.PlaySound();
    }

    /// <summary>
    /// kind indexes _powerKindText for the label, so it must be inside that array; power is
    /// formatted by BigNumber.
    /// </summary>
    public void EquipPopUp(Sprite sp, string name, int kind, double power, EquipWeapon ew, int level)
    {
        _soundManager._popUp.PlaySound();

        _equipPopUp.gameObject.SetActive(true);
        _equipPopUp.SetTrigger("Open");
        _equipPopUpBtn.enabled = true;

        _equipImage.sprite = sp;
        _equipTitleText.text = name;
        _equipKindText.text = _powerKindText[kind].text;
        _equipPowerText.text = _bigNumber.ChangeBigNumber(power);

        // Passes weapon, level and sprite on to the AniEvent attached to this pop-up.
        _aniEvent.EquipEventStart(ew, level, sp);
    }

    public void BookPopUp(Sprite sp, string name, int level)
    {
        _bookPopUp.gameObject.SetActive(true);
        _bookPopUp.SetTrigger("Open");

        _bookImage.sprite = sp;
        _bookTitleText.text = name;
        _bookLvText.text = level.ToString();
    }

    /// <summary>
    /// Uses slot 0 of _rewardPopUp, _rewardText and _vipBuff, while AdPopUp uses slot 1. num
    /// chooses the _rewardKindNom icon, and the VIP badge follows GameManager._vip.
    /// </summary>
    public void RewardPopUp(int num, double _curReward)
    {
        _soundManager._popUp.PlaySound();

        _rewardPopUp[0].gameObject.SetActive(true);
        _rewardPopUp[0].SetTrigger("Open");
        _rewardPopUpBtn.enabled = true;

        _rewardText[0].text = "X " + _bigNumber.ChangeBigNumber(_curReward);
        for (int i = 0; i < _rewardKindNom.Length; ++i)
        {
            _rewardKindNom[i].SetActive(false);
        }
        _rewardKindNom[num].SetActive(true);

        if (_gameManager._vip)
        {
            _vipBuff[0].SetActive(true);
        }
        else
        {
            _vipBuff[0].SetActive(false);
        }
    }

    public void AdPopUp(int num, string explain)
    {
        _soundManager._popUp.PlaySound();

        _rewardPopUp[1].gameObject.SetActive(true);
        _rewardPopUp[1].SetTrigger("Open");
        _rewardText[1].gameObject.SetActive(false);
        // Only kinds 0 and 1 show the explain text and a VIP badge; from 2 up the text stays
        // hidden and the badge off, e.g. AdPopUp(3, "x") shows just icon 3.
        if (num < 2)
        {
            _rewardText[1].gameObject.SetActive(true);

            _rewardText[1].text = explain;

            if (_gameManager._vip)
            {
                _vipBuff[1].SetActive(true);
            }
            else
            {
                _vipBuff[1].SetActive(false);
            }
        }
        else
        {
            _vipBuff[1].SetActive(false);
        }
        for (int i = 0; i < _rewardKindAd.Length; ++i)
        {
            _rewardKindAd[i].SetActive(false);
        }
        _rewardKindAd[num].SetActive(true);
    }

    public void BuffPopUp(int num)
    {
        _buffPopUp[num].gameObject.SetActive(true);
        _buffPopUp[num].SetTrigger("Open");
    }

    /// <summary>
    /// num picks the message, and num 5 also swaps the social objects to the second one. Other
    /// values leave _failSocial as it was, so after a 5 the swap remains.
    /// </summary>
    public void FailPopUp(int num)
    {
        _failPopUp.gameObject.SetActive(true);
        _failPopUp.SetTrigger("Open");

        for (int i = 0; i < _failKind.Length; ++i)
        {
            _failKind[i].SetActive(false);
        }
        _failKind[num].SetActive(true);

        if (num.Equals(5))
        {
            _failSocial[0].SetActive(false);
            _failSocial[1].SetActive(true);
        }
    }

    /// <summary>
    /// Plays the error sound and uses the "Caution" trigger instead of "Open"; num picks the single
    /// caution text shown.
    /// </summary>
    public void CautionPopUp(int num)
    {
        _soundManager._error.PlaySound();
        _cautionPopUpAni.gameObject.SetActive(true);
        _cautionPopUpAni.SetTrigger("Caution");

        for (int i = 0; i < _cautionText.Length; ++i)
        {
            _cautionText[i].SetActive(false);
        }
        _cautionText[num].SetActive(true);
    }

    public void GoblineCautionPopUp(int num)
    {
        _soundManager._error.PlaySound();
        _goblineCautionPopUpAni.gameObject.SetActive(true);
        _goblineCautionPopUpAni.SetTrigger("Caution");

        for (int i = 0; i < _goblineCautionText.Length; ++i)
        {
            _goblineCautionText[i].SetActive(false);
        }
        _goblineCautionText[num].SetActive(true);
    }

    public void StagePopUp(bool unLock, int chapNum, string chapName, Sprite img)
    {
        _stagePopUp.gameObject.SetActive(true);
        _stagePopUp.SetTrigger("Open");

        _chapterTitleText.text = chapName;
        _chapterTitleImge.sprite = img;
        // chapNum is 1-based: chapter 1 shows 0% and chapter 3 shows 200%.
        _coinGetRateText.text = (100 * (chapNum - 1)).ToString() + "%";

        if (unLock.Equals(true))
        {
            _unLock[0].SetActive(false);
            _unLock[1].SetActive(true);

            _curChapMaxStageText.text = _generator._chapterMaxStage[chapNum - 1].ToString();
            // Chapter max stage times chapter number, e.g. 40 stages in chapter 3 gives 120%.
            // Index chapNum - 1 must exist in _chapterMaxStage.
            _powerRateText.text = (_generator._chapterMaxStage[chapNum - 1] * chapNum).ToString() + "%";
        }
        else
        {
            _unLock[1].SetActive(false);
            _unLock[0].SetActive(true);
        }
    }

    /// <summary>
    /// Shows box num. Only box 2 displays reEnterTime; other values leave the earlier time text.
    /// </summary>
    public void SpecialStagePopUp(int num, string reEnterTime)
    {
        _specialPopUp.gameObject.SetActive(true);
        _specialPopUp.SetTrigger("Open");

        for (int i = 0; i < _specialBox.Length; ++i)
        {
            _specialBox[i].SetActive(false);
        }
        _specialBox[num].SetActive(true);

        if (num == 2)
        {
            _specialTimeText.text = reEnterTime;
        }
    }

    /// <summary>
    /// Overload that only swaps the unlock box sprite at num and opens nothing.
    /// </summary>
    public void StagePopUp(int num, Sprite image)
    {
        _stageUnLockBoxImage[num].sprite = image;
    }

    /// <summary>
    /// No "Open" trigger is fired here; the object is just activated and both buttons are
    /// re-enabled.
    /// </summary>
    public void OffLineRewardPopUp(string coin)
    {
        _offLineRewardPopUp.gameObject.SetActive(true);
        _offLineRewardText.text = "X " + coin;
        _offLineBtn[0].enabled = _offLineBtn[1].enabled = true;
    }

    public void ReviewPopUp()
    {
        _reviewPopUp.gameObject.SetActive(true);
        _reviewPopUp.SetTrigger("Open");
    }

    public void FirstRewardPopUp()
    {
        _soundManager._popUp.PlaySound();

        _firstRewardPopUp.gameObject.SetActive(true);
        _firstRewardPopUp.SetTrigger("Open");
    }

    public void GetRewardAlramPopUp()
    {
        // FirstBossKill runs first, then alarm object 0 is replaced by alarm object 1.
        _gameManager.FirstBossKill();

        _alram[0].SetActive(false);
        _alram[1].SetActive(true);
    }

    /// <summary>
    /// Without network reachability it shows fail message 1 and returns before the pop-up opens.
    /// </summary>
    public void LoadPopUp(int num)
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            FailPopUp(1);
            
            return;
        }

        _saveLoadPopUp.gameObject.SetActive(true);
        _saveLoadPopUp.SetTrigger("Open");

        for(int i = 0; i < _saveLoadExplain.Length; ++i)
        {
            _saveLoadExplain[i].SetActive(false);
        }
        _saveLoadExplain[num].SetActive(true);
    }


    /// <summary>
    /// save true shows explain 2 and false shows explain 1; every other explain, including 3, is
    /// hidden by the loop.
    /// </summary>
    public void SaveLoadSuccess(bool save)
    {
        _saveLoadPopUp.gameObject.SetActive(true);
        _saveLoadPopUp.SetTrigger("Open");

        for (int i = 0; i < _saveLoadExplain.Length; ++i)
        {
            _saveLoadExplain[i].SetActive(false);
        }
        if (save.Equals(true))
        {
            if (_saveLoadExplain[3].activeInHierarchy.Equals(true))
            {
                _saveLoadExplain[3].SetActive(false);
            }

            _saveLoadExplain[2].SetActive(true);
        }
        else
        {
            _saveLoadExplain[1].SetActive(true);            
        }
    }

    /// <summary>
    /// adBuff true shows explain 0 and false shows explain 1; the rest stay hidden.
    /// </summary>
    public void BuffMailClick(bool adBuff)
    {
        _buffMailPopUp.gameObject.SetActive(true);
        _buffMailPopUp.SetTrigger("Open");

        for (int i = 0; i < _buffMailExplain.Length; ++i)
        {
            _buffMailExplain[i].SetActive(false);
        }

        if (adBuff.Equals(true))
        {
            _buffMailExplain[0].SetActive(true);
        }
        else if(adBuff.Equals(false))
        {
            _buffMailExplain[1].SetActive(true);
        }
    }

    /// <summary>
    /// Hides the loading pop-up before showing fail message 4, so the two are not on screen
    /// together.
    /// </summary>
    public void TimeOutFail()
    {
        _loadingPopUp.SetActive(false);

        FailPopUp(4);
    }

    public void CouponMailPopUp()
    {
        // Skips a pop-up that is already open, so its "Open" animation is not restarted.
        if (_couponMailPopUp.gameObject.activeInHierarchy.Equals(false))
        {
            _couponMailPopUp.gameObject.SetActive(true);
            _couponMailPopUp.SetTrigger("Open");
        }
    }

    public void ShopPopUp(bool starter)
    {
        _soundManager._popUp.PlaySound();

        if (starter)
        {
            _starterPopUp.gameObject.SetActive(true);
            _starterPopUp.SetTrigger("Open");

            // CheckCoin runs first so the starter text copies the shop item's refreshed price.
            _starterShopItem.CheckCoin();
            _starterText.text = _starterShopItem._monCoinText.text;
        }
        else
        {
            _shopPopUp.gameObject.SetActive(true);
            _shopPopUp.SetTrigger("Open");

            for (int i = 0; i < _shopPopUpExplain.Length; ++i)
            {
                _shopPopUpExplain[i].SetActive(false);
            }

            // Matches exact totals only: 0, 1100 and 2300 show explains 0 to 2, and both 6000 and
            // 12500 show explain 3. Any other count leaves every explain hidden.
            switch (_shopManager._diaBuyCount)
            {
                case 0:
                    _shopPopUpExplain[0].SetActive(true);
                    break;
                case 1100:
                    _shopPopUpExplain[1].SetActive(true);
                    break;
                case 2300:
                    _shopPopUpExplain[2].SetActive(true);
                    break;
                case 6000:
                    _shopPopUpExplain[3].SetActive(true);
                    break;
                case 12500:
                    _shopPopUpExplain[3].SetActive(true);
                    break;
            }
        }
    }

    public void VipPopUp()
    {
        _soundManager._popUp.PlaySound();

        _vipPopUp.gameObject.SetActive(true);
        _vipPopUp.SetTrigger("Open");
    }

    public void MasterPopUp()
    {
        _soundManager._popUp.PlaySound();

        _masterPopUp.gameObject.SetActive(true);
        _masterPopUp.SetTrigger("Open");
    }

    public void RankingPopUp(int ranking, int count)
    {
        _soundManager._popUp.PlaySound();

        _rankingPopUp.gameObject.SetActive(true);
        _rankingPopUp.SetTrigger("Open");

        // ranking goes into text slot 0 and count into slot 1.
        _rankingText[0].text = ranking.ToString();
        _rankingText[1].text = count.ToString();
    }

    public void GoblinePopUp(int num)
    {
        _soundManager._popUp.PlaySound();

        _goblinePopUp.gameObject.SetActive(true);
        _goblinePopUp.SetTrigger("Open");

        for (int i = 0; i < _goblineSet.Length; ++i)
        {
            _goblineSet[i].SetActive(false);
        }

        _goblineSet[num].SetActive(true);

        // Any set other than 0 also initialises the goblin shop with (false, true).
        if (!num.Equals(0))
        {
            _goblineShop.Init(false, true);
        }
    }

    public void RankCrackPopUp()
    {
        _crackPopUp.gameObject.SetActive(true);
        _crackPopUp.SetTrigger("Open");
    }
}
