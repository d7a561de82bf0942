/*
 * Writes level times _calculNumFloat into PlayerWpState bonus slot 1, then recalculates totals
 * except while loading.
 */
using UnityEngine;

public class Artifact_01 : Artifact_00
{
    public PlayerWpState _playerWpState;

    protected override void Upgrade(bool load)
    {
        _playerWpState._artifactBonus[1] = _curLevel * _calculNumFloat;
        if (load == false)
            _playerWpState.TotalValue();
    }
}
