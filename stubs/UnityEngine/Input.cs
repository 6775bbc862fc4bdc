// Stand-in for the Unity engine: Input (keys, mouse, touches), fed by Engine.PressKey/Swipe/Tap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Carries only position and phase; Unity's Touch also has fingerId, deltaPosition, tapCount
    /// and other members, which this stub lacks.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<List<Action>> timeline = new List<List<Action>>();
        static readonly List<Touch> touchList = new List<Touch>();
        static Vector3 mouse;

        /// <summary>
        /// Stored but never read in this stub: the simulated input holds at most one touch at a
        /// time whatever its value, whereas in Unity setting it false turns multi-touch off.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int i) => touchList[i];
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);

        internal static void ResetState() { held.Clear(); down.Clear(); up.Clear(); timeline.Clear(); touchList.Clear(); mouse = Vector3.zero; }

        static void At(int frame, Action a)
        {
            while (timeline.Count <= frame) timeline.Add(new List<Action>());
            timeline[frame].Add(a);
        }

        internal static void QueueKey(KeyCode k)
        {
            At(0, () => { held.Add(k); down.Add(k); });
            At(1, () => { held.Remove(k); up.Add(k); });
        }

        /// A one-finger drag (also seen as mouse button 0): Began on the next frame, Moved for frames-1 frames, then Ended.
        internal static void QueueSwipe(Vector2 from, Vector2 to, int frames)
        {
            frames = Math.Max(frames, 1);
            At(0, () => { SetTouch(from, TouchPhase.Began); held.Add(KeyCode.Mouse0); down.Add(KeyCode.Mouse0); });
            for (int i = 1; i < frames; i++)
            {
                var p = from + (to - from) * ((float)i / Math.Max(frames - 1, 1));
                At(i, () => SetTouch(p, TouchPhase.Moved));
            }
            At(frames, () => { SetTouch(to, TouchPhase.Ended); held.Remove(KeyCode.Mouse0); up.Add(KeyCode.Mouse0); });
        }

        static void SetTouch(Vector2 p, TouchPhase phase)
        {
            touchList.Clear();
            touchList.Add(new Touch { position = p, phase = phase });
            mouse = p;
        }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++) { var t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; }
            if (timeline.Count == 0) return;
            var now = timeline[0];
            timeline.RemoveAt(0);
            foreach (var a in now) a();
        }
    }

    /// <summary>
    /// Only a subset of Unity's KeyCode members is defined here.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
