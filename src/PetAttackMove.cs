/*
 * Each enable sends the pet toward the target at _moveSpeed units per second, makes it attack on
 * arrival, and then snaps it back to its original position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetAttackMove : MonoBehaviour
{
    public Pet _pet;
    public float _moveSpeed;
    public Transform _oriPos;
    Transform _targetPos;
    void Start()
    {
        _targetPos = transform.root.GetComponent<ParentComponent>()._targetPos;
    }
    void OnEnable()
    {
        StartCoroutine(MoveCoroutine());
    }
    IEnumerator MoveCoroutine()
    {
        do
        {
            // Yielding first lets Start assign _targetPos before it is read on the first enable.
            yield return null;
            transform.position = Vector2.MoveTowards(transform.position, _targetPos.position, _moveSpeed * Time.deltaTime);
        } while (transform.position != _targetPos.position);
        // 펫 공격
        _pet.PetAttack();
        // 펫 위치를 원래 위치로
        transform.position = _oriPos.position;
    }
}
