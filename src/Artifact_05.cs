/*
 * Same pattern as its parent, but it flags the artifact for every save number and uses bonus slot
 * 2, ten per level.
 */
using UnityEngine;

public class Artifact_05 : Artifact_04
{
    protected override void Upgrade(bool load)
    {
        if (_curLevel > 0)
            _playerWpState._artifact = true;

        _playerWpState._artifactBonus[2] = _curLevel * 10;
        if (load == false)
            _playerWpState.TotalValue();
    }
}
