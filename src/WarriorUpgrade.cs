/*
 * Base for upgrades that can be bought: in Awake it finds shared managers on the root object, and
 * while enabled it hooks the save/load, price-colour and Nanoo events. A purchase through
 * CheckPrice spends diamonds and raises _curLevel. It then calls CheckMaxLevel to refresh the
 * price and texts and Upgrade(false) to apply the effect, recolours the buy buttons and saves. On
 * load the level is read from the save tags, and CheckMaxLevel and then Upgrade(true) reapply it.
 * Subclasses override these hooks and the currency.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade : MonoBehaviour
{
    public PlayerWpState _playerWpState;
    protected BigNumber _bigNumber;
    protected GameManager _gameManager;
    protected SoundManager _soundManager;
    protected PlayerState _playerState;
    protected PopUpManager _popUpManager;
    protected CheckPriceColor _checkPriceColor;
    public FxObjPool _fxObjPool;
    public string _saveName;
    public int _saveNum;
    public int _curLevel;
    /// <summary>
    /// Set by the PriceCalculate overrides when CheckMaxLevel runs, and compared against the
    /// currency in CheckPrice and CheckColor.
    /// </summary>
    protected double _price;
    public Text _curLevelText;
    public Text _curInfoText;
    public Text _nextInfoText;
    /// <summary>
    /// Every key written with ES2.Save is this prefix plus a tag, and the same tag is read back
    /// from ES2Data without the prefix.
    /// </summary>
    protected string _saveFileName = "Save.txt?tag=";
    protected bool _load;
    public Image _buyBtnImage;
    public Transform _upGradeTr;

    protected virtual void Awake()
    {
        // The root object must carry BigNumber, ParentComponent and CheckPriceColor.
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _soundManager = transform.root.GetComponent<ParentComponent>()._soundManager;
        _playerState = transform.root.GetComponent<ParentComponent>()._playerState;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _checkPriceColor = transform.root.GetComponent<CheckPriceColor>();
    }

    /// <summary>
    /// Subscribes on every enable; OnDisable unsubscribes, so each handler is attached once.
    /// </summary>
    protected virtual void OnEnable()
    {
        SaveLoadData.LoadEventUpgrade += Load;
        CheckPriceColor.CheckPriceColorEvent += CheckColor;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    protected virtual void OnDisable()
    {
        SaveLoadData.LoadEventUpgrade -= Load;
        CheckPriceColor.CheckPriceColorEvent -= CheckColor;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    protected virtual void CheckMaxLevel()
    {

    }

    public virtual void CheckPrice()
    {
        // Order matters: CheckMaxLevel prices the new level before Upgrade applies the effect, and
        // the colours are refreshed against the new price before saving.
        if (_gameManager._diamond >= _price)
        {
            _soundManager._upgrade.PlaySound();
            if (_fxObjPool != null) _fxObjPool.ShowFx(_upGradeTr);
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            _curLevel++;
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            Upgrade(false);
            // Recolours the buy buttons against the reduced balance.
            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else
        {
            // Subclasses that charge coins pass 0 here instead.
            _popUpManager.CautionPopUp(1);
        }
    }

    protected virtual void Upgrade(bool load)
    {

    }

    protected virtual void CheckColor(Color buyColor, Color notBuyColor)
    {
        // Upgrades without a buy button image are skipped.
        if (_buyBtnImage != null)
        {
            if (_gameManager._diamond >= _price)
            {
                _buyBtnImage.color = buyColor;
            }
            else
            {
                _buyBtnImage.color = notBuyColor;
            }
        }
    }

    protected virtual void Save()
    {
        // Writes the level and the spent diamond balance together after each purchase.
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
    }

    protected virtual void Load(ES2Data es2data)
    {
        // Without a level tag, the current _curLevel is only displayed and priced, and Upgrade is
        // not called.
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            Upgrade(true);
        }
        else
        {
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
        }
    }

    protected virtual void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        // Only levels that were saved are copied into the dictionary, as strings.
        if (es2data.TagExists(_saveName + _saveNum))
        {
            dic.Add(_saveName + _saveNum, _curLevel.ToString());
        }
    }
    protected virtual void NanooLoad(Dictionary<string, string> dic)
    {
        // Writes the level only to the save file; the live _curLevel is not changed here.
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
        }
    }
}
