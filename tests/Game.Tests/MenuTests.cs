using System;
using FairyGUI;
using Host;
using UnityEngine;
using Xunit;

// Jobs 5-7: the main menu (nickname, panels, modes, options).
public class MenuTests
{
    static string Avatar() { return Scenes.AvatarText(); }

    static string NewNick() { return "n" + Guid.NewGuid().ToString("N").Substring(0, 8); }

    static void SetNick(string nick)
    {
        Harness.Run("type MainMenuPanel/IntitleTxt " + nick);
        Harness.Run("click MainMenuPanel/IntitleBtn");
    }

    [Fact]
    public void NicknameRefusesSpecialCharactersAndTakenNamesThenGives3000Coins()
    {
        string nick = NewNick();
        Harness.StartLoggedIn();
        SetNick("a!b");
        Assert.Equal("存在非法字符", Harness.Tip());
        SetNick(nick);
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 3000));
        Assert.True(GameHost.StepUntil(() => Harness.Find("MainMenuPanel").GetChild("UserName").text == nick));
        Assert.Equal(0, Harness.Find("MainMenuPanel").GetController("ShowIntitle").selectedIndex);
        Assert.Contains("money 3000", GameHost.Run("show"));

        Harness.StartLoggedIn();
        SetNick(nick);
        Assert.True(GameHost.StepUntil(() => Harness.Tip() == "昵称已存在"));
        Assert.Equal("", GameMag._Instant._NickName);
        Assert.Equal(0, GameMag._Instant._Money);
    }

    [Fact]
    public void EachPanelOpensAndCloses()
    {
        Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_1");
        Assert.NotNull(Harness.Find("ClothPanel"));
        Assert.Contains("avatar Player0", Avatar());
        Harness.Run("click ClothPanel/ReturnButton");
        Assert.Null(Harness.Find("ClothPanel"));
        Assert.Equal("", Avatar());
        Harness.Run("click MainMenuPanel/Btn_2");
        Assert.NotNull(Harness.Find("FriendPanel"));
        Harness.Run("click MainMenuPanel/Btn_0");
        Assert.Null(Harness.Find("FriendPanel"));
        Harness.Run("click MainMenuPanel/Btn_3");
        Assert.Contains("StorePanel/MoneyTxt  GTextField \"0\"", GameHost.Run("show"));
        Harness.Run("click StorePanel/ReturnBtn");
        Assert.Null(Harness.Find("StorePanel"));
        Harness.Run("click MainMenuPanel/Btn_4");
        Assert.Equal(4, Harness.Find("OptionsPanel").GetController("ShowOptions").selectedIndex);
        Harness.Run("click OptionsPanel/QuitPanelButton");
        Assert.Equal(0, Harness.Find("OptionsPanel").GetController("ShowOptions").selectedIndex);
        Assert.NotNull(Harness.Find("MainMenuPanel"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void EachModeOpensTheRoomWithTheAvatarDressedOrLoadsTheTutorial()
    {
        Harness.StartLoggedIn();
        string[] scenes = { "SampleScene", "SoloOneSampleScene", "OneAndOneScene" };
        for (int i = 1; i <= 3; i++)
        {
            Harness.Run("item MainMenuPanel/ModeList " + i);
            Assert.Equal(scenes[i - 1], GameMag.SelectScene());
            Assert.NotNull(Harness.Find("ChangeRole"));
            Assert.Contains("avatar Player0: skin Cloth_01, face Face_10, weapon ", Avatar());
            Assert.DoesNotContain("weapon -", Avatar());
            Harness.Run("click ChangeRole/ReturnButton");
        }
        Harness.Run("item MainMenuPanel/ModeList 0");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "NewPlayerScene"));
        // Leaving the tutorial from the options panel goes back to the menu.
        Harness.Run("click OptionsPanel/NewBattleButton");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu" && Harness.Find("MainMenuPanel") != null));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void VolumeSlidersReachEveryAudioSourceOfTheirKind()
    {
        Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_4");
        Harness.Run("slide OptionsPanel/Slider0 50");
        Harness.Run("slide OptionsPanel/Slider1 40");
        Harness.Run("slide OptionsPanel/Slider2 80");
        Assert.Equal("40%", Harness.Find("OptionsPanel").GetChild("SliderVText1").text);
        int bgm = 0;
        foreach (Audios a in UnityEngine.Object.FindObjectsOfType<Audios>())
        {
            float want = a._AudioSourceType == AudioSourceType.BGM ? 0.2f : 0.4f;
            if (a._AudioSourceType == AudioSourceType.BGM) bgm++;
            Assert.Equal(want, a.GetComponent<AudioSource>().volume, 3);
        }
        Assert.Equal(1, bgm);
    }

    [Fact]
    public void QuitFromTheOptionsEndsTheGameAndLogsOut()
    {
        string name = Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_4");
        Harness.Run("click OptionsPanel/QuitGameBtn");
        Assert.True(EngineHost.QuitRequested);
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("Logout")));
    }
}
