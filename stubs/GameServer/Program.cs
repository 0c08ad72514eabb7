// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: the console program. Usage: GameServer [--port N (default 6688)] [--min-version V (default 0.4)]
// Listens on 127.0.0.1 only, prints "listening on 127.0.0.1:PORT", runs until killed (Ctrl-C ends it).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 6688;
            double minVersion = 0.4;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port)) i++;
                else if (args[i] == "--min-version" && i + 1 < args.Length
                         && double.TryParse(args[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out minVersion)) i++;
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--min-version V]");
                    return 2;
                }
            }
            Server server = new Server(port, minVersion);
            server.Log = line => Console.Error.WriteLine(line);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            Console.Out.Flush();
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
