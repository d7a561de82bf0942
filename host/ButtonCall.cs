// Scene data, as Unity's inspector holds a Button's OnClick: one call (a component's public method
// and its argument) on the button's object. Program's `click` presses the button that carries it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ButtonCall : MonoBehaviour
{
    public Component _target;
    public string _method;
    public string _arg;
    // A lock cover the code shows over the button (_lockBtn, _vipLockBtn).
    public GameObject _cover;

    public void Call()
    {
        var m = _target.GetType().GetMethods().First(x => x.Name == _method && x.GetParameters().Length == (_arg == null ? 0 : 1));
        m.Invoke(_target, _arg == null ? new object[0] : new[] { Convert.ChangeType(_arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
    }

    /// <summary>What a player can press: shown, enabled, interactable and not under its cover.</summary>
    public bool Pressable
    {
        get
        {
            var button = GetComponent<Button>();
            return gameObject.activeInHierarchy && button.enabled && button.interactable && (_cover == null || !_cover.activeInHierarchy);
        }
    }
}
