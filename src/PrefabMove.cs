/*
 * Moves an object left until it passes _goalPos, then hands it to GameManager.Destroyer.
 * Subclasses may override the move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabMove : MonoBehaviour
{
    public GameManager _gameManager;
    public PlayerState _playerState;

    public float _oriMoveSpeed;
    public float _moveSpeed;
    public float _goalPos;

    void Start()
    {
        // 이벤트에 이동속도 이벤트 추가
        PlayerState.MoveEvent += MoveEvent;
        // The speed starts from the player's current total speed rate, and later changes arrive
        // through MoveEvent. For example, a total of 50 gives 1.5 times _oriMoveSpeed.
        _moveSpeed = _oriMoveSpeed * (1f + 0.01f * _playerState._moveSpeedTotal);
    }
    protected virtual void OnEnable()
    {
        StartCoroutine(Move());
    }
    protected virtual IEnumerator Move()
    {
        do
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);

        } while (_goalPos <= transform.position.x);

        _gameManager.Destroyer(gameObject);
    }
    void MoveEvent(float moveSpeedTotal)
    {
        _moveSpeed = _oriMoveSpeed * (1f + 0.01f * moveSpeedTotal);
    }
}
