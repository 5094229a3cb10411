/*
 * Tests that drive a built lobby scene through the handlers of its lobby, stage carousel, ranking
 * panel and shop, and check which canvases, pop-ups and music they leave behind. Most tests seed
 * saved data on InsNonGameData or InsCommon first, then call Lobby to build the scene and
 * Host.Tick once so the Start methods run. After that they press handlers and assert on the four
 * objects Lobby stores in the fields. The small helpers read cards and pop-ups by child index, and
 * Reload reloads saved data so a test can check what was stored rather than what is held in
 * memory.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class LobbyTests : LobbyScene
{
    /// <summary>
    /// These four are set inside Lobby's build callback and stay null until Lobby has run.
    /// </summary>
    LobbyManager lobby;
    StageScrollManager scroll;
    RankingModeSetManager_Lobby rank;
    InappManager shop;

    /// <summary>The lobby scene: nine stages (list position i is stage i, at sort index sort[i]).</summary>
    void Lobby(int[] sort = null, SystemLanguage language = SystemLanguage.English)
    {
        // Keeper comes before StageList because StageList writes its stages into
        // InsDonDestroy.Ins.
        Host.Build(() =>
        {
            Add<LanguageDictionary>("LanguageDic");
            Add<SaveAndLoadData>();
            InsDonDestroy ins = Keeper();
            ins.enabled = false; // bundles and heart timers are not the lobby's jobs; Awake still runs
            ins.SystemLanguage_ = language;
            ins.NormalFont = new Font { name = "Normal" };
            ins.KoreanFont = new Font { name = "Korean" };
            StageList(9, sort);
            Add<GooglePlayManager>();
            Add<TipManager>();
            // Part counts must reach the indices read later: LoginLabel reads part 5 of the
            // sign-in button, and the load button's part 7 is checked in the Google Play test.
            Panel("GoogleLogin_Button", 6);
            Panel("GoogleLoad_Button", 8);
            // Each named pop-up gets three parts, all closed, so Popup(name) returns a closed
            // child 0 until a test opens it.
            foreach (string n in new[] { "CouponGiftPopup", "CouponPopup", "RankTip", "RankNicknameSetting", "MiniGameMode2RewardView", "AdditiveStageCantDownSet",
                "AdditiveDownloadScene", "NoInternetConnection", "RapidRechargeNotice", "LanguageSelectPopUp", "StageDetailSet", "RankModeSet", "RankTap" })
                foreach (Transform t in Panel(n, 3).transform) t.gameObject.SetActive(false);
            // The loading pop-up's window is child 0 and starts closed; part 4 of it carries the
            // tip text.
            Dialog("LoadingSet", 6);
            scroll = Carousel();
            // The ranking panel reuses the carousel's card prefab, so a card looked up by Board
            // reads the same in both panels.
            rank = RankMode(scroll.StageButtonPrefab);
            shop = Inapp();
            lobby = Menus();
            StageManager stages = StageSelect();
            stages.enabled = false; // only its panels are reached from the lobby here
            // Pointing the lock message at lobby.StageLockView lets the back-key test close the
            // same object from the lobby side.
            stages.LockMessageSet = lobby.StageLockView;
            // The character screen sits on the lobby's CharacterSet, and its gamble screen is the
            // lobby's GambleView, so both managers see one object.
            Characters(lobby.CharacterSet).GambleScreen = lobby.GambleView;
        });
    }

    /// <summary>
    /// A canvas counts as shown only when both its Canvas and CanvasScaler are enabled.
    /// </summary>
    bool[] Canvases() { return lobby.CanvasSet.Select(c => c.GetComponent<Canvas>().enabled && c.GetComponent<CanvasScaler>().enabled).ToArray(); }
    /// <summary>
    /// The expected canvas state with only canvas i shown, e.g. Only(1) gives false, true, false,
    /// false, false.
    /// </summary>
    static bool[] Only(int i) { return Enumerable.Range(0, 5).Select(k => k == i).ToArray(); }
    /// <summary>
    /// The card is found by its name "Stage"+i, which follows the stage index and not the card's
    /// position, and child 0 is the face that holds the indexed parts.
    /// </summary>
    Transform Board(int i, Transform panel = null) { return (panel ?? scroll.StageScrollingPanel).Find("Stage" + i).GetChild(0); }
    static string Text(Transform t, int child) { return t.GetChild(child).GetComponent<Text>().text; }
    static bool Shown(Transform t, int child) { return t.GetChild(child).gameObject.activeSelf; }
    static string LoginLabel() { return Text(GameObject.Find("GoogleLogin_Button").transform, 5); }
    /// <summary>
    /// One tick after the key press lets the lobby's per-frame code see it.
    /// </summary>
    static void Escape() { Input.PressKey("escape"); Host.Tick(); }
    /// <summary>
    /// Load overwrites the in-memory singletons with the stored values.
    /// </summary>
    static void Reload() { SaveAndLoadData.InsSaveLoad.Load(); }
    static GameObject Popup(string name) { return GameObject.Find(name).transform.GetChild(0).gameObject; }

    [Fact]
    public void L1_LobbyStartAndMenus_FirstLaunchCartoonBottomBarBackButtonsHintsAndBackKey()
    {
        Lobby();
        // The first tick runs Start: with no saved data this is a first launch, so the intro
        // cartoon shows.
        Host.Tick();
        Assert.True(lobby.Cartoons.activeSelf);
        Assert.Equal("StartScreenBg", AudioController.Music);
        Assert.Equal(Only(0), Canvases());
        // Clearing the flag and reloading brings back true, so Start stored the flag and did not
        // only set it in memory.
        InsNonGameData.Ins.ShowIntroCartoon = false;
        Reload();
        Assert.True(InsNonGameData.Ins.ShowIntroCartoon);

        // The loading pop-up is opened by hand so the delayed close after playBtn can be seen at
        // 1.1 seconds.
        Popup("LoadingSet").SetActive(true);
        lobby.playBtn();
        Assert.True(lobby.SelectStage.activeSelf);
        Assert.Equal("Stg0BGM", AudioController.Music);
        Host.Run(1.1f);
        Assert.False(Popup("LoadingSet").activeSelf);

        lobby.selectCharBtn();
        Assert.Equal(Only(1), Canvases());
        lobby.selectMultiBtn();
        Assert.Equal(Only(2), Canvases());
        // The key count is set before the shop opens, so "7" shows the shop copies the count into
        // its text when it opens.
        InsCommon.Ins.aTotalKey = 7;
        lobby.selectInappShopBtn();
        Assert.Equal(Only(3), Canvases());
        Assert.Equal("7", shop.KeyText.text);
        lobby.selectSettingBtn();
        Assert.Equal(Only(4), Canvases());
        // The settings screen leaves the stage set moved to x = 1300.
        Assert.Equal(1300f, lobby.StageSet.transform.localPosition.x);
        // Going back to stage select closes an open stage detail pop-up and refreshes the
        // carousel's key text.
        Popup("StageDetailSet").SetActive(true);
        lobby.selectStageBtn();
        Assert.Equal(Only(0), Canvases());
        Assert.Equal("Stg0BGM", AudioController.Music);
        Assert.Equal("7", scroll.KeyText.text);
        Assert.False(Popup("StageDetailSet").activeSelf);
        Host.Run(0.3f);
        // After 0.3 seconds the selected icon takes IconColor[0], which is red here.
        Assert.Equal(Color.red, lobby.MainIconList[0].GetComponent<Image>().color);
        // Stage select pressed again: its icon bounces, and nothing else moves.
        Vector3 scale = lobby.MainIconList[0].transform.localScale;
        lobby.selectStageBtn();
        Host.Run(0.3f);
        Assert.Equal(TweenState.Playing, lobby.MainIconList[0].GetComponent<DOTweenAnimation>().state);
        Assert.Equal(scale, lobby.MainIconList[0].transform.localScale);
        Assert.Equal(Color.red, lobby.MainIconList[0].GetComponent<Image>().color);

        // The back buttons bring back the music of the stage page shown (here page 2).
        scroll.StageScrollUp();
        scroll.changePage();
        lobby.selectCharBtn();
        lobby.CharBackButton();
        Assert.False(lobby.CharacterCamera.GetComponent<Camera>().enabled);
        Assert.Equal("Stg1BGM", AudioController.Music);
        lobby.selectInappShopBtn();
        // Music is stopped first so the assertion shows the shop's back button itself restarts the
        // page's music.
        AudioController.StopMusic();
        lobby.InAppBackButton();
        Assert.False(lobby.InAppShopCamera.activeSelf);
        Assert.Equal("Stg1BGM", AudioController.Music);
        // The stage back button returns to the lobby after a delay, so the test runs 1.1 seconds
        // before checking the start music.
        lobby.stageBackButton();
        Host.Run(1.1f);
        Assert.True(lobby.Lobby.activeSelf);
        Assert.Equal("StartScreenBg", AudioController.Music);
        Assert.Equal(Only(0), Canvases());

        // Each hint index toggles its own view: 1 opens the heart hint, 7 the coin hint, and 1
        // again closes only the heart hint.
        lobby.hintViewOn(1);
        lobby.hintViewOn(7);
        Assert.True(lobby.HintHeart.activeSelf);
        Assert.True(lobby.HintCoin.activeSelf);
        lobby.hintViewOn(1);
        Assert.False(lobby.HintHeart.activeSelf);

        // The back key closes the top pop-up, one a press, and with none open asks to quit.
        lobby.Cartoons.SetActive(false);
        // Two pop-ups are open; the first press closes only NotCoinMessage, showing it is checked
        // before the coupon pop-up.
        lobby.NotCoinMessage.SetActive(true);
        Popup("CouponPopup").SetActive(true);
        Escape();
        Assert.False(lobby.NotCoinMessage.activeSelf);
        Assert.True(Popup("CouponPopup").activeSelf);
        Escape();
        Assert.False(Popup("CouponPopup").activeSelf);
        Assert.False(lobby.QuitView.activeSelf);
        // With nothing open, a press opens the quit view and the next press closes it.
        Escape();
        Assert.True(lobby.QuitView.activeSelf);
        Escape();
        Assert.False(lobby.QuitView.activeSelf);
    }

    [Fact]
    public void L1_LaterLaunchAppliesSoundFlags_ReturnFromStageReopensStageSelect()
    {
        // Seeded before the scene is built, this marks a later launch, so no cartoon shows.
        InsNonGameData.Ins.ShowIntroCartoon = true;
        InsNonGameData.Ins.aisMiniGameMode1 = true; // saved by an earlier mini-game
        // Background music is saved as off, which the lobby shows as "X" on the first sound icon.
        InsCommon.Ins.isBgSoundChange(false);
        // A stage is played from the stage select: its loading screen shows a tip, then the stage's scene loads.
        Serve(DataPath);
        StageList(9);
        StageManager played = null;
        Host.Build(() =>
        {
            Add<TipManager>().TipList.Add("Jump early");
            Add<StageDevelopementManager>().ThemeTotalSceneNameList.Add("Stage0");
            played = StageSelect();
        });
        // RunUntil waits up to 10 seconds for the stage scene to become active; the assertion
        // fails if it never does.
        played.StagePlay(0);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Stage0", 10f));
        // The stage is won and left: the lobby loads again.
        SceneManager.LoadScene(1);
        Lobby();
        // Set after the build but before the first tick, so Start sees a return from a won stage.
        InsDonDestroy.Ins.IsStart = true;
        InsDonDestroy.Ins.IsWinAStage = true;
        Host.Tick();

        Assert.False(lobby.Cartoons.activeSelf);
        Assert.Equal("X", lobby.IconText[0].text);
        Assert.Equal("O", lobby.IconText[1].text);
        Assert.Null(AudioController.Music);
        Assert.Equal(1f, AudioController.CategoryVolumes["SFX"]);
        // The tip added in the stage select's TipManager shows in part 4 of the lobby's loading
        // pop-up.
        Assert.Equal("Jump early", Text(Popup("LoadingSet").transform, 4));
        // The start clears the mini-game flag and the win flag, and reopens stage select behind
        // the loading pop-up.
        Assert.False(InsNonGameData.Ins.aisMiniGameMode1);
        Assert.True(Popup("LoadingSet").activeSelf);
        Assert.True(lobby.SelectStage.activeSelf);
        Assert.False(InsDonDestroy.Ins.IsWinAStage);
        Assert.False(Social.localUser.authenticated); // the sign-in at a fresh start is skipped
        Host.Run(1.1f);
        Assert.False(Popup("LoadingSet").activeSelf);

        // Music off: the back buttons bring none back.
        lobby.selectCharBtn();
        lobby.CharBackButton();
        Assert.Null(AudioController.Music);
        lobby.selectInappShopBtn();
        lobby.InAppBackButton();
        Assert.Null(AudioController.Music);
        lobby.stageBackButton();
        Host.Run(1.1f);
        Assert.Null(AudioController.Music);
    }

    [Fact]
    public void L1_BackKeyBranches_GambleNewCharacterStageLockUnlockedCharacter()
    {
        Lobby();
        Host.Tick();
        lobby.Cartoons.SetActive(false);
        lobby.GambleView.SetActive(true);
        lobby.GetNewView.SetActive(true);
        lobby.NotKeyMessage.SetActive(true);
        Escape();
        Assert.False(lobby.GambleView.activeSelf);
        // A new character is shown, so this press closes nothing.
        Escape(); // the new character is shown: the back key waits
        Assert.True(lobby.GetNewView.activeSelf);
        Assert.True(lobby.NotKeyMessage.activeSelf);
        lobby.GetNewView.SetActive(false);
        Escape();
        Assert.False(lobby.NotKeyMessage.activeSelf);

        lobby.StageLockView.SetActive(true);
        Escape();
        Assert.False(lobby.StageLockView.activeSelf);
        lobby.UnLockChar.SetActive(true);
        // Closing the unlock view refreshes the carousel's heart text from aTotalHeart, here 3.
        InsCommon.Ins.aTotalHeart = 3;
        Escape();
        Assert.False(lobby.UnLockChar.activeSelf);
        Assert.Equal("3", scroll.HeartText.text);
    }

    [Fact]
    public void L2_Settings_SoundCartoonQualityResolutionControllerJoystickAndLanguage()
    {
        Lobby();
        Host.Tick();
        lobby.Cartoons.SetActive(false);
        // Choice 0 toggles background music and 1 toggles sound effects; both off silence music
        // and set the SFX volume to 0.
        lobby.settingControl(0);
        lobby.settingControl(1);
        Assert.Equal("X", lobby.IconText[0].text);
        Assert.Equal("X", lobby.IconText[1].text);
        Assert.Null(AudioController.Music);
        Assert.Equal(0f, AudioController.CategoryVolumes["SFX"]);
        Reload();
        Assert.False(InsCommon.Ins.isBgSoundFunc);
        Assert.False(InsCommon.Ins.isBeepSoundFunc);
        lobby.settingControl(0);
        Assert.Equal("O", lobby.IconText[0].text);
        Assert.Equal("StartScreenBg", AudioController.Music);
        Reload();
        Assert.True(InsCommon.Ins.isBgSoundFunc);
        // Choice 2 reopens the intro cartoon.
        lobby.settingControl(2);
        Assert.True(lobby.Cartoons.activeSelf);

        // Nothing stored reads as tier MALI_450 ("3"); InsDonDestroy.Awake stored 1280x720 for this 1920x1080 screen.
        Assert.Equal("3", lobby.QulityText.text);
        Assert.Equal("1280x720", lobby.ResolutinText.text);
        // Choice 4 steps the quality tier and wraps around: "3", "4", "5", then "1".
        lobby.settingControl(4);
        Assert.Equal("4", lobby.QulityText.text);
        Assert.Equal((int)DeviceQualityType.GENESIS, PlayerPrefs.GetInt("ApplyDevice"));
        lobby.settingControl(4);
        Assert.Equal("5", lobby.QulityText.text);
        lobby.settingControl(4);
        Assert.Equal("1", lobby.QulityText.text);
        Assert.Equal(-80, PlayerPrefs.GetInt("Camera"));
        Assert.Equal(0, QualitySettings.antiAliasing);
        // Choice 5 steps the resolution and wraps: 1280x720 goes to 2560x1440 and then to 640x360,
        // and the screen width follows.
        lobby.settingControl(5);
        Assert.Equal("2560x1440", lobby.ResolutinText.text);
        Assert.Equal(2560, Screen.width);
        lobby.settingControl(5);
        Assert.Equal("640x360", lobby.ResolutinText.text);
        Assert.Equal((int)AntiAliasingType.ANTI_ALIASINGE_OFF, PlayerPrefs.GetInt("Resolution"));

        // Only the chosen controller reads "Selected", and its button's red channel becomes
        // 208/255, compared to three decimals.
        lobby.controllerSetting(2);
        Assert.Equal(2, PlayerPrefs.GetInt("Controller"));
        Assert.Equal(new[] { "Select", "Select", "Selected" }, lobby.ControllerText.Select(t => t.text));
        Assert.Equal(208f / 255, lobby.ControllerBtn[2].color.r, 3);
        Slider slider = lobby.JoystickValueSlider;
        // 55.6 is stored truncated as 55 but shown rounded as "56".
        slider.value = 55.6f;
        lobby.changeJoystickValue(slider);
        Assert.Equal(55, PlayerPrefs.GetInt("JoyStickValue"));
        Assert.Equal("56", lobby.JoystickValueText.text);
        // Opening the controller view sets the slider back to the stored 55, not to the 0 left on
        // it.
        slider.value = 0;
        lobby.controllerView(true);
        Assert.Equal(55f, slider.value);

        int raised = 0;
        // OnChange is counted to show each language change raises it once; three changes give 3.
        LobbyManager.OnChange += () => raised++;
        lobby.changeLanguage(1);
        Assert.Equal(SystemLanguage.Japanese, InsDonDestroy.Ins.SystemLanguage_);
        Assert.Equal(1, raised);
        // Choice 1 is Japanese: part 6 holds the theme and part 9 the level, and part 6 keeps the
        // Normal font.
        Assert.Equal("ファンタジー", Text(Board(1), 6));
        Assert.Equal("ふつう", Text(Board(1), 9));
        Assert.Equal("Normal", Board(1).GetChild(6).GetComponent<Text>().font.name);
        Assert.Equal("ファンタジー", Text(Board(1, rank.RankModePanel), 6));
        lobby.changeLanguage(4);
        // Choice 4 is Korean: the theme shows in part 7 and part 6 takes the Korean font, on both
        // panels.
        Assert.Equal("판타지", Text(Board(1), 7));
        Assert.Equal("판타지", Text(Board(1, rank.RankModePanel), 7));
        Assert.Equal("Korean", Board(1).GetChild(6).GetComponent<Text>().font.name);
        // An unknown choice falls back to English.
        lobby.changeLanguage(9);
        Assert.Equal(SystemLanguage.English, InsDonDestroy.Ins.SystemLanguage_);
        Assert.Equal("Fantasy", Text(Board(1), 6));
        Assert.Equal("Google Logout", LoginLabel());
        Assert.Equal(3, raised);
    }

    [Fact]
    public void L3_GooglePlay_SignInOutLabelAchievementsScreenAndCloudSaveLoad()
    {
        Lobby();
        Host.Tick();
        Button load = GameObject.Find("GoogleLoad_Button").GetComponent<Button>();
        // Start signs in to Google Play, but the load button stays disabled.
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("Google Logout", LoginLabel());
        Assert.False(load.interactable);

        // Choice 6 toggles sign-in, and the label follows the state.
        lobby.settingControl(6);
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("Google Login", LoginLabel());
        // Signed out, loading does nothing and saving signs in first.
        InsCommon.Ins.aTotalKey = 5;
        // Choice 8 loads and 7 saves; signed out, the load leaves the key count at 5.
        lobby.settingControl(8);
        Assert.Equal(5, InsCommon.Ins.aTotalKey);
        lobby.settingControl(7);
        Assert.True(Social.localUser.authenticated);
        Assert.False(load.interactable);

        // A save while signed in enables the load button and hides part 7 of it.
        lobby.settingControl(7);
        Assert.True(load.interactable);
        Assert.False(load.transform.GetChild(7).gameObject.activeSelf);
        // Loading restores the key count of 5 saved earlier and a heart count of 20, and refreshes
        // the carousel's key text.
        InsCommon.Ins.aTotalKey = 0;
        InsCommon.Ins.aTotalHeart = 1;
        lobby.settingControl(8);
        Assert.Equal(5, InsCommon.Ins.aTotalKey);
        Assert.Equal(20, InsCommon.Ins.aTotalHeart);
        Assert.Equal("5", scroll.KeyText.text);

        lobby.settingControl(6);
        lobby.settingControl(6);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("Google Logout", LoginLabel());
        // Signing out disables loading again, and signing in enables it.
        lobby.LogoutGoogle();
        Assert.False(Social.localUser.authenticated);
        Assert.False(load.interactable);
        lobby.LoginGoogle();
        Assert.True(Social.localUser.authenticated);
        Assert.True(load.interactable);
        lobby.LogoutGoogle();
        // Achive signs in first when signed out and opens the achievements screen once.
        lobby.Achive();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, Social.AchievementsUIShown);
    }

    [Fact]
    public void L3_AchievementSyncAtStart_CheckpointClearMasterCollectorAndCounters()
    {
        InsNonGameData.Ins.ShowIntroCartoon = true;
        // Checkpoint index 1 reports on achievement ID_2, so the id number is the index plus one.
        InsNonGameData.Ins.aIsPassedCheckPoint[1] = true;
        StageScore[] scores = InsNonGameData.Ins.aIntegrationStageScoreArr;
        // Stage 2 at 0.45 reports 45 on clear ID_3. Stage 3 has a clear, 3 crowns and 100 coins
        // and reports 100 on master ID_4. Stage 4 has only 99 coins and reports nothing.
        scores[2].Percent = 0.45f;
        scores[3].Clear = true; scores[3].Crown = 3; scores[3].Coin = 100;
        scores[4].Clear = true; scores[4].Crown = 3; scores[4].Coin = 99;
        // Characters 1 to 24 are bought, so collector progress reports 100.
        for (int i = 1; i < 25; i++) InsCommon.Ins.changePurchasedCharacter(i);
        InsCommonAchievement.Ins.ach_dropInWater = 7;
        InsCommonAchievement.Ins.ach_useWing = 3;
        // Signing in before the build lets the start sync progress on the first tick; the counters
        // are reported as they stand, 7 and 3.
        Social.localUser.Authenticate(null);
        Lobby();
        Host.Tick();

        Dictionary<string, double> p = Social.Progress.ToDictionary(kv => kv.Key, kv => kv.Value);
        Assert.Equal(100, p["CHECKPOINT_ACHIEVEMENT_ID_2"]);
        Assert.False(p.ContainsKey("CHECKPOINT_ACHIEVEMENT_ID_1"));
        Assert.Equal(45, p["STAGE_CLEAR_ACHIEVEMENT_ID_3"], 3);
        Assert.Equal(100, p["STAGE_MASTER_ACHIEVEMENT_ID_4"]);
        Assert.False(p.ContainsKey("STAGE_MASTER_ACHIEVEMENT_ID_5"));
        Assert.Equal(100, p["CHARACTER_COLLECTOR_ACHIEVEMENT_ID"]);
        Assert.Equal(7, p["DROP_IN_WATER_ACHIEVEMENT_ID"]);
        Assert.Equal(3, p["USE_WING_ACHIEVEMENT_ID"]);
        Assert.Equal(100, p["PUSH_MAN_FALLBACK_ACHIEVEMENT_ID"]);
        Assert.False(p.ContainsKey("PUSH_MAN_ACHIEVEMENT_ID"));
    }

    [Fact]
    public void L4_StageCarousel_CardsPagesRefreshScrollAndDragTutorial()
    {
        // Stage 1 is unlocked for good and stage 2 only for now; the carousel shows both as lock
        // states on the cards.
        InsCommon.Ins.changeIsStageInfiniteUnLock(1, true);
        InsCommon.Ins.changeIsStageNowUnLock(2, true);
        StageScore s = InsNonGameData.Ins.aIntegrationStageScoreArr[1];
        s.Percent = 0.876f; s.Coin = 120; s.Crown = 2;
        Lobby();
        Host.Tick();
        HorizontalScrollSnap snap = scroll.GetComponent<HorizontalScrollSnap>();

        Assert.Equal(10, scroll.StageScrollingPanel.childCount); // nine stages and the coming-soon card
        Assert.Equal("1/10", scroll.CurrentPageText.text);
        Transform c1 = Board(1);
        // 0.876 shows as "88%", rounded.
        Assert.Equal("88%", Text(c1, 14));
        Assert.Equal("120", Text(c1, 17));
        Assert.Equal("Fantasy", Text(c1, 6));
        Assert.Equal("Normal", Text(c1, 9));
        Assert.Equal("2", Text(c1, 12));
        Assert.Equal(new[] { true, true, false, false, false, true }, Enumerable.Range(3, 6).Select(k => Shown(c1.GetChild(20), k)));
        // Among the first four cards, part 24 shows only on card 3.
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => Shown(Board(i), 24)));
        Assert.True(Shown(Board(0), 0));
        Assert.True(Shown(Board(8), 1));
        // The card on the current page is at full scale, the rest at 0.8, and part 26 is hidden
        // only on the current card.
        Assert.Equal(1f, Board(0).localScale.x);
        Assert.Equal(0.8f, c1.localScale.x);
        Assert.False(Shown(Board(0), 26));
        Assert.True(Shown(c1, 26));

        // Scrolling up and applying the page moves to page 1: that card grows to full scale and
        // shows its part 2 opaquely, its music starts and the page sound plays.
        scroll.StageScrollUp();
        scroll.changePage();
        Assert.Equal(1, snap._currentPage);
        Assert.Equal("2/10", scroll.CurrentPageText.text);
        Assert.Equal(1f, c1.localScale.x);
        Assert.Equal(1f, c1.GetChild(2).GetComponent<Image>().color.a);
        Assert.False(Shown(c1, 26));
        Assert.Equal(0.8f, Board(0).localScale.x);
        Assert.Equal("Stg1BGM", AudioController.Music);
        Assert.Equal("PageMove", AudioController.Played.Last());
        // Back on page 0, card 1's tween is left paused.
        scroll.StageScrollDown();
        scroll.changePage();
        Assert.Equal(0, snap._currentPage);
        Assert.Equal("Stg0BGM", AudioController.Music);
        Assert.Equal(TweenState.Paused, c1.GetComponent<DOTweenAnimation>().state);
        // Up on the coming-soon (last) page is ignored.
        snap._currentPage = 9;
        scroll.StageScrollUp();
        Assert.Equal(9, snap._currentPage);

        // refreshItem rereads the counters and lock states: card 3 loses part 24, and card 2, no
        // longer unlocked for now, shows part 25.
        InsCommon.Ins.aTotalHeart = 9;
        InsCommon.Ins.aTotalKey = 4;
        InsCommon.Ins.changeIsStageInfiniteUnLock(3, true);
        InsCommon.Ins.changeIsStageNowUnLock(2, false);
        scroll.refreshItem();
        Assert.Equal("9", scroll.HeartText.text);
        Assert.False(Shown(Board(3), 24));
        Assert.True(Shown(Board(2), 25));

        // Two calls store a count of 2 and leave the block image catching touches.
        scroll.dragTutorial();
        scroll.dragTutorial();
        Reload();
        Assert.Equal(2, InsCommon.Ins.aScrollTutorial);
        Assert.True(scroll.DragTutorialBlockImage.raycastTarget);
        // The third call releases the block image and shows the tutorial, which closes after about
        // one second; the next call stores 3.
        scroll.dragTutorial();
        Assert.False(scroll.DragTutorialBlockImage.raycastTarget);
        Assert.True(scroll.DragTutorialSet.activeSelf);
        Host.Run(1.05f);
        Assert.False(scroll.DragTutorialSet.activeSelf);
        scroll.dragTutorial();
        Reload();
        Assert.Equal(3, InsCommon.Ins.aScrollTutorial);
    }

    [Fact]
    public void L4_CardsFollowSortOrder_AndAnUnlistedLanguageReadsEnglish()
    {
        // The sort is reversed, so stage i sits at sort index 8 - i, and French is not a listed
        // language.
        Lobby(new[] { 8, 7, 6, 5, 4, 3, 2, 1, 0 }, SystemLanguage.French);
        Host.Tick();
        Transform panel = scroll.StageScrollingPanel;
        // Cards are laid out by sort index, so Stage8 comes first in the carousel and Stage0 last
        // in the ranking panel.
        Assert.Equal(new[] { "Stage8", "Stage7", "Stage6" }, Enumerable.Range(0, 3).Select(i => panel.GetChild(i).name));
        Assert.Equal("Stage0", rank.RankModePanel.GetChild(8).name);
        Assert.True(Shown(Board(8), 0));
        Assert.True(Shown(Board(0), 1));
        Assert.Equal(1f, Board(8).localScale.x); // page 0 is the card sorted first
        // The French setting reads as English text and keeps the Normal font on both panels.
        Assert.Equal("City", Text(Board(0), 6));
        Assert.Equal("Easy", Text(Board(0), 9));
        Assert.Equal("Normal", Board(0).GetChild(6).GetComponent<Text>().font.name);
        Assert.Equal("City", Text(Board(0, rank.RankModePanel), 6));
        Assert.Equal("Google Logout", LoginLabel());
        Assert.Equal("Select", lobby.ControllerText[1].text);
    }
}
