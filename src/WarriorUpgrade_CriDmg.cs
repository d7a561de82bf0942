/*
 * Critical-damage upgrade: damage is 50 plus the level, the price is 10*1.46^level rounded, and
 * weapon totals refresh outside loading.
 */
using UnityEngine;
using System;

public class WarriorUpgrade_CriDmg : WarriorUpgrade_MakeMax
{
    protected override void PriceCalculate()
    {
        double calcul = Math.Pow(1.46, _curLevel);
        _price = Math.Round(10 * calcul);
    }

    protected override void Upgrade(bool load)
    {
        _playerState._criticalDamage = 50 + _curLevel;

        if (!load) _playerWpState.TotalValue();
    }
}
