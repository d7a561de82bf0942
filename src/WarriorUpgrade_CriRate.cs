/*
 * Critical-rate upgrade that sets the first critical-rate slot to 50 plus the level, priced at
 * 10*1.455^level rounded.
 */
using UnityEngine;
using System;

public class WarriorUpgrade_CriRate : WarriorUpgrade_MakeTime
{
    /// <summary>
    /// Display values use _initDataFloat + level*_calculNumFloat, counting from level 0 rather than
    /// 1. At max level the next-value text shows the current value and the current-value text is
    /// hidden.
    /// </summary>
    protected override void CheckMaxLevel()
    {
        if (_curLevel.Equals(_maxLevel))
        {
            _priceText.text = "Max";

            _nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
            _curInfoText.enabled = _buyBtn.interactable = false;
        }
        else
        {
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);

            _curInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
            _nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel + 1) * _calculNumFloat);
        }
    }

    protected override void PriceCalculate()
    {
        double calcul = Math.Pow(1.455, _curLevel);
        _price = Math.Round(10 * calcul);
    }

    protected override void Upgrade(bool load)
    {
        _playerState._criticalRate[0] = 50 + _curLevel;
    }
}
