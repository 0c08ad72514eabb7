// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: the listener on 127.0.0.1, one reader thread per connection, dispatch by message name,
// and the small API that tests use in-process (new Server(port, minVersion), Start, Port, Stop, ReceivedFrom).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public sealed partial class Server
    {
        readonly object _gate = new object();          // guards all state; handlers run under it
        readonly int _askedPort;
        readonly float _minVersion;
        TcpListener _listener;
        Thread _acceptThread;
        Timer _clock;
        volatile bool _running;
        readonly List<Session> _sessions = new List<Session>();
        readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        readonly List<Room> _rooms = new List<Room>();
        readonly Dictionary<string, List<string>> _received = new Dictionary<string, List<string>>();
        int _nextRoomId = 1;

        /// <summary>port 0 picks a free port (read Port after Start). minVersion: older clients get result 2.</summary>
        public Server(int port, double minVersion)
        {
            _askedPort = port;
            _minVersion = (float)minVersion;   // the client sends a float32, so compare as float32
        }

        /// <summary>The port listened on (valid after Start).</summary>
        public int Port { get; private set; }

        /// <summary>Message names received so far from this account's connections (a copy), in arrival order.</summary>
        public List<string> ReceivedFrom(string account)
        {
            lock (_gate)
            {
                List<string> l;
                return _received.TryGetValue(account ?? "", out l) ? new List<string>(l) : new List<string>();
            }
        }

        /// <summary>Optional log line sink (the console program prints them).</summary>
        public Action<string> Log;

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _askedPort);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
            _acceptThread.Start();
            _clock = new Timer(_ => ClockTick(), null, 100, 100);
        }

        public void Stop()
        {
            _running = false;
            try { _listener.Stop(); } catch { }
            if (_clock != null) _clock.Dispose();
            Session[] all;
            lock (_gate) all = _sessions.ToArray();
            foreach (Session s in all) Close(s);
        }

        void AcceptLoop()
        {
            while (_running)
            {
                Socket sock;
                try { sock = _listener.AcceptSocket(); }
                catch { break; }
                sock.NoDelay = true;
                sock.SendTimeout = 5000;
                Session s = new Session { Socket = sock };
                lock (_gate) _sessions.Add(s);
                new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void ReadLoop(Session s)
        {
            byte[] head = new byte[4];
            try
            {
                while (_running)
                {
                    if (!ReadExactly(s.Socket, head, 4)) break;
                    int len = head[0] | (head[1] << 8) | (head[2] << 16) | (head[3] << 24);
                    byte[] body = new byte[len];
                    if (!ReadExactly(s.Socket, body, len)) break;
                    Handle(s, body);
                }
            }
            catch (SocketException) { }                  // the peer went away
            catch (Exception e) { if (_running) Say("connection error: " + e.Message); }
            lock (_gate) Gone(s);
            Close(s);
        }

        static bool ReadExactly(Socket sock, byte[] buf, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = sock.Receive(buf, got, n - got, SocketFlags.None);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        void Close(Session s)
        {
            s.Dead = true;
            try { s.Socket.Close(); } catch { }
        }

        void Handle(Session s, byte[] body)
        {
            MsgReader r = new MsgReader(body);
            string name = r.Str();
            string who;
            lock (_gate)
            {
                who = s.Who;
                List<string> l;
                if (!_received.TryGetValue(who, out l)) _received[who] = l = new List<string>();
                l.Add(name);
            }
            lock (_gate)
            {
                try { Dispatch(s, name, r); }
                catch (Exception e) { Say("error handling " + name + ": " + e); }
            }
        }

        void Send(Session s, MsgWriter w)
        {
            if (s == null || s.Dead) return;
            byte[] f = w.Frame();
            lock (s.SendLock)
            {
                try { s.Socket.Send(f); }
                catch { s.Dead = true; }
            }
        }

        void Send(Account a, MsgWriter w) { if (a != null) Send(a.Session, w); }

        void Say(string line) { Action<string> l = Log; if (l != null) l(line); }

        static long Now() { return Stopwatch.GetTimestamp(); }
        static int Ms(long ticks) { return (int)(ticks * 1000 / Stopwatch.Frequency); }
    }
}
