/*
 * Sets critical rate slot 1 to the level times _calculNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_13 : Artifact_00
{
    protected override void Upgrade(bool load)
    {
        _playerState._criticalRate[1] = _curLevel * _calculNum;
    }
}
