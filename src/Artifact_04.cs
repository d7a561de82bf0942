/*
 * Writes ten times the level into PlayerWpState bonus slot 1. Unless _saveNum is 3, it flags the
 * artifact once any level is held. Totals are recalculated outside loading.
 */
using UnityEngine;

public class Artifact_04 : Artifact_03
{
    // 치명타 관련 아티
    public PlayerWpState _playerWpState;

    protected override void Upgrade(bool load)
    {
        if (_saveNum != 3 && _curLevel > 0)
            _playerWpState._artifact = true;

        _playerWpState._artifactBonus[1] = _curLevel * 10;
        if (load == false)
            _playerWpState.TotalValue();
    }
}
