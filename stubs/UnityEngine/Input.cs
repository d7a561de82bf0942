// Part of the Unity engine stand-in: Input (pointer and keys set by the host), mouse messages and Camera.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Queue<(float x, float y, bool down)> _pointerQueue = new Queue<(float x, float y, bool down)>();
        private static readonly List<KeyCode> _keyQueue = new List<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static Vector3 _mouse;
        private static bool _held;
        private static GameObject _target;

        public static Vector3 mousePosition
        {
            get { return _mouse; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        internal static void QueuePointer(float x, float y, bool down)
        {
            _pointerQueue.Enqueue((x, y, down));
        }

        internal static void QueueKey(KeyCode key)
        {
            _keyQueue.Add(key);
        }

        // The pointer changes queued since the last frame, in order: press, drag while moved, release.
        internal static void ProcessPointer()
        {
            _keysDown.Clear();
            foreach (KeyCode k in _keyQueue) _keysDown.Add(k);
            _keyQueue.Clear();
            while (_pointerQueue.Count > 0)
            {
                (float x, float y, bool down) p = _pointerQueue.Dequeue();
                Vector3 pos = new Vector3(p.x, p.y, 0f);
                bool moved = pos != _mouse;
                _mouse = pos;
                if (p.down && !_held)
                {
                    _held = true;
                    _target = Physics2D.HitTest(new Vector2(p.x, p.y));
                    Send(_target, "OnMouseDown");
                }
                else if (p.down)
                {
                    if (moved) Send(_target, "OnMouseDrag");
                }
                else if (_held)
                {
                    if (moved) Send(_target, "OnMouseDrag");
                    _held = false;
                    GameObject t = _target;
                    _target = null;
                    Send(t, "OnMouseUp");
                }
            }
        }

        // Mouse messages reach every behaviour of the object, enabled or not, as in Unity.
        private static void Send(GameObject go, string message)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                MessageTable t = Messages.Get(mb.GetType());
                MethodInfo m = message == "OnMouseDown" ? t.OnMouseDown : message == "OnMouseDrag" ? t.OnMouseDrag : t.OnMouseUp;
                if (m == null) continue;
                object r = Messages.Call(mb, m, null);
                if (r is System.Collections.IEnumerator e && mb.isActiveAndEnabled) mb.StartCoroutine(e);
            }
        }

        internal static void EndFrame()
        {
            _keysDown.Clear();
        }

        internal static void ResetState()
        {
            _pointerQueue.Clear();
            _keyQueue.Clear();
            _keysDown.Clear();
            _mouse = Vector3.zero;
            _held = false;
            _target = null;
        }
    }

    public class Camera : Behaviour
    {
        internal static Camera _main;

        // The enabled camera tagged "MainCamera", else any enabled camera; without one, a default
        // camera object is made.
        public static Camera main
        {
            get
            {
                if (_main != null && _main.isActiveAndEnabled) return _main;
                Camera any = null;
                foreach (Object o in Engine.FindAll(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return _main = c;
                    if (any == null) any = c;
                }
                // Unity's Camera.main gives only an enabled camera tagged MainCamera, and null
                // when there is none. Falling back to any enabled camera, and creating a camera
                // object, happen only in this stub.
                if (any != null) return _main = any;
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                _main = go.AddComponent<Camera>();
                return _main;
            }
        }

        // Screen and world coordinates are the same.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Unity converts through this camera's position and projection, taking z as the
            // distance from the camera; this stub gives back the point unchanged.
            return position;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        Quote = 39,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58,
        Semicolon = 59,
        Equals = 61,
        Question = 63,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260,
        Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
