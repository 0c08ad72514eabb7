using System;
using System.Collections.Generic;
using System.Net.Sockets;
using FairyGUI;
using Host;
using UnityEngine;
using Xunit;

// Jobs 12-17: the room panel (ChangeRole): weapon and parts, a consumable, the leaderboard, rooms, match and solo start.
// The second member of a room is a raw client speaking the protocol (the server's view of another player).
public class RoomTests
{
    [Fact]
    public void AWeaponAPartAndASuitSlotDressTheAvatarAndTheLevelButtonsTellTheSkill()
    {
        GComponent room = OpenRoom(3, out _);
        PlayerParts parts = MainMneuUIManager._Instance._Player[0].GetComponent<PlayerOptions>()._PlayerParts;
        Assert.StartsWith("MachineGun_Weapon", parts._Weapon.name);
        Assert.Equal("ui://Team/MachineGun", room.GetChild("ThreeValue").icon);     // the carousel shows the worn weapon
        Harness.Run("click ChangeRole/WeaponNextBtn");
        Assert.StartsWith("FireWand_Weapon", parts._Weapon.name);
        Harness.Run("item ChangeRole/WeaponList 5");
        Assert.StartsWith("AntimatterGun_Weapon", parts._Weapon.name);
        Assert.Equal("ui://Team/AntimatterGun", room.GetChild("ThreeValue").icon);
        Harness.Run("hold ChangeRole/LevelBtn2 0.2");
        Assert.StartsWith("Level 2", room.GetChild("LevelT").text);
        Harness.Run("click ChangeRole/PartBtn_1");
        Harness.Run("item ChangeRole/PartList 1");
        Assert.StartsWith("Hair_1", parts._Hair.name);
        Harness.Run("click ChangeRole/RadioBtn_0");      // suit slot 1, never saved: the bare outfit, an empty hand
        Assert.True(parts._Hair == null);
        Assert.StartsWith("Empty_Weapon", parts._Weapon.name);
    }

    [Fact]
    public void BuyingAConsumableTakesItsPriceAndTheItemIsHeld()
    {
        GComponent room = OpenRoom(-1, out string name);
        Harness.Run("type MainMenuPanel/IntitleTxt " + name);
        Harness.Run("click MainMenuPanel/IntitleBtn");
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 3000));
        Harness.Run("item MainMenuPanel/ModeList 3");
        Harness.Run("click ChangeRole/PartBtn_6");
        Harness.Run("item ChangeRole/PartList 1");
        Assert.StartsWith("共180金", room.GetChild("SurePay").asCom.GetChild("PayTxt").text);
        Harness.Run("click ChangeRole/SurePay/PayBtn");
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 2820));
        Assert.Contains("TItem_0", ObjectsList._Instance._PaidCloth._Item);
        Assert.Equal("Textures/ItemIcon/TItem_0", room.GetChild("CurrentItem").icon);
    }

    [Fact]
    public void TheLeaderboardShowsTheStoredTimesAndScores()
    {
        using (RawClient other = new RawClient())
        {
            other.Send("SetPlayerTime", 83450, 777);       // a solo result: 1 min 23.45 s, score 777
            other.Send("RankTime");
            other.Next("RankTime");                       // the server has stored it
            GComponent room = OpenRoom(3, out _);
            // RefreshTime lets the first request through only after 5 s of play.
            Assert.True(GameHost.StepUntil(() => Time.time > 5.1f, 20));
            Harness.Run("click ChangeRole/RankBtn");
            GList rows = room.GetChild("RankList").asList;
            Assert.True(GameHost.StepUntil(() => Row(rows, other.Name) != null));
            GComponent row = Row(rows, other.Name);
            Assert.Equal("777", row.GetChild("Score").text);
            Assert.Equal("01:23:45", row.GetChild("Time").text);
        }
    }

    [Fact]
    public void TwoPlayersMeetInA1v1RoomAndTheMatchStartsOnBoth()
    {
        GComponent room = OpenRoom(3, out string name);
        GComponent team = room.GetChild("Room").asCom;
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => team.GetChild("MyName0").text == name));
        using (RawClient other = new RawClient())
        {
            other.Join(2);
            Assert.Equal(new[] { name, other.Name }, other.Members());
            Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "OneAndOneScene"));
            Assert.Equal(other.Name, team.GetChild("OtherName0").text);
            other.Next("Fight");
        }
        QuitTheMatch(name);
    }

    [Fact]
    public void LeavingARoomReturnsToTheMenuAndTheOtherMemberSeesIt()
    {
        GComponent room = OpenRoom(1, out string name);
        GComponent team = room.GetChild("Room").asCom;
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => team.GetChild("MyName0").text == name));
        using (RawClient other = new RawClient())
        {
            other.Join(3);
            Assert.Equal(new[] { name, other.Name }, other.Members());
            Assert.True(GameHost.StepUntil(() => team.GetChild("OtherName0").text == other.Name));
            Harness.Run("click ChangeRole/Room/QuitRoomButton");
            Assert.True(GameHost.StepUntil(() => Harness.Find("MainMenuPanel") != null && Harness.Find("ChangeRole") == null));
            Assert.Equal(new[] { other.Name }, other.Members());
        }
    }

    [Fact]
    public void TheStartButtonStartsA3v3Match()
    {
        GComponent room = OpenRoom(1, out string name);
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => room.GetChild("Room").asCom.GetChild("MyName0").text == name));
        Harness.Run("click ChangeRole/Room/StratButton");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "SampleScene"));
        QuitTheMatch(name);
    }

    [Fact]
    public void TheSoloStartLoadsTheSoloScene()
    {
        OpenRoom(2, out string name);
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "SoloOneSampleScene"));
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("UseBuyItem")));
    }

    /// <summary>Logged in, the inventory synced; then the mode list's item (1 3v3, 2 solo, 3 1v1; -1 none). The room panel.</summary>
    static GComponent OpenRoom(int mode, out string name)
    {
        name = Harness.StartLoggedIn();
        if (mode >= 0) Harness.Run("item MainMenuPanel/ModeList " + mode);
        GameHost.Wait(0.1);     // the panel's first frames: its Start, the carousel turns to the worn weapon
        return MainMneuUIManager._Instance._ChangeRole.GetComponent<UIPanel>().ui;
    }

    /// <summary>The placeholder battle scenes have no leave button: quitting (Logout) takes the player out of the
    /// match, so its clock pushes stop reaching this test's connection once the next test opens a new one.</summary>
    static void QuitTheMatch(string name)
    {
        Harness.Run("quit");
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("Logout")));
    }

    static GComponent Row(GList rows, string nick)
    {
        for (int i = 0; i < rows.numChildren; i++)
            if (rows.GetChildAt(i).asCom.GetChild("NickName").text == nick) return rows.GetChildAt(i).asCom;
        return null;
    }

    /// <summary>Another player as the server sees it: a socket speaking the client's framing, registered and logged in.</summary>
    sealed class RawClient : IDisposable
    {
        readonly TcpClient _tcp;
        readonly NetworkStream _stream;
        public readonly string Name = Harness.NewAccount();

        public RawClient()
        {
            _tcp = new TcpClient("127.0.0.1", Harness.Server.Port);
            _stream = _tcp.GetStream();
            _stream.ReadTimeout = 5000;
            Send("Register", Name, "pw", 1f);
            Next("Register");
            Send("Login", Name, "pw", 1f);
            Assert.Equal(0, Next("Login").GetInt(4 + "Login".Length));
        }

        public void Send(params object[] fields)
        {
            ProtocolBytes p = new ProtocolBytes();
            foreach (object f in fields)
            {
                if (f is string s) p.AddString(s);
                else if (f is int i) p.AddInt(i);
                else p.AddFloat((float)f);
            }
            byte[] body = p.Encode();
            _stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
            _stream.Write(body, 0, body.Length);
        }

        /// <summary>The next message of that name (others are skipped).</summary>
        public ProtocolBytes Next(string name)
        {
            while (true)
            {
                ProtocolBytes p = new ProtocolBytes();
                p.bytes = Read(BitConverter.ToInt32(Read(4), 0));
                if (p.GetString(0) == name) return p;
            }
        }

        /// <summary>Joins the newest listed room of the mode, as the room panel does (GetRoomList, then EnterRoom by position).</summary>
        public void Join(int mode)
        {
            Send("GetRoomList", 0f, mode);
            int n = Next("GetRoomList").GetInt(4 + "GetRoomList".Length);
            Send("EnterRoom", n - 1, mode);
            Assert.Equal(0, Next("EnterRoom").GetInt(4 + "EnterRoom".Length));
        }

        /// <summary>The member names of the next GetRoomInfo push.</summary>
        public string[] Members()
        {
            ProtocolBytes p = Next("GetRoomInfo");
            int at = 0;
            p.GetString(0, ref at);
            int n = p.GetInt(at, ref at);
            List<string> names = new List<string>();
            for (int i = 0; i < n; i++)
            {
                names.Add(p.GetString(at, ref at));
                for (int k = 0; k < 4; k++) p.GetInt(at, ref at);
                p.GetString(at, ref at);
            }
            return names.ToArray();
        }

        byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count;)
            {
                int r = _stream.Read(buffer, got, count - got);
                if (r <= 0) throw new InvalidOperationException("connection closed");
                got += r;
            }
            return buffer;
        }

        public void Dispose() { _tcp.Close(); }
    }
}
