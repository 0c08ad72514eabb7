/*
 * Drives the game through the Harness from a fresh start: registering, logging in and letting the
 * server link fall silent. The tests check tips, scene names, stored prefs and the messages the
 * test server received from an account. Tests that register first take a fresh account name from
 * the Harness. Input checks are asserted straight after the call with no frame stepped, while
 * server replies are awaited with StepUntil.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// Start, register, log in (logout on quit: MenuTests); the input checks and the server's result codes.
public class StartTests
{
    [Fact]
    public void TheLogoGivesWayToTheLoginScreen()
    {
        Harness.StartGame();
        Assert.Null(Harness.Find("Logo"));
        Assert.Equal(0, Harness.Find("LoginCom").GetController("LoginController").selectedIndex);
    }

    [Fact]
    public void RegisterRefusesAMismatchThenSucceeds()
    {
        Harness.StartGame();
        string name = Harness.NewAccount();
        Harness.Register(name, "pw1", "pw2");
        // The tip is read without stepping a frame, so the mismatch is caught before a reply from
        // the server could come into play.
        Assert.Equal("密码不一致；", Harness.Tip());
        Harness.Register(name, "pw1", "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.Tip() == "注册成功！"));
        // A second registration of the same name must be refused by the server.
        Harness.Register(name, "pw1", "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.Tip() == "用户名已存在！"));
    }

    [Fact]
    public void LoginWithAWrongPasswordShowsTheTipThenSucceeds()
    {
        Harness.StartGame();
        string name = Harness.NewAccount();
        Harness.Register(name, "pw1", "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.Tip() == "注册成功！"));
        Harness.Login(name, "nope");
        Assert.True(GameHost.StepUntil(() => Harness.Tip() == "用户名或密码错误,请重新输入。"));
        // A wrong password keeps the player on the login scene.
        Assert.Equal("SceneLogin", Harness.SceneName());
        Harness.Login(name, "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu" && Harness.Find("MainMenuPanel") != null));
        Assert.Equal(name, GameMag._Instant._Id);
        Assert.Equal(name, PlayerPrefs.GetString("name"));      // the name is remembered, the password is not
        Assert.False(PlayerPrefs.HasKey("password"));
        Assert.Equal(0, GameMag._Instant._Money);
        Assert.Contains("money 0", GameHost.Run("show"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void ALinkSilentPastTheHeartbeatTimeSendsAHeartbeatThenLogsOutOnce()
    {
        string name = Harness.StartLoggedIn();
        NetMgr._SrvConn._HeartBeatTime = -1;     // any time since the last heartbeat is too long
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "SceneLogin"));
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("Logout")));
        GameHost.Wait(0.2);
        List<string> got = Harness.Server.ReceivedFrom(name);
        // Only the last two messages are compared, after a 0.2 second wait: one heartbeat followed
        // by exactly one logout, with no repeat.
        Assert.Equal(new[] { "HeatBeat", "Logout" }, got.Skip(got.Count - 2));
        Assert.Equal(Connection.Status.None, NetMgr._SrvConn._Status);
    }

    /// <summary>
    /// The tip joins every failed check in order, so an empty name shows both the empty-name and
    /// illegal-character tips.
    /// </summary>
    [Theory]
    [InlineData("", "pw", "pw", "用户名不能为空；存在非法字符；")]
    [InlineData("bob", "", "", "密码不能为空；存在非法字符；")]
    [InlineData("bob!", "pw", "pw", "存在非法字符；")]
    [InlineData("张三", "pw", "pw", "存在非法字符；用户名不能有中文；")]
    public void RegisterChecksItsFieldsBeforeSending(string name, string password, string again, string tip)
    {
        Harness.StartGame();
        Harness.Register(name, password, again);
        Assert.Equal(tip, Harness.Tip());
    }
}
