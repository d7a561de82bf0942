/*
 * Sets crazy-mode time to 15 plus the level, for example 18 at level 3.
 */
using UnityEngine;

public class Artifact_02 : Artifact_00
{
    protected override void Upgrade(bool load)
    {
        _playerState._crazyModeTime = 15f + _curLevel;
    }
}
