/*
 * Attack-speed upgrade bought with coins. CheckPrice spends the coins, raises the level, refreshes
 * the display and applies the new rate, and Save stores both the level and the coin total. The
 * price grows geometrically with the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WarriorUpgrade_AttackSpeed : WarriorUpgrade_MakeFastRatePlus
{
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
        // Price is 10*1.49^level rounded; level 0 costs 10 and level 2 costs round(22.2) = 22.
        double calcul = Math.Pow(1.49, _curLevel);

        _price = Math.Round(10 * calcul);
    }
    protected override void Upgrade(bool load)
    {
        // The rate is linear in the level, so a step of 2 at level 5 gives 10; the full speed
        // recalculation is skipped while loading.
        _playerState._attackSpeedRate[0] = _calculNumFloat * _curLevel;

        if(!load)_playerState.AttackSpeedCalculate();
    }

    protected override void Save()
    {
        // Coins are saved alongside the level because the purchase has just changed them.
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._coin, _saveFileName + "Coin");
    }

    protected override void CheckColor(Color buyColor, Color notBuyColor)
    {
        if (_buyBtnImage != null)
        {
            if (_gameManager._coin >= _price)
            {
                _buyBtnImage.color = buyColor;
            }
            else
            {
                _buyBtnImage.color = notBuyColor;
            }
        }
    }
}
