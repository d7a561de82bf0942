/*
 * Diamond-priced variant of the make-time upgrade that shows its values with at most one decimal.
 * Upgrade is left empty so that subclasses supply the effect. The price is 5 * (level + 1), capped
 * at 100, and saving writes the level together with the diamond balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MakeFastRatePlus : WarriorUpgrade_MakeTime
{

    protected override void CheckMaxLevel()
    {
        // At max, the next-info text shows the value at the current level.
        if (_curLevel.Equals(_maxLevel))
        {
            _priceText.text = "Max";
            _nextInfoText.text = string.Format("{0:0.#}", (_initDataFloat + (_curLevel * _calculNumFloat)));
            _curInfoText.enabled = _buyBtn.interactable = false;
        }
        else
        {
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);
            _curInfoText.text = string.Format("{0:0.#}", (_initDataFloat + (_curLevel * _calculNumFloat)));
            _nextInfoText.text = string.Format("{0:0.#}", (_initDataFloat + ((_curLevel + 1) * _calculNumFloat)));
        }
    }

    public override void CheckPrice()
    {
        // Same purchase steps as the base class, but it overrides the coin check of
        // WarriorUpgrade_MakeTime so that diamonds are spent.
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
            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else
        {
            _popUpManager.CautionPopUp(1);
        }
    }

    protected override void PriceCalculate()
    {
        // Level 0 costs 5, and the cap of 100 is reached at level 19 (5 * 20).
        _price = 5 * (_curLevel + 1);
        if (_price > 100) _price = 100;
    }

    protected override void CheckColor(Color buyColor, Color notBuyColor)
    {
        if (_buyBtnImage != null)
        {
            // Judged against diamonds, matching CheckPrice.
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

    protected override void Upgrade(bool load)
    {
        
    }

    /// <summary>
    /// Saves diamonds under the Dia tag, not coins as the parent does.
    /// </summary>
    protected override void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
    }
}
