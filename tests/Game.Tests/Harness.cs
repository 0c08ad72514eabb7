using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using FairyGUI;
using Host;
using UnityEngine;
using Xunit;

// One game server for the whole test run, each test with accounts of its own. The game's link
// (NetMgr._SrvConn) is static: each test's game gets a new one, as a new process of the game would.
public static class Harness
{
    static GameServer.Server _server;
    static int _accounts;

    public static GameServer.Server Server
    {
        get
        {
            if (_server == null)
            {
                _server = new GameServer.Server(0, 0.4);
                _server.Start();
            }
            return _server;
        }
    }

    /// <summary>A fresh game at the login screen, with prefs of its own.</summary>
    public static void StartGame()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        EndHeartbeat(NetMgr._SrvConn);
        NetMgr._SrvConn = new Connection();
        GameHost.Setup("127.0.0.1", Server.Port, prefs);
        Assert.True(GameHost.StepUntil(() => SceneName() == "SceneLogin" && Find("LoginCom") != null));
    }

    /// <summary>A link's heartbeat timer ends with the game it served, as that game's process would.</summary>
    public static void EndHeartbeat(Connection link)
    {
        ((System.Timers.Timer)typeof(Connection).GetField("_Time", System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Instance).GetValue(link)).Dispose();
    }

    public static string NewAccount()
    {
        return "user" + (++_accounts) + DateTime.UtcNow.Ticks % 100000;
    }

    public static string SceneName()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    public static GComponent Find(string panel)
    {
        foreach (UIPanel p in GameHost.Panels())
        {
            if (GameHost.PanelName(p) == panel)
            {
                return p.ui;
            }
        }
        return null;
    }

    public static string Run(string line)
    {
        string output = GameHost.Run(line);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>The text of the newest centre tip, or null while none is shown.</summary>
    public static string Tip()
    {
        GComponent tip = Find("TipUIPanel");
        return tip == null ? null : tip.GetChild("TipText").asLabel.title;
    }

    public static void Register(string name, string password, string again)
    {
        Run("click LoginCom/ToRegistButton");
        Run("type LoginCom/UserNameRegist " + name);
        Run("type LoginCom/PassWordRegist " + password);
        Run("type LoginCom/RePassWordRegist " + again);
        Run("click LoginCom/RegistButton");
    }

    public static void Login(string name, string password)
    {
        Run("click LoginCom/FirstBtn");
        Run("type LoginCom/UserNameLogin " + name);
        Run("type LoginCom/PassWordLogin " + password);
        Run("click LoginCom/LoginButton");
    }

    /// <summary>A new account registered and logged in: the main menu is up and the inventory synced (the worn
    /// outfit, the last of the four replies, has arrived).</summary>
    public static string StartLoggedIn()
    {
        StartGame();
        string name = NewAccount();
        Register(name, "pw1", "pw1");
        Assert.True(GameHost.StepUntil(() => Tip() == "注册成功！"));
        Login(name, "pw1");
        Assert.True(GameHost.StepUntil(() => SceneName() == "MainMenu" && Find("MainMenuPanel") != null
            && ObjectsList._Instance._SuitCloth._SuitDefult.Count > 0));
        return name;
    }
}

/// <summary>Another player as the server sees it: its own connection to the shared server in the client's framing,
/// registered and logged in, reading every message.</summary>
public sealed class Peer : IDisposable
{
    readonly TcpClient _tcp = new TcpClient();
    readonly List<KeyValuePair<string, MsgReader>> _seen = new List<KeyValuePair<string, MsgReader>>();
    public readonly string Id = Harness.NewAccount();

    public Peer()
    {
        _tcp.Connect("127.0.0.1", Harness.Server.Port);
        new Thread(Read) { IsBackground = true }.Start();
        Send(new MsgWriter("Register").Str(Id).Str("pw").Float(0.4f));
        Expect("Register");
        Send(new MsgWriter("Login").Str(Id).Str("pw").Float(0.4f));
        Expect("Login");
    }

    public void Send(MsgWriter w) { _tcp.GetStream().Write(w.Frame()); }

    void Read()
    {
        try
        {
            NetworkStream s = _tcp.GetStream();
            byte[] len = new byte[4];
            while (true)
            {
                s.ReadExactly(len);
                byte[] body = new byte[BitConverter.ToInt32(len, 0)];
                s.ReadExactly(body);
                MsgReader r = new MsgReader(body);
                string name = r.Str();
                lock (_seen) _seen.Add(new KeyValuePair<string, MsgReader>(name, r));
            }
        }
        catch (Exception) { }
    }

    /// <summary>The first unread message of that name that matches (its reader is past the name), stepping the game meanwhile.</summary>
    public MsgReader Expect(string name, Func<MsgReader, bool> match = null)
    {
        MsgReader found = null;
        Assert.True(GameHost.StepUntil(() =>
        {
            lock (_seen)
                for (int i = 0; i < _seen.Count; i++)
                {
                    if (_seen[i].Key != name) continue;
                    MsgReader copy = new MsgReader(_seen[i].Value.Bytes) { Pos = _seen[i].Value.Pos };
                    if (match != null && !match(new MsgReader(copy.Bytes) { Pos = copy.Pos })) continue;
                    _seen.RemoveAt(i);
                    found = copy;
                    return true;
                }
            return false;
        }), "no " + name);
        return found;
    }

    /// <summary>Whether an unread message of that name matches, without stepping or waiting.</summary>
    public bool Saw(string name, Func<MsgReader, bool> match)
    {
        lock (_seen)
            return _seen.Exists(m => m.Key == name && match(new MsgReader(m.Value.Bytes) { Pos = m.Value.Pos }));
    }

    /// <summary>Joins the newest listed room of the mode, as the room panel does (GetRoomList, then EnterRoom by position).</summary>
    public void Join(int mode)
    {
        Send(new MsgWriter("GetRoomList").Float(0).Int(mode));
        int n = Expect("GetRoomList").Int();
        Send(new MsgWriter("EnterRoom").Int(n - 1).Int(mode));
        Assert.Equal(0, Expect("EnterRoom").Int());
    }

    /// <summary>The member names of the next GetRoomInfo push.</summary>
    public string[] Members()
    {
        MsgReader r = Expect("GetRoomInfo");
        List<string> names = new List<string>();
        for (int i = r.Int(); i > 0; i--)
        {
            names.Add(r.Str());
            for (int k = 0; k < 4; k++) r.Int();
            r.Str();
        }
        return names.ToArray();
    }

    public void Dispose()
    {
        try { Send(new MsgWriter("Logout")); Thread.Sleep(50); } catch (Exception) { }
        _tcp.Close();
    }
}
