/*
 * Keeps the option screen's toggles, language choice, first-visit rewards and review flag in step
 * with an Easy Save file, and schedules local notifications when asked. Each setting is saved
 * under _saveFileName plus a key such as "OnOffBtn0", "Vs1" or "LangNum". Load reads the same keys
 * back from the ES2Data passed by the SaveLoadData event. NanooSave and NanooLoad copy some of
 * those keys into and out of a string dictionary for the NaNooManager events.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour
{
    private ClickPannel _clickPannel;

    private GameManager _gameManager;
    private StageManager _stageManager;


    public WeaponBook[] _weaponBook;

    public WarriorUpgrade_OffAddCoin _offAddCoin;

    public GameObject[] _music;

    public bool[] _xBtnOn;
    public GameObject[] _xBtn;

    public Image[] _languageBtnColor;
    public Color[] _onOffColor;

    /// <summary>
    /// Appending a key gives a tagged Easy Save path, e.g. "Save.txt?tag=LangNum"; Load and the
    /// Nanoo handlers use the bare key.
    /// </summary>
    private string _saveFileName = "Save.txt?tag=";

    /// <summary>
    /// Parallel with _visitReward: true at index i means reward i is still unclaimed.
    /// </summary>
    public bool[] _firstVisit;
    public GameObject[] _visitReward;

    public GameObject[] _reviewTalk;
    public GameObject _promiseKor;

    public GameObject[] _iosIcons;
    public GameObject[] _aosIcons;

    public Text _title;
    public Text _message;
    public Text _spMessage;

    void Awake()
    {
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _stageManager = transform.parent.GetComponent<ParentComponent>()._stageManager;

        _clickPannel = transform.GetComponent<ClickPannel>();
    }

    /// <summary>
    /// Subscribes on every enable; OnDisable unsubscribes, so a re-enable does not add a second
    /// handler.
    /// </summary>
    void OnEnable()
    {
        SaveLoadData.LoadEventManager += Load;

        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;

    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    void Start()
    {
        // Only the Android icon set is switched on; _iosIcons stays as placed in the scene.
        for(int i = 0; i < _aosIcons.Length; ++i)
        {
            _aosIcons[i].SetActive(true);
        }        
    }

    /// <summary>
    /// Flips toggle num, refreshes it through SetFx and saves it at once, so a reload restores the
    /// new state.
    /// </summary>
    public void SetOnOff(int num)
    {
        if(_xBtnOn[num] == true)
        {
            _xBtnOn[num] = false;
        }
        else
        {
            _xBtnOn[num] = true;
        }
        SetFx(num);

        ES2.Save(_xBtnOn[num], _saveFileName + "OnOffBtn" + num);
    }

    /// <summary>
    /// For index 2 only the X overlay follows the flag; for other indices the X overlay and the
    /// matching _music object are set opposite, e.g. true hides _music[0] and shows _xBtn[0].
    /// </summary>
    void SetFx(int num)
    {
        if(num.Equals(2))
        {
            if (_xBtnOn[num] == true)
            {
                _xBtn[num].SetActive(true);
            }
            else
            {
                _xBtn[num].SetActive(false);
            }
        }
        else
        {
            if (_xBtnOn[num] == true)
            {
                _music[num].SetActive(false);

                _xBtn[num].SetActive(true);
            }
            else
            {
                _music[num].SetActive(true);

                _xBtn[num].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flag 2 false, as SetOnAlram leaves it, means notifications are on; all pending ones are
    /// cancelled first, so repeated calls leave only the new 1440-minute one.
    /// </summary>
    public void QuitGameSetNotification()
    {
        if (_xBtnOn[2].Equals(false))
        {
            Tapjoy.SetPushNotificationDisabled(false);

            NotificationManager.CancelAll();
            NotificationManager.SendWithAppIcon(TimeSpan.FromMinutes(1440.0), _title.text, _message.text, new Color(1, 1, 1), NotificationIcon.Star, false);

            if (_stageManager._specialEnterTime != "")
            {
                // A NullReferenceException inside the block is swallowed, so only the
                // special-stage notification is skipped.
                try
                {
                    TimeSpan span = UnbiasedTime.Instance.Now() - Convert.ToDateTime(_stageManager._specialEnterTime);

                    float diffMinute = Mathf.Round((float)span.TotalMinutes);
                    // Minutes left of a 420-minute wait: entered 100 minutes ago gives 420 - 100 =
                    // 320; at 420 or more elapsed nothing is scheduled.
                    float time = 420 - diffMinute;

                    if (time > 0)
                    {
                        NotificationManager.SendWithAppIcon(TimeSpan.FromMinutes(time), _title.text, _spMessage.text, new Color(1, 1, 1), NotificationIcon.Star, false);
                    }
                }
                catch (NullReferenceException) { }
            }
        }
        else
        {
            Tapjoy.SetPushNotificationDisabled(true);   
        }
    }

    public void CheckFirstVisit(int num)
    {
        // Pays 10 diamonds once per index and saves "Vs"+num; a second call finds the flag false
        // and does nothing.
        if (_firstVisit[num].Equals(true))
        {
            _firstVisit[num] = false;

            _visitReward[num].SetActive(false);

            _gameManager._diamond += 10;
            _gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");

            ES2.Save(false, _saveFileName + "Vs" + num);
        }
    }

    /// <summary>
    /// Resets every language button to the off colour, then highlights num; index 1 also shows
    /// _promiseKor. The choice is saved each time, even when Load replays it.
    /// </summary>
    public void LanguageOnOff(int num)
    {
        for (int i = 0; i < _languageBtnColor.Length; ++i)
        {
            _languageBtnColor[i].color = _onOffColor[0];
        }
        _languageBtnColor[num].color = _onOffColor[1];

        if (num.Equals(1))
        {
            _promiseKor.SetActive(true);
        }
        else
        {
            _promiseKor.SetActive(false);
        }

        ES2.Save(num, _saveFileName + "LangNum");
    }

    bool _like;
    /// <summary>
    /// Kept in _like because SaveReview reads the field, not a parameter.
    /// </summary>
    public void ClickReviewBtn(bool like)
    {
        _like = like;

        SaveReview();
    }

    /// <summary>
    /// Marks the review done in the save and on every WeaponBook, hides the first talk object and,
    /// only for a like, shows the second.
    /// </summary>
    void SaveReview()
    {
        ES2.Save(true, _saveFileName + "Review");

        for (int i = 0; i < _weaponBook.Length; ++i)
        {
            _weaponBook[i]._review = true;
        }

        _reviewTalk[0].SetActive(false);

        if (_like.Equals(true))
        {
            _reviewTalk[1].SetActive(true);
        }
    }

    public void RequestReview()
    {

    }

    public void SetOnAlram()
    {
        _xBtn[2].SetActive(false);
        _xBtnOn[2] = false;

        ES2.Save(_xBtnOn[2], _saveFileName + "OnOffBtn" + 2);
    }

    /// <summary>
    /// Only keys present in the file are applied; missing ones keep scene defaults. For visits the
    /// tag's presence alone marks a reward claimed, and its value is not read.
    /// </summary>
    void Load(ES2Data es2data)
    {
        for (int i = 0; i < _xBtnOn.Length; ++i)
        {
            if (es2data.TagExists("OnOffBtn" + i))
            {
                _xBtnOn[i] = es2data.Load<bool>("OnOffBtn" + i);
                SetFx(i);
            }
        }

        for(int i = 0; i < _firstVisit.Length; ++i)
        {
            if (es2data.TagExists("Vs" + i))
            {
                _firstVisit[i] = false;

                _visitReward[i].SetActive(false);
            }
        }

        if (es2data.TagExists("LangNum"))
        {
            LanguageOnOff(es2data.Load<int>("LangNum"));
        }
    }

    public void SetOption()
    {
        _clickPannel._panels[0].SetActive(false);
        _clickPannel._panels[1].SetActive(false);
        _clickPannel._panels[2].SetActive(true);
    }

    /// <summary>
    /// Flags go out as "1" and the language as its number in text. Dictionary.Add throws on an
    /// existing key, so the dictionary must not already hold these keys.
    /// </summary>
    void NanooSave(ES2Data es2data, Dictionary<string, string> dic){
        if (es2data.TagExists("LangNum"))
        {
            dic.Add("LangNum", es2data.Load<int>("LangNum").ToString());
        }

        if (es2data.TagExists("Review"))
        {
            dic.Add("Review", "1");
        }

        for (int i = 0; i < _firstVisit.Length; ++i)
        {
            if (es2data.TagExists("Vs" + i))
            {
                dic.Add("Vs" + i, "1");
            }
        }
    }

    /// <summary>
    /// Writes into the local save rather than fields, so values take effect on the next Load.
    /// int.Parse throws if "LangNum" is not a whole number.
    /// </summary>
    void NanooLoad(Dictionary<string, string> dic){
        if (dic.ContainsKey("LangNum"))
        {
            ES2.Save(int.Parse(dic["LangNum"].ToString()), _saveFileName + "LangNum");
        }

        if (dic.ContainsKey("Review"))
        {
            ES2.Save(true, _saveFileName + "Review");
        }

        for (int i = 0; i < _firstVisit.Length; ++i)
        {
            if (dic.ContainsKey("Vs" + i))
            {
                ES2.Save(false, _saveFileName + "Vs" + i);
            }
        }
    }
}
