/*
 * Drives a pet that follows the player's move and attack state, switching between its walk and
 * attack objects and hitting the current monster on a timer. Damage starts from a level-based
 * power and is recomputed whenever PlayerPtState raises PetPowerEvent, then multiplied by 3 to the
 * warrior purchase count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pet : MonoBehaviour
{
    public PlayerPtState _PlayerPtState;
    public PlayerState _playerState;
    public MonsterDamage _monsterDamage;
    public GameObject _petAttack;
    public GameObject[] _petAniObject;

    public int _oriPosNum, _posNum;
    public int _tearLevel;
    public float _delayTime;
    private float _speedTime;
    private double _petDmg;
    public double _power;
    private bool _attacking;

    private WaitForSeconds _attackWait;

    private void Awake()
    {
        // Power doubles per level: tear level 3 gives 4. A 2.76 delay then gives Round(4.8) = 5
        // and a 1.84 delay gives Round(3.2) = 3, before 98 is added.
        _power = System.Math.Pow(2, _tearLevel - 1);

        if (_delayTime == 2.76f)
        {
            _power = System.Math.Round(_power * 1.2);
        }
        else if (_delayTime == 1.84f)
        {
            _power = System.Math.Round(_power * 0.8);
        }

        _power += 98;
        _petDmg = _power;
    }

    // Start is called before the first frame update
    void Start()
    {
        _monsterDamage = _playerState._monsterDamage;
    }

    void OnEnable()
    {
        PlayerState.MoveEvent += MoveEvent;
        PlayerState.AttackEvent += AttackEvent;
        MonsterMove.AttackStartEvent += AttackStartEvent;
        PlayerPtState.PetPowerEvent += PetPowerEvent;
        // Applied once right away, so the pet has current damage without waiting for the event.
        PetPowerEvent(_PlayerPtState._defaultPower, _PlayerPtState._bonus);
        StartAttackCoroutine();
    }

    void OnDisable()
    {
        PlayerState.MoveEvent -= MoveEvent;
        PlayerState.AttackEvent -= AttackEvent;
        MonsterMove.AttackStartEvent -= AttackStartEvent;
        PlayerPtState.PetPowerEvent -= PetPowerEvent;
    }

    public void StartAttackCoroutine()
    {
        if (_playerState._attacking)
        {
            AttackEvent();
        }
        else
        {
            MoveEvent(_playerState._moveSpeedTotal);
        }
        StartCoroutine(AttackCoroutine());
    }

    private void AttackStartEvent(MonsterDamage monsterDamage)
    {
        _monsterDamage = monsterDamage;
    }

    public void MoveEvent(float speed)
    {
        _attacking = false;
        _petAniObject[1].SetActive(false);
        _petAniObject[0].SetActive(true);
    }

    public void AttackEvent()
    {
        _attacking = true;
        _petAniObject[0].SetActive(false);
        _petAniObject[1].SetActive(true);
        // The attack period scales with the player's speed: a delay of 2.76 at speed 1.5 gives
        // 1.84 s.
        _speedTime = _delayTime / _playerState._attackSpeedTotal;
        _attackWait = new WaitForSeconds(_speedTime);
    }

    private void PetPowerEvent(double artifactPower, double bonus)
    {
        // A zero result falls back to base power, and 2 warrior purchases then multiply by 9.
        _petDmg = System.Math.Round((_power + artifactPower) * bonus);
        if (_petDmg == 0) { _petDmg = _power; }

        if (_playerState._warriorBuyCount != 0)
        {
            _petDmg = System.Math.Pow(3, _playerState._warriorBuyCount) * _petDmg;
        }
    }

    /// <summary>
    /// Until AttackEvent sets _attackWait, the wait is null, and the loop just steps one frame at
    /// a time.
    /// </summary>
    IEnumerator AttackCoroutine()
    {
        while (true)
        {
            if (_attacking)
            {
                _petAttack.SetActive(true);
            }
            yield return _attackWait;
        }
    }

    public void PetAttack()
    {
        // Hides the attack object so the coroutine can show it again next period; pet hits use
        // text anchor _posNum + 1.
        _petAttack.SetActive(false);
        if (_monsterDamage != null)
        {
            _monsterDamage.Damaged(false, _petDmg, _posNum + 1, null);
        }
    }
}
