/*
 * On each enable, floats the object upward at _moveSpeed units per second every frame until it is
 * disabled, which stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextMove : MonoBehaviour
{
    public float _moveSpeed;
    void OnEnable()
    {
        StartCoroutine(MoveCoroutine());
    }
    IEnumerator MoveCoroutine()
    {
        while (true)
        {
            yield return null;
            transform.Translate(Vector2.up * _moveSpeed * Time.deltaTime);
        }
    }
}
