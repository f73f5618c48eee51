using System.Collections.Generic;
using System.Reflection;
using Host;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does and drives it with the host's commands; records the sounds
    /// and logs it gives.
    /// </summary>
    public static class Play
    {
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<string> Logs = new List<string>();
        public static bool Quit;

        /// <summary>A fresh game, seeded, on its Intro scene.</summary>
        public static void Start(int seed = 1)
        {
            Engine.Reset();
            Sounds.Clear();
            Logs.Clear();
            Quit = false;
            UnityEngine.Random.InitState(seed);
            Game.Start();
            Engine.SoundPlayed += clip => Sounds.Add(clip.name);
            Engine.Logged += message => Logs.Add(message);
            Engine.Quit += () => Quit = true;
        }

        /// <summary>An arcade battle, seeded with 1 and two frames in.</summary>
        public static void ArcadeBattle()
        {
            Start(1);
            Do("menu 1", "battle", "wait 2");
        }

        /// <summary>Runs host commands, one a line.</summary>
        public static void Do(params string[] lines)
        {
            foreach (string line in lines) Commands.Run(line);
        }

        /// <summary>Sets the axis for one frame, then back to 0 past the menus' 0.2 s repeat timer.</summary>
        public static void Nudge(string axis, int value) => Do($"axis {axis} {value}", "wait 1", $"axis {axis} 0", "wait 15");

        public static T Get<T>(string path) where T : class => Commands.Find(path)?.GetComponent<T>();

        public static string Text(string path) => Get<TextMesh>(path).text;

        /// <summary>Runs frames until the condition holds, at most max frames; returns the frames run.</summary>
        public static int Until(System.Func<bool> condition, int max)
        {
            int frames = 0;
            while (!condition() && frames < max)
            {
                Engine.Step();
                frames++;
            }
            return frames;
        }

        /// <summary>Calls a game method by name, private ones included.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(target, args);
        }

        /// <summary>Reads a game field by name, private ones included.</summary>
        public static T Field<T>(object target, string field) => (T)Inspector.Field(target, field).GetValue(target);
    }
}
