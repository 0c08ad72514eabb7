/*
 * Each test drives a fresh game logged in as a new account on the shared server. It sends text
 * commands (click, type, item, slide, hold) through Harness.Run and steps frames with
 * GameHost.StepUntil or Wait. It then checks panel controllers, tips, GameMag's money and the
 * avatar text. Replies from the server land some frames after a click, so those checks step until
 * the value shows, while checks read at once show what the click itself did. Relogin and StartRich
 * build on Harness.StartGame and StartLoggedIn, so a test can see what the account keeps across a
 * new login.
 */
using System;
using FairyGUI;
using Host;
using UnityEngine;
using Xunit;

// The main menu (nickname, panels, modes, options) and the wardrobe and store.
public class MenuTests
{
    /// <summary>
    /// The avatar's worn parts as text, such as "avatar Player0: skin Cloth_01, face Face_10,
    /// weapon ..."; it is empty once the wardrobe has closed, as EachPanelOpensAndCloses checks.
    /// </summary>
    static string Avatar() { return Scenes.AvatarText(); }

    /// <summary>
    /// "n" plus the first eight hex digits of a new Guid: nine letters and digits, different for
    /// each call, so tests sharing the server do not collide on a nickname.
    /// </summary>
    static string NewNick() { return "n" + Guid.NewGuid().ToString("N").Substring(0, 8); }

    /// <summary>
    /// The server's answer to the nickname arrives later, so callers step until the money or a tip
    /// shows it.
    /// </summary>
    static void SetNick(string nick)
    {
        Harness.Run("type MainMenuPanel/IntitleTxt " + nick);
        Harness.Run("click MainMenuPanel/IntitleBtn");
    }

    /// <summary>A new account with a nickname: 3000 coins.</summary>
    static string StartRich()
    {
        string name = Harness.StartLoggedIn();
        SetNick(NewNick());
        // The coins come with the server's reply to the nickname, so frames are stepped until the
        // balance lands instead of being read at once.
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 3000));
        return name;
    }

    /// <summary>
    /// Starts a new game with a new link and new prefs, then logs into the same account with
    /// StartLoggedIn's password "pw1", so that a test can check what the account kept.
    /// </summary>
    static void Relogin(string name)
    {
        Harness.StartGame();
        Harness.Login(name, "pw1");
        Assert.True(GameHost.StepUntil(() => Harness.SceneName() == "MainMenu" && Harness.Find("MainMenuPanel") != null));
    }

    [Fact]
    public void NicknameRefusesSpecialCharactersAndTakenNamesThenGives3000Coins()
    {
        // Chosen before the first account so that the second account below can ask for the same
        // nickname.
        string nick = NewNick();
        Harness.StartLoggedIn();
        SetNick("a!b");
        // Read without stepping, so the refusal is already shown when the click command returns.
        Assert.Equal("存在非法字符", Harness.Tip());
        SetNick(nick);
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 3000));
        Assert.True(GameHost.StepUntil(() => Harness.Find("MainMenuPanel").GetChild("UserName").text == nick));
        // Once the name is accepted, the ShowIntitle controller is back at page 0.
        Assert.Equal(0, Harness.Find("MainMenuPanel").GetController("ShowIntitle").selectedIndex);
        Assert.Contains("money 3000", GameHost.Run("show"));

        // A second account asking for the taken nickname is refused, and its nickname stays "" and
        // its money 0: coins come only with an accepted nickname.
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
        // The store shows 0 coins, since this account has no nickname.
        Assert.Contains("StorePanel/MoneyTxt  GTextField \"0\"", GameHost.Run("show"));
        Harness.Run("click StorePanel/ReturnBtn");
        Assert.Null(Harness.Find("StorePanel"));
        Harness.Run("click MainMenuPanel/Btn_4");
        // The options panel is not destroyed on close; only its ShowOptions controller moves, from
        // 4 while open to 0 after QuitPanelButton.
        Assert.Equal(4, Harness.Find("OptionsPanel").GetController("ShowOptions").selectedIndex);
        Harness.Run("click OptionsPanel/QuitPanelButton");
        Assert.Equal(0, Harness.Find("OptionsPanel").GetController("ShowOptions").selectedIndex);
        Assert.NotNull(Harness.Find("MainMenuPanel"));
        // No engine error was logged while the panels opened and closed.
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void EachModeOpensTheRoomWithTheAvatarDressedOrLoadsTheTutorial()
    {
        Harness.StartLoggedIn();
        // Mode list item i opens the room for scenes[i - 1]; for example, item 2 selects
        // SoloOneSampleScene.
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
        // Item 0 does not open the room panel; it loads the tutorial scene.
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
        // The second slider's label reads its own value, 40 as "40%".
        Assert.Equal("40%", Harness.Find("OptionsPanel").GetChild("SliderVText1").text);
        int bgm = 0;
        foreach (Audios a in UnityEngine.Object.FindObjectsOfType<Audios>())
        {
            // 0.2 and 0.4 equal 0.5 × 0.4 and 0.5 × 0.8, the first slider's value times the
            // second's and the third's.
            float want = a._AudioSourceType == AudioSourceType.BGM ? 0.2f : 0.4f;
            if (a._AudioSourceType == AudioSourceType.BGM) bgm++;
            // Floats are compared to 3 decimal places.
            Assert.Equal(want, a.GetComponent<AudioSource>().volume, 3);
        }
        // The menu has exactly one music source, so the BGM branch was checked once.
        Assert.Equal(1, bgm);
    }

    [Fact]
    public void QuitFromTheOptionsEndsTheGameAndLogsOut()
    {
        string name = Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_4");
        Harness.Run("click OptionsPanel/QuitGameBtn");
        // Quit is recorded by EngineHost and not carried out, so the test can then wait for the
        // Logout to reach the server.
        Assert.True(EngineHost.QuitRequested);
        Assert.True(GameHost.StepUntil(() => Harness.Server.ReceivedFrom(name).Contains("Logout")));
    }

    // ---------------------------------------------------------------- wardrobe

    [Fact]
    public void TryingOnAPartThenAFullSuitChangesTheAvatar()
    {
        Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_1");
        Harness.Run("click ClothPanel/Btn_1");
        Harness.Run("click ClothPanel/PartBtn_1");
        Harness.Run("item ClothPanel/PartList 2");
        // Item 2 of the list opened by PartBtn_1 puts Hat_2 on the avatar.
        Assert.Contains("hat Hat_2,", Avatar());
        Harness.Run("click ClothPanel/Btn_0");
        Harness.Run("item ClothPanel/PartList 0");
        // Choosing the full suit replaces every part: the previously tried hat is gone ("hat -").
        Assert.Contains("skin Cloth_15, face Face_10, weapon Empty_Weapon, hair Hair_11, hat -, back -, overhead OverHeadAcc_6", Avatar());
    }

    [Fact]
    public void TheSlotButtonsSwitchAmongTheOutfits()
    {
        Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_1");
        // When the wardrobe opens, the avatar wears the outfit synced at login, which holds the
        // machine gun.
        Assert.Contains("weapon MachineGun_Weapon", Avatar());
        Harness.Run("click ClothPanel/SuitBtn_2");
        // SuitBtn_2 sets the SuitBtnGround controller to 3, one more than the button's number.
        Assert.Equal(3, Harness.Find("ClothPanel").GetController("SuitBtnGround").selectedIndex);
        Assert.Contains("skin Cloth_01, face Face_10, weapon Empty_Weapon", Avatar());
    }

    [Fact]
    public void ASavedOutfitIsWornAgainAfterANewLogin()
    {
        string name = Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_1");
        Harness.Run("click ClothPanel/SuitBtn_0");
        Harness.Run("item ClothPanel/PartList 5");   // an owned suit (others hold store items)
        GameHost.Wait(2);   // saving is allowed once per 2 s of play
        Harness.Run("click ClothPanel/SaveClothBtn");
        // The save tip is read right after the click, and the wardrobe closes back to the main
        // menu.
        Assert.Equal("服装保存成功!", Harness.Tip());
        Assert.NotNull(Harness.Find("MainMenuPanel"));

        Relogin(name);
        Harness.Run("click MainMenuPanel/Btn_1");
        // After login the wardrobe shows the default outfit first; the saved suit sits in slot 0
        // and shows only once SuitBtn_0 is clicked.
        Assert.Contains("skin Cloth_01", Avatar());
        Harness.Run("click ClothPanel/SuitBtn_0");
        Assert.Contains("skin Cloth_09, face Face_10, weapon MachineGun_Weapon, hair Hair_4", Avatar());
    }

    [Fact]
    public void HoldingTheSkillButtonShowsTheWeaponsSkills()
    {
        Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_1");
        Harness.Run("hold ClothPanel/CheakSkill 0.2");
        GComponent cloth = Harness.Find("ClothPanel");
        // After a 0.2 s hold, the skill text is shown (controller page 1).
        Assert.Equal(1, cloth.GetController("ShowSkillTxt").selectedIndex);
        // SkillTxt_4 holds the worn machine gun's level-4 description as Sys loads it; the next
        // line keeps this from passing on two empty strings.
        Assert.Equal(Sys._Instance.LoadSkillDescription("MachineGun_Weapon", "4"), cloth.GetChild("SkillTxt_4").text);
        Assert.NotEmpty(cloth.GetChild("SkillTxt_4").text);
        GameHost.Wait(0.3);
        // 0.3 s after the hold ends, the skill text is hidden again.
        Assert.Equal(0, cloth.GetController("ShowSkillTxt").selectedIndex);
    }

    // ---------------------------------------------------------------- store

    [Fact]
    public void TheStorePreviewsItemsOnTheAvatarWithTheirPrices()
    {
        Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_3");
        Harness.Run("item StorePanel/StoreList 1");
        // Item 1 of the default category previews Hat_13 on the avatar, and its price, 500, shows
        // on SelectItem.
        Assert.Contains("hat Hat_13,", Avatar());
        Assert.Equal("500", Harness.Find("StorePanel").GetChild("SelectItem").asLabel.title);
        Harness.Run("click StorePanel/PartBtn_5");
        Harness.Run("item StorePanel/StoreList 2");
        Assert.Contains("weapon AWP_Weapon", Avatar());
        // Previews add up: the weapon chosen from PartBtn_5's list does not take the previewed hat
        // off.
        Assert.Contains("hat Hat_13,", Avatar());
        Harness.Run("hold StorePanel/SelectItem 0.2");
        Assert.Equal(Sys._Instance.LoadSkillDescription("AWP_Weapon", "0"), Harness.Find("StorePanel").GetChild("SkillTxt_0").text);

        // An overhead accessory takes the previewed hat off, out of "buy all" too.
        GComponent store = Harness.Find("StorePanel");
        Harness.Run("click StorePanel/PartBtn_0");
        Harness.Run("item StorePanel/StoreList 1");
        Harness.Run("click StorePanel/PartBtn_6");
        Harness.Run("item StorePanel/StoreList 1");
        Assert.DoesNotContain("hat Hat_13,", Avatar());
        Harness.Run("click StorePanel/AllBuyBtn");
        Assert.StartsWith("一共2件", store.GetChild("SurePayCom").asCom.GetChild("PayTxt").text);   // the weapon and the accessory
        // Cancelling closes the payment dialog without buying.
        Harness.Run("click StorePanel/SurePayCom/CanelPayBtn");

        // A store left and opened again has nothing selected to buy.
        Harness.Run("click StorePanel/ReturnBtn");
        Harness.Run("click MainMenuPanel/Btn_3");
        Harness.Run("click StorePanel/BuyBtn");
        // Reopened, the store has no single item selected, so BuyBtn only shows the
        // empty-selection tip.
        Assert.Equal("单买物品为空", Harness.Tip());
    }

    [Fact]
    public void BuyingWithEnoughCoinsReducesThemAndTheItemStaysOwned()
    {
        string name = StartRich();
        Harness.Run("click MainMenuPanel/Btn_3");
        Harness.Run("item StorePanel/StoreList 1");
        Harness.Run("click StorePanel/BuyBtn");
        // One Hat_13 at 500 coins, the price shown in the preview.
        Assert.Equal("一共1件，共500金。", Harness.Find("StorePanel").GetChild("SurePayCom").asCom.GetChild("PayTxt").text);
        Harness.Run("click StorePanel/SurePayCom/PayBtn");
        // The balance drops only when the server's reply arrives: 3000 - 500 = 2500.
        Assert.True(GameHost.StepUntil(() => GameMag._Instant._Money == 2500));

        Relogin(name);
        // Read without stepping: the balance came in before Relogin's wait for the main menu
        // ended.
        Assert.Equal(2500, GameMag._Instant._Money);
        Harness.Run("click MainMenuPanel/Btn_3");
        // The owned items are synced after the store opens, so the test steps until Hat_13 is
        // among the owned hats.
        Assert.True(GameHost.StepUntil(() => ObjectsList._Instance._OwnCloth._Hat.Contains("Hat_13")));
        Harness.Run("click StorePanel/PartBtn_0");
        // Row #1 of the hat list, Hat_13, is now labelled as bought.
        Assert.Contains("StoreList/#1  GLabel \"已购\"", GameHost.Run("show"));
    }

    [Fact]
    public void BuyingWithTooFewCoinsIsRefusedWithTheTip()
    {
        string name = Harness.StartLoggedIn();
        Harness.Run("click MainMenuPanel/Btn_3");
        Harness.Run("item StorePanel/StoreList 1");
        Harness.Run("click StorePanel/PartBtn_5");
        Harness.Run("item StorePanel/StoreList 2");
        Harness.Run("click StorePanel/AllBuyBtn");
        // Hat_13 costs 500, so the previewed AWP weapon accounts for the other 1500 of the 2000.
        Assert.Equal("一共2件，共2000金。", Harness.Find("StorePanel").GetChild("SurePayCom").asCom.GetChild("PayTxt").text);
        Harness.Run("click StorePanel/SurePayCom/PayBtn");
        // The refusal tip shows at once: the account has no nickname, so it holds 0 coins.
        Assert.Equal("余额不足，无法购买。", Harness.Tip());
        GameHost.Wait(0.2);
        // Even 0.2 s later the server has no BuyHat from this account, so the refused purchase was
        // never sent.
        Assert.DoesNotContain("BuyHat", Harness.Server.ReceivedFrom(name));
        Assert.Equal(0, GameMag._Instant._Money);
    }
}
