/*
 * Runs chapter and stage selection, the timed special dungeon and the transition visuals of the
 * play scene. Awake takes the shared managers and the four equipped weapons from the parent's
 * ParentComponent. OnEnable hooks the save, load, NaNooManager and boss-fail events. Chapter
 * unlocks compare the first three weapons' max levels and the warrior level against per-chapter
 * thresholds. Dungeon access depends on the fourth weapon and a six-hour window kept in
 * _specialEnterTime, _specialOutTime and _specialRemainTime. Entering or leaving either mode
 * changes the shared Generator state, after which StageChange resets the scene and plays the
 * transition animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StageManager : MonoBehaviour
{
    private BigNumber _bigNumber;
    private GameManager _gameManager;
    private Generator _generator;
    private PopUpManager _popUpManager;
    private AdManager _adManager;
    /// <summary>
    /// Filled in Awake from ParentComponent. Indexes 0 to 2 gate the chapters and index 3 gates the
    /// special dungeon.
    /// </summary>
    private EquipWeapon[] _equipWeapon = new EquipWeapon[4];
    public WarriorUpgrade_Level _warriorUpgrade;
    public DungenTimer _dungenTimer;
    public RankingManager _rankingManager;

    public Animator _stageChangeAni;
    public Text _stageText;
    public GameObject[] _fires;

    public Sprite _specialBgFrontImages;
    public Sprite[] _specialBgBackImages;
    /// <summary>
    /// Index into the background arrays. ChangeStageBackground uses it and then advances it, so it
    /// cycles 2, 0, 1, 2 and the first background drawn uses entry 2. Every background array
    /// indexed by it needs at least three entries.
    /// </summary>
    private int _dayTime = 2;
    /// <summary>
    /// Time text of the entry that opened the current window. It is parsed back with DateTime
    /// parsing, so it must stay in a format the running culture reads.
    /// </summary>
    public string _specialEnterTime;
    /// <summary>
    /// True while a fresh window is open, meaning the next entry restarts the timer and records a
    /// new entry time.
    /// </summary>
    public bool _todaySpecial;
    public float _specialTime;
    /// <summary>
    /// Seconds left in the current dungeon window. The value carries across exits, reloads and
    /// saves.
    /// </summary>
    public float _specialRemainTime;
    /// <summary>
    /// Time text of the last exit from the dungeon. It holds "NULL" while no exit counts, and
    /// NanooLoad writes the same text for a missing value.
    /// </summary>
    private string _specialOutTime = "NULL";


    public Sprite[] _chap01BgFrontImages;
    public Sprite[] _chap01BgBackImages;
    public Sprite[] _chap02BgFrontImages;
    public Sprite[] _chap02BgBackImages;
    public Sprite[] _chap03BgFrontImages;
    public Sprite[] _chap03BgBackImages;
    public Sprite[] _chap04BgFrontImages;
    public Sprite[] _chap04BgBackImages;
    public Sprite[] _chap05BgFrontImages;
    public Sprite[] _chap05BgBackImages;
    public Sprite[] _chap06BgFrontImages;
    public Sprite[] _chap06BgBackImages;
    public Sprite[] _chap07BgFrontImages;
    public Sprite[] _chap07BgBackImages;
    public Sprite[] _chap08BgFrontImages;
    public Sprite[] _chap08BgBackImages;
    public GameObject _specialBgUp;

    public SpriteRenderer[] _bgFront;
    public SpriteRenderer _bgBack;

    public Text[] _chapterNameText;
    public int[] _unlockWarriorLv;
    public int[] _unlockWpLv;
    public int _unlockPtLv;
    public Sprite[] _unlockWpImage;
    public Sprite[] _unlockSdImage;
    public Sprite[] _unlockHmImage;
    public Sprite[] _chapterImage;
    private int _clickChapNum;
    public GameObject[] _chapMark;
    public GameObject _specialMark;
    public GameObject _bossBar;

    /// <summary>
    /// ES2 path prefix, to which each write adds its own tag. The ES2Data given to the load
    /// handlers is looked up with the bare tag names.
    /// </summary>
    private string _saveFileName = "Save.txt?tag=";

    /// <summary>
    /// Number of unlocked chapters. CheckMapLevel reads the next chapter's thresholds at this index
    /// and raises it, never past 8.
    /// </summary>
    public int _chapNum;

    /// <summary>
    /// Expects the parent to carry BigNumber and ParentComponent, with at least four entries in
    /// _equips.
    /// </summary>
    void Awake()
    {
        _bigNumber = transform.parent.GetComponent<BigNumber>();
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _generator = transform.parent.GetComponent<ParentComponent>()._generator;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _adManager = transform.parent.GetComponent<ParentComponent>()._adManager;
        for (int i = 0; i < _equipWeapon.Length; i++)
        {
            _equipWeapon[i] = transform.parent.GetComponent<ParentComponent>()._equips[i];
        }
    }

    private void OnEnable()
    {
        // One Load handler serves both the timed load and the pause-resume load. OnDisable removes
        // the handlers with new delegates, which C# delegate removal matches by target and method.
        BossTimer.StageBack += new BossTimer.StageBackEventHandler(StageBack);
        SaveLoadData.TimeSaveEvent += new SaveLoadData.SaveEventHandler(Save);
        SaveLoadData.TimeLoadEvent += new SaveLoadData.LoadTimeEventHandler(Load);
        SaveLoadData.PauseOnLoadEvent += new SaveLoadData.LoadTimeEventHandler(Load);
        NaNooManager.NanooSaveEvent += new NaNooManager.NanooSaveEventHandler(NanooSave);
        NaNooManager.NanooLoadEvent += new NaNooManager.NanooLoadEventHandler(NanooLoad);
    }

    private void OnDisable()
    {
        BossTimer.StageBack -= new BossTimer.StageBackEventHandler(StageBack);
        SaveLoadData.TimeSaveEvent -= new SaveLoadData.SaveEventHandler(Save);
        SaveLoadData.TimeLoadEvent -= new SaveLoadData.LoadTimeEventHandler(Load);
        SaveLoadData.PauseOnLoadEvent -= new SaveLoadData.LoadTimeEventHandler(Load);
        NaNooManager.NanooSaveEvent -= new NaNooManager.NanooSaveEventHandler(NanooSave);
        NaNooManager.NanooLoadEvent -= new NaNooManager.NanooLoadEventHandler(NanooLoad);
    }

    /// <summary>
    /// The label shows the kill count plus one: stage 3 with 4 kills reads "3-5". Both fire effects
    /// are switched off first, and each branch then turns on only the ones it needs.
    /// </summary>
    public void ChangeStageBackground()
    {
        int curMonKillCount = _generator._curMonKillCount + 1;
        _stageText.text = _generator._curStage + "-" + curMonKillCount;
        _fires[0].SetActive(false);
        _fires[1].SetActive(false);
        if (_generator._special)
        {
            // The dungeon uses one front sprite at every _dayTime while its back sprite still
            // follows the cycle. It also shows fire 0 and the dungeon timer.
            RandomBackgroundTime(_specialBgFrontImages, _specialBgBackImages[_dayTime]);
            _specialBgUp.SetActive(true);
            _fires[0].SetActive(true);
            _dungenTimer.gameObject.SetActive(true);
        }
        else
        {
            _specialBgUp.SetActive(false);
            // A chapter number outside 1 to 8 leaves the sprites as they were, though _dayTime
            // still advances.
            switch (_generator._curChapter)
            {
                case 1:
                    RandomBackgroundTime(_chap01BgFrontImages[_dayTime], _chap01BgBackImages[_dayTime]);
                    // In chapter 1, fire 0 is lit for every _dayTime except 0.
                    if (_dayTime != 0)
                        _fires[0].SetActive(true);
                    break;
                case 2:
                    RandomBackgroundTime(_chap02BgFrontImages[_dayTime], _chap02BgBackImages[_dayTime]);
                    break;
                case 3:
                    RandomBackgroundTime(_chap03BgFrontImages[_dayTime], _chap03BgBackImages[_dayTime]);
                    break;
                case 4:
                    RandomBackgroundTime(_chap04BgFrontImages[_dayTime], _chap04BgBackImages[_dayTime]);
                    break;
                case 5:
                    RandomBackgroundTime(_chap05BgFrontImages[_dayTime], _chap05BgBackImages[_dayTime]);
                    break;
                case 6:
                    RandomBackgroundTime(_chap06BgFrontImages[_dayTime], _chap06BgBackImages[_dayTime]);
                    _fires[1].SetActive(true);
                    break;
                case 7:
                    RandomBackgroundTime(_chap07BgFrontImages[_dayTime], _chap07BgBackImages[_dayTime]);
                    break;
                case 8:
                    RandomBackgroundTime(_chap08BgFrontImages[_dayTime], _chap08BgBackImages[_dayTime]);
                    break;
            }
        }
        _dayTime += 1;
        if (_dayTime > 2)
            _dayTime = 0;
    }

    /// <summary>
    /// Puts the same front sprite on every front renderer and one sprite on the back renderer.
    /// </summary>
    private void RandomBackgroundTime(Sprite frontSp, Sprite backSp)
    {
        for (int i = 0; i < _bgFront.Length; i++)
        {
            _bgFront[i].sprite = frontSp;
        }
        _bgBack.sprite = backSp;
    }

    /// <summary>
    /// chapNum is 1-based, so index addresses the per-chapter arrays.
    /// </summary>
    public void ClickChapterBtn(int chapNum)
    {
        int index = chapNum - 1;
        // Clearing this chapter's mark may also clear the main menu mark through CheckMark.
        if (_chapMark[index].activeInHierarchy)
        {
            _chapMark[index].SetActive(false);
            CheckMark();
        }
        int weaponLv0 = _equipWeapon[0]._maxMakeTearLevel;
        int weaponLv1 = _equipWeapon[1]._maxMakeTearLevel;
        int weaponLv2 = _equipWeapon[2]._maxMakeTearLevel;
        int wariorLv = _warriorUpgrade._curLevel;

        int checkNum = 0;

        // Each passed check adds one, and all four must pass. With a threshold of 10, weapon
        // levels 12, 10 and 9 plus a passing warrior level give 3, so the locked pop-up is shown.
        if (_unlockWpLv[index] <= weaponLv0)
            checkNum += 1;
        if (_unlockWpLv[index] <= weaponLv1)
            checkNum += 1;
        if (_unlockWpLv[index] <= weaponLv2)
            checkNum += 1;
        if (_unlockWarriorLv[index] <= wariorLv)
            checkNum += 1;
        if (checkNum.Equals(4))
        {
            _popUpManager.StagePopUp(true, chapNum, _chapterNameText[index].text, _chapterImage[index]);
            // Only the unlocked path records the chapter that ClickStart will load.
            _clickChapNum = chapNum;
        }
        else
        {
            _popUpManager.StagePopUp(false, chapNum, _chapterNameText[index].text, _chapterImage[index]);
            // The first three lock boxes show the weapon threshold and the fourth shows the
            // warrior threshold.
            for (int i = 0; i < 3; i++)
                _popUpManager._stageLockBoxText[i].text = _unlockWpLv[index].ToString();
            _popUpManager._stageLockBoxText[3].text = _unlockWarriorLv[index].ToString();
            _popUpManager._stageUnLockBoxImage[0].sprite = _unlockWpImage[index];
            _popUpManager._stageUnLockBoxImage[1].sprite = _unlockSdImage[index];
            _popUpManager._stageUnLockBoxImage[2].sprite = _unlockHmImage[index];
        }
    }

    public void ClickStart()
    {
        // Leaving the dungeon for a chapter stamps and saves the out time, which ClickDungenBtn
        // later subtracts from the remaining time.
        if (_generator._special)
        {
            _specialOutTime = UnbiasedTime.Instance.Now().ToString();
            ES2.Save(_specialOutTime, _saveFileName + "SpOutT");
            _dungenTimer.gameObject.SetActive(false);
            _generator._special = false;
            _gameManager.MakeSpeedCalculate();
        }
        else
        {
            // Choosing the chapter already in play does nothing, unless the player is coming from
            // the dungeon.
            if (_generator._curChapter == _clickChapNum)
            {
                return;
            }
        }
        // A chapter never played has max stage 0 and starts at stage 1. Otherwise play resumes at
        // the chapter's best stage with its stored kill count.
        if (_generator._chapterMaxStage[_clickChapNum - 1] == 0)
            _generator._chapterMaxStage[_clickChapNum - 1] = 1;
        _generator._curChapter = _clickChapNum;
        _generator._curStage = _generator._chapterMaxStage[_clickChapNum - 1];
        _generator._curMonKillCount = _generator._chapterMonCount[_clickChapNum - 1];
        // CalculTotal runs after the chapter and stage are set and before StageChange.
        _generator.CalculTotal();
        StageChange();
    }

    /// <summary>
    /// Chooses the pop-up mode. Mode 0 is used while weapon 3's max level is below _unlockPtLv.
    /// Mode 1 is used when entry is allowed: already inside, a fresh window, or time still left
    /// after the offline subtraction. Otherwise NoEnterDungen shows the wait.
    /// </summary>
    public void ClickDungenBtn()
    {
        if (_specialMark.activeInHierarchy)
        {
            _specialMark.SetActive(false);
            CheckMark();
        }
        if (_unlockPtLv > _equipWeapon[3]._maxMakeTearLevel)
        {
            _popUpManager.SpecialStagePopUp(0, null);
        }
        else
        {
            if (_generator._special)
            {
                _popUpManager.SpecialStagePopUp(1, null);
                return;
            }
            if (_todaySpecial)
            {
                _popUpManager.SpecialStagePopUp(1, null);
            }
            else
            {
                if (_specialRemainTime > 0f)
                {
                    // Time outside the dungeon is taken off the saved remaining time. Example: 300
                    // s left and 120 s away gives 180 s, so re-entry is still offered; the out time
                    // moves to now, so the next look takes off only the time since this one.
                    TimeSpan rTime = UnbiasedTime.Instance.Now() - Convert.ToDateTime(_specialOutTime);
                    float rt = _specialRemainTime - (float)rTime.TotalSeconds;
                    if (rt > 0f)
                    {
                        _specialRemainTime = rt;
                        _specialOutTime = UnbiasedTime.Instance.Now().ToString();
                        _popUpManager.SpecialStagePopUp(1, null);
                    }
                    else
                    {
                        // Clamping to zero sends later clicks straight to the wait pop-up.
                        _specialRemainTime = 0f;
                        NoEnterDungen();
                    }
                }
                else
                    NoEnterDungen();
            }
        }
    }

    private void NoEnterDungen()
    {
        // Shows how long until the daily entry resets, six hours after the last paid-free entry
        // (as Load resets it). Example: entered 100 minutes ago gives 360 - 100 = 260, shown as
        // "04:20 (Min)".
        TimeSpan interTime = UnbiasedTime.Instance.Now() - DateTime.Parse(_specialEnterTime);
        float min = Mathf.Round((float)interTime.TotalMinutes);
        float time = 360 - min;
        float hour = Mathf.Floor(time / 60);
        float minute = time % 60;
        string remainTime = string.Format("{0:D2}:{1:D2} (Min)", (int)hour, (int)minute);

        _popUpManager.SpecialStagePopUp(2, remainTime);
    }

    /// <summary>
    /// Does nothing when already inside. With a fresh window it stamps and saves the entry time and
    /// fills the timer. Otherwise it keeps the time set by ClickDungenBtn or ReEnterDungen.
    /// Clearing _todaySpecial sends later entries in the same window through the remaining-time
    /// path.
    /// </summary>
    public void ClickStartDungen()
    {
        if (_generator._special)
            return;
        if (_todaySpecial)
        {
            _specialEnterTime = UnbiasedTime.Instance.Now().ToString();
            ES2.Save(_specialEnterTime, _saveFileName + "SpEnT");
            _specialRemainTime = _specialTime;
        }
        _todaySpecial = false;
        _generator._special = true;
        _gameManager.MakeSpeedCalculate();
        StageChange();
    }

    /// <summary>
    /// Refills the timer before entering. _todaySpecial is normally already false here, so the
    /// entry time, and with it the six-hour window, stays where it was.
    /// </summary>
    private void ReEnterDungen()
    {
        _specialRemainTime = _specialTime;
        ClickStartDungen();
    }

    /// <summary>
    /// Hides the timer at once. The rest of the exit waits in the coroutine.
    /// </summary>
    public void EndDungen()
    {
        _dungenTimer.gameObject.SetActive(false);
        StartCoroutine(EndDungenCoroutine());
    }

    IEnumerator EndDungenCoroutine()
    {
        // Zeroed before the wait, so a save during those three seconds stores no time left.
        _specialRemainTime = 0;
        _popUpManager.CautionPopUp(6);
        yield return waitTime;
        _specialOutTime = UnbiasedTime.Instance.Now().ToString();
        ES2.Save(_specialOutTime, _saveFileName + "SpOutT");
        _dungenTimer.gameObject.SetActive(false);
        _generator._special = false;
        _gameManager.MakeSpeedCalculate();
        StageChange();
        // The saved zero keeps a reload from giving back time in this window.
        ES2.Save(0f, _saveFileName + "SpRT");
    }

    /// <summary>
    /// A single WaitForSeconds created with the component and reused by every EndDungenCoroutine
    /// run.
    /// </summary>
    private WaitForSeconds waitTime = new WaitForSeconds(3f);

    /// <summary>
    /// A re-entry costs 100 diamonds: 250 leaves 150. The new balance is saved before the refill.
    /// With too few diamonds it shows caution 1 and opens main button 4.
    /// </summary>
    public void PassCheck()
    {
        if (_gameManager._diamond >= 100)
        {
            _gameManager._diamond -= 100;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
            ReEnterDungen();
        }
        else
        {
            _popUpManager.CautionPopUp(1);
            _gameManager.ClickMainBtn(4);
        }
    }

    /// <summary>
    /// Clears main mark slot 0 only when no chapter mark is still active. It never sets the slot.
    /// </summary>
    private void CheckMark()
    {
        int rewardCount = 0;
        for (int i = 0; i < _chapMark.Length; i++)
        {
            if (_chapMark[i].activeInHierarchy)
                rewardCount += 1;
        }
        if (rewardCount.Equals(0))
        {
            _gameManager._markOn[0] = false;
            _gameManager.CheckMark();
        }
    }

    public void CheckPetMapLevel()
    {
        // Equality means the mark is raised only while weapon 3's max level is exactly the
        // threshold, that is, at the level that reaches it.
        if (_unlockPtLv == _equipWeapon[3]._maxMakeTearLevel)
        {
            _gameManager._markOn[0] = true;
            _gameManager.CheckMark();
            _specialMark.SetActive(true);
        }
    }

    public void CheckMapLevel()
    {
        // The thresholds for the next chapter sit at index _chapNum. With _chapNum 2, index 2
        // (chapter 3) is checked, and on success _chapNum becomes 3 and _chapMark[2] is shown.
        if (_chapNum < 8)
        {
            int weaponLv0 = _equipWeapon[0]._maxMakeTearLevel;
            int weaponLv1 = _equipWeapon[1]._maxMakeTearLevel;
            int weaponLv2 = _equipWeapon[2]._maxMakeTearLevel;
            int wariorLv = _warriorUpgrade._curLevel;

            int checkNum = 0;
            
            if (_unlockWpLv[_chapNum] <= weaponLv0)
                checkNum += 1;
            if (_unlockWpLv[_chapNum] <= weaponLv1)
                checkNum += 1;
            if (_unlockWpLv[_chapNum] <= weaponLv2)
                checkNum += 1;
            if (_unlockWarriorLv[_chapNum] <= wariorLv)
                checkNum += 1;
            if (checkNum.Equals(4))
            {
                _chapNum++;
                if (_chapNum > 8)
                    _chapNum = 8;
                else
                {
                    _gameManager._markOn[0] = true;
                    _gameManager.CheckMark();
                    _chapMark[_chapNum - 1].SetActive(true);
                } 
                // The new count is saved at once rather than waiting for the timed save.
                ES2.Save(_chapNum, _saveFileName + "ChapNum");
            }
        }
    }

    public void StageSuccess()
    {
        // Plays the success transition, then updates the player's ranking record and score.
        _stageChangeAni.gameObject.SetActive(true);
        _stageChangeAni.SetTrigger("SuccessRegen");
        _rankingManager.RankingMyRecord();
        _rankingManager.CheckMyRankingScore();
    }

    /// <summary>
    /// Handler for BossTimer.StageBack. It shows caution 4 and plays the fail transition.
    /// </summary>
    void StageBack()
    {
        _popUpManager.CautionPopUp(4);
        _stageChangeAni.gameObject.SetActive(true);
        _stageChangeAni.SetTrigger("FailRegen");
    }

    /// <summary>
    /// Hides every active stork object and the boss bar, lets Generator check its monster count,
    /// then triggers the change animation.
    /// </summary>
    void StageChange()
    {
        for (int i = 0; i < _adManager._stork.Length; i++)
        {
            if (_adManager._stork[i].activeInHierarchy)
                _adManager._stork[i].SetActive(false);
        }
        if (_bossBar.activeInHierarchy)
            _bossBar.SetActive(false);
        _generator.CheckMonsterCount();
        _stageChangeAni.gameObject.SetActive(true);
        _stageChangeAni.SetTrigger("ChangeRegen");
    }

    /// <summary>
    /// While inside the dungeon, the out time is written as now, so the next offline subtraction
    /// starts from the save. Outside, the last exit stamp is kept.
    /// </summary>
    private void Save()
    {
        ES2.Save(_specialRemainTime, _saveFileName + "SpRT");
        if (_generator._special)
        {
            ES2.Save(UnbiasedTime.Instance.Now().ToString(), _saveFileName + "SpOutT");
        }
        else
        {
            ES2.Save(_specialOutTime, _saveFileName + "SpOutT");
        }
    }

    /// <summary>
    /// Without an SpEnT tag the dungeon fields keep their current values.
    /// </summary>
    private void Load(ES2Data es2data, float time)
    {
        if (es2data.TagExists("ChapNum"))
        {
            _chapNum = es2data.Load<int>("ChapNum");
        }
        if (es2data.TagExists("SpEnT"))
        {
            _specialEnterTime = es2data.Load<string>("SpEnT");
            TimeSpan rTime = UnbiasedTime.Instance.Now() - Convert.ToDateTime(_specialEnterTime);
            // Entering 7 hours ago opens a new window with the full timer. Entering 2 hours ago
            // restores the saved remaining time and out time.
            if (rTime.TotalHours > 6)
            {
                _todaySpecial = true;
                _specialRemainTime = _specialTime;
                _specialOutTime = "NULL";
            }
            else
            {
                _todaySpecial = false;
                if (es2data.TagExists("SpRT"))
                {
                    _specialRemainTime = es2data.Load<float>("SpRT");
                }
                if (es2data.TagExists("SpOutT"))
                {
                    _specialOutTime = es2data.Load<string>("SpOutT");
                }
                if (_generator._special)
                {
                    // Inside the dungeon the passed time is taken off the remaining time. With 200
                    // s left, a time of 50 leaves 150 and the timer restarts, while 250 ends the
                    // dungeon.
                    float rt = _specialRemainTime - time;
                    if (rt > 0f)
                    {
                        _specialRemainTime = rt;
                        // Switching off and then on makes Unity run the timer object's disable and
                        // enable callbacks again, now with the new remaining time.
                        _dungenTimer.gameObject.SetActive(false);
                        _dungenTimer.gameObject.SetActive(true);
                    }
                    else
                    {
                        _specialRemainTime = 0f;
                        _generator._special = false;
                        _gameManager.MakeSpeedCalculate();
                        _dungenTimer.gameObject.SetActive(false);
                        StageChange();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds only the tags present in the local ES2 data, but takes the values from the fields, so
    /// changes not yet saved are included. Dictionary.Add throws if a key already exists, so dic
    /// must not already hold these tags.
    /// </summary>
    void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists("ChapNum"))
        {
            dic.Add("ChapNum", _chapNum.ToString());
        }
        if (es2data.TagExists("SpEnT"))
        {
            dic.Add("SpEnT", _specialEnterTime);
        }
        if (es2data.TagExists("SpOutT"))
        {
            dic.Add("SpOutT", _specialOutTime);
        }
        if (es2data.TagExists("SpRT"))
        {
            dic.Add("SpRT", _specialRemainTime.ToString());
        }
    }

    /// <summary>
    /// Writes into ES2 storage and not into the fields, so the values take effect at the next Load.
    /// int.Parse and float.Parse throw on malformed text.
    /// </summary>
    void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("ChapNum"))
        {
            ES2.Save(int.Parse(dic["ChapNum"].ToString()), _saveFileName + "ChapNum");
        }
        if (dic.ContainsKey("SpEnT"))
        {
            ES2.Save(dic["SpEnT"], _saveFileName + "SpEnT");
        }
        if (dic.ContainsKey("SpRT"))
        {
            ES2.Save(float.Parse(dic["SpRT"].ToString()), _saveFileName + "SpRT");
        }
        if (dic.ContainsKey("SpOutT"))
        {
            // A null out time is stored as "NULL", the same text as the field's default.
            if (dic["SpOutT"] != null)
                ES2.Save(dic["SpOutT"], _saveFileName + "SpOutT");
            else
                ES2.Save("NULL", _saveFileName + "SpOutT");
        }
    }
}
