using FairyGUI;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

// The room panel (ChangeRole): weapon and parts, a consumable, the leaderboard, rooms, match and solo start.
// The second member of a room is a Peer (Harness.cs): a client speaking the protocol.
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
        GComponent room = OpenRoom(3, out _);
        using (Peer other = new Peer())
        {
            other.Send(new MsgWriter("SetPlayerTime").Int(83450).Int(777));       // a solo result: 1 min 23.45 s, score 777
            other.Send(new MsgWriter("RankTime"));
            other.Expect("RankTime");                     // the server has stored it
            // RefreshTime lets the first request through only after 5 s of play.
            Assert.True(GameHost.StepUntil(() => Time.time > 5.1f, 20));
            Harness.Run("click ChangeRole/RankBtn");
            GList rows = room.GetChild("RankList").asList;
            Assert.True(GameHost.StepUntil(() => Row(rows, other.Id) != null));
            GComponent row = Row(rows, other.Id);
            Assert.Equal("777", row.GetChild("Score").text);
            Assert.Equal("01:23:45", row.GetChild("Time").text);
            // Closed, a better score stored, opened again once a new request is allowed: the list is the new reply's.
            Harness.Run("click ChangeRole/RankBtn");
            other.Send(new MsgWriter("SetPlayerTime").Int(90000).Int(999));
            other.Send(new MsgWriter("RankTime"));
            other.Expect("RankTime");
            Assert.True(GameHost.StepUntil(() => Time.time > 10.2f, 20));
            // The reply comes a few frames after the request, as over a real network: the server waits meanwhile.
            lock (typeof(Server).GetField("_gate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Harness.Server))
            {
                Harness.Run("click ChangeRole/RankBtn");
                for (int i = 0; i < 3; i++) GameHost.Step();
            }
            Assert.True(GameHost.StepUntil(() => Row(rows, other.Id) != null && Row(rows, other.Id).GetChild("Score").text == "999"));
        }
    }

    [Fact]
    public void TwoPlayersMeetInA1v1RoomAndTheMatchStartsOnBoth()
    {
        GComponent room = OpenRoom(3, out string name);
        GComponent team = room.GetChild("Room").asCom;
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => team.GetChild("MyName0").text == name));
        using (Peer other = new Peer())
        {
            other.Join(2);
            Assert.Equal(new[] { name, other.Id }, other.Members());
            Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "OneAndOneScene"));
            Assert.Equal(other.Id, team.GetChild("OtherName0").text);
            other.Expect("Fight");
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
        using (Peer other = new Peer())
        {
            other.Join(3);
            Assert.Equal(new[] { name, other.Id }, other.Members());
            Assert.True(GameHost.StepUntil(() => team.GetChild("OtherName0").text == other.Id));
            Harness.Run("click ChangeRole/Room/QuitRoomButton");
            Assert.True(GameHost.StepUntil(() => Harness.Find("MainMenuPanel") != null && Harness.Find("ChangeRole") == null));
            Assert.Equal(new[] { other.Id }, other.Members());
        }
    }

    [Fact]
    public void TheStartButtonStartsA3v3Match()
    {
        GComponent room = OpenRoom(1, out string name);
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => room.GetChild("Room").asCom.GetChild("MyName0").text == name));
        Harness.Run("click ChangeRole/Room/StratButton");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "SampleScene" && Harness.Find("GameMainPanel") != null));
        // The HUD's back-menu button leaves the match.
        Harness.Run("click GameMainPanel/backMenuBtn");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu"));
        Assert.Contains("LeaveFirght", Harness.Server.ReceivedFrom(name));
        QuitTheMatch(name);
    }

    [Fact]
    public void TheSoloStartLoadsTheSoloScene()
    {
        OpenRoom(2, out string name);
        // A consumable chosen but not paid for (the payment cancelled) does not go into the battle.
        Harness.Run("click ChangeRole/PartBtn_6");
        Harness.Run("item ChangeRole/PartList 1");
        Harness.Run("click ChangeRole/SurePay/CanelPayBtn");
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "SoloOneSampleScene" && GameMag._Instant._RoleObj != null));
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("UseBuyItem")));
        Assert.Equal("", GameMag._Instant._RoleObj.GetComponent<Player>()._Item);
    }

    /// <summary>Logged in, the inventory synced; then the mode list's item (1 3v3, 2 solo, 3 1v1; -1 none). The room panel.</summary>
    static GComponent OpenRoom(int mode, out string name)
    {
        name = Harness.StartLoggedIn();
        if (mode >= 0) Harness.Run("item MainMenuPanel/ModeList " + mode);
        GameHost.Wait(0.1);     // the panel's first frames: its Start, the carousel turns to the worn weapon
        return MainMneuUIManager._Instance._ChangeRole.GetComponent<UIPanel>().ui;
    }

    /// <summary>Quitting (Logout) takes the player out of the match, so its clock pushes stop reaching this test's
    /// connection once the next test opens a new one.</summary>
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
}
