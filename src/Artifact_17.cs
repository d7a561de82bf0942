/*
 * Sets the lightning rate to 50 plus the level, so level 10 gives 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_17 : Artifact_00
{
    protected override void Upgrade(bool load)
    {
        _playerState._lightningRate = 50 + _curLevel;
    }
}
