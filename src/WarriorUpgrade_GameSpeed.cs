/*
 * Game-speed upgrade at a flat price of 2000; outside loading it recomputes attack speed, move
 * speed and the game manager's make speed from the new master speed.
 */
using UnityEngine;

public class WarriorUpgrade_GameSpeed : WarriorUpgrade_MakeBonus
{
    protected override void PriceCalculate()
    {
        _price = 2000;
    }

    protected override void Upgrade(bool load)
    {
        // 15 speed per level.
        _playerState._masterSpeed = 15 * _curLevel;

        if (!load)
        {
            _playerState.AttackSpeedCalculate();
            _playerState.MoveSpeedCalculate();
            _gameManager.MakeSpeedCalculate();
        }
    }
}
