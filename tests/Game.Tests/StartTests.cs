using System.Collections.Generic;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;

// Jobs 1-4: start, register, log in, logout on quit; the input checks and the server's result codes.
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
        Assert.Equal("密码不一致；", Harness.Tip());
        Harness.Register(name, "pw1", "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.Tip() == "注册成功！"));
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
        Assert.Equal("SceneLogin", Harness.SceneName());
        Harness.Login(name, "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu" && Harness.Find("MainMenuPanel") != null));
        Assert.Equal(name, GameMag._Instant._Id);
        Assert.Equal(0, GameMag._Instant._Money);
        Assert.Contains("money 0", GameHost.Run("show"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void QuittingSendsLogout()
    {
        string name = Harness.StartLoggedIn();
        Harness.Run("quit");
        Assert.True(EngineHost.QuitRequested);
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("Logout")));
    }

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

    [Fact]
    public void TheServerAnswersOldVersionsWrongPasswordsAndTakenNames()
    {
        GameServer.Server server = new GameServer.Server(0, 0.5);
        server.Start();
        using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
        {
            NetworkStream stream = client.GetStream();
            Assert.Equal(2, Ask(stream, "Register", "amy", "pw", 0.4f));
            Assert.Equal(0, Ask(stream, "Register", "amy", "pw", 0.5f));
            Assert.Equal(1, Ask(stream, "Register", "amy", "pw", 0.5f));
            Assert.Equal(1, Ask(stream, "Login", "amy", "bad", 0.5f));
            Assert.Equal(1, Ask(stream, "Login", "nobody", "pw", 0.5f));
            Assert.Equal(2, Ask(stream, "Login", "amy", "pw", 0.4f));
            Assert.Equal(0, Ask(stream, "Login", "amy", "pw", 0.5f));
        }
        server.Stop();
    }

    // Sends one request in the client's framing and returns the result code of the reply.
    static int Ask(NetworkStream stream, string name, string user, string password, float version)
    {
        ProtocolBytes p = new ProtocolBytes();
        p.AddString(name);
        p.AddString(user);
        p.AddString(password);
        p.AddFloat(version);
        byte[] body = p.Encode();
        stream.Write(System.BitConverter.GetBytes(body.Length), 0, 4);
        stream.Write(body, 0, body.Length);
        byte[] head = Read(stream, 4);
        ProtocolBytes reply = new ProtocolBytes();
        reply.bytes = Read(stream, System.BitConverter.ToInt32(head, 0));
        int end = 0;
        Assert.Equal(name, reply.GetString(0, ref end));
        return reply.GetInt(end);
    }

    static byte[] Read(NetworkStream stream, int count)
    {
        byte[] buffer = new byte[count];
        int got = 0;
        while (got < count)
        {
            got += stream.Read(buffer, got, count - got);
        }
        return buffer;
    }
}
