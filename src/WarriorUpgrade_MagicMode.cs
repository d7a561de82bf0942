/*
 * Reuses all of CrazyMode's behaviour unchanged under a separate type.
 */
using UnityEngine;

public class WarriorUpgrade_MagicMode : WarriorUpgrade_CrazyMode
{
}
