/*
 * Coin-priced upgrade whose level becomes the game manager's double rate. The info texts show
 * _initDataFloat + level * _calculNumFloat with at most one decimal, and the price grows as 10 *
 * 1.48^level.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_DoubleMake : WarriorUpgrade_MakeTime
{
    protected override void CheckMaxLevel()
    {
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
    protected override void PriceCalculate()
    {
        // Level 0 costs 10, level 1 rounds 14.8 to 15, and level 2 rounds 21.904 to 22.
        double calValue = System.Math.Pow(1.48, _curLevel);
        _price = System.Math.Round(10 * calValue);
    }

    protected override void Upgrade(bool load)
    {
        _gameManager._doubleRate = _curLevel;
    }
}
