/*
 * Upgrade for the auto-make timer: each level sets the timer's delay to _initData + (level - 1) *
 * _calculNum. Level 0 means nothing has been bought yet, so the total button stays hidden. The
 * class also owns the timer's on/off switch, which it saves under an "Auto" tag. It saves the
 * remaining seconds under an "RT" tag on TimeSaveEvent, and on load it subtracts the time passed
 * in from them. The price is 50 per next level, capped at 300.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Upgrade_Auto : WarriorUpgrade
{
    public AutoMakeOnOff _autoMakeOnOff;
    public int _maxLevel;
    public int _initData;
    public int _calculNum;
    public Text _priceText;
    public Button _buyBtn;
    public GameObject _timerBtn;
    public GameObject _totalBtn;
    /// <summary>
    /// Starts as on, and a saved "Auto" value in Load or a click can switch it off.
    /// </summary>
    bool _on = true;

    protected override void OnEnable()
    {
        base.OnEnable();
        // PauseOnLoadEvent shares the TimeLoad handler, so both events apply the same
        // remaining-time adjustment.
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += TimeLoad;
        SaveLoadData.TimeSaveEvent += TimeSave;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= TimeLoad;
        SaveLoadData.TimeSaveEvent -= TimeSave;
    }

    protected virtual void Start()
    {
        _buyBtnImage = _buyBtn.GetComponent<Image>();
    }

    protected override void CheckMaxLevel()
    {
        // 자동이 처음이면(00x ,000x)
        if (_curLevel.Equals(0))
        {
            // Level 0 hides the total button and shows only the first price; the info texts are
            // left untouched.
            _totalBtn.SetActive(false);
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);
            return;
        }
        
        // 자동 0 말고 맥스일때
        if (_curLevel.Equals(_maxLevel))
        {
            _totalBtn.SetActive(true);
            _priceText.text = "Max";
            // Level 1 is the first active level, hence level - 1; for example, _initData 60 and
            // _calculNum 5 at level 3 give 60 + 2 * 5 = 70.
            _nextInfoText.text = (_initData + ((_curLevel - 1) * _calculNum)).ToString();
            _curInfoText.enabled = _buyBtn.interactable = false;
            return;
        }
        // 자동 0 아니고 
        PriceCalculate();
        _totalBtn.SetActive(true);
        _priceText.text = _bigNumber.ChangeBigNumber(_price);
        _curInfoText.text = (_initData + ((_curLevel - 1) * _calculNum)).ToString();
        _nextInfoText.text = (_initData + (_curLevel * _calculNum)).ToString();
    }

    protected virtual void PriceCalculate()
    {
        // Level 0 costs 50 and level 1 costs 100; from level 5 on the price stays at 300 (50 * 6 =
        // 300).
        _price = 50 * (_curLevel + 1);
        if (_price > 300) _price = 300;
    }

    protected override void Upgrade(bool load)
    {
        // Uses the same delay formula as the info texts and TimeLoad.
        _autoMakeOnOff._delayTime = _initData + ((_curLevel - 1) * _calculNum);
        // Toggling the timer object off and on re-runs OnEnable, which restarts the countdown with
        // the new, shorter delay; a timer switched off stays off.
        if(_on && _autoMakeOnOff._remainTime >= _autoMakeOnOff._delayTime)
        {
            _timerBtn.SetActive(false);
            _timerBtn.SetActive(true);
        }
    }

    public void ClickOnOffBtn()
    {
        // Each click flips the switch and saves its new state at once.
        if(!_on)
        {
            _timerBtn.SetActive(true);
            _on = true;
            ES2.Save(true, _saveFileName + _saveName + _saveNum + "Auto");
        }
        else
        {
            _timerBtn.SetActive(false);
            _on = false;
            ES2.Save(false, _saveFileName + _saveName + _saveNum + "Auto");
        }

        // Clamping to 0 means that a re-enabled timer first shows 00:00 and fires after one
        // second.
        if (_autoMakeOnOff._remainTime < 0)
        {
            _autoMakeOnOff._remainTime = 0;
        }
    }

    protected virtual void TimeSave()
    {
        // No RT tag is written at level 0.
        if(!_curLevel.Equals(0))
        {
            ES2.Save(_autoMakeOnOff._remainTime, _saveFileName + _saveName + _saveNum + "RT");
        }
    }

    protected virtual void TimeLoad(ES2Data es2data, float time)
    {
        if(!_curLevel.Equals(0))
        {
            _autoMakeOnOff._delayTime = _initData + ((_curLevel - 1) * _calculNum);
            // Tags read from es2data omit the _saveFileName prefix that ES2.Save writes with.
            if (es2data.TagExists(_saveName + _saveNum + "RT"))
            {
                _autoMakeOnOff._remainTime = es2data.Load<float>(_saveName + _saveNum + "RT");
            }
            // If no RT tag exists, time is subtracted from the current value instead; for example,
            // a saved 40 with time 100 gives -60, which the next check resets to the full delay.
            _autoMakeOnOff._remainTime -= time;

            if (_autoMakeOnOff._remainTime <= 0)
                _autoMakeOnOff._remainTime = _autoMakeOnOff._delayTime;

            // A value above the delay (for example, 90 with a delay of 60) becomes 0, so the next
            // countdown fires after its first second.
            if (_autoMakeOnOff._remainTime > _autoMakeOnOff._delayTime)
                _autoMakeOnOff._remainTime = 0;
        }
    }

    /// <summary>
    /// Load never calls Upgrade here; for a loaded level, TimeLoad sets the timer's delay instead.
    /// </summary>
    protected override void Load(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            var key = _saveName + _saveNum + "Auto";
            if(es2data.TagExists(key))
            {
                if(es2data.Load<bool>(key))
                {
                    _timerBtn.SetActive(true);
                    _on = true; // 켜진거다.
                }    
                else
                {
                    _timerBtn.SetActive(false);
                    _on = false; // 꺼진거다.
                }
            }
        }
        else
        {
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
        }
    }

    /// <summary>
    /// Level and remaining time are copied only when a level tag exists; RT is the live value, not
    /// the saved one.
    /// </summary>
    protected override void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            dic.Add(_saveName + _saveNum, _curLevel.ToString());
            dic.Add(_saveName + _saveNum + "RT", _autoMakeOnOff._remainTime.ToString());
        }
    }
    /// <summary>
    /// A level entry must come with its RT entry, as NanooSave writes them, or the RT lookup
    /// throws; both values go to the save file, not to the live state.
    /// </summary>
    protected override void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
            ES2.Save(float.Parse(dic[_saveName + _saveNum + "RT"].ToString()), _saveFileName + _saveName + _saveNum + "RT");
        }
    }
}
