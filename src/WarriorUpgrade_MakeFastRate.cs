/*
 * Sets the fast make rate bonus to ten times the level, at a diamond price of 10 * (level + 1).
 */
using UnityEngine;

public class WarriorUpgrade_MakeFastRate : WarriorUpgrade_MakeFastRatePlus
{
    protected override void PriceCalculate()
    {
        _price = 10 * (_curLevel + 1);
    }

    protected override void Upgrade(bool load)
    {
        _gameManager._makeFastRateUp = _curLevel * 10;
    }
}
