/*
 * Parses command-line options into App.Options and starts the app. It then passes each line of
 * standard input to Commands.Run, echoing the line and printing the result, until input ends or
 * the player quits.
 */
using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// dotnet run --project player -- [--server URL] [--platform NAME] [--data DIR] [--offline] [--no-microphone]
    /// Reads typed commands, one a line, from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new App.Options();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--server": options.Server = args[++i]; break;
                    // The parse is case-insensitive, so "android" selects RuntimePlatform.Android;
                    // an unknown name throws before the app starts.
                    case "--platform": options.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true); break;
                    case "--data": options.DataDir = args[++i]; break;
                    case "--offline": options.Offline = true; break;
                    case "--no-microphone": options.NoMicrophone = true; break;
                    // An unknown option ends the run with exit code 2 without starting the app.
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            using (var app = App.Start(options))
            {
                string line;
                while (!UnityEngine.Player.Quitting && (line = Console.ReadLine()) != null)
                {
                    Console.WriteLine("> " + line);
                    // Argument and format errors print only their message, and other exceptions go
                    // to the Unity log; either way the loop goes on to the next line.
                    try { Console.Write(Commands.Run(line)); }
                    catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine(e.Message); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            return 0;
        }
    }
}
