/*
 * Writes its level into EquipStar's bonus-star slot 1, which raises the bonus roll chance there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_15 : Artifact_00
{
    public EquipStar _equipStar;

    protected override void Upgrade(bool load)
    {
        _equipStar._bonusStar[1] = _curLevel;
    }
}
