// Stand-in for the UniClipboard plugin: keeps the copied text in UniClipboard.Text (the system
// clipboard is not touched); cleared on Engine.OnReset.
using UnityEngine;

public static class UniClipboard
{
    public static string Text;

    static UniClipboard() { Engine.OnReset += () => Text = null; }

    public static void SetText(string str)
    {
        Text = str;
        StandIn.Log("UniClipboard", "SetText " + str);
    }
}
