/*
 * On countdown expiry, calls AdBuffEnd on _callBack instead of auto-making.
 */
using UnityEngine;

public class BuffOnOff : AutoMakeOnOff
{
    public Ad_MakeDouble _callBack;

    protected override void AutoStart()
    {
        _callBack.AdBuffEnd();
    }
}
