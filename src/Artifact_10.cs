/*
 * Copies the artifact level into attack speed slot 1 and recalculates attack speed, except while
 * loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_10 : Artifact_03
{
    protected override void Upgrade(bool load)
    {
        _playerState._attackSpeedRate[1] = _curLevel;

        if(load == false)
        {
            _playerState.AttackSpeedCalculate();
        }
        
    }
}
