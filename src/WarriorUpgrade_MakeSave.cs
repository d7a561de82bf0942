/*
 * Sets every listed weapon's make save rate to the level; the parent class prices it in diamonds.
 */
using UnityEngine;

public class WarriorUpgrade_MakeSave : WarriorUpgrade_MakeFastRatePlus
{
    public EquipWeapon[] _equips;

    protected override void Upgrade(bool load)
    {
        for (int i = 0; i < _equips.Length; ++i)
        {
            _equips[i]._makeSaveRate = _curLevel;
        }
    }
}
