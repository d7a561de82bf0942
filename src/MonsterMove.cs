/*
 * Walks a monster left until it reaches the attack line, then stops it and announces the attack.
 * While the monster is enabled, its speed follows the player's move rate through
 * PlayerState.MoveEvent. Every enable raises MonsterAppearEvent with this monster, so listeners
 * can start the walk with StartMoveCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterMove : MonoBehaviour
{
    // 몬스터 이벤트 핸들러 델리게이트
    public delegate void MonsterEventHandler(MonsterMove monsterMove);
    public delegate void MonsterAttackEventHandler(MonsterDamage monsterDamage);

    // 몬스터 이벤트 핸들러
    public static event MonsterEventHandler MonsterAppearEvent;
    public static event MonsterAttackEventHandler AttackStartEvent;

    public MonsterDamage _monsterDamage;
    public float _oriMoveSpeed;
    public float _moveSpeed;

    void Awake()
    {
        _monsterDamage = GetComponent<MonsterDamage>();
    }
    void OnEnable()
    {
        PlayerState.MoveEvent += MoveSpeedCalcul;
        MonsterAppearEvent(this);
    }
    void OnDisable()
    {
        PlayerState.MoveEvent -= MoveSpeedCalcul;
    }
    // 이동속도 계산 함수
    public void MoveSpeedCalcul(float playerMoveSpeedRate)
    {
        _moveSpeed = _oriMoveSpeed * (1f + 0.01f * playerMoveSpeedRate);
    }
    // 몬스터 이동 코루틴을 시작하는 함수
    public void StartMoveCoroutine(float playerMoveSpeedRate)
    {
        _moveSpeed = _oriMoveSpeed * (1f + 0.01f * playerMoveSpeedRate);
        StartCoroutine(MoveCoroutine());
    }
    // 몬스터 좌우 이동 코루틴
    IEnumerator MoveCoroutine()
    {
        // The monster moves for at least one frame before the test and stops once x drops below
        // 1.5. Example: an original speed of 2 at rate 50 walks at 3 units per second.
        do
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);


        } while (1.5 <= transform.position.x);

        _moveSpeed = 0;
        AttackStartEvent(_monsterDamage);
        if (gameObject.CompareTag("Boss"))
        {
            _monsterDamage.BossTimerStart();
        }
    }
}
