// The game's start: does Unity's part, then runs the frame loop in real time and turns lines typed on
// standard input into the player's input (see GameHost.Help).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = "127.0.0.1:6688";
            string prefs = "prefs";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
                else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--help" || args[i] == "-h")
                {
                    Console.WriteLine("usage: Host [--server HOST:PORT] [--prefs DIR]\n" + GameHost.Help);
                    return 0;
                }
                else { Console.Error.WriteLine("unknown argument: " + args[i]); return 2; }
            }
            int colon = server.LastIndexOf(':');
            if (colon <= 0 || !int.TryParse(server.Substring(colon + 1), out int port))
            {
                Console.Error.WriteLine("--server wants HOST:PORT, got " + server);
                return 2;
            }
            string host = server.Substring(0, colon);

            GameHost.RealTime = true;
            GameHost.Setup(host, port, prefs);

            // Lines are read on a background thread and run on this (the main loop) thread between frames.
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            while (!EngineHost.QuitRequested)
            {
                if (lines.TryTake(out string line))
                {
                    string output = GameHost.Run(line);
                    if (output.Length > 0) Console.WriteLine(output);
                    Console.Out.Flush();
                    continue;
                }
                if (lines.IsCompleted) break;
                GameHost.Wait(GameHost.FrameTime);
            }

            // Input ended or the game asked to quit: quit as Unity does (Logout is sent), let a few frames run.
            if (!EngineHost.QuitRequested) Application.Quit();
            GameHost.Wait(0.1);
            Console.Out.Flush();
            // The network link's threads must not keep the process alive.
            Environment.Exit(0);
            return 0;
        }
    }
}
