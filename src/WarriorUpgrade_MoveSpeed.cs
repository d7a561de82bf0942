/*
 * Move-speed variant of the attack-speed upgrade: it reuses the coin purchase and save but is
 * priced at 10*1.51^level and writes the move-speed rate.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WarriorUpgrade_MoveSpeed : WarriorUpgrade_AttackSpeed
{
    protected override void PriceCalculate()
    {
        double calcul = Math.Pow(1.51, _curLevel);
        _price = Math.Round(10 * calcul);
    }

    protected override void Upgrade(bool load)
    {
        _playerState._moveSpeedRate[0] = _calculNumFloat * _curLevel;

        if (!load) _playerState.MoveSpeedCalculate();
    }
}
