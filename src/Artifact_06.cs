/*
 * Writes ten per level into bonus slot 0 without setting the artifact flag.
 */
using UnityEngine;

public class Artifact_06 : Artifact_04
{
    protected override void Upgrade(bool load)
    {
        _playerWpState._artifactBonus[0] = 10 * _curLevel;
        if (load == false)
            _playerWpState.TotalValue();
    }
}
