/*
 * Ends crazy attack mode 15 seconds after each enable by calling CrazyAttackEnd. Deactivating the
 * GameObject first stops the coroutine before the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrazyMode : MonoBehaviour
{
    public PlayerState _playerState;

    private float _crazyDefaultTime = 15f;

    private void OnEnable()
    {
        StartCoroutine(CrazyAttackEndCoroutine());
    }

    private IEnumerator CrazyAttackEndCoroutine()
    {
        yield return new WaitForSeconds(_crazyDefaultTime);

        _playerState.CrazyAttackEnd();
    }
}
