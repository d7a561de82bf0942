/*
 * Main level upgrade that writes its level into every PlayerWpState through _warriorBonus and
 * drives a root bonus. Every 25 levels a bonus button lets the player raise _curRoot, and each
 * raise doubles equip power (level*2^root). Reaching levels 25, 50, 75 and 100 unlocks the four
 * CrazyMode entries. Each coin purchase reports the level to the Play Games leaderboard when the
 * user is signed in. Level and root are saved as separate ES2 tags and copied into a string
 * dictionary for NanooSave and NanooLoad.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using JsonFx.Json;
using System;

public class WarriorUpgrade_Level : WarriorUpgrade_MakeMax
{
    public StageManager _stageManager;
    public PlayerWpState[] _playerWp;
    public WarriorUpgrade_CrazyMode[] _modes;
    public GameObject _bonusBtn;
    public Image _bonusProgressBar;
    public int _curRoot;

    protected override void CheckMaxLevel()
    {
        if (_curLevel >= _maxLevel)
        {
            // This is integer division: level 74 gives 2, so with _curRoot at 1 a root bonus is
            // pending and the button is shown.
            if (Mathf.Floor(_curLevel / 25) > _curRoot)
            {
                _bonusBtn.SetActive(true);
            }
            _priceText.text = "Max";
            _nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));
            _curInfoText.enabled = _buyBtn.interactable = false;
        }
        else
        {
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);

            _curInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));

            // When a root bonus is pending, the next value previews claiming it (root + 1) instead
            // of buying one more level; at level 50 and root 1 that is 50*2^2 = 200 rather than
            // 51*2 = 102.
            if (Mathf.Floor(_curLevel / 25) > _curRoot)
            {
                _bonusBtn.SetActive(true);
                _nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot + 1));
            }
            else
            {
                _nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel + 1, _curRoot));
            }
        }
    }

    public override void CheckPrice()
    {
        if (_gameManager._coin >= _price)
        {
            _soundManager._upgrade.PlaySound();

            if (_fxObjPool != null) _fxObjPool.ShowFx(_upGradeTr);

            _gameManager._coin -= _price;
            _gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);
            _curLevel++;
            _curLevelText.text = _curLevel.ToString();

            CheckAchieve(_curLevel);
            CheckMaxLevel();
            Upgrade(false);

            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else if (_gameManager._coin < _price)
        {
            _popUpManager.CautionPopUp(0);
        }
    }

    protected override void PriceCalculate()
    {

        // Price is 10*1.07^level rounded; level 10 gives round(19.67) = 20.
        _price = Math.Round(10 * Math.Pow(1.07, _curLevel));
    }

    public virtual double EquipPowerCalculate(int lv, int root)
    {
        // Power doubles with each root, so level 30 at root 1 gives 60.
        return lv * Math.Pow(2, root);
    }

    /// <summary>
    /// Claims one root bonus: it resets the progress bar, hides the button, saves the raised root,
    /// refreshes the labels, then recomputes every weapon's root and total values.
    /// </summary>
    public virtual void ClickBonus()
    {
        if (_fxObjPool != null) _fxObjPool.ShowFx(_upGradeTr);
        _soundManager._popUp.PlaySound();
        _curRoot++;
        _bonusProgressBar.fillAmount = 0;
        _bonusBtn.SetActive(false);
        Save();
        CheckMaxLevel();
        for (int a = 0; a < _playerWp.Length; a++)
        {
            _playerWp[a].RootValue();
            _playerWp[a].TotalValue();
        }
    }

    protected override void Upgrade(bool load)
    {
        // The bar fills by 0.04 per level since the last claimed root, so 25 levels fill it; level
        // 60 at root 2 gives 0.04*10 = 0.4.
        if(_curRoot > 0)
        {
            _bonusProgressBar.fillAmount = 0.04f * (_curLevel - _curRoot * 25f);
        }
        else
        {
            _bonusProgressBar.fillAmount = 0.04f * _curLevel;
        }

        PowerRootUpgrade(load);

        _stageManager.CheckMapLevel();

        // After a purchase every threshold at or below the level is checked, so jumping straight
        // past 100 still opens all four modes.
        if (!load)
        {
            if (_curLevel >= 100)HideBtsCheck(3);
            
            if (_curLevel >= 75)HideBtsCheck(2);
            
            if (_curLevel >= 50)HideBtsCheck(1);

            if (_curLevel >= 25) HideBtsCheck(0);
        }
    }

    void HideBtsCheck(int num)
    {
        if (_modes[num]._curLevel.Equals(0)) _modes[num].CheckOpen();
    }

    /// <summary>
    /// Writes the level into this upgrade's _saveNum slot of each weapon's bonus array; the
    /// recalculation is skipped while loading.
    /// </summary>
    protected virtual void PowerRootUpgrade(bool load)
    {
        for (int a = 0; a < _playerWp.Length; a++)
        {
            _playerWp[a]._warriorBonus[_saveNum] = _curLevel;
            if (!load)
            {
                _playerWp[a].RootValue();
                _playerWp[a].TotalValue();
            }
        }
    }

    /// <summary>
    /// Scores are reported only for an authenticated user, and the callback is null, so the result
    /// is ignored.
    /// </summary>
    void CheckAchieve(int level)
    {
        if (Social.localUser.authenticated) PlayGamesPlatform.Instance.ReportScore(level, "LEADERBOARD_ID_PLACEHOLDER", null);
    }

    protected override void Save()
    {
        base.Save();
        ES2.Save(_curRoot, _saveFileName + _saveName + _saveNum + "Root");
    }

    /// <summary>
    /// Without a saved level tag only the labels are refreshed and Upgrade does not run. The root
    /// tag is optional, and _curRoot keeps its current value when it is missing.
    /// </summary>
    protected override void Load(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();

            if (es2data.TagExists(_saveName + _saveNum + "Root")) _curRoot= es2data.Load<int>(_saveName + _saveNum + "Root");
            CheckMaxLevel();
            Upgrade(true);
        }
        else
        {
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
        }
    }

    /// <summary>
    /// A root entry is written only together with a saved level, which matches the pair of keys
    /// NanooLoad reads.
    /// </summary>
    protected override void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            dic.Add(_saveName + _saveNum, _curLevel.ToString());
            dic.Add(_saveName + _saveNum + "Root", _curRoot.ToString());
        }
    }

    /// <summary>
    /// Writes the dictionary values straight to ES2 storage as ints, without touching _curLevel or
    /// _curRoot.
    /// </summary>
    protected override void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
            ES2.Save(int.Parse(dic[_saveName + _saveNum + "Root"].ToString()), _saveFileName + _saveName + _saveNum + "Root");
        }
    }

    /// <summary>
    /// At or below level 1200, lifts the level to 1200 and the root to 48 (1200/25). It refreshes
    /// the price, labels, weapon bonuses and the four modes directly instead of going through
    /// CheckMaxLevel and Upgrade. The map-level check and Save run whether or not the level
    /// changed.
    /// </summary>
    public void BuyShopPack()
    {
        if (_curLevel <= 1200)
        {
            _curLevel = 1200;
            _curRoot = 48;
            _curLevelText.text = _curLevel.ToString();

            _price = Math.Round(10 * Math.Pow(1.07, _curLevel));
            _priceText.text = _bigNumber.ChangeBigNumber(_price);

            _curInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));
            _nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel + 1, _curRoot));
            _bonusProgressBar.fillAmount = 0;

            if (_bonusBtn.activeInHierarchy)
            {
                _bonusBtn.SetActive(false);
            }
            
            for (int a = 0; a < _playerWp.Length; a++)
            {
                _playerWp[a]._warriorBonus[_saveNum] = _curLevel;
                _playerWp[a].RootValue();
                _playerWp[a].TotalValue();
            }
            for (int b = 0; b < 4; b++)
            {
                HideBtsCheck(b);
            }

            CheckAchieve(_curLevel);
        }
        for (int c = 0; c < 4; c++)
        {
            _stageManager.CheckMapLevel();
        }
        Save();
    }

    /// <summary>
    /// Sets the level to 2000 and root 80 (2000/25) when the level is below 2000, and opens all
    /// four modes.
    /// </summary>
    public void ClickWar()
    {
        if (_curLevel < 2000)
        {
            _curLevel = 2000;
            _curRoot = 80;
            _curLevelText.text = _curLevel.ToString();

            _price = Math.Round(10 * Math.Pow(1.07, _curLevel));
            _priceText.text = _bigNumber.ChangeBigNumber(_price);

            _curInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));
            _nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel + 1, _curRoot));
            _bonusProgressBar.fillAmount = 0;

            if (_bonusBtn.activeInHierarchy)
            {
                _bonusBtn.SetActive(false);
            }
            
            for (int a = 0; a < _playerWp.Length; a++)
            {
                _playerWp[a]._warriorBonus[_saveNum] = _curLevel;
                _playerWp[a].RootValue();
                _playerWp[a].TotalValue();
            }

            for (int b = 0; b < 4; b++)
            {
                HideBtsCheck(b);
                _stageManager.CheckMapLevel();
            }
            Save();
        }
    }
}
