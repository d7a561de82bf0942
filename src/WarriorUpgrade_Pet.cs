/*
 * Pet upgrade: the level sets _maxPutPetNum, the price is 250 per level, and each level past the
 * first adds 100 weapon upgrade bonus.
 */
using UnityEngine;

public class WarriorUpgrade_Pet : WarriorUpgrade_Int
{
    public EquipPet _equipPet;

    protected override void PriceCalculate()
    {
        _price = 250 * _curLevel;
    }

    protected override void Upgrade(bool load)
    {
        _equipPet._maxPutPetNum = _curLevel;
        _equipPet.CheckFieldLevel(false);

        _playerWpState._upGradeBonus = 100 * (_curLevel-1);

        if (!load)
            _playerWpState.TotalValue();
    }
}
