/// <summary>
/// Speed variant of the timed ad buff. Save, load and timing come from Ad_MakeDouble, while
/// _rewardValue goes to PlayerState's _rewardSpeed, and both attack and move speed are recomputed
/// whenever the buff starts or ends.
/// </summary>
public class Ad_SpeedDouble : Ad_MakeDouble
{
    PlayerState _playerState;

    protected override void Awake()
    {
        base.Awake();
        _playerState = transform.root.GetComponent<ParentComponent>()._playerState;
    }

    public override void StartTimerCountCoroutine(float delayTime)
    {
        _buffIcon._remainTime = delayTime;
        _playerState._rewardSpeed = _rewardValue;
        _buffIcon.gameObject.SetActive(true);
        _playerState.AttackSpeedCalculate();
        _playerState.MoveSpeedCalculate();
    }

    public override void AdBuffEnd()
    {
        _buffIcon._remainTime = 0;
        _playerState._rewardSpeed = 0;
        _buffIcon.gameObject.SetActive(false);
        _playerState.AttackSpeedCalculate();
        _playerState.MoveSpeedCalculate();

        if (ES2.Exists(_saveFileName + _saveName + _saveNum))
        {
            ES2.Delete(_saveFileName + _saveName + _saveNum);
        }
    }
}
