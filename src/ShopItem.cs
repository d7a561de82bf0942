using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Easy Save file name with a tag, where appending "Dia" stores the diamond balance under its
    /// own tag.
    /// </summary>
    string _saveFileName = "Save.txt?tag=";
    protected BigNumber _bigNumber;
    protected GameManager _gameManager;
    protected SoundManager _soundManager;
    protected PopUpManager _popUpManager;
    Generator _generator;
    StageManager _stageManager;
    protected CheckPriceColor _checkPriceColor;

    public Text _monCoinText; // 4개의 코인량이 기재되어 있는 곳
    double _monCoin; // 진행으로 인한 보상량

    public int _calculNum; // 보상량에 곱하는 로컬수치
    public int _itemMove; // 보상량 움직임

    public double _price; // 가격

    public Image _buyBtnImage;

    protected virtual void Awake()
    {
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _soundManager = transform.root.GetComponent<ParentComponent>()._soundManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _generator = transform.root.GetComponent<ParentComponent>()._generator;
        _stageManager = transform.root.GetComponent<ParentComponent>()._stageManager;
        _checkPriceColor = transform.root.GetComponent<CheckPriceColor>();
    }
    protected virtual void OnEnable()
    {
        CheckPriceColor.CheckPriceColorEvent += CheckColor;
        OnEnableCoin.CheckCoinEvent += CheckCoin;
    }
    protected virtual void OnDisable()
    {
        CheckPriceColor.CheckPriceColorEvent -= CheckColor;
        OnEnableCoin.CheckCoinEvent -= CheckCoin;
    }
    // 코인 보상값을 가지고 오는 코드
    public void CheckCoin()
    {
        // 물결무늬의 숫자
        int _chapterSum = 0;
        int _chapter = _stageManager._chapNum; // 챕터당 커질 수 있는 기준 숫자
        // Sums 1 up to chapter - 1: chapter 4 gives 1 + 2 + 3 = 6.
        for (int i = 1; i < _chapter; i++)
        {
            _chapterSum += i;
        }
        // 챕터별 출현 몬스터 번호 계산 - 물결무늬
        int _stageNum = 100 * _chapterSum + _chapter * _generator._chapterMaxStage[_chapter - 1];
        // _stageNum is 100 * that sum + chapter * the chapter's max stage, indexed by chapter - 1,
        // so _chapNum must be at least 1. Chapter 1 with a max stage of 10 gives 10, so the reward
        // is 30 * 1.048^9 * 1.
        double _exponential = System.Math.Pow(1.048, _stageNum - 1);
        _monCoin = System.Math.Round(30 * _exponential * _chapter);
        // Both coin rate bonuses are percents: 10 and 5 multiply the reward by 1.15, then
        // _calculNum scales it.
        _monCoin = System.Math.Round(_monCoin * (1 + 0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1])));
        _monCoin *= _calculNum;
        _monCoinText.text = _bigNumber.ChangeBigNumber(_monCoin);
    }
    // 가격이 충분한지 체크하는 함수
    public virtual void CheckPrice()
    {
        // 현재 있는 플레이어 다이아량이 해당 가격보다 높다면
        // 다이아량 감소 후 다이아 텍스트 변경
        // 업그레이드 발동
        if (_gameManager._diamond >= _price)
        {
            // 구매 성공 소리
            _soundManager._upgrade.PlaySound();
            // The deduction is saved before Upgrade runs, and colours refresh afterwards so
            // buttons match the new balance.
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            // 다이아량 감소 후 인포 저장
            ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
            Upgrade();
            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor); // 확인 색깔 추후 가격을 갱신에 필요
        }// 만약 부족하다면 알림창 띄우기
        else
        {
            // 알림창 TV 1
            _popUpManager.CautionPopUp(1);
        }
    }
    // 메인 상점 가격에 대해 확인
    protected virtual void CheckColor(Color buyColor, Color notBuyColor)
    {
        // Items without a button image are not recoloured.
        if (_buyBtnImage != null)
        {
            // 다이아량이 가격보다 높으면 구매로 색 변경
            if (_gameManager._diamond >= _price)
            {
                _buyBtnImage.color = buyColor;
            }// 그게 아니라면 색 원상복귀
            else
            {
                _buyBtnImage.color = notBuyColor;
            }
        }
    }
    // 구매 활성화를 위한 함수
    public virtual void Upgrade()
    {
        // Pays the amount from the last CheckCoin, which is zero until CheckCoin has run.
        _gameManager._coin += _monCoin;
        // 숫자가 올라가는 모션 재생
        // _box의 좌표를 넘기면서 이동시키기로
        _gameManager.StartItemMoveAniCoroutine(_itemMove,
                                               _gameManager._boxCoinPrefab[_gameManager._PrefabNum],
                                               _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position,
                                               "Move",
                                               "LastMove");
    }
}
