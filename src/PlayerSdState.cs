/*
 * Health variant of the weapon-state formula. It derives the player's HP from the same artifact
 * and bonus multipliers and adds a base of 1500. HP is tripled for each warrior bought, and only
 * the part above the equally scaled base is shown as power.
 */
using System;
using UnityEngine;

public class PlayerSdState : PlayerWpState
{
    #region virtual Func()

    public override void TotalValue()
    {
        double artifactPower = 98 + _equipWeapon._maxMakeTearPower;
        if (_artifactBonus[1] > 0)
        {
            _totalEquipPower = 0;
            foreach (Transform child in _gameManager._tapForder[_type].transform)
            {
                if (child.tag.Equals("Equip"))
                    _totalEquipPower = _totalEquipPower + child.GetComponent<MouseEventEquip>()._power;
            }
            _totalEquipPower = _totalEquipPower - _equipWeapon._maxMakeTearPower;
            artifactPower += _totalEquipPower * 0.001 * _artifactBonus[1];
        }
        _playerState._hp = 1500 + Math.Round((artifactPower * _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus)));

        double power = 0;
        if (_playerState._warriorBuyCount > 0)
        {
            // Example: two warriors bought gives mul = 9, so HP 1600 becomes 14400, and the
            // displayed power is 14400 − 9 × 1500 = 900.
            double mul = Math.Pow(3, _playerState._warriorBuyCount);

            _playerState._hp = mul * _playerState._hp;
            power = _playerState._hp - mul * 1500;
        }
        else
            power = _playerState._hp - 1500;

        _gameManager.ShowPowertext(false, _gameManager._powerText[_type], power, _gameManager._powerScaleAni[_type]);
    }

    #endregion
}
