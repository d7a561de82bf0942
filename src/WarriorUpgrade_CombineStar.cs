/*
 * Sets every listed weapon's combine star rate to the level plus a base: 50 with the warrior pack,
 * otherwise 20. Other code can call SetWarrior to apply the rate again.
 */
using UnityEngine;

public class WarriorUpgrade_CombineStar : WarriorUpgrade_MakeFastRatePlus
{
    public EquipWeapon[] _equips;

    protected override void Upgrade(bool load)
    {
        for (int i = 0; i < _equips.Length; ++i)
        {
            if (_gameManager._warriorPack)
            {
                _equips[i]._combineStarRate = 50 + _curLevel;
            }
            else
            {
                _equips[i]._combineStarRate = 20 + _curLevel;
            }
        }
        
    }
    public void SetWarrior()
    {
        Upgrade(false);
    }
}
