/*
 * Diamond-bought action that creates 20 default equipment items at 0.1-second intervals and then
 * locks itself for an hour. The remaining lock time lives in _delayTime and counts down once per
 * second in TimerCountCoroutine. Save writes it on each time-save event, and a time load subtracts
 * the elapsed time from it. It keeps no level: Load is empty and the price stays at 50.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WarriorUpgrade_SpeedMakeStar : WarriorUpgrade
{
    public EquipStar _equipStar;

    protected float _oriDelayTime = 3600f;
    protected float _delayTime;

    public GameObject _lockBtn;
    public Text _timerText;

    WaitForSeconds makeStarTime = new WaitForSeconds(0.1f);
    WaitForSeconds timerTime = new WaitForSeconds(1f);

    /// <summary>
    /// The base OnEnable is not called; this subscribes only to these time and price-colour events.
    /// </summary>
    protected override void OnEnable()
    {
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.TimeSaveEvent += Save;
        SaveLoadData.PauseOnLoadEvent += PauseOnLoad;
        CheckPriceColor.CheckPriceColorEvent += CheckColor;
    }

    protected override void OnDisable()
    {
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.TimeSaveEvent -= Save;
        SaveLoadData.PauseOnLoadEvent -= PauseOnLoad;
        CheckPriceColor.CheckPriceColorEvent -= CheckColor;
    }

    protected override void Awake()
    {
        base.Awake();
        _price = 50;
    }

    public override void CheckPrice()
    {
        if (_gameManager._diamond >= _price)
        {
            _soundManager._upgrade.PlaySound();

            if (_fxObjPool != null) _fxObjPool.ShowFx(_upGradeTr);

            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            Upgrade(false);

            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);

            ES2.Save(_gameManager._diamond, _saveFileName + "Dia");

            Save();
        }
        else if (_gameManager._diamond < _price)
        {
            _popUpManager.CautionPopUp(1);
        }
    }

    protected override void Upgrade(bool load)
    {
        // Calls the back-button handler, locks the button and resets the countdown to one hour
        // before starting both coroutines.
        _gameManager.ClickBackBtn();
        _lockBtn.SetActive(true);
        _delayTime = _oriDelayTime;

        StartCoroutine(MakeStarCoroutine());
        StartCoroutine(TimerCountCoroutine());
    }

    IEnumerator MakeStarCoroutine()
    {
        for (int a = 0; a < 20; a++)
        {
            yield return makeStarTime;
            _equipStar.CreateDefultEquip(_gameManager._curTap, 0);
        }
    }

    IEnumerator TimerCountCoroutine()
    {
        // The loop shows the time, waits one second, then decrements, so the last pass displays
        // 00:00 and the lock clears about one second later.
        do
        {
            // Minutes and seconds; for example, 3599 seconds shows as "59:59".
            float min = Mathf.Floor(_delayTime / 60);
            // A loaded time can carry a fraction, which the int cast below truncates.
            float sec = _delayTime % 60;

            _timerText.text = string.Format("{0:D2}:{1:D2}", (int)min, (int)sec);

            yield return timerTime;
            _delayTime--;
        }
        while (_delayTime >= 0);

        _delayTime = 0;
        _lockBtn.SetActive(false);
        _timerText.text = _price.ToString();
        _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
    }

    protected override void Save()
    {
        ES2.Save(_delayTime, _saveFileName + _saveName + _saveNum);
    }

    protected override void Load(ES2Data es2data)
    {
    }

    protected void TimeLoad(ES2Data es2data, float time)
    {
        LoadCommon(es2data, time, false);
    }

    protected void PauseOnLoad(ES2Data es2data, float time)
    {
        LoadCommon(es2data, time, true);
    }

    protected void LoadCommon(ES2Data es2data, float time, bool pauseLoad)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _delayTime = es2data.Load<float>(_saveName + _saveNum);

            // Elapsed time comes off the saved remainder; 1800 saved with 600 elapsed leaves 1200,
            // so the lock stays on.
            _delayTime -= time;

            if (_delayTime > 0)
            {
                _lockBtn.SetActive(true);

                // A pause load only corrects _delayTime and does not start another countdown
                // coroutine.
                if (!pauseLoad)StartCoroutine(TimerCountCoroutine());
            }
            else
            {
                _delayTime = 0;
                _lockBtn.SetActive(false);
                _timerText.text = _price.ToString();
            }
        }
    }

    /// <summary>
    /// Clears the lock at once; a running countdown ends on its next tick because _delayTime then
    /// drops below 0.
    /// </summary>
    public void Cheat()
    {
        _delayTime = 0;
        _lockBtn.SetActive(false);
        _timerText.text = _price.ToString();
    }
}
