/*
 * Sets the generator's artifact bonus to level times _calculNumFloat.
 */
using UnityEngine;

public class Artifact_09 : Artifact_00
{
    protected override void Upgrade(bool load)
    {
        _generator._artifactBonus = _curLevel * _calculNumFloat;
    }
}
