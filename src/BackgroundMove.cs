/*
 * Scrolls this background left at a speed scaled by the player's move-speed rate, halts it on
 * attack, and snaps it back to a start position once it passes a left limit. Player events are
 * subscribed on each enable, while the endless move loop starts once in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    public float _oriMoveSpeed;
    public float _moveSpeed;

    public PlayerState _playerState;

    private void OnEnable()
    {
        PlayerState.MoveEvent += MoveEvent;
        PlayerState.AttackEvent += AttackEvent;
    }
    private void OnDisable()
    {
        PlayerState.MoveEvent -= MoveEvent;
        PlayerState.AttackEvent -= AttackEvent;
    }
    void Start()
    {
        StartCoroutine(MoveCoroutine());
    }
    void MoveEvent(float playerMoveSpeedRate)
    {
        // The rate is a percentage bonus, so a rate of 20 gives 1.2 times the original speed.
        _moveSpeed = _oriMoveSpeed * (1f + 0.01f * playerMoveSpeedRate);
    }
    void AttackEvent()
    {
        _moveSpeed = 0;
    }
    
    IEnumerator MoveCoroutine()
    {
        while (true)
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);

            // 현재 좌표가 이동 최대 값보다 작을시 원래 위치로 돌아감
            float _movePos = -9.35f;
            if (_movePos > transform.position.x)
            {
                Vector3 _oriPos = new Vector3(0f, -1.1f, 3f);
                transform.position = _oriPos;
            }
        }
    }
}
