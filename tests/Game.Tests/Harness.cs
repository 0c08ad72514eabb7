using System;
using System.IO;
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
