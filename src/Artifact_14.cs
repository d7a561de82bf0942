/*
 * Uses the artifact level directly as the double-attack rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_14 : Artifact_00
{
    protected override void Upgrade(bool load)
    {
        _playerState._doubleAttackRate = _curLevel;
    }
}
