// The start: builds the game's scene and runs it under typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads commands from standard input and drives the built scene with them; each command returns
/// the text it prints, or an empty string when it prints nothing.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // Reset comes before Build, and one frame step after Build lets the newly activated scene
        // run once before the first command is read.
        Engine.Reset();
        Scene.Build();
        Engine.Step(Engine.FrameTime);
        string line;
        // Input ends at end of stream or at "quit", and both paths reach Engine.Quit, so Main
        // returns 0 either way. Blank lines and lines starting with # never reach Run.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                // A failing command prints one error line and the loop goes on. Handlers called
                // through ButtonCall.Call run under MethodInfo.Invoke, which wraps their
                // exceptions in a TargetInvocationException, so the inner message is printed when
                // there is one.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Words are split on spaces with empty entries dropped, so repeated spaces do not matter.
        // Run expects at least one word, which Main ensures by skipping blank lines.
        var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p[0])
        {
            case "click":
                // Words after the target are joined again with single spaces to form the argument,
                // or null when there are none: "click GameManager.ClickMainBtn 4" gives target
                // "GameManager.ClickMainBtn" and argument "4". A frame is stepped only after a
                // press; a refused press returns its message and leaves time where it was.
                string pressed = Click(p[1], p.Length > 2 ? string.Join(" ", p.Skip(2)) : null);
                if (pressed.Length == 0) Engine.Step(Engine.FrameTime);
                return pressed;
            case "tap":
                // A tap is a press and a release at one point, each followed by one frame, so it
                // takes two frames.
                Engine.SetPointer(F(p[1]), F(p[2]), true);
                Engine.Step(Engine.FrameTime);
                Engine.SetPointer(F(p[1]), F(p[2]), false);
                Engine.Step(Engine.FrameTime);
                return "";
            case "drag":
                float x1 = F(p[1]), y1 = F(p[2]), x2 = F(p[3]), y2 = F(p[4]);
                Engine.SetPointer(x1, y1, true);
                Engine.Step(Engine.FrameTime);
                // The pointer stays down through five moves along the straight line, each followed
                // by a frame: "drag 0 0 10 5" visits (2,1), (4,2), (6,3), (8,4) and (10,5), then
                // releases at (10,5), seven frames in all.
                for (int i = 1; i <= 5; i++)
                {
                    Engine.SetPointer(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, true);
                    Engine.Step(Engine.FrameTime);
                }
                Engine.SetPointer(x2, y2, false);
                Engine.Step(Engine.FrameTime);
                return "";
            case "wait":
                Engine.Run(F(p[1]));
                return "";
            case "type":
                // The field is the first active object with an InputField in Engine.Objects order,
                // so the text goes to whichever field is shown; with none active this throws and
                // prints an error.
                var field = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null)
                    ?? throw new ArgumentException("no input field");
                // The text is the rest of the line after the first space, inner spaces kept as
                // typed; "type" alone clears the field.
                field.text = p.Length > 1 ? line.Substring(line.IndexOf(' ') + 1) : "";
                Engine.Step(Engine.FrameTime);
                return "";
            case "key":
                // Enum.Parse here is case-sensitive, so the key must be spelt as the KeyCode
                // member; an unknown name throws and prints an error.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1]));
                Engine.Step(Engine.FrameTime);
                return "";
            case "pause":
                // Pausing takes no frame; resuming steps one frame right away.
                Engine.Pause(true);
                return "";
            case "resume":
                Engine.Pause(false);
                Engine.Step(Engine.FrameTime);
                return "";
            case "show":
                return Show();
            default:
                // Unknown commands print a line instead of throwing.
                return "unknown command: " + p[0] + "\n";
        }
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same under any machine locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Presses the button bound to a handler and argument, Component[#n].Method [arg], as a player
    /// could: shown, enabled, interactable and not under a lock cover. Else says so and changes nothing.
    /// </summary>
    public static string Click(string target, string arg)
    {
        // The split is at the last dot, so "ShopBuff#3.CheckPrice" gives type "ShopBuff", index 3
        // and method "CheckPrice". A target with no dot throws and prints an error.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        int n = 0;
        int hash = typeName.IndexOf('#');
        if (hash >= 0)
        {
            n = int.Parse(typeName.Substring(hash + 1));
            typeName = typeName.Substring(0, hash);
        }
        // The type is looked up by name in the assembly that holds GameManager; an unknown name
        // throws with "no component".
        var type = typeof(GameManager).Assembly.GetType(typeName) ?? throw new ArgumentException("no component " + typeName);
        var targets = Targets(type);
        // n picks one of the scene's components of that exact type; an index past the end makes no
        // call match, so the result is "no button" rather than an exception. The argument is
        // compared ignoring case, null matches only null, and only pressable calls count.
        var call = Calls().FirstOrDefault(c => n < targets.Count && c._target == targets[n] && c._method == method
            && string.Equals(c._arg, arg, StringComparison.OrdinalIgnoreCase) && c.Pressable);
        if (call == null) return "no button: " + target + (arg == null ? "" : " " + arg) + "\n";
        // The whole OnClick runs, not only the matched call: every ButtonCall and close listener
        // on that button fires, in the order they were added.
        call.GetComponent<Button>().onClick.Invoke();
        return "";
    }

    /// <summary>The scene's button calls, in scene order.</summary>
    static IEnumerable<ButtonCall> Calls()
    {
        // Objects under the Prefabs root are templates and are left out; whether a call can be
        // pressed is checked later through Pressable.
        return Engine.Objects.Where(o => o.transform.root.name != Scene.PrefabsName).SelectMany(o => o.GetComponents<ButtonCall>());
    }

    /// <summary>The scene's components of a type, in scene order (prefabs are not in the scene).</summary>
    public static List<Component> Targets(Type type)
    {
        // The match is on the exact type, so subclasses are counted under their own names: Mode1
        // and Mode3 are WarriorUpgrade_MagicMode entries, not WarriorUpgrade_CrazyMode ones.
        return Engine.Objects.Where(o => o.transform.root.name != Scene.PrefabsName)
            .SelectMany(o => o.GetComponents<Component>()).Where(c => c.GetType() == type).ToList();
    }

    /// <summary>
    /// Joins names from the root down, as in "Game/GameManager/_makeTimeText".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>What is on screen: active texts, the buttons a player can press, open popups and the items on each board.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                sb.Append(Path(o.transform)).Append(": ").AppendLine(text.text);
        }
        // One line per button object lists each pressable call on it in the Type[#n].Method arg
        // form that click reads, with #n left out for index 0 since Click defaults to 0.
        foreach (var calls in Calls().Where(c => c.Pressable).GroupBy(c => c.gameObject))
            sb.Append("button: ").AppendLine(string.Join(", ", calls.Select(c =>
            {
                int n = Targets(c._target.GetType()).IndexOf(c._target);
                return c._target.GetType().Name + (n > 0 ? "#" + n : "") + "." + c._method + (c._arg == null ? "" : " " + c._arg);
            })));
        var popUp = UnityEngine.Object.FindObjectOfType<PopUpManager>();
        if (popUp != null)
            foreach (var a in popUp._popUpTotal.Where(a => a.gameObject.activeInHierarchy))
                sb.Append("popup: ").Append(a.name).AppendLine(string.Concat(a.GetComponentsInChildren<Transform>()
                    .Where(c => c.parent == a.transform && c.gameObject.activeSelf && c.GetComponent<Text>() == null).Select(c => " [" + c.name + "]")));
        var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (gm != null)
            for (int i = 0; i < gm._tapForder.Length; i++)
                foreach (Transform c in gm._tapForder[i].transform)
                {
                    // Only active children with an item or goblin-bag handler are listed; when
                    // both are present the tier comes from the item handler.
                    if (!c.gameObject.activeInHierarchy) continue;
                    var m = c.GetComponent<MouseEventEquip>();
                    var g = c.GetComponent<MouseEventGobline>();
                    if (m == null && g == null) continue;
                    sb.AppendFormat(CultureInfo.InvariantCulture, "board {0}: {1} tier {2} at {3:0.##} {4:0.##}{5}\n", i, c.name,
                        m != null ? m._tearLevel : g._tearLevel, c.position.x, c.position.y, g != null ? " (goblin bag)" : "");
                }
        // The battle's sprites: the shown warrior (its clip, rage) and the pets beside it.
        var player = UnityEngine.Object.FindObjectOfType<PlayerState>();
        if (player != null)
            foreach (var a in player._playerAnimator.Where(a => a.gameObject.activeInHierarchy))
                sb.Append("warrior: ").Append(a.name).Append(' ').Append(a.GetBool("Move") ? "Move" : a.CurrentState).AppendLine(player._crazyMode ? " (rage)" : "");
        var pets = UnityEngine.Object.FindObjectOfType<EquipPet>();
        if (pets != null)
            foreach (Transform c in pets._petForder)
                if (c.gameObject.activeInHierarchy) sb.Append("pet: ").Append(c.name).Append(" tier ").Append(c.GetComponent<Pet>()._tearLevel).AppendLine();
        return sb.ToString();
    }
}
