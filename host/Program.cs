using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game, prints what happens (scene loads, text changes, logs, sounds, quit) and runs
    /// the commands read from standard input, one a line, until the input ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.SceneLoaded += name => Console.WriteLine("scene: " + name);
            Engine.TextChanged += text => Console.WriteLine("text: " + Commands.PathOf(text.transform) + " = " + Commands.Quote(text.text));
            Engine.Logged += message => Console.WriteLine("log: " + message);
            Engine.SoundPlayed += clip => Console.WriteLine("sound: " + clip.name);
            Engine.Quit += () =>
            {
                Console.WriteLine("quit");
                Console.Out.Flush();
                Environment.Exit(0);
            };
            Game.Start();
            string line;
            while ((line = Console.ReadLine()) != null) Commands.Run(line);
        }
    }
}
