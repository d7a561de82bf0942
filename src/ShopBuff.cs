using System.Timers;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
// 메인에서 상점 아이템과 비슷한 코드
// 하지만 광고아이템이기 때문에 팝업Yes를 통해 실행이 되거나
// 또는 할인광고를 하고 무료로 받거나 할인광고 보는 시간대를 놓쳤을 때 팝업을 통해 실행되거나 선택
public class ShopBuff : ShopItem
{
    /// <summary>
    /// During a discount skip, the referenced ShopBuff is reset by its Init.
    /// </summary>
    public ShopBuff _shopBuff;
    public Ad_MakeDouble _ad_MakeDouble;
    public Ad_MakeDouble _shop_MakeDouble;

    public GameObject _adBuffIcon;

    public BuffOnOff _shopBuffIcon;
    public GameObject _buyBtn;
    public GameObject _lockBtn;
    public GameObject _disCountBtn;

    [HideInInspector] public Button _buy;
    Button _dis;

    // 버프 타입 번호
    // 0==2배
    // 1==코인
    public int _typeNum;
    public bool _disCount;
    public bool _popUpOpen;

    protected override void Awake()
    {
        base.Awake();
        _buy = _buyBtn.GetComponent<Button>();
        _dis = _disCountBtn.GetComponent<Button>();
    }
    /// <summary>
    /// This override skips the base OnEnable, so this item does not subscribe to CheckCoinEvent.
    /// </summary>
    protected override void OnEnable()
    {
        CheckPriceColor.CheckPriceColorEvent += CheckColor;
    }

    public override void Upgrade()
    {
        // The discount path adds _delayTime to the running buff's remaining time. The normal path
        // starts a new timer of _delayTime.
        // 할인 스킵버튼을 누를 때
        if (_disCount)
        {
            //무료 두배 시간 추가
            _shopBuff.Init();
            // 버프 지속시간 추가
            _shopBuffIcon._remainTime = _shopBuffIcon._delayTime + _shopBuffIcon._remainTime;
        }
        // 일반 광고로 보상을 받을 때 재생
        else
        {
            _shop_MakeDouble.StartTimerCountCoroutine(_shopBuffIcon._delayTime);
        }
        // Both paths lock the buy button until StartPopUp or Init changes it.
        _buyBtn.SetActive(false);
        _lockBtn.SetActive(true);
    }
    // 광고 종료버튼을 누르면 가능한 팝업 버튼 활성화 구현
    public void StartPopUp()
    {
        _lockBtn.SetActive(false);
        _disCountBtn.SetActive(true);
        _dis.enabled = true;
        // 광고 종료시 보여줄 팝업 창
        _popUpManager.BuffPopUp(_typeNum);
        _popUpOpen = true;
    }
    public void Init()
    {
        _disCountBtn.SetActive(false);
        _lockBtn.SetActive(false);
        _buyBtn.SetActive(true);
        _buy.enabled = true;
        _popUpOpen = false;

        // Closing this type's popup keeps it from staying open after the button resets.
        if (_popUpManager._buffPopUp[_typeNum].gameObject.activeInHierarchy)
        {
            _popUpManager._buffPopUp[_typeNum].gameObject.SetActive(false);
        }
    }
    // 메일로 지급된 시간에 관한 것
    public void MailUpgrade(double doubleTime)
    {
        // Mail time is given in minutes, so 30 becomes 1800 seconds. It extends the running buff
        // if the icon is active, otherwise it starts a new timer.
        float _mailTime = (float)doubleTime * 60f;
        if (_shopBuffIcon.gameObject.activeInHierarchy)
        {
            _shopBuffIcon._remainTime = _mailTime + _shopBuffIcon._remainTime;
        }
        else
        {
            _shop_MakeDouble.StartTimerCountCoroutine(_mailTime);
        }
        _buyBtn.SetActive(false);
        _lockBtn.SetActive(true);
    }
}
