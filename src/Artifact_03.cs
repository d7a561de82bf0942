/*
 * Base behaviour for a levelled artifact. The level is loaded on SaveLoadData's artifact event,
 * raised one step at a time by UpgradePublic, shown in three text fields and applied to game state
 * by the virtual Upgrade. Subclasses override only CheckMaxLevel and Upgrade. Each instance stores
 * its level under _saveName followed by _saveNum, and relays that key through NaNooManager's save
 * and load events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Artifact_03 : MonoBehaviour
{
    protected Generator _generator;
    protected PlayerState _playerState;
    protected GameManager _gameManager;

    // 저장 이름
    public string _saveName;
    private string _savefileName = "Save.txt?tag=";
    public int _saveNum;

    public Image _image;
    public Text _name;
    public int _calculNum;
    public int _curLevel;
    public Text _curLevelText, _curInfoText, _nextInfoText;
    public int _maxLevel;

    public GameObject _cheatBtn;

    #region 준비
    /// <summary>
    /// References are looked up on the root object, so each artifact must sit under a root that
    /// carries ParentComponent.
    /// </summary>
    protected virtual void Awake()
    {
        _generator = transform.root.GetComponent<ParentComponent>()._generator;
        _playerState = transform.root.GetComponent<ParentComponent>()._playerState;
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
    }

    protected virtual void OnEnable()
    {
        SaveLoadData.LoadEventArtifact += LoadArtifact;

        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    protected virtual void OnDisable()
    {
        SaveLoadData.LoadEventArtifact -= LoadArtifact;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }
    #endregion
    #region 유니크 아이템 장착
    // 최대 레벨
    protected virtual void CheckMaxLevel()
    {
        // At max, the current-value text is hidden and the next-value field shows the final value;
        // for example, _calculNum 10 at level 5 shows 50.
        if (_curLevel >= _maxLevel)
        {
            _curLevelText.text = "Max";
            _nextInfoText.text = (_curLevel * _calculNum).ToString();
            _curInfoText.enabled = false;
        }
        else
        {
            _curInfoText.text = (_curLevel * _calculNum).ToString();
            _nextInfoText.text = ((_curLevel + 1) * _calculNum).ToString();
        }
    }

    // 강화
    public virtual void UpgradePublic()
    {
        // At max, only the cheat button is hidden. Otherwise the steps below keep the label, the
        // shown values, the applied stat and the saved level in step.
        if (_curLevel.Equals(_maxLevel))
        {
            _cheatBtn.SetActive(false);
            return;
        }

        _curLevel++;
        _curLevelText.text = _curLevel.ToString();
        CheckMaxLevel();
        Upgrade(false);
        Save();
    }

    // 유니크 아이템 스텟
    protected virtual void Upgrade(bool load)
    {
        _playerState._crazyModeDmgRate = _curLevel * 10;
    }

    protected virtual void Save() => ES2.Save(_curLevel, _savefileName + _saveName + _saveNum);
    #endregion
    #region 세이브 & 로드
    // 불러오기
    protected virtual void LoadArtifact(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            // Passing true lets subclasses skip recalculating totals while saves are still being
            // read.
            Upgrade(true);
        }
    }

    protected virtual void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            dic.Add(_saveName + _saveNum, _curLevel.ToString());
        }
    }

    protected virtual void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            // The value is written to the save file rather than to _curLevel, and takes effect the
            // next time LoadArtifact runs.
            ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _savefileName + _saveName + _saveNum);
        }
    }
    #endregion
}
