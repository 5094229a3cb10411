/*
 * Exercises the shop and ad code from the lobby side. It covers InAppPurchaser's store connection,
 * refused purchases and restore view, the saved flags and counters that InappManager and
 * UISetControl change, rewarded ads through Unity Ads, Vungle and AdMob with their fallbacks,
 * AdMob interstitials, and the ad chosen back in the lobby after a win. Static helpers create
 * scene objects inside Host.Build callbacks. The constructor clears InAppPurchaser's static store
 * fields so each test begins without a connection. Frames advance with Host.Tick, and results are
 * read from recorded lists such as UnityPurchasing.Requested, Vungle.Played and
 * InterstitialAd.Shown.
 */
using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class ShopTests : LobbyScene
{
    public ShopTests()
    {
        // InAppPurchaser keeps its store in statics that outlive a scene: a fresh player has none.
        StoreField("storeController").SetValue(null, null);
        // Both static fields must be null, or the next purchaser's Start would find a connection
        // left over from another test.
        StoreField("extensionProvider").SetValue(null, null);
    }

    /// <summary>
    /// The fields are private statics, hence reflection. A misspelt name makes GetField return
    /// null, and the SetValue or GetValue call after it then throws a NullReferenceException.
    /// </summary>
    static FieldInfo StoreField(string name) { return typeof(InAppPurchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static); }

    /// <summary>
    /// A dialog counts as popped when its first child is active, not the named object.
    /// GameObject.Find only returns active objects, so the named object itself must be active.
    /// </summary>
    static bool Popped(string name) { return GameObject.Find(name).transform.GetChild(0).gameObject.activeSelf; }

    static InAppPurchaser Purchaser()
    {
        // The purchaser's RestoreView starts closed; RestoreBtn opens it.
        InAppPurchaser p = Add<InAppPurchaser>("Google_IOS_IAPManager");
        p.RestoreView = Closed("RestoreView");
        return p;
    }

    /// <summary>The ad managers of the boot scene and the reward animations they find.</summary>
    static void Ads()
    {
        Add<UnityAdsManager>();
        // "interstitial" is the id the interstitial tests later expect to find in
        // InterstitialAd.Shown.
        Add<AdmobManager>().android_interstitial_id = "interstitial";
        Add<VungleADSManager>();
        Dialog("GetHeartAni(UnityAds)", 0, typeof(Animator));
        Dialog("GetWingAni(UnityAds)", 0, typeof(Animator));
    }

    static VungleADSManager VungleManager() { return GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>(); }

    /// <summary>The lobby scene as LobbyManager.Start reads it on a return from a stage.</summary>
    static void Lobby()
    {
        Add<LanguageDictionary>("LanguageDic");
        Add<TipManager>();
        Dialog("LoadingSet", 6);
        Panel("GoogleLogin_Button", 6);
        Add<HorizontalScrollSnap>("Stage Scroll Snap");
        Menus();
    }

    /// <summary>The shop's counter rows: InAppShop(Off)/0/0/0/1/row, texts at children 3 and 4.</summary>
    static GameObject ShopCounters()
    {
        // The chain is InAppShop(Off)/Frame/Scroll/Tabs. Goods is created under Tabs before
        // Counters, so Counters is child index 1, which matches the path in the summary.
        GameObject tabs = Obj("Tabs", Obj("Scroll", Obj("Frame", Obj("InAppShop(Off)"))));
        Obj("Goods", tabs);
        GameObject counters = Obj("Counters", tabs);
        // Each of the three rows is built with 5 as Panel's count, so that children 3 and 4, where
        // refreshItem writes the counter texts, can be read.
        for (int r = 0; r < 3; r++) Panel("Row" + r, 5, counters);
        return counters;
    }

    /// <summary>
    /// Returns the first seed from 0 to 999 whose first System.Random(seed).Next(0, 1000) draw
    /// meets the predicate; First throws InvalidOperationException if none does. For example,
    /// Seed(v =&gt; v &lt; 300) picks the lowest seed whose first draw is under 300, and
    /// WinAndReturn passes that seed to UnityEngine.Random.InitState.
    /// </summary>
    static int Seed(Func<int, bool> firstDraw) { return Enumerable.Range(0, 1000).First(s => firstDraw(new System.Random(s).Next(0, 1000))); }

    // ---------------------------------------------------------------- S1

    [Fact]
    public void S1_InAppPurchase_StoreAnswersUnpaidAndDeliveredReceiptsAreRefused()
    {
        InAppPurchaser shop = null;
        LobbyCharManager chars = null;
        // Character 5 is the one on show, so BuyCharacterProductID asks for "character5".
        Host.Build(() => { shop = Purchaser(); chars = Characters(); ShowCharacter(5); });
        InsCommon.Ins.aTotalHeart = 4;

        shop.BuyProductID(InAppPurchaser.productId1);   // before Start: the store is not there yet
        Host.Tick();
        Host.Tick();                                    // Start initialised it; it answered a frame later
        // The buy made before Start was dropped, not queued: nothing was requested.
        Assert.Empty(UnityPurchasing.Requested);

        // Every product the script sells is in the store; an unknown id is refused by the script.
        string[] ids = typeof(InAppPurchaser).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null)).ToArray();
        Assert.Equal(81, ids.Length);
        // Each known id is requested in field order and "character5" is appended. "heart999" never
        // reaches the store. Every request fails, so Failed equals Requested.
        foreach (string id in ids) shop.BuyProductID(id);
        shop.BuyProductID("heart999");
        shop.BuyCharacterProductID();
        Host.Tick();
        Assert.Equal(ids.Append("character5"), UnityPurchasing.Requested);
        Assert.Equal(UnityPurchasing.Requested, UnityPurchasing.Failed);

        // The store delivers two purchases; their receipts cannot be verified, so nothing is granted.
        UnityPurchasing.DeliverOnce("character5");
        UnityPurchasing.DeliverOnce(InAppPurchaser.productId65);
        shop.BuyCharacterProductID();
        shop.BuyProductID(InAppPurchaser.productId65);
        Host.Tick();
        Assert.Equal(new[] { "character5", "pakage1" }, UnityPurchasing.Delivered);
        // Both receipts fail CrossPlatformValidator. The checks that follow show that hearts stay
        // at the 4 set above, that coins, keys, character 5 and the three flags are unchanged, and
        // that the character lock still shows.
        Assert.Equal(2, CrossPlatformValidator.Refused.Count);

        Assert.Equal(4, InsCommon.Ins.aTotalHeart);
        Assert.Equal(0, InsCommon.Ins.aTotalCoin);
        Assert.Equal(0, InsCommon.Ins.aTotalKey);
        Assert.False(InsCommon.Ins.checkPurchasedCharacter(5));
        Assert.False(InsNonGameData.Ins.aIsInfiniteHeart);
        Assert.False(InsNonGameData.Ins.aIsInfiniteWing);
        Assert.False(InsNonGameData.Ins.aIsBuyBundleProduct);
        Assert.True(chars.LockSet.activeSelf);
    }

    [Fact]
    public void S1_StoreIsInitialisedOnceRestoreViewHidesInRealTimeAndRefreshRedrawsTheShop()
    {
        InAppPurchaser shop = null;
        GameObject counters = null;
        Host.Build(() => { shop = Purchaser(); counters = ShopCounters(); });
        Host.Tick();
        Host.Tick();
        // After the two frames the static storeController is set; its identity is compared below.
        object store = StoreField("storeController").GetValue(null);
        Assert.NotNull(store);

        // Another scene's purchaser keeps the one connection.
        Host.Build(() => Add<InAppPurchaser>("Shop2"));
        Host.Tick();
        Host.Tick();
        // A second purchaser running Start leaves the same object in place: initialisation does
        // not replace an existing store.
        Assert.Same(store, StoreField("storeController").GetValue(null));

        // The restore view shows for 3.5 s of real time, also while the game is paused.
        Time.timeScale = 0f;
        // Time is frozen here, yet 3.4 s of Host.Run keeps the view open and 0.2 s more hides it.
        // The timer therefore counts unscaled time.
        shop.RestoreBtn();
        Assert.True(shop.RestoreView.activeSelf);
        Host.Run(3.4f);
        Assert.True(shop.RestoreView.activeSelf);
        Host.Run(0.2f);
        Assert.False(shop.RestoreView.activeSelf);

        InsCommon.Ins.aTotalHeart = 12;
        InsCommon.Ins.aTotalReviveGoods = 7;
        InsCommon.Ins.aTotalKey = 3;
        // refreshItem writes hearts, revive goods and keys into rows 0, 1 and 2, with the same
        // number in both text children 3 and 4.
        shop.refreshItem();
        string[] expected = { "12", "7", "3" };
        for (int r = 0; r < 3; r++)
            foreach (int c in new[] { 3, 4 })
                Assert.Equal(expected[r], counters.transform.GetChild(r).GetChild(c).GetComponent<Text>().text);
    }

    // ---------------------------------------------------------------- S2

    [Fact]
    public void S2_ShopEffects_InfiniteHeartsWingsAndAdRemovalAreSavedAndShown()
    {
        InappManager manager = null;
        UISetControl ui = null;
        Host.Build(() => { manager = Inapp(); ui = Add<UISetControl>("SettingSet"); });
        CheckPointSetManager counters = manager.HeartWingCounters;
        InsCommon.Ins.aTotalHeart = 5;
        InsCommon.Ins.aTotalReviveGoods = 3;
        InsCommon.Ins.aTotalKey = 2;
        InsCommon.Ins.aTotalCoin = 40;

        // Without the save component (a harmless gap the code checks for) the flags still apply.
        manager.purchaseAdRemove();
        Assert.True(InsNonGameData.Ins.aIsBuyBundleProduct);
        // checkFirstGame still reports a first game after the ad-removal purchase.
        Assert.True(SaveAndLoadData.checkFirstGame());
        // The counters are redrawn from the InsCommon totals: the heart number 5 shows, the
        // infinite-hearts icon is off, keys read 2 and coins read 40.
        Assert.Equal("5", counters.HeartsText.GetComponent<Text>().text);
        Assert.True(counters.HeartsText.activeSelf);
        Assert.False(counters.InfiniteHearts.activeSelf);
        Assert.Equal("2", manager.KeyText.text);
        Assert.Equal("40", manager.CoinText.text);

        // A validated purchase as InAppPurchaser grants it: InappManager is called, the flag set after.
        Host.Build(() => Add<SaveAndLoadData>());
        manager.purchaseInfinteHeart();
        InsNonGameData.Ins.aIsInfiniteHeart = true;
        Host.Tick();
        // After the tick, the infinite-hearts icon replaces the heart number, while the wing
        // number still shows until the wing purchase.
        Assert.True(counters.InfiniteHearts.activeSelf);
        Assert.False(counters.HeartsText.activeSelf);
        Assert.True(counters.WingText.activeSelf);
        manager.purchaseInfinteWing();
        InsNonGameData.Ins.aIsInfiniteWing = true;
        Host.Tick();
        Assert.True(counters.InfiniteWings.activeSelf);
        Assert.False(counters.WingText.activeSelf);

        // Replacing the singleton and loading again proves that all three flags reached the saved
        // data.
        InsNonGameData.Ins = new InsNonGameData();
        SaveAndLoadData.InsSaveLoad.Load();
        Assert.True(InsNonGameData.Ins.aIsInfiniteHeart);
        Assert.True(InsNonGameData.Ins.aIsInfiniteWing);
        Assert.True(InsNonGameData.Ins.aIsBuyBundleProduct);

        // changeinfinite switches both off, then on again; each state is saved and shown.
        foreach (bool on in new[] { false, true })
        {
            ui.changeinfinite();
            Host.Tick();
            Assert.Equal(new[] { !on, !on }, new[] { counters.HeartsText.activeSelf, counters.WingText.activeSelf });
            InsNonGameData.Ins = new InsNonGameData();
            SaveAndLoadData.InsSaveLoad.Load();
            Assert.Equal(new[] { on, on }, new[] { InsNonGameData.Ins.aIsInfiniteHeart, InsNonGameData.Ins.aIsInfiniteWing });
        }
    }

    // ---------------------------------------------------------------- S3

    [Fact]
    public void S3_RewardedAds_HeartsAndWingsThroughUnityAdsVungleAndAdMob()
    {
        UISetControl ui = null;
        Host.Build(() =>
        {
            Ads();
            Purchaser();
            // The Popup child gives the recharge set a first child, so Popped can read it.
            ui = Add<UISetControl>("ReChargeHeartSet");
            Obj("Popup", ui.gameObject);
        });
        Host.Tick();
        Host.Tick();   // Unity Ads initialised, Vungle and AdMob have their ads
        InsCommon.Ins.aTotalHeart = 2;

        ui.getHeartWithUnityAds();
        Host.Tick();
        // With Unity Ads ready, hearts go from 2 to 12 (+10), the heart animation pops and the
        // recharge popup closes.
        Assert.Equal(12, InsCommon.Ins.aTotalHeart);
        Assert.True(Popped("GetHeartAni(UnityAds)"));
        Assert.False(Popped("ReChargeHeartSet"));
        ui.getWingWithUnityAds();
        Host.Tick();
        // The wing reward raises revive goods from 0 to 4.
        Assert.Equal(4, InsCommon.Ins.aTotalReviveGoods);
        Assert.True(Popped("GetWingAni(UnityAds)"));
        Assert.Equal(2, Advertisement.Shown.Count(s => s.Value == ShowResult.Finished));

        // Vungle first, with an ad there.
        InsDonDestroy.Ins.IsVungleFirst = true;
        ui.getHeartWithUnityAds();
        // With Vungle first, RewardType is 1 for hearts as soon as the request is made, before the
        // ad plays on the next tick.
        Assert.Equal(1, VungleManager().RewardType);
        Host.Tick();
        ui.getWingWithUnityAds();
        Host.Tick();
        // The Vungle rewards match the Unity Ads ones: hearts 12 to 22, goods 4 to 8. RewardType
        // is back to -1, and the Unity Ads count stays at 2.
        Assert.Equal(22, InsCommon.Ins.aTotalHeart);
        Assert.Equal(8, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(new[] { "YOUR_TEST_PLACEMENT_ID", "YOUR_TEST_PLACEMENT_ID" }, Vungle.Played);
        Assert.Equal(-1, VungleManager().RewardType);
        Assert.Equal(2, Advertisement.Shown.Count);

        // In a scene without the wing animation, Vungle's wing reward is still granted.
        SceneManager.LoadScene(2);
        // Scene 2 is rebuilt with only a purchaser and a bare UISetControl, and goods still rise
        // from 8 to 12.
        Host.Build(() => { Purchaser(); ui = Add<UISetControl>(); });
        Host.Tick();
        ui.getWingWithUnityAds();
        Host.Tick();
        Assert.Equal(12, InsCommon.Ins.aTotalReviveGoods);

        // No Vungle ad and Unity Ads not initialised: the failed show falls back to AdMob's video.
        Vungle.Available = false;
        Advertisement.SetInitialized(false);
        ui.getWingWithUnityAds();
        Host.Tick();
        // The failed Unity Ads show pays nothing that frame. AdMob's rewarded video plays on the
        // next tick and pays 4 (12 to 16); hearts stay at 22.
        Assert.Equal(ShowResult.Failed, Advertisement.Shown.Last().Value);
        Assert.Equal(12, InsCommon.Ins.aTotalReviveGoods);
        Host.Tick();
        Assert.Equal(1, RewardBasedVideoAd.ShownCount);
        Assert.Equal(16, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(22, InsCommon.Ins.aTotalHeart);
    }

    [Fact]
    public void S3_StageUnlockNextStageCoinAndRentalRewardsReachTheirHandlers()
    {
        Serve(DataPath);
        StageList(9, new[] { 8, 7, 6, 5, 4, 3, 2, 1, 0 }); // stage i shows on page 8 - i
        StageManager stages = null;
        LobbyCharManager chars = null;
        UISetControl win = null;
        Host.Build(() =>
        {
            Ads();
            Add<LanguageDictionary>("LanguageDic");
            // Carousel(2) puts page 2 on show; with the 8 - i mapping, that page holds stage 6.
            Carousel(2);
            stages = StageSelect();
            chars = Characters();
            ShowCharacter(7);
            Dialog("GetCoinAni(+100)(UnityAds)", 0, typeof(Animator));
            Dialog("LoadingSet", 6);
            win = Add<UISetControl>("InGameUIWinSet");
        });
        Host.Tick();
        Host.Tick();

        // Pattern 2: the stage on the page shown (page 2 holds stage 6) opens for now.
        stages.LockMessageSet.SetActive(true);
        // The ad reward opens stage 6 only for now, closes the lock message, hides child 24 under
        // Stage6's first child and pops GetKeyAni.
        stages.showAdsForUnlockStage();
        Host.Tick();
        Assert.True(InsCommon.Ins.getStageNowUnLock(6));
        Assert.False(InsCommon.Ins.getStageInfiniteUnLock(6));
        Assert.False(stages.LockMessageSet.activeSelf);
        Assert.False(GameObject.Find("Stage Scroll Snap").transform.Find("Content/Stage6").GetChild(0).GetChild(24).gameObject.activeSelf);
        Assert.True(Popped("GetKeyAni"));

        // Pattern 4 (coins) and 6 (rental character), from their buttons.
        UnityAdsManager.Ins.ShowAd(4);
        Host.Tick();
        // Coins go from 0 to 100, and the character panel's coin text follows.
        Assert.Equal(100, InsCommon.Ins.aTotalCoin);
        Assert.Equal("100", chars.CoinText.text);
        UnityAdsManager.Ins.ShowAd(6);
        Host.Tick();
        // The rental sets character 7's use count to chars.TempCharUseCount, shows the rental
        // notice and hides the lock.
        Assert.Equal(chars.TempCharUseCount, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(7));
        Assert.True(chars.GetaTempCharNotice.activeSelf);
        Assert.False(chars.LockSet.activeSelf);

        // Pattern 5: after a clear of stage 8 (page 0), the next stage (page 1: stage 7) opens for
        // now, and once the connection probe answers, it loads.
        InsDonDestroy.Ins.SceneNames_OrderbyIndex.AddRange(Enumerable.Range(0, 9).Select(i => "Stage" + i));
        // Nine scene names (Stage0 to Stage8) and nine develop entries let index 7 resolve to
        // "Stage7" at step 1.
        InsDonDestroy.Ins.StageLevelDevelopInformList.AddRange(Enumerable.Range(0, 9).Select(i => new InsDonDestroy.StageLevelDevelopInform()));
        InsDonDestroy.Ins.aSelectedStepIndex = 1;
        InsCommon.Ins.aSelectedStageIndex = 8;
        win.showAdsAndMoveNextStage();
        Host.Tick();
        Assert.True(InsCommon.Ins.getStageNowUnLock(7));
        // Only the next stage is opened; stage 5, two pages on, stays shut.
        Assert.False(InsCommon.Ins.getStageNowUnLock(5));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Stage7", 10));
        Assert.Equal(7, InsCommon.Ins.aSelectedStageIndex);
    }

    // ---------------------------------------------------------------- S4

    [Fact]
    public void S4_Interstitials_LoadedAtTheStageEndAndShownWhenReady()
    {
        AdmobManager admob = null;
        EndTrigger end = null;
        Host.Build(() =>
        {
            // Nothing else is built, so the tests call AdMob and the end trigger directly.
            admob = Add<AdmobManager>();
            admob.android_interstitial_id = "interstitial";
            Obj("InGameUIWinSet");
            end = Add<EndTrigger>("Goal");
        });
        Host.Tick();

        admob.ShowInterstitialAd();   // asked for before it loaded: nothing shows, it loads again
        Assert.Empty(InterstitialAd.Shown);
        Host.Tick();
        // The end trigger's loadAdmob requests an interstitial; once it has loaded, one show
        // succeeds.
        end.loadAdmob();
        admob.ShowInterstitialAd();
        Assert.Equal(new[] { "interstitial" }, InterstitialAd.Shown);

        admob.ShowInterstitialAd();   // the shown ad cannot show twice
        admob.InitialAdsBeforeShow();
        Assert.Single(InterstitialAd.Shown);
        Host.Tick();                  // closed: destroyed, a fresh one asked for
        Host.Tick();
        admob.ShowInterstitialAd();
        // The fresh ad requested after the close shows, making two shows in total.
        Assert.Equal(2, InterstitialAd.Shown.Count);
    }

    [Fact]
    public void S4_BackInTheLobbyAfterAWinVunglePlacement2OrAdMobShowsAndNothingForABundleBuyer()
    {
        Vungle.Available = false;   // no Vungle fill at start-up
        Host.Build(Ads);
        Host.Tick();
        Host.Tick();
        Vungle.Available = true;
        // The placement at index 2 of the manager's list is the one played after a win.
        string placement2 = VungleManager().aplacementIdList[2];
        // Every scene load in this test rebuilds the lobby objects, so the load of build index 1
        // in WinAndReturn lands in a lobby that LobbyManager.Start can read. The handler stays
        // subscribed for the rest of the test.
        SceneManager.sceneLoaded += (s, m) => Lobby();
        InsDonDestroy.Ins.IsVungleFirst = true;
        InsNonGameData.Ins.ShowIntroCartoon = true;

        // Builds a stage with an end trigger, loads its interstitial, marks the game as started
        // and won, seeds UnityEngine.Random, then returns to the lobby (build index 1) for one
        // frame.
        void WinAndReturn(int seed)
        {
            EndTrigger end = null;
            Host.Build(() => { Obj("InGameUIWinSet"); end = Add<EndTrigger>("Goal"); });
            end.loadAdmob();
            Host.Tick();
            InsDonDestroy.Ins.IsStart = true;
            InsDonDestroy.Ins.IsWinAStage = true;
            UnityEngine.Random.InitState(seed);
            SceneManager.LoadScene(1);
            Host.Tick();
        }

        InsNonGameData.Ins.changeIsBuyBundleProduct(true);
        WinAndReturn(Seed(v => v < 300));
        // A bundle buyer gets nothing: placement 2 has no ad because Vungle had no fill at
        // start-up, nothing plays, no interstitial shows and AdMobValue stays 0.
        Assert.False(Vungle.isAdvertAvailable(placement2));
        Assert.Empty(Vungle.Played);
        Assert.Empty(InterstitialAd.Shown);
        Assert.Equal(0, PlayerPrefs.GetInt("AdMobValue", 0));

        InsNonGameData.Ins.changeIsBuyBundleProduct(false);
        WinAndReturn(Seed(v => v < 300));
        // A non-buyer whose draw is under 300 gets Vungle placement 2. AdMobValue becomes 1 and
        // the win flag is cleared.
        Assert.Equal(new[] { placement2 }, Vungle.Played);
        Assert.Empty(InterstitialAd.Shown);
        Assert.Equal(1, PlayerPrefs.GetInt("AdMobValue", 0));
        Assert.False(InsDonDestroy.Ins.IsWinAStage);

        Host.Tick();   // the finished placement loads its next ad
        Assert.True(Vungle.isAdvertAvailable(placement2));
        // A draw of 300 or more shows the AdMob interstitial instead, and the Vungle count stays
        // at one.
        WinAndReturn(Seed(v => v >= 300));
        Assert.Single(Vungle.Played);
        Assert.Equal(new[] { "interstitial" }, InterstitialAd.Shown);
    }
}
