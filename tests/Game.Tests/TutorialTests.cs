using System;
using FairyGUI;
using Host;
using UnityEngine;
using Xunit;

// The tutorial from the mode list to its end screen and back to the menu.
public class TutorialTests
{
    static Controller Page { get { return Harness.Find("GameMainPanel").GetController("BkgBtn"); } }

    static void Click(string button, int page)
    {
        Harness.Run("click GameMainPanel/" + button);
        Assert.Equal(page, Page.selectedIndex);
    }

    /// <summary>Steps frames (no network wait) until done holds or seconds of game frames pass.</summary>
    static bool Until(Func<bool> done, double seconds = 20)
    {
        for (double t = 0; t < seconds && !done(); t += GameHost.FrameTime) GameHost.Step();
        return done();
    }

    static bool Broken(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null || go.GetComponent<NewBuildingAction>()._IsDie;
    }

    [Fact]
    public void TheTutorialRunsFromItsTipsToTheEndScreenAndBackToTheMenu()
    {
        Harness.StartLoggedIn();
        Harness.Run("item MainMenuPanel/ModeList 0");
        // The tips start with play paused.
        Assert.True(GameHost.StepUntil(() => Harness.Find("GameMainPanel") != null && Time.timeScale == 0f));
        Assert.Equal(2, Page.selectedIndex);
        Click("BtnBottom", 3);
        Click("btnTop", 9);
        Click("btnBase", 10);
        Assert.Equal(1f, Time.timeScale);

        // Walk onto the marker: the enemy appears; on the go-ahead it fires and play stops for the dodge.
        Harness.Run("stick Move 0 1");
        Assert.True(Until(() => Page.selectedIndex == 4));
        Harness.Run("stick Move");
        Click("btnEnemy", 11);
        Click("BtnBad", 0);
        Assert.True(Until(() => Page.selectedIndex == 5 && Time.timeScale == 0f));
        Click("btnWarn", 0);
        Harness.Run("stick Move 1 0");
        Harness.Run("wait 0.3");
        Harness.Run("stick Move");
        // Dodged (the taunt), then hit by the shot coming round again: the hurt tips, then the six targets.
        Assert.True(Until(() => Page.selectedIndex == 7));
        NewPlayer player = UnityEngine.Object.FindObjectOfType<NewPlayer>();
        Assert.Equal(9f, player._PlayerHp);
        Harness.Run("wait 10.5");
        Assert.Equal(0, Page.selectedIndex);
        Assert.NotNull(GameObject.Find("Arrow2/Arrow"));

        string[] targets = { "Building_B1 1 -1", "Tree_G3 1 0", "Building_D0 -1 0", "Building_C4 -1 -1", "Tree_A3Drop 1 1", "Tree_J1 -1 1" };
        foreach (string t in targets)
        {
            string[] w = t.Split(' ');
            Harness.Run("stick Rotation " + w[1] + " " + w[2]);
            Assert.True(Until(() => Broken(w[0])));
            Harness.Run("stick Rotation");
        }
        // Building_B1 dropped the speed item where it stood: walk onto it.
        Assert.NotNull(GameObject.Find("SItem_0(Clone)"));
        Harness.Run("stick Move 1 -1");
        Assert.True(Until(() => player._MoveSpeed == 6f));
        Harness.Run("stick Move");
        Assert.Null(GameObject.Find("SItem_0(Clone)"));

        // All six done: after the closing tips the enemy fights back; five hits beat it.
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<NewEnemy>()._IsShoot && Page.selectedIndex == 0));
        Vector3 aim = (GameObject.Find("PlayerMangerEenemy").transform.position - player.transform.position).normalized;
        Harness.Run(FormattableString.Invariant($"stick Rotation {aim.x} {aim.z}"));
        Assert.True(Until(() => Page.selectedIndex == 31));
        Harness.Run("stick Rotation");
        Harness.Run("click GameMainPanel/ButCloseG");
        Assert.True(Until(() => Harness.SceneName() == "MainMenu" && Harness.Find("MainMenuPanel") != null));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void TheSkillStickIsRefusedWhileCoolingAndThenSaysTheSkillIsNotAvailable()
    {
        Harness.StartLoggedIn();
        Harness.Run("item MainMenuPanel/ModeList 0");
        Assert.True(GameHost.StepUntil(() => Harness.Find("GameMainPanel") != null && Time.timeScale == 0f));
        Click("BtnBottom", 3);
        Click("btnTop", 9);
        Click("btnBase", 10);
        NewPlayer player = UnityEngine.Object.FindObjectOfType<NewPlayer>();
        Harness.Run("stick Skill 0.5 0.5");
        Harness.Run("stick Skill");
        Assert.Null(Harness.Find("TipUIPanel"));

        Assert.True(Until(() => !player._IsCD));
        Harness.Run("stick Skill 0.5 0.5");
        Assert.NotNull(GameObject.Find("NewPlayerManger/SkillArea"));
        Harness.Run("stick Skill");
        Assert.Equal("新手教程，暂不可用", Harness.Find("TipUIPanel").GetChild("TipGameT").asLabel.title);
        Assert.Null(GameObject.Find("NewPlayerManger/SkillArea"));
    }
}
