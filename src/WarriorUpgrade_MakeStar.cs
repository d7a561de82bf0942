/*
 * Sets the game manager's star rate to the level plus 50 with the warrior pack, otherwise plus 20,
 * at a coin price of 10 * 25^level.
 */
using UnityEngine;

public class WarriorUpgrade_MakeStar : WarriorUpgrade_MakeTime
{
    protected override void PriceCalculate()
    {
        // Level 1 costs 250 and level 2 costs 6250.
        double calValue = System.Math.Pow(25, _curLevel);
        _price = System.Math.Round(10 * calValue);
    }

    protected override void Upgrade(bool load)
    {
        if (_gameManager._warriorPack)
        {
            _gameManager._starRate = 50 + _curLevel;
        }
        else
        {
            _gameManager._starRate = 20 + _curLevel;
        }

    }
    public void SetWarrior()
    {
        Upgrade(false);
    }
}
