using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>The typed commands of the host (see design.md, "The host").</summary>
    public static class Commands
    {
        private static readonly Dictionary<int, Vector2> touches = new Dictionary<int, Vector2>();

        public static void Run(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            try
            {
                switch (w[0])
                {
                    case "wait": Engine.Run(Int(w[1])); break;
                    case "press": Input.Press(w[1]); break;
                    case "hold": Input.Hold(w[1]); break;
                    case "release": Input.Release(w[1]); break;
                    case "axis": Input.SetAxis(w[1], Float(w[2])); break;
                    case "tap": Tap(w[1]); break;
                    case "touch": Touch(w); break;
                    case "menu": GameMaster.instance.ToMenuScene(Int(w[1]), w.Length > 2 ? Int(w[2]) : 0); break;
                    case "battle": GameMaster.instance.ToBattleScene(); break;
                    case "seed": UnityEngine.Random.InitState(Int(w[1])); break;
                    case "show": Show(w.Length > 1 ? w[1] : null); break;
                    default: Console.WriteLine("error: unknown command: " + line.Trim()); break;
                }
            }
            catch (Exception e)
            {
                string why = e is IndexOutOfRangeException || e is FormatException ? "bad arguments" : e.Message;
                Console.WriteLine("error: " + why + ": " + line.Trim());
            }
        }

        /// <summary>A one-finger touch on the screen point of the object at path, seen through the UICamera.</summary>
        private static void Tap(string path)
        {
            Transform target = Find(path);
            if (target == null) throw new ArgumentException("no object");
            GameObject camObj = GameObject.Find("UICamera");
            if (camObj == null) throw new ArgumentException("no UICamera");
            Vector3 p = camObj.GetComponent<Camera>().WorldToScreenPoint(target.position);
            Vector2 screen = new Vector2(p.x, p.y);
            Input.AddTouch(0, TouchPhase.Began, screen);
            Engine.Step();
            Input.AddTouch(0, TouchPhase.Ended, screen);
            Engine.Step();
        }

        private static void Touch(string[] w)
        {
            int id = Int(w[1]);
            if (w[2] == "up")
            {
                touches.TryGetValue(id, out Vector2 last);
                touches.Remove(id);
                Input.AddTouch(id, TouchPhase.Ended, last);
                return;
            }
            Vector2 pos = new Vector2(Float(w[3]), Float(w[4]));
            if (w[2] == "down") Input.AddTouch(id, TouchPhase.Began, pos);
            else if (w[2] == "move") Input.AddTouch(id, TouchPhase.Moved, pos);
            else throw new ArgumentException("expected down, move or up");
            touches[id] = pos;
        }

        /// <summary>Prints the active TextMeshes and the SpriteRenderers with a sprite or a tint.</summary>
        public static void Show(string path)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                string p = PathOf(go.transform);
                if (path != null && p != path && !p.StartsWith(path + "/")) continue;
                TextMesh text = go.GetComponent<TextMesh>();
                if (text != null) Console.WriteLine("  " + p + " " + Quote(text.text));
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                if (sr != null && sr.enabled && (sr.sprite != null || sr.color != Color.white))
                    Console.WriteLine("  " + p + " [" + (sr.sprite != null ? sr.sprite.name : "-") + "]" + (sr.color == Color.white ? "" : " " + ColorText(sr.color)));
            }
        }

        /// <summary>The object at a '/'-separated path, root name first.</summary>
        public static Transform Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Engine.Objects)
            {
                if (go.transform.parent != null || go.name != rootName) continue;
                Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                if (t != null) return t;
            }
            return null;
        }

        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        public static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        private static string ColorText(Color c) =>
            "(" + string.Join(", ", new[] { c.r, c.g, c.b, c.a }.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))) + ")";

        private static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);

        private static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    }
}
