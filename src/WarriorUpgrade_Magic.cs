/*
 * Magic upgrade that sets the weapon upgrade bonus to the level, priced at 10*1.43^level rounded.
 */
using UnityEngine;
using System;

public class WarriorUpgrade_Magic : WarriorUpgrade_MakeMax
{
    protected override void PriceCalculate()
    {
        double calcul = Math.Pow(1.43, _curLevel);
        _price = Math.Round(10 * calcul);
    }

    protected override void Upgrade(bool load)
    {
        _playerWpState._upGradeBonus = _curLevel;

        if (!load) _playerWpState.TotalValue();
    }
}
