// Stand-in for Unity's engine: UnityEngine.Input, fed by the host or a test. A button or key is down
// for one frame, held, then up for one frame; an axis keeps its value until set again; a touch
// lasts one frame in each phase it is given and is Stationary in between.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();
        private static HashSet<string> up = new HashSet<string>();
        private static HashSet<string> queuedDown = new HashSet<string>();
        private static HashSet<string> queuedUp = new HashSet<string>();
        private static HashSet<string> releaseNext = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<int, Touch> queuedTouches = new Dictionary<int, Touch>();
        private static readonly Dictionary<int, Touch> liveTouches = new Dictionary<int, Touch>();
        private static Touch[] frameTouches = new Touch[0];

        /// <summary>Down on the next frame and up on the one after.</summary>
        public static void Press(string name)
        {
            queuedDown.Add(name);
            releaseNext.Add(name);
        }

        public static void Hold(string name) { queuedDown.Add(name); }

        public static void Release(string name) { queuedUp.Add(name); }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>Gives a finger a phase and screen position for the next frame.</summary>
        public static void AddTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            queuedTouches[fingerId] = new Touch { fingerId = fingerId, phase = phase, position = position };
        }

        internal static void BeginFrame()
        {
            HashSet<string> releasing = releaseNext;
            releaseNext = new HashSet<string>();
            down = queuedDown;
            up = new HashSet<string>(queuedUp.Concat(releasing.Where(n => held.Contains(n) && !down.Contains(n))));
            foreach (string name in releasing.Where(n => down.Contains(n))) releaseNext.Add(name);
            queuedDown = new HashSet<string>();
            queuedUp = new HashSet<string>();
            held.UnionWith(down);
            held.ExceptWith(up);

            foreach (int id in liveTouches.Keys.ToList())
            {
                Touch t = liveTouches[id];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) liveTouches.Remove(id);
                else { t.phase = TouchPhase.Stationary; liveTouches[id] = t; }
            }
            foreach (Touch t in queuedTouches.Values) liveTouches[t.fingerId] = t;
            queuedTouches.Clear();
            frameTouches = liveTouches.Values.ToArray();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            queuedDown.Clear();
            queuedUp.Clear();
            releaseNext.Clear();
            axes.Clear();
            queuedTouches.Clear();
            liveTouches.Clear();
            frameTouches = new Touch[0];
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());

        public static Touch[] touches => (Touch[])frameTouches.Clone();

        public static Touch GetTouch(int index) => frameTouches[index];
    }
}
