using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

// Online battles (3v3, 1v1) between the in-process game and a second client that speaks the protocol.
public class BattleTests
{
    [Fact]
    public void OneVsOneShowsBothFightersTheirMovesAndShotsAndEndsWithTheResultAndCoins()
    {
        // A nickname's coins pay for the heal bought in the room, which goes into this battle.
        string me = Harness.StartLoggedIn();
        Harness.Run("type MainMenuPanel/IntitleTxt " + me);
        Harness.Run("click MainMenuPanel/IntitleBtn");
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 3000));
        EnterRoom(me, 3);
        Harness.Run("click ChangeRole/PartBtn_6");
        Harness.Run("item ChangeRole/PartList 1");
        Harness.Run("click ChangeRole/SurePay/PayBtn");
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 2820));
        Exceptions();
        using (Peer peer = new Peer())
        {
            peer.Join(2);
            peer.Send(new MsgWriter("StartFight").Int(2));
            peer.Expect("Fight");
            WaitForTheFight("OneAndOneScene", 2);
            Player mine = Fighter(me), his = Fighter(peer.Id);
            Assert.Equal(Player.CtrlType.playerRo, mine._CtrlType);
            Assert.Equal(Player.CtrlType.Net, his._CtrlType);
            Assert.Same(mine.gameObject, GameMag._Instant._RoleObj);

            // My move reaches the other client with my id; his move is seen here.
            Harness.Run("stick Move 1 0");
            peer.Expect("UI", r => r.Str() == me);
            Harness.Run("stick Move");
            Vector3 at = mine.transform.position + new Vector3(0, 0, 6);
            peer.Send(new MsgWriter("UI").Int((int)(at.x * 10000)).Int((int)(at.z * 10000)).Int(180 * 10000));
            Assert.True(GameHost.StepUntil(() => Vector3.Distance(his.transform.position, at) < 0.01f));

            // My shots fly at him: the hit is reported and both clients take his hit points down.
            float full = his._PlayerHp;
            Harness.Run("stick Rotation 0 1");
            peer.Expect("St", r => r.Str() == me);
            peer.Expect("Hit", r => r.Str() == me && r.Str() == peer.Id);
            Assert.True(GameHost.StepUntil(() => his._PlayerHp < full));
            Harness.Run("stick Rotation");
            // His hit on me takes my hit points down here.
            float mineBefore = mine._PlayerHp;
            peer.Send(new MsgWriter("Hit").Str(peer.Id).Str(me).Float(1f));
            Assert.True(GameHost.StepUntil(() => mine._PlayerHp == mineBefore - 1));
            Assert.Equal("Textures/ItemIcon/TItem_0", Harness.Find("GameMainPanel").GetChild("ItemButton").icon);
            Harness.Run("click GameMainPanel/ItemButton");
            Assert.True(GameHost.StepUntil(() => mine._PlayerHp == mineBefore));

            // A shot from a fighter who has gone (no object by its id) hits me and ends like any other.
            mine.NetShoot(mine.transform.position, Vector3.zero, Bullet(), his._Team, "Gone");
            Assert.True(GameHost.StepUntil(() => !UnityEngine.Object.FindObjectsOfType<BulletData>().Any(b => b._ID == "Gone")));
            Assert.Empty(Exceptions());

            // My firecracker super meets him and a wall in one step: it explodes once, and my turning speed comes back.
            float turn = mine._RotaSpeed;
            at = mine.transform.position + new Vector3(0, 0, 0.5f);
            peer.Send(new MsgWriter("UI").Int((int)(at.x * 10000)).Int((int)(at.z * 10000)).Int(180 * 10000));
            Assert.True(GameHost.StepUntil(() => Vector3.Distance(his.transform.position, at) < 0.01f));
            GameObject wall = UnityEngine.Object.Instantiate(Prefabs.Walls[0], mine.transform.position, Quaternion.identity);
            mine.NetShoot(mine.transform.position, Vector3.zero, Bullet("Firecracker_SuperBullet"), mine._Team, me);
            Assert.True(GameHost.StepUntil(() => UnityEngine.Object.FindObjectOfType<FirecrackerSuperBullet>() == null));
            Assert.Equal(turn, mine._RotaSpeed, 4);
            UnityEngine.Object.Destroy(wall);
            Assert.Empty(Exceptions());

            // A building's drop reported by the other client appears here; the server's clock runs.
            int items = GameObject.FindGameObjectsWithTag("Item").Length;
            peer.Send(new MsgWriter("BuildCreateItem").Str("PItem_0").Float(5).Float(0).Float(5).Float(0).Float(0).Float(0));
            Assert.True(GameHost.StepUntil(() => GameObject.FindGameObjectsWithTag("Item").Length == items + 1));
            Assert.True(GameHost.StepUntil(() => GameMainPanelManager._Instance.GetCountTime() > 0));

            // He dies: both get the result; here the win shows with its coins, which the server adds.
            peer.Send(new MsgWriter("RoleDie"));
            Assert.Equal(1, peer.Expect("FightResult").Int());
            Assert.True(GameHost.StepUntil(() => Harness.Find("GameMainPanel").GetController("ShowResult").selectedIndex == 1));
            Assert.True(his._PlayerState._IsDie);
            Assert.StartsWith("金币+", Harness.Find("GameMainPanel").GetChild("CoinTxt").text);
            Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money >= 20));

            Harness.Run("click GameMainPanel/ResultBG");
            Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu"));
        }
        List<string> thrown = Exceptions();
        Assert.True(thrown.Count == 0, string.Join("\n", thrown));
    }

    [Fact]
    public void ThreeVsThreeStartsWithBotsThatMoveRescuesADownedBotAndIsLeftFromTheOptions()
    {
        string me = EnterRoom(Harness.StartLoggedIn(), 1);
        Exceptions();
        using (Peer peer = new Peer())
        {
            peer.Join(3);
            Harness.Run("click ChangeRole/Room/StratButton");
            peer.Expect("Fight");
            WaitForTheFight("SampleScene", 6);
            Assert.Equal(2, BattleManager._Instance._FriendList.Count);
            Assert.Equal(3, BattleManager._Instance._EnemyList.Count);
            Assert.Equal("Textures/WeaponIcon/MachineGun", Harness.Find("MinMapPanel").GetChild("Friend0").asCom.GetChild("HeadLoader").asLoader.url);
            // The room owner's client runs the four bots; their moves reach the other client.
            Player bot = Fighter("AI_1"), helper = Fighter("AI_2");
            Assert.Equal(4, BattleManager._Instance._PlayerList.Values.Count(b => b._Player._AI != null));
            Vector3 start = helper.transform.position;
            Assert.True(GameHost.StepUntil(() => Vector3.Distance(helper.transform.position, start) > 1));
            peer.Expect("UA", r => r.Str() == "AI_2");

            // The other side downs a bot of mine; its team-mate comes to it and the rescue revives it.
            peer.Send(new MsgWriter("Hit").Str(peer.Id).Str("AI_1").Float(100f));
            Assert.True(GameHost.StepUntil(() => bot._PlayerState._IsDie && bot.GetComponent<PlayerRescue>() != null));
            peer.Expect("AIRoleDie", r => r.Str() == "AI_1");
            Assert.True(GameHost.StepUntil(() => !bot._PlayerState._IsDie, 30));
            peer.Expect("AIRevive", r => r.Str() == "AI_1");
            Assert.Equal(bot._Weapon._WeaponData._PlayerHp, bot._PlayerHp);

            // An enemy bot's shot reaches me while a hit has made me invincible: no hit is reported for it.
            Player mine = Fighter(me);
            Player enemy = BattleManager._Instance._EnemyList.Select(g => g.GetComponent<Player>()).First(p => p._AI != null);
            float hp = mine._PlayerHp;
            peer.Send(new MsgWriter("Hit").Str(peer.Id).Str(me).Float(1f));
            Assert.True(GameHost.StepUntil(() => mine._PlayerHp < hp));
            mine.NetShoot(mine.transform.position, Vector3.zero, Bullet(), enemy._Team, enemy._Id);
            for (int i = 0; i < 3; i++) GameHost.Step();
            Harness.Run("stick Move 1 0");          // a message of mine after the shot's frame
            peer.Expect("UI", r => r.Str() == me);
            Harness.Run("stick Move");
            Assert.False(peer.Saw("Hit", r => r.Str() == enemy._Id && r.Str() == me));

            // My monkey-king super meets that bot's body with no contact point recorded yet: it is thrown, lands,
            // and the locks of the throw lift again.
            Assert.True(GameHost.StepUntil(() => !mine._PlayerState._IsInvincible && !enemy._PlayerState._IsInvincible));
            enemy.transform.position = mine.transform.Find("PlayerRotation/ShootPosition").position + new Vector3(0, -1, 0.2f);
            mine.NetShoot(mine.transform.position, Vector3.zero, Bullet("MKB_SuperBullet"), mine._Team, me);
            peer.Expect("BigMonkey", r => r.Str() == enemy._Id);
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<MKBSuperBullet>().gameObject);
            Assert.True(GameHost.StepUntil(() => enemy._PlayerState._IsInvincible));
            Assert.True(GameHost.StepUntil(() => !enemy._PlayerState._IsInvincible && enemy._PlayerState._IsCanShoot, 15));

            // Leaving from the options: the other side sees me fall, and I am back at the menu.
            Harness.Run("click GameMainPanel/OptionsButton");
            Harness.Run("click OptionsPanel/QuitBattleButton");
            peer.Expect("RoleDie", r => r.Str() == me);
            Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu" && Harness.Find("MainMenuPanel") != null));
        }
        List<string> thrown = Exceptions();
        Assert.True(thrown.Count == 0, string.Join("\n", thrown));
    }

    /// <summary>A bullet (a level-1 machine gun bullet unless named), by the name the relayed shots use.</summary>
    static string Bullet(string name = "MachineGun_Bullet")
    {
        return Sys._Instance.GetWeaponName(Sys._Instance.MarryName(name));
    }

    static Player Fighter(string id)
    {
        GameObject go = BattleManager._Instance == null ? null : BattleManager._Instance.GetSameIDPlayer(id);
        return go == null ? null : go.GetComponent<Player>();
    }

    /// <summary>Mode chosen from the menu's list (1 = 3v3, 3 = 1v1), Prepare clicked: a room of our own.</summary>
    static string EnterRoom(string me, int modeItem)
    {
        Harness.Run("item MainMenuPanel/ModeList " + modeItem);
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => Harness.Find("ChangeRole").GetChild("Room").asCom.GetChild("MyName0").text == me));
        return me;
    }

    static void WaitForTheFight(string scene, int fighters)
    {
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == scene && BattleManager._Instance != null
                                             && BattleManager._Instance._PlayerList.Count == fighters));
        // The joysticks come alive once the VS intro is over.
        Assert.True(GameHost.StepUntil(() => GameMainPanelManager._Instance.IsPlayerVsOver()));
        Assert.True(GameHost.StepUntil(() => GameObject.Find("Move Joystick").GetComponent<ETCJoystick>().activated));
    }

    static readonly List<string> Thrown = new List<string>();

    static BattleTests()
    {
        EngineHost.Logged += line => { if (line.Contains("Exception")) lock (Thrown) Thrown.Add(line); };
    }

    /// <summary>Script exceptions logged since the last call (the game also logs plain messages as errors).</summary>
    static List<string> Exceptions()
    {
        lock (Thrown)
        {
            List<string> l = new List<string>(Thrown);
            Thrown.Clear();
            return l;
        }
    }
}
