/*
 * Sets the artifact make speed to the level times _calculNumFloat and recalculates make speed,
 * except while loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_18 : Artifact_00
{
    protected override void Upgrade(bool load)
    {
        _gameManager._artifactSpeed = _curLevel * _calculNumFloat;

        if(load == false)
        {
            _gameManager.MakeSpeedCalculate();
        }
    }
}
