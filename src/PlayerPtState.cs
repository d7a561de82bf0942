/*
 * Pet variant of the weapon-state power calculation. Instead of writing damage onto the player
 * state, it computes an artifact power and a bonus multiplier. It broadcasts both through the
 * static PetPowerEvent and keeps them in _defaultPower and _bonus.
 */
using System;
using UnityEngine;

// 펫
public class PlayerPtState : PlayerWpState
{
    private EquipPet _equipPet;

    [HideInInspector]
    public double _defaultPower;
    public double _bonus;

    public delegate void PetEventHandler(double artifactPower, double bonus);
    public static event PetEventHandler PetPowerEvent;

    #region virtual Func()

    protected override void Awake()
    {
        base.Awake();

        _equipPet = transform.GetComponent<EquipPet>();
    }

    public override void TotalValue()
    {
        // Skips all work while no warrior has been bought and the pet is still at level 1, so the
        // previous values stay in place.
        if (_playerState._warriorBuyCount.Equals(0) && _equipPet._maxMakeTearLevel.Equals(1))
            return;

        double artifactPower = 0;
        if (_artifactBonus[1] > 0)
        {
            _totalEquipPower = 0;
            foreach (Transform child in _gameManager._tapForder[_type].transform)
            {
                if (child.tag.Equals("Equip"))
                    _totalEquipPower = _totalEquipPower + child.GetComponent<MouseEventEquip>()._power;
            }
            _totalEquipPower = _totalEquipPower - _equipWeapon._maxMakeTearPower;
            // Example: equipped power 5000 with _artifactBonus[1] at 20 gives 5000 × 0.001 × 20 =
            // 100.
            artifactPower = _totalEquipPower * 0.001 * _artifactBonus[1];
        }

        // Unlike the base formula, the bonus includes the _upGradeBonus factor and leaves out the
        // artifact power, which is sent separately.
        double bonus = _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus) * (1 + 0.01 * _upGradeBonus);
        
        try
        {
            PetPowerEvent(artifactPower, bonus);
        }
        catch (NullReferenceException)
        {
            // 펫 관련 클래스 없음.
            // 유니티 에디터 or Stage 1에서의 visiblePet 설정 action 때문에 발생
        }

        _defaultPower = artifactPower;
        _bonus = bonus;
    }

    #endregion
}
