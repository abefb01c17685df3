using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// One run of the app: the engine stand-in reset over a data folder, the lesson server (the
    /// stand-in, started here unless a server URL is given), the scene loaded and the first frames run.
    /// </summary>
    public sealed class App : IDisposable
    {
        public sealed class Options
        {
            public string Server;
            public RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
            public string DataDir;
            public string ServerDataDir;
            public bool Offline;
            public bool NoMicrophone;
            /// <summary>Tests: run frames until this holds and call AtPause, before the first settle.</summary>
            public Func<bool> PauseWhen;
            public Action AtPause;
        }

        public Scene Scene { get; private set; }
        public LessonServer Server { get; private set; }

        public static App Start(Options options)
        {
            var app = new App();
            if (options.Server == null)
            {
                app.Server = new LessonServer(options.ServerDataDir);
                app.Server.Start();
            }
            UnityEngine.Player.ServerUrl = options.Server ?? app.Server.Url;
            UnityEngine.Player.HasMicrophone = !options.NoMicrophone;
            UnityEngine.Player.Reset(options.DataDir ?? Path.Combine(Environment.CurrentDirectory, "player-data"));
            Application.platform = options.Platform;
            if (options.Offline) Application.internetReachability = NetworkReachability.NotReachable;
            app.Scene = Scene.Load();
            if (options.PauseWhen != null)
            {
                for (int i = 0; i < 3000 && !options.PauseWhen(); i++) UnityEngine.Player.Step();
                options.AtPause();
            }
            UnityEngine.Player.Settle();
            return app;
        }

        public void Dispose()
        {
            if (!UnityEngine.Player.Quitting) Application.Quit();
            Server?.Stop();
        }
    }
}
