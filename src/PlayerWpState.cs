/*
 * Base damage calculation for one equipment type, with pet and health variants overriding
 * TotalValue. Awake takes the player state, generator and game manager from the parent's
 * ParentComponent, so the object must sit under such a parent. RootValue sets a power-of-two root
 * from the upgrade levels. TotalValue then folds that root and the bonus percentages into the
 * player's normal and critical damage and shows the result.
 */
using System;
using UnityEngine;

public class PlayerWpState : MonoBehaviour
{
    protected PlayerState _playerState;
    protected Generator _generator;
    protected EquipWeapon _equipWeapon;
    protected GameManager _gameManager;

    public WarriorUpgrade_Level[] _wUpgrade;

    // bonus
    public double[] _warriorBonus;
    public double _totalRoot;
    public double _totalEquipPower;
    public double _combineBonus;
    public double[] _artifactBonus;

    // upGrade
    public int _upGradeBonus;

    public int _type;

    public bool _artifact;
    public bool _load;

    protected virtual void Awake()
    {
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
        _generator = transform.parent.GetComponent<ParentComponent>()._generator;
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _equipWeapon = GetComponent<EquipWeapon>();
    }

    #region virtual Func()

    public virtual void TotalValue()
    {
        double artifactPower = 98 + _equipWeapon._maxMakeTearPower;

        if (_artifactBonus[2] > 0 )
        {
            _totalEquipPower = 0;
            foreach (Transform child in _gameManager._tapForder[_type].transform)
            {
                if (child.CompareTag("Equip"))
                    _totalEquipPower = _totalEquipPower + child.GetComponent<MouseEventEquip>()._power;
            }
            // Subtracting _maxMakeTearPower keeps it out of the artifact share, since it is
            // already in the flat part above.
            _totalEquipPower = _totalEquipPower - _equipWeapon._maxMakeTearPower;
            artifactPower += _totalEquipPower * 0.001 * _artifactBonus[2];
        }
        
        // Each bonus is a percent turned into a factor, so 20 becomes 1.2, and the product is
        // rounded once.
        _playerState._totalDamage = Math.Round(artifactPower * _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus));
        // Example: _criticalDamage 50 and _artifactBonus[1] 10 turn damage 1000 into 1000 × 1.6 =
        // 1600.
        _playerState._criTotalDamage = Math.Round(_playerState._totalDamage * (1 + 0.01 * (_playerState._criticalDamage + _artifactBonus[1])));

        if (_playerState._warriorBuyCount > 0)
        {
            // Example: one warrior bought gives mul = 3, so both damage values triple.
            double mul = Math.Pow(3, _playerState._warriorBuyCount);

            _playerState._totalDamage = mul * _playerState._totalDamage;
            _playerState._criTotalDamage = mul * _playerState._criTotalDamage;
        }

        _gameManager.ShowPowertext(false, _gameManager._powerText[_type], _playerState._totalDamage, _gameManager._powerScaleAni[_type]);
    }

    public virtual void RootValue()
    {
        // Example: root levels 3 and 2 give 2^5 = 32.
        _totalRoot = Math.Pow(2, _wUpgrade[0]._curRoot + _wUpgrade[1]._curRoot);
    }

    #endregion
}
