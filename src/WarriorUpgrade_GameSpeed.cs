using UnityEngine;

/// <summary>
/// Flat price of 2000.
/// </summary>
public class WarriorUpgrade_GameSpeed : WarriorUpgrade_MakeBonus
{
    protected override void PriceCalculate()
    {
        _price = 2000;
    }

    protected override void Upgrade(bool load)
    {
        // Adds to the speed rather than assigning it, so each call stacks 15 × level on the
        // existing value.
        _playerState._masterSpeed += 15 * _curLevel;

        if (!load)
        {
            _playerState.AttackSpeedCalculate();
            _playerState.MoveSpeedCalculate();
            _gameManager.MakeSpeedCalculate();
        }
    }
}
