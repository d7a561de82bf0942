/*
 * Keeps one equipped weapon's collection book: a page for each weapon level, with a diamond reward
 * for each newly reached level. BookNewItem opens a level's page and queues its reward, and
 * ClickRewardBtn claims it; both drive the book and button marks. _rewardState holds 0 for
 * untouched, 1 for pending and 2 for claimed. Save writes only the pending indexes, and Load
 * rebuilds page visibility from the weapon's _maxMakeTearLevel before restoring them. NanooSave
 * and NanooLoad copy the same count-and-index keys between ES2 and a string dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponBook : MonoBehaviour
{
    private PopUpManager _popUpManager;
    private GameManager _gameManager;

    public PlayFirst _playFirst;

    public FxObjPool _fxObjPool;

    public EquipWeapon _equipWeapon;
    private AchieveWeapon _achieveWeapon;

    public GameObject _bookMark;
    public GameObject _btnMark;
    public GameObject[] _hideBox;
    public GameObject[] _reward;

    public Image[] _image;
    /// <summary>
    /// Per-level reward state, indexed in step with _hideBox, _reward and _image.
    /// </summary>
    public int[] _rewardState;

    public bool _review;

    /// <summary>
    /// ES2 tag for the count of pending rewards. _saveName plus an index tags each saved entry.
    /// </summary>
    public string _countSaveName;
    public string _saveName;
    private string _saveFileName = "Save.txt?tag=";
    /// <summary>
    /// Buffer reused by every Save call.
    /// </summary>
    private List<int> booklist = new List<int>();

    private void Awake()
    {
        _achieveWeapon = GetComponent<AchieveWeapon>();
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
    }

    private void OnEnable()
    {
        SaveLoadData.TimeSaveEvent += new SaveLoadData.SaveEventHandler(Save);
        SaveLoadData.LoadEventManager += new SaveLoadData.LoadEventHandler(Load);
        NaNooManager.NanooSaveEvent += new NaNooManager.NanooSaveEventHandler(NanooSave);
        NaNooManager.NanooLoadEvent += new NaNooManager.NanooLoadEventHandler(NanooLoad);
    }

    private void OnDisable()
    {
        SaveLoadData.TimeSaveEvent -= new SaveLoadData.SaveEventHandler(Save);
        SaveLoadData.LoadEventManager -= new SaveLoadData.LoadEventHandler(Load);
        NaNooManager.NanooSaveEvent -= new NaNooManager.NanooSaveEventHandler(NanooSave);
        NaNooManager.NanooLoadEvent -= new NaNooManager.NanooLoadEventHandler(NanooLoad);
    }

    /// <summary>
    /// level is 0-based. With level 1 and maxLevel 5, CheckAchieve gets 2, page 1 turns white and
    /// clickable with its reward shown, and page 2 is revealed as a black, unclickable silhouette.
    /// At the last level there is no next page to reveal.
    /// </summary>
    public void BookNewItem(int level, int maxLevel)
    {
        int rewardLevel = level + 1;

        CheckAchieve(rewardLevel);
        _hideBox[level].SetActive(false);
        _reward[level].SetActive(true);
        _rewardState[level] = 1;

        _image[level].color = Color.white;
        _image[level].GetComponent<Button>().enabled = true;

        if (level != maxLevel - 1)
        {
            int openBox = level + 1;
            _hideBox[openBox].SetActive(false);
            _image[openBox].color = Color.black;
            _image[openBox].GetComponent<Button>().enabled = false;
        }

        _bookMark.SetActive(true);
        _btnMark.SetActive(true);
    }

    /// <summary>
    /// num is 1-based. Both marks are cleared, and CheckMark raises them again if another reward is
    /// still pending.
    /// </summary>
    public void ClickRewardBtn(int num)
    {
        int index = num - 1;
        _reward[index].SetActive(false);
        _fxObjPool.ShowFx(_reward[index].transform.parent);
        _rewardState[index] = 2;
        _btnMark.SetActive(false);
        _bookMark.SetActive(false);
        CheckMark(_image[index].rectTransform);
    }

    /// <summary>
    /// Grants 10 diamonds, then scans only the unlocked levels for rewards still pending.
    /// </summary>
    private void CheckMark(Transform tr)
    {
        _gameManager._diamond += 10;
        _gameManager.ShowPowertext(true, _gameManager._diamondText, _gameManager._diamond, _gameManager._diamondScaleAni);
        for (int i = 0; i < _equipWeapon._maxMakeTearLevel; i++)
        {
            if(_rewardState[i].Equals(1))
            {
                _btnMark.SetActive(true);
                _bookMark.SetActive(true);
            }
        }
    }

    public void ClickBookBtn(int num)
    {
        int index = num - 1;
        _popUpManager.BookPopUp(_image[index].sprite, _equipWeapon._objectsName[index].text, num);
    }

    /// <summary>
    /// The prompts stop once _review is set. The level-2 tutorial finish runs only when _playFirst
    /// is assigned, and AchieveWeapon is told of every level.
    /// </summary>
    private void CheckAchieve(int level)
    {
        if (!_review)
        {            
            if (level.Equals(2) && _playFirst != null)
            {
                _playFirst.MakeWeaponFinish();
            }
            else if(level.Equals(5))
            {
                _popUpManager.ReviewPopUp();
            }
        }
        _achieveWeapon.CheckAchieve(level);
    }

    /// <summary>
    /// States [2,1,0,1] with max level 4 save a count of 2 and entries 1 and 3. Entries past the
    /// count are never read back.
    /// </summary>
    private void Save()
    {
        booklist.Clear();
        for (int i = 0; i < _equipWeapon._maxMakeTearLevel; i++)
        {
            if (_rewardState[i].Equals(1))
                booklist.Add(i);
        }
        ES2.Save(booklist.Count, _saveFileName + _countSaveName);
        for (int i = 0; i < booklist.Count; i++)
            ES2.Save(booklist[i], _saveFileName + _saveName + i);
    }

    private void Load(ES2Data es2data)
    {
        int maxNum = _equipWeapon._maxMakeTearLevel;

        // Every unlocked page is shown white and clickable.
        for (int i = 0; i < maxNum; i++)
        {
            _hideBox[i].SetActive(false);
            _image[i].color = Color.white;
            _image[i].GetComponent<Button>().enabled = true;
        }

        // Unless every page is unlocked, the next one shows as a black silhouette. With maxNum 3
        // and ten pages, pages 0 to 2 are white and page 3 is black.
        if(!maxNum.Equals(_hideBox.Length))
        {
            _hideBox[maxNum].SetActive(false);
            _image[maxNum].color = Color.black;
            _image[maxNum].GetComponent<Button>().enabled = false;
        }

        if (es2data.TagExists(_countSaveName))
        {
            int bookCount = es2data.Load<int>(_countSaveName);
            if (bookCount > 0)
            {
                _btnMark.SetActive(true);
                _bookMark.SetActive(true);
            }
            for (int i = 0; i < bookCount; i++)
            {
                // Each saved index reopens its reward button and is unclaimed again, so the next
                // save keeps it; claimed rewards were not saved and stay hidden.
                int rewardIndex = es2data.Load<int>(_saveName + i);
                 _reward[rewardIndex].SetActive(true);
                _rewardState[rewardIndex] = 1;
            }
        }

        // Any Review tag sets _review, which stops the level prompts.
        if (es2data.TagExists("Review"))
        {
            _review = true;
        }
    }

    /// <summary>
    /// Reads the stored ES2 values and not _rewardState, so a reward that became pending since the
    /// last Save is not included.
    /// </summary>
    private void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_countSaveName))
        {
            dic.Add(_countSaveName, es2data.Load<int>(_countSaveName).ToString());
        }
        for (int i = 0; es2data.TagExists(_countSaveName) && i < es2data.Load<int>(_countSaveName); i++)
        {
            if(es2data.TagExists(_saveName + i))
            {
                dic.Add(_saveName + i, es2data.Load<int>(_saveName + i).ToString());
            }
        }
    }

    /// <summary>
    /// Writes the count and each present entry to ES2. An index missing from dic is skipped, and
    /// int.Parse throws on malformed text.
    /// </summary>
    private void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_countSaveName))
        {
            ES2.Save(int.Parse(dic[_countSaveName].ToString()), _saveFileName + _countSaveName);
        }
        for (int i = 0; dic.ContainsKey(_countSaveName) && i < int.Parse(dic[_countSaveName].ToString()); i++)
        {
            if (dic.ContainsKey(_saveName + i))
            {
                ES2.Save(int.Parse(dic[_saveName + i].ToString()), _saveFileName + _saveName + i);
            }
        }
    }
}
