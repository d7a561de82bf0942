/// <summary>
/// Coin variant of the timed ad buff. It reuses Ad_MakeDouble's timing, save and load handling, but
/// puts _rewardValue into the game manager's _rewardCoin and refreshes monster coin values through
/// the Generator instead of changing make speed.
/// </summary>
public class Ad_CoinDouble : Ad_MakeDouble
{
    Generator _generator;

    protected override void Awake()
    {
        base.Awake();
        _generator = transform.root.GetComponent<ParentComponent>()._generator;
    }

    public override void StartTimerCountCoroutine(float delayTime)
    {
        _buffIcon._remainTime = delayTime;
        _gameManager._rewardCoin = _rewardValue;
        _buffIcon.gameObject.SetActive(true);
        _generator.MonsterCoinCalculate();
    }

    public override void AdBuffEnd()
    {
        _buffIcon._remainTime = 0;
        _gameManager._rewardCoin = 0;
        _buffIcon.gameObject.SetActive(false);
        _generator.MonsterCoinCalculate();

        if (ES2.Exists(_saveFileName + _saveName + _saveNum))
        {
            ES2.Delete(_saveFileName + _saveName + _saveNum);
        }
    }
}
