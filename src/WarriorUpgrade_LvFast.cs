/*
 * Diamond-bought variant of the level upgrade. It spends and saves diamonds instead of coins,
 * shows a different caution popup when the player is short, and gives ten times the base power per
 * level. Its Upgrade skips the base's stage check and mode unlocks, and its purchase does not
 * report to the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WarriorUpgrade_LvFast : WarriorUpgrade_Level
{
    public override void CheckPrice()
    {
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
            ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
            Save();
        }
        else if (_gameManager._diamond < _price)
        {
            _popUpManager.CautionPopUp(1);
        }
    }

    protected override void PriceCalculate()
    {
        // Price is 5 per next level, capped at 100: level 3 costs 20, and every level from 19 on
        // costs 100.
        _price = 5 * (_curLevel+1);

        if (_price > 100)
            _price = 100;
    }

    public override double EquipPowerCalculate(int lv, int root)
    {
        return 10 * lv * Math.Pow(2, root);
    }

    protected override void PowerRootUpgrade(bool load)
    {
        for (int a = 0; a < _playerWp.Length; a++)
        {
            // The weapon bonus is ten times the level, matching the tenfold EquipPowerCalculate;
            // root values are not recomputed here.
            _playerWp[a]._warriorBonus[_saveNum] = (_curLevel * 10);
            if (!load)
            {
                _playerWp[a].TotalValue();
            }
        }
    }

    protected override void Upgrade(bool load)
    {
        if (_curRoot > 0)
        {
            _bonusProgressBar.fillAmount = 0.04f * (_curLevel - _curRoot * 25f);
        }
        else
        {
            _bonusProgressBar.fillAmount = 0.04f * _curLevel;
        }

        PowerRootUpgrade(load);
    }

    protected override void CheckColor(Color buyColor, Color notBuyColor)
    {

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
}
