/*
 * Keeps one timed ad buff alive across sessions. The remaining seconds live on the BuffIcon and
 * are written to an ES2 tag named _saveName + _saveNum, then restored after the elapsed time is
 * subtracted. OnEnable hooks the local save, load and pause events plus the NaNooManager save and
 * load events, and OnDisable unhooks them. StartTimerCountCoroutine applies the buff and AdBuffEnd
 * removes it and deletes the stored tag, so subclasses override just those two to change the
 * boosted stat. The optional ShopBuff reflects the remaining time through its buy, lock and
 * discount buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ad_MakeDouble : MonoBehaviour
{
    protected GameManager _gameManager;
    protected PopUpManager _popUpManager;

    public BuffOnOff _buffIcon;
    public ShopBuff _shopBuff;

    public int _rewardValue;
    public string _saveName;
    public string _saveNum;

    protected ES2Data loadData;
    /// <summary>
    /// ES2 path form: the file Save.txt with the tag given after ?tag=. Appending _saveName +
    /// _saveNum therefore targets the same tag that TimeLoad and NanooSave look up without the
    /// prefix.
    /// </summary>
    protected string _saveFileName = "Save.txt?tag=";

    protected virtual void Awake()
    {
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
    }

    public virtual void OnEnable()
    {
        SaveLoadData.TimeSaveEvent += TimeSave;
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += PauseOnLoad;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    public virtual void OnDisable()
    {
        SaveLoadData.TimeSaveEvent -= TimeSave;
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= PauseOnLoad;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

	/// <summary>
	/// doubleTime(분)만큼 시간을 더해줌
	/// </summary>
    public virtual void MailUpgrade(double doubleTime)
    {
        // Converts minutes to seconds, so 30 becomes 1800. A running buff is extended by that
        // amount; otherwise a new buff starts with it.
        float delayTime = (float)doubleTime * 60;

        if (_buffIcon.gameObject.activeInHierarchy)
        {
            _buffIcon._remainTime = delayTime + _buffIcon._remainTime;
        }
        else
        {
            StartTimerCountCoroutine(delayTime);
        }
    }

    /// <summary>
    /// Sets the remaining seconds, puts _rewardValue into the game manager's _rewardSpeed, shows
    /// the icon and has make speed recomputed; AdBuffEnd reverses each step.
    /// </summary>
    public virtual void StartTimerCountCoroutine(float delayTime)
    {
        _buffIcon._remainTime = delayTime;
        _gameManager._rewardSpeed = _rewardValue;
        _buffIcon.gameObject.SetActive(true);
        _gameManager.MakeSpeedCalculate();
    }

    public virtual void AdBuffEnd()
    {
        _buffIcon._remainTime = 0;
        _gameManager._rewardSpeed = 0;
        _buffIcon.gameObject.SetActive(false);
        _gameManager.MakeSpeedCalculate();

        // Deleting the stored tag keeps an ended buff from being restored by TimeLoad on the next
        // start.
        if (ES2.Exists(_saveFileName + _saveName + _saveNum))
        {
            ES2.Delete(_saveFileName + _saveName + _saveNum);
        }
    }

    protected virtual void TimeSave()
    {
        // Only a positive remainder is written; a finished buff has its tag removed by AdBuffEnd
        // instead.
        if (_buffIcon._remainTime > 0)
        {
            ES2.Save(_buffIcon._remainTime, _saveFileName + _saveName + _saveNum);
        }
    }

    /// <summary>
    /// time is the interval subtracted from the stored remainder. For example, stored 600 with time
    /// 250.4 gives 349.6, rounded to 350; the buff restarts, and because 350 is at least 180 the
    /// lock button shows. Stored 100 with time 150 gives -50, so the remainder is zeroed and the
    /// tag is deleted.
    /// </summary>
    protected virtual void TimeLoad(ES2Data es2data, float time)
    {
        loadData = es2data;
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _buffIcon._remainTime = es2data.Load<float>(_saveName + _saveNum);
            _buffIcon._remainTime = _buffIcon._remainTime - time;
            _buffIcon._remainTime = Mathf.Round(_buffIcon._remainTime);

            if (_buffIcon._remainTime > 0)
            {
                StartTimerCountCoroutine(_buffIcon._remainTime);

                if (_shopBuff != null)
                {
                    // While a buff runs, the buy button is hidden. Below 180 seconds the discount
                    // button is offered; otherwise the lock button is shown.
                    _shopBuff._buyBtn.SetActive(false);
                    if (_buffIcon._remainTime < 180)
                    {
                        _shopBuff._disCountBtn.SetActive(true);
                    }
                    else
                    {
                        _shopBuff._lockBtn.SetActive(true);
                    }
                }
            }
            else
            {
                _buffIcon._remainTime = 0;
                if (es2data.TagExists(_saveName + _saveNum))
                {
                    ES2.Delete(_saveFileName + _saveName + _saveNum);
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the buff is shown. It reloads the stored remainder if the tag exists,
    /// otherwise keeps the current one, then subtracts time and rounds. A remainder at or below
    /// zero resets the shop entry and ends the buff through AdBuffEnd, which also clears the tag.
    /// </summary>
    protected virtual void PauseOnLoad(ES2Data es2data, float time)
    {
        if (_buffIcon.gameObject.activeInHierarchy)
        {
            if (es2data.TagExists(_saveName + _saveNum))
            {
                _buffIcon._remainTime = es2data.Load<float>(_saveName + _saveNum);
            }
            _buffIcon._remainTime = _buffIcon._remainTime - time;
            _buffIcon._remainTime = Mathf.Round(_buffIcon._remainTime);

            if (_buffIcon._remainTime > 0)
            {
                if (_shopBuff != null)
                {
                    if (_buffIcon._remainTime < 180)
                    {
                        _shopBuff._lockBtn.SetActive(false);
                        _shopBuff._disCountBtn.SetActive(true);
                    }
                    else
                    {
                        _shopBuff._lockBtn.SetActive(true);
                    }
                }
            }
            else
            {
                if (_shopBuff != null)
                {
                    _shopBuff.Init();
                }
                AdBuffEnd();
            }
        }
    }

    protected virtual void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            // Dictionary.Add throws if the key already exists, so each _saveName + _saveNum key
            // must be unique among the buffs writing into the same dictionary.
            dic.Add(_saveName + _saveNum, _buffIcon._remainTime.ToString()); 
        }
    }

    protected virtual void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            // The value is only written to local storage, and the buff picks it up when TimeLoad
            // next reads the tag. float.Parse throws if the string is not a number.
            ES2.Save(float.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
        }
    }
}
