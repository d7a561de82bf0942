/*
 * Copies the artifact level into move speed slot 1 and recalculates move speed, except while
 * loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_12 : Artifact_03
{
    protected override void Upgrade(bool load)
    {
        _playerState._moveSpeedRate[1] = _curLevel;

        if (load == false)
        {
            _playerState.MoveSpeedCalculate();
        }
        
    }
}
