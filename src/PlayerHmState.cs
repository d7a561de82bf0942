/*
 * Computes this category's lightning damage and its critical value from the record item's power
 * and the percentage bonuses, then displays it.
 */
using UnityEngine;

public class PlayerHmState : PlayerWpState
{
    public override void TotalValue()
    {
        var calPower = 98 + _equipWeapon._maxMakeTearPower;
        if (_artifactBonus[2] > 0)
        {
            _totalEquipPower = 0;
            foreach (Transform child in _gameManager._tapForder[_type].transform)
            {
                if (child.tag.Equals("Equip"))
                {
                    _totalEquipPower += child.GetComponent<MouseEventEquip>()._power;
                }
            }
            _totalEquipPower -= _equipWeapon._maxMakeTearPower;
            // Every Equip-tagged item except one record copy adds 0.1% per bonus point: other
            // items totaling 8 with a bonus of 50 add 0.4.
            calPower += _totalEquipPower * 0.001 * _artifactBonus[2];
        }
        
        _playerState._lightningDmg = System.Math.Round(calPower * _totalRoot
            * (1 + (0.01 * _warriorBonus[0])) * (1 + (0.01 * _warriorBonus[1])) * (1 + (0.01 * _artifactBonus[0]))
            * (1 + (0.01 * _generator._stageBonus)) * (1 + (0.01 * _combineBonus)) * (1 + (0.01 * _upGradeBonus)));
        
        // Crit is 20 times base, raised by _artifactBonus[1] percent, before the purchase factor
        // is applied.
        _playerState._criLightningDmg = 20f * _playerState._lightningDmg * (1 + (0.01 * _artifactBonus[1]));
        
        if (_playerState._warriorBuyCount != 0)
        {
            var cDmg = System.Math.Pow(3, _playerState._warriorBuyCount);
            _playerState._lightningDmg = cDmg * _playerState._lightningDmg;
            _playerState._criLightningDmg = cDmg * _playerState._criLightningDmg;
        }

        _gameManager.ShowPowertext(false, _gameManager._powerText[_type], _playerState._lightningDmg, _gameManager._powerScaleAni[_type]);
    }
}
