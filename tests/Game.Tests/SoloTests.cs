using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Host;
using UnityEngine;
using Xunit;

// The solo battle against turret waves (SoloOneSampleScene), started from the room panel.
public class SoloTests
{
    const string TurretBullet = "TurretsBullet/TurretsBullet_1";

    /// <summary>Logged in, solo chosen in the mode list and started from the room panel: the player stands in the arena.</summary>
    static Player StartSolo()
    {
        Harness.StartLoggedIn();
        ObjectPool.GetInstance()._Pools.Clear();   // a new process starts with an empty pool
        GameHost.Step();                           // the menu's Start binds the mode list
        Harness.Run("item MainMenuPanel/ModeList 2");
        Assert.True(GameHost.StepUntil(() => Harness.Find("ChangeRole") != null));
        Harness.Run("click ChangeRole/PrepareBtn");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == Scenes.Solo && Harness.Find("GameMainPanel") != null));
        // The random map may put a wall on the spot; the shots below want a clear one.
        Player p = GameMag._Instant._RoleObj.GetComponent<Player>();
        foreach (BuildingAction b in Object.FindObjectsOfType<BuildingAction>())
            if (Vector3.Distance(b.transform.position, p.transform.position) < 6) Object.Destroy(b.gameObject);
        GameHost.Step();
        return p;
    }

    static void NoExceptions(List<string> log)
    {
        string e = log.FirstOrDefault(l => l.Contains("Exception"));
        if (e != null) Assert.Fail(e);
    }

    static List<string> Listen()
    {
        List<string> log = new List<string>();
        EngineHost.Logged += l => { lock (log) log.Add(l); };
        return log;
    }

    /// <summary>A turret bullet (the solo spawn path) fired from offset toward +z.</summary>
    static void TurretShot(Player p, Vector3 offset)
    {
        p.OneNetShoot(p.transform.position + offset, Vector3.zero, TurretBullet, 6, p._Id);
    }

    static int Count(string account, string message)
    {
        return Harness.Server.ReceivedFrom(account).Count(m => m == message);
    }

    [Fact]
    public void TheMoveStickMovesThePlayer()
    {
        Player p = StartSolo();
        Vector3 start = p.transform.position;
        Harness.Run("stick Move 1 0");
        GameHost.Wait(0.5);
        Harness.Run("stick Move");
        Assert.True(p.transform.position.x > start.x + 1, "moved to " + p.transform.position);
        // The camera's rig follows at the roll angle's height over the player.
        CamerManager cam = Camera.main.GetComponent<CamerManager>();
        Assert.Equal(cam._Distance * Mathf.Sin(cam._Roll), Camera.main.transform.parent.position.y - p.transform.position.y, 4);
        // The HUD clock keeps to the wall clock.
        System.Diagnostics.Stopwatch wall = System.Diagnostics.Stopwatch.StartNew();
        int from = GameMainPanelManager._Instance.GetCountTime();
        GameHost.StepUntil(() => wall.ElapsedMilliseconds >= 2000, 3);
        Assert.InRange(GameMainPanelManager._Instance.GetCountTime() - from, 1800, 2300);
    }

    [Fact]
    public void EachWeaponFamilyShootsItsLevelsAndSuper()
    {
        List<string> log = Listen();
        Player p = StartSolo();
        PlayerOptions po = p.GetComponent<PlayerOptions>();
        foreach (string family in Prefabs.Families)
        {
            // A weapon swap as the battle makes it: the new weapon in the right hand, then the player's attributes.
            Object.Destroy(po._PlayerParts._Weapon);
            po._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(family + "_Weapon", po._RightHand);
            p.ReSetAttribute();
            GameHost.Step();
            Assert.Equal(family, p._Weapon._WeaponData._WeaponType);
            for (int level = 1; level <= 3; level++)
            {
                Harness.Run("key Keypad" + level);
                int shots = Count(p._Id, "St");
                Harness.Run("stick Rotation 0 1");
                Assert.True(GameHost.StepUntil(() => Count(p._Id, "St") > shots), family + " level " + level);
                Harness.Run("stick Rotation");
                // The server relays the shot by its code; the code's path spawns the level's bullet.
                string bullet = Prefabs.LevelBullets(family)[level - 1];
                p.NetShoot(p.transform.position, Vector3.zero, Sys._Instance.GetWeaponName(Sys._Instance.MarryName(bullet)), 1, p._Id);
                Assert.Contains(Object.FindObjectsOfType<BulletData>(), b => b._BulletType == bullet);
                GameHost.Step();
            }
            // The super goes out as a shot, or as the laser's own message; the AWP's targets an enemy's head (online only).
            if (family == "AWP") continue;
            string super = family == "LaserGun" ? "LaserGun" : "St";
            int before = Count(p._Id, super);
            Harness.Run("stick Skill 0.5 0.5");
            Harness.Run("stick Skill");
            Assert.True(GameHost.StepUntil(() => Count(p._Id, super) > before), family + " super");
            Assert.True(p._IsCD);
            Harness.Run("key Keypad4");     // the game's own key: 20 seconds off the cooldown
            Assert.True(GameHost.StepUntil(() => !p._IsCD));
        }
        NoExceptions(log);
    }

    [Fact]
    public void ATurretVolleyThatReachesThePlayerCostsHitPoints()
    {
        List<string> log = Listen();
        Player p = StartSolo();
        // A wave turret, as SoloBattleManager spawns it, two units from the player.
        GameObject turret = ObjectPool.GetInstance().SwpanObject(PrefableManager._Instance.LoadPrefabsFireGun("Turret"),
            p.transform.position + new Vector3(2, -0.9f, 0), Quaternion.identity);
        Assert.True(GameHost.StepUntil(() => p._PlayerHp < Prefabs.SoloHp, 20));
        Assert.Equal(p._PlayerHp.ToString(), Harness.Find("GameMainPanel").GetChild("Hp").text);
        Assert.Equal(p._PlayerHp, Harness.Find("PlayerInfoPanel").GetChild("HpPar").asProgress.value);
        Assert.True(turret.transform.childCount > 1);   // its emitters
        NoExceptions(log);
    }

    [Fact]
    public void ATurretThatSankRisesAndFiresAgainWhenThePoolHandsItBack()
    {
        StartSolo();
        Object.FindObjectOfType<SoloBattleManager>()._IsStop = true;   // no waves of its own: this turret alone
        GameObject prefab = PrefableManager._Instance.LoadPrefabsFireGun("Turret");
        Vector3 at = new Vector3(8, -0.9f, 8);
        GameObject turret = ObjectPool.GetInstance().SwpanObject(prefab, at, Quaternion.identity);
        Assert.True(GameHost.StepUntil(() => !turret.activeSelf, 60));   // rose, fired, sank into the pool
        int emitters = turret.transform.childCount;
        Assert.Same(turret, ObjectPool.GetInstance().SwpanObject(prefab, at, Quaternion.identity));
        Assert.True(GameHost.StepUntil(() => turret.transform.childCount > emitters && turret.transform.position.y > -0.1f, 30));
    }

    [Fact]
    public void PickingUpEachItemKindHasItsEffect()
    {
        List<string> log = Listen();
        Player p = StartSolo();
        Vector3 at = p.transform.position;
        GComponent hud = Harness.Find("GameMainPanel");

        p.NetCreateItem("PItem_0", at, Vector3.zero);
        Assert.True(GameHost.StepUntil(() => p._Level == Level.Level2));
        Assert.Equal("2", Object.FindObjectOfType<BulletLevelImage>().GetComponent<UnityEngine.UI.Image>().overrideSprite.name);

        float speed = p._MoveSpeed;
        p.NetCreateItem("SItem_0", at, Vector3.zero);
        Assert.True(GameHost.StepUntil(() => p._MoveSpeed == speed + 1 && Harness.Find("StatePanel") != null));

        TurretShot(p, new Vector3(0, 0, -3));
        Assert.True(GameHost.StepUntil(() => p._PlayerHp == Prefabs.SoloHp - 1));
        p.NetCreateItem("TItem_0", at, Vector3.zero);
        Assert.True(GameHost.StepUntil(() => p._Item == "TItem_0"));
        Assert.Equal("Textures/ItemIcon/TItem_0", hud.GetChild("ItemButton").icon);
        Harness.Run("click GameMainPanel/ItemButton");
        Assert.Equal(Prefabs.SoloHp, p._PlayerHp);          // +3, up to the most
        Assert.Equal("", p._Item);

        for (int i = 0; i < 6; i++) TurretShot(p, new Vector3(i % 2 == 0 ? 3 : -3, 0, -1 - i));   // flying past, in the cleared spot
        GameHost.Step();
        p.NetCreateItem("TItem_1", at, Vector3.zero);
        Assert.True(GameHost.StepUntil(() => p._Item == "TItem_1"));
        Transform bullets = GameObject.Find("BulletParent").transform;
        int n = bullets.childCount;
        Harness.Run("click GameMainPanel/ItemButton");
        Assert.Equal(n - n / 2, bullets.childCount);          // the glove takes half the bullets
        Assert.Equal(1, p._ItemNum);
        Assert.Equal(1, p._GloveNum);
        NoExceptions(log);
    }

    /// <summary>Grazes (bullets passing through the ring, not the body) raise the score; then hits until death.</summary>
    static void GrazeThenDie(Player p, int grazes)
    {
        // Volleys of up to 20 in four lanes beside the body, inside the ring; the bullets in a lane follow each other.
        while (p._MissRangeNum < grazes)
        {
            int done = p._MissRangeNum, n = System.Math.Min(20, grazes - done);
            for (int i = 0; i < n; i++) TurretShot(p, new Vector3(new[] { -1.5f, -0.9f, 0.9f, 1.5f }[i % 4], 0, -0.6f * (i / 4)));
            Assert.True(GameHost.StepUntil(() => p._MissRangeNum == done + n));
        }
        while (p._PlayerHp > 0)
        {
            Assert.True(GameHost.StepUntil(() => !p._PlayerState._IsInvincible));
            float hp = p._PlayerHp;
            TurretShot(p, new Vector3(0, 0, -3));
            Assert.True(GameHost.StepUntil(() => p._PlayerHp < hp));
        }
    }

    [Fact]
    public void DeathShowsTheResultWithTheScoreAndTheCoinsTheServerCredits()
    {
        List<string> log = Listen();
        Player p = StartSolo();
        GrazeThenDie(p, 160);
        GComponent hud = Harness.Find("GameMainPanel");
        Assert.True(GameHost.StepUntil(() => hud.GetController("ctrlComeAgain").selectedIndex == 1));
        int score = GameMainPanelManager._Instance.GetTimeSecond() * 10 + 160 * 10;
        int coins = Sys._Instance.ScoreCoin(score);
        Assert.True(coins > 0);
        Assert.Equal("总分：" + score, hud.GetChild("txtScore").text);
        Assert.Equal("金币+" + coins, hud.GetChild("txtCoin").text);
        Assert.Equal("160", hud.GetChild("txtBulletNum").text);
        Assert.Equal(1, hud.GetController("CtrlBg").selectedIndex);
        Assert.Equal(2, hud.GetController("ctrlNewRecord").selectedIndex);   // the first score is a record
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == coins));
        Assert.Contains("money " + coins, GameHost.Run("show"));
        Assert.Contains("SetPlayerTime", Harness.Server.ReceivedFrom(p._Id));
        NoExceptions(log);
    }

    [Fact]
    public void AfterDeathAgainReloadsTheSoloScene()
    {
        Player p = StartSolo();
        GrazeThenDie(p, 0);
        Assert.True(GameHost.StepUntil(() => GameMainPanelManager._Instance._IsComeAgain));
        Harness.Run("click GameMainPanel/againBtn");
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._RoleObj != null && GameMag._Instant._RoleObj.GetComponent<Player>() != p
                                             && Harness.Find("GameMainPanel") != null));
        Assert.Equal(Scenes.Solo, Harness.SceneName());
        Assert.Equal(Prefabs.SoloHp, GameMag._Instant._RoleObj.GetComponent<Player>()._PlayerHp);
        Assert.Equal(0, Harness.Find("GameMainPanel").GetController("ctrlComeAgain").selectedIndex);
    }
}
