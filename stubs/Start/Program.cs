// The start (host part only, not Unity): boots the game on the headless engine stand-in and runs
// its frame loop until Application.Quit or the simulated seconds given on the command line.
using System;
using System.Globalization;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            Console.WriteLine("Boot");
            Boot.Run();
            EngineLoop.Run(seconds);
            Console.WriteLine(EngineLoop.QuitRequested ? "Quit" : $"Stopped after {seconds} simulated seconds in scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}");
            return 0;
        }
    }
}
