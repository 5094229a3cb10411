using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class ShopTests : GameTest
{
    GameServer server;
    readonly IWebProxy proxy = HttpClient.DefaultProxy;

    public ShopTests()
    {
        // InAppPurchaser keeps its store in statics that outlive a scene: a fresh player has none.
        StoreField("storeController").SetValue(null, null);
        StoreField("extensionProvider").SetValue(null, null);
    }

    public override void Dispose()
    {
        // The carousel leaves LobbyManager.OnChange only when destroyed.
        GameObject snap = GameObject.Find("Stage Scroll Snap");
        if (snap != null) UnityEngine.Object.Destroy(snap);
        HttpClient.DefaultProxy = proxy;
        server?.Stop();
        base.Dispose();
    }

    static FieldInfo StoreField(string name) { return typeof(InAppPurchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static); }

    static Text T(string name, GameObject parent = null) { return Obj(name, parent, typeof(Text)).GetComponent<Text>(); }

    /// <summary>A reward animation: an Animator with its popup (child 0) hidden.</summary>
    static GameObject Ani(string name)
    {
        GameObject a = Obj(name, null, typeof(Animator));
        Obj("Popup", a).SetActive(false);
        return a;
    }

    static bool Popped(string name) { return GameObject.Find(name).transform.GetChild(0).gameObject.activeSelf; }

    static InAppPurchaser Purchaser()
    {
        InAppPurchaser p = Obj("Google_IOS_IAPManager", null, typeof(InAppPurchaser)).GetComponent<InAppPurchaser>();
        p.RestoreView = Obj("RestoreView");
        p.RestoreView.SetActive(false);
        return p;
    }

    static LobbyCharManager Characters(int shown)
    {
        LobbyCharManager c = Obj("CharacterSet", null, typeof(LobbyCharManager)).GetComponent<LobbyCharManager>();
        c.CoinText = T("CoinText", c.gameObject);
        c.LockSet = Obj("LockSet", c.gameObject);
        c.TempCountText = T("TempCount", c.gameObject);
        c.GetaTempCharNotice = Obj("Notice", c.gameObject);
        c.GetaTempCharNotice.SetActive(false);
        c.aSaveIndex = shown;
        return c;
    }

    /// <summary>The ad managers of the boot scene and the reward animations they find.</summary>
    static void Ads()
    {
        Obj("UnityAdsManager", null, typeof(UnityAdsManager));
        Obj("AdmobManager", null, typeof(AdmobManager)).GetComponent<AdmobManager>().android_interstitial_id = "interstitial";
        Obj("VungleADSManager", null, typeof(VungleADSManager));
        Ani("GetHeartAni(UnityAds)");
        Ani("GetWingAni(UnityAds)");
    }

    static VungleADSManager VungleManager() { return GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>(); }

    /// <summary>Nine stages, listed in the reverse of their sort order (stage i shows on page 8 - i).</summary>
    static void Stages()
    {
        for (int i = 0; i < 9; i++)
            InsDonDestroy.Ins.StageInformList.Add(new InsDonDestroy.StageInform { StageIndex = i, StageSortIndex = 8 - i, StageLevel_ = "" });
    }

    /// <summary>The lobby's stage select: StageManager and the stage carousel on <paramref name="page"/>.</summary>
    static StageManager StageSelect(int page)
    {
        Obj("LanguageDic", null, typeof(LanguageDictionary));
        Obj("UnityAnalytics", null, typeof(UnityAnalytics));
        GameObject card = Obj("StageCard");
        GameObject face = Panel("Face", 28, card);
        face.AddComponent<DOTweenAnimation>();
        face.transform.GetChild(2).gameObject.AddComponent<DOTweenAnimation>();
        for (int k = 0; k < 9; k++) Obj("Crown" + k, face.transform.GetChild(20).gameObject);
        for (int k = 0; k < 2; k++) T("Label" + k, face.transform.GetChild(22).gameObject);
        T("Level", face.transform.GetChild(24).gameObject);
        card.SetActive(false);

        GameObject snap = Obj("Stage Scroll Snap", null, typeof(HorizontalScrollSnap));
        snap.GetComponent<HorizontalScrollSnap>()._currentPage = page;
        StageScrollManager s = snap.AddComponent<StageScrollManager>();
        GameObject content = new GameObject("Content", typeof(RectTransform));
        content.transform.SetParent(snap.transform);
        s.StageScrollingPanel = (RectTransform)content.transform;
        s.StageButtonPrefab = card;
        s.ComingSoonStagePrefab = Obj("ComingSoon");
        s.CurrentPageText = T("Page");
        s.HeartText = T("Hearts"); s.FlyText = T("Wings"); s.KeyText = T("Keys");
        s.HeartText_S = T("Hearts_S"); s.FlyText_S = T("Wings_S"); s.KeyText_S = T("Keys_S");

        StageManager m = Obj("StageManager", null, typeof(StageManager)).GetComponent<StageManager>();
        m.LockMessageSet = Obj("LockMessageSet");
        m.GetKeyAni = Ani("GetKeyAni");
        m.WaitingTimeForUnLockStage = 600;
        m.HeartAutoRechargeSet = Obj("HeartAutoRechargeSet");
        m.InappHeartRechargeSet = Obj("InappHeartRechargeSet");
        m.HeartAutoRechargeText = T("HeartAutoRechargeText");
        m.InappHeartRechargeText = T("InappHeartRechargeText");
        return m;
    }

    /// <summary>The lobby scene as LobbyManager.Start reads it on a return from a stage.</summary>
    static void Lobby()
    {
        Obj("LanguageDic", null, typeof(LanguageDictionary));
        Obj("TipManager", null, typeof(TipManager));
        Panel("Loading", 6, Obj("LoadingSet"));
        Panel("GoogleLogin_Button", 6);
        Obj("Stage Scroll Snap", null, typeof(HorizontalScrollSnap));
        LobbyManager l = Obj("LobbyManager", null, typeof(LobbyManager)).GetComponent<LobbyManager>();
        l.JoystickValueSlider = Obj("JoystickSlider", null, typeof(Slider)).GetComponent<Slider>();
        l.JoystickValueText = T("JoystickValue");
        l.QulityText = T("Quality");
        l.ResolutinText = T("Resolution");
        l.IconText = new List<Text> { T("Music"), T("Effects") };
        l.MainIconList.Add(Obj("StageIcon", null, typeof(Image)));
        l.MainIconName.Add(T("StageIconName").gameObject);
        l.IconColor.Add(Color.white);
        l.MainButton = Obj("MainButton");
        l.SelectStage = Obj("SelectStage");
        l.StageSet = Obj("StageSet");
        l.Lobby = Obj("Lobby");
    }

    /// <summary>The shop's counter rows: InAppShop(Off)/0/0/0/1/row, texts at children 3 and 4.</summary>
    static GameObject ShopCounters()
    {
        GameObject tabs = Obj("Tabs", Obj("Scroll", Obj("Frame", Obj("InAppShop(Off)"))));
        Obj("Goods", tabs);
        GameObject counters = Obj("Counters", tabs);
        for (int r = 0; r < 3; r++) Panel("Row" + r, 5, counters);
        return counters;
    }

    static int Seed(Func<int, bool> firstDraw) { return Enumerable.Range(0, 1000).First(s => firstDraw(new System.Random(s).Next(0, 1000))); }

    // ---------------------------------------------------------------- S1

    [Fact]
    public void S1_InAppPurchase_StoreAnswersUnpaidAndDeliveredReceiptsAreRefused()
    {
        InAppPurchaser shop = null;
        LobbyCharManager chars = null;
        Host.Build(() => { shop = Purchaser(); chars = Characters(5); });
        InsCommon.Ins.aTotalHeart = 4;

        shop.BuyProductID(InAppPurchaser.productId1);   // before Start: the store is not there yet
        Host.Tick();
        Host.Tick();                                    // Start initialised it; it answered a frame later
        Assert.Empty(UnityPurchasing.Requested);

        // Every product the script sells is in the store; an unknown id is refused by the script.
        string[] ids = typeof(InAppPurchaser).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null)).ToArray();
        Assert.Equal(81, ids.Length);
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
        object store = StoreField("storeController").GetValue(null);
        Assert.NotNull(store);

        // Another scene's purchaser keeps the one connection.
        Host.Build(() => Obj("Shop2", null, typeof(InAppPurchaser)));
        Host.Tick();
        Host.Tick();
        Assert.Same(store, StoreField("storeController").GetValue(null));

        // The restore view shows for 3.5 s of real time, also while the game is paused.
        Time.timeScale = 0f;
        shop.RestoreBtn();
        Assert.True(shop.RestoreView.activeSelf);
        Host.Run(3.4f);
        Assert.True(shop.RestoreView.activeSelf);
        Host.Run(0.2f);
        Assert.False(shop.RestoreView.activeSelf);

        InsCommon.Ins.aTotalHeart = 12;
        InsCommon.Ins.aTotalReviveGoods = 7;
        InsCommon.Ins.aTotalKey = 3;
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
        CheckPointSetManager counters = null;
        UISetControl ui = null;
        Host.Build(() =>
        {
            manager = Obj("InappManager", null, typeof(InappManager)).GetComponent<InappManager>();
            counters = Obj("Counters", manager.gameObject, typeof(CheckPointSetManager)).GetComponent<CheckPointSetManager>();
            counters.InfiniteHearts = Obj("InfiniteHearts", counters.gameObject);
            counters.HeartsText = T("Hearts", counters.gameObject).gameObject;
            counters.InfiniteWings = Obj("InfiniteWings", counters.gameObject);
            counters.WingText = T("Wings", counters.gameObject).gameObject;
            manager.HeartWingCounters = counters;
            manager.KeyText = T("Keys");
            manager.CoinText = T("Coins");
            ui = Obj("SettingSet", null, typeof(UISetControl)).GetComponent<UISetControl>();
        });
        InsCommon.Ins.aTotalHeart = 5;
        InsCommon.Ins.aTotalReviveGoods = 3;
        InsCommon.Ins.aTotalKey = 2;
        InsCommon.Ins.aTotalCoin = 40;

        // Without the save component (a harmless gap the code checks for) the flags still apply.
        manager.purchaseAdRemove();
        Assert.True(InsNonGameData.Ins.aIsBuyBundleProduct);
        Assert.True(SaveAndLoadData.checkFirstGame());
        Assert.Equal("5", counters.HeartsText.GetComponent<Text>().text);
        Assert.True(counters.HeartsText.activeSelf);
        Assert.False(counters.InfiniteHearts.activeSelf);
        Assert.Equal("2", manager.KeyText.text);
        Assert.Equal("40", manager.CoinText.text);

        Host.Build(() => Obj("SaveAndLoadData", null, typeof(SaveAndLoadData)));
        manager.purchaseInfinteHeart();
        Assert.True(counters.InfiniteHearts.activeSelf);
        Assert.False(counters.HeartsText.activeSelf);
        Assert.True(counters.WingText.activeSelf);
        manager.purchaseInfinteWing();
        Assert.True(counters.InfiniteWings.activeSelf);
        Assert.False(counters.WingText.activeSelf);

        InsNonGameData.Ins = new InsNonGameData();
        SaveAndLoadData.InsSaveLoad.Load();
        Assert.True(InsNonGameData.Ins.aIsInfiniteHeart);
        Assert.True(InsNonGameData.Ins.aIsInfiniteWing);
        Assert.True(InsNonGameData.Ins.aIsBuyBundleProduct);

        // changeinfinite from finite counters: both become infinite, saved and shown.
        InsNonGameData.Ins = new InsNonGameData();
        manager.refreshItem();
        Assert.True(counters.HeartsText.activeSelf);
        ui.changeinfinite();
        Assert.True(counters.InfiniteHearts.activeSelf);
        Assert.True(counters.InfiniteWings.activeSelf);
        InsNonGameData.Ins = new InsNonGameData();
        SaveAndLoadData.InsSaveLoad.Load();
        Assert.True(InsNonGameData.Ins.aIsInfiniteHeart && InsNonGameData.Ins.aIsInfiniteWing);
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
            GameObject recharge = Obj("ReChargeHeartSet", null, typeof(UISetControl));
            Obj("Popup", recharge);
            ui = recharge.GetComponent<UISetControl>();
        });
        Host.Tick();
        Host.Tick();   // Unity Ads initialised, Vungle and AdMob have their ads
        InsCommon.Ins.aTotalHeart = 2;

        ui.getHeartWithUnityAds();
        Host.Tick();
        Assert.Equal(12, InsCommon.Ins.aTotalHeart);
        Assert.True(Popped("GetHeartAni(UnityAds)"));
        Assert.False(Popped("ReChargeHeartSet"));
        ui.getWingWithUnityAds();
        Host.Tick();
        Assert.Equal(4, InsCommon.Ins.aTotalReviveGoods);
        Assert.True(Popped("GetWingAni(UnityAds)"));
        Assert.Equal(2, Advertisement.Shown.Count(s => s.Value == ShowResult.Finished));

        // Vungle first, with an ad there.
        InsDonDestroy.Ins.IsVungleFirst = true;
        ui.getHeartWithUnityAds();
        Assert.Equal(1, VungleManager().RewardType);
        Host.Tick();
        ui.getWingWithUnityAds();
        Host.Tick();
        Assert.Equal(22, InsCommon.Ins.aTotalHeart);
        Assert.Equal(8, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(new[] { "YOUR_TEST_PLACEMENT_ID", "YOUR_TEST_PLACEMENT_ID" }, Vungle.Played);
        Assert.Equal(-1, VungleManager().RewardType);
        Assert.Equal(2, Advertisement.Shown.Count);

        // No Vungle ad and Unity Ads not initialised: the failed show falls back to AdMob's video.
        Vungle.Available = false;
        Advertisement.SetInitialized(false);
        ui.getWingWithUnityAds();
        Host.Tick();
        Assert.Equal(ShowResult.Failed, Advertisement.Shown.Last().Value);
        Assert.Equal(8, InsCommon.Ins.aTotalReviveGoods);
        Host.Tick();
        Assert.Equal(1, RewardBasedVideoAd.ShownCount);
        Assert.Equal(12, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(22, InsCommon.Ins.aTotalHeart);
    }

    [Fact]
    public void S3_StageUnlockNextStageCoinAndRentalRewardsReachTheirHandlers()
    {
        server = new GameServer();
        server.Start(0, DataPath);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port) { BypassProxyOnLocal = true };
        Stages();
        StageManager stages = null;
        LobbyCharManager chars = null;
        UISetControl win = null;
        Host.Build(() =>
        {
            Ads();
            stages = StageSelect(2);
            chars = Characters(7);
            Ani("GetCoinAni(+100)(UnityAds)");
            Panel("Loading", 6, Obj("LoadingSet"));
            win = Obj("InGameUIWinSet", null, typeof(UISetControl)).GetComponent<UISetControl>();
        });
        Host.Tick();
        Host.Tick();

        // Pattern 2: the stage on the page shown (page 2 holds stage 6) opens for now.
        stages.LockMessageSet.SetActive(true);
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
        Assert.Equal(100, InsCommon.Ins.aTotalCoin);
        Assert.Equal("100", chars.CoinText.text);
        UnityAdsManager.Ins.ShowAd(6);
        Host.Tick();
        Assert.Equal(chars.TempCharUseCount, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(7));
        Assert.True(chars.GetaTempCharNotice.activeSelf);
        Assert.False(chars.LockSet.activeSelf);

        // Pattern 5: after a clear of stage 8 (page 0), the next stage (page 1: stage 7) opens for
        // now, and once the connection probe answers, it loads.
        InsDonDestroy.Ins.SceneNames_OrderbyIndex.AddRange(Enumerable.Range(0, 9).Select(i => "Stage" + i));
        InsDonDestroy.Ins.StageLevelDevelopInformList.AddRange(Enumerable.Range(0, 9).Select(i => new InsDonDestroy.StageLevelDevelopInform()));
        InsDonDestroy.Ins.aSelectedStepIndex = 1;
        InsCommon.Ins.aSelectedStageIndex = 8;
        win.showAdsAndMoveNextStage();
        Host.Tick();
        Assert.True(InsCommon.Ins.getStageNowUnLock(7));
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
            admob = Obj("AdmobManager", null, typeof(AdmobManager)).GetComponent<AdmobManager>();
            admob.android_interstitial_id = "interstitial";
            Obj("InGameUIWinSet");
            end = Obj("Goal", null, typeof(EndTrigger)).GetComponent<EndTrigger>();
        });
        Host.Tick();

        admob.ShowInterstitialAd();   // asked for before it loaded: nothing shows, it loads again
        Assert.Empty(InterstitialAd.Shown);
        Host.Tick();
        end.loadAdmob();
        admob.ShowInterstitialAd();
        Assert.Equal(new[] { "interstitial" }, InterstitialAd.Shown);

        admob.ShowInterstitialAd();   // the shown ad cannot show twice
        admob.InitialAdsBeforeShow();
        Assert.Single(InterstitialAd.Shown);
        Host.Tick();                  // closed: destroyed, a fresh one asked for
        Host.Tick();
        admob.ShowInterstitialAd();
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
        string placement2 = VungleManager().aplacementIdList[2];
        SceneManager.sceneLoaded += (s, m) => Lobby();
        InsDonDestroy.Ins.IsVungleFirst = true;
        InsNonGameData.Ins.ShowIntroCartoon = true;

        void WinAndReturn(int seed)
        {
            EndTrigger end = null;
            Host.Build(() => { Obj("InGameUIWinSet"); end = Obj("Goal", null, typeof(EndTrigger)).GetComponent<EndTrigger>(); });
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
        Assert.False(Vungle.isAdvertAvailable(placement2));
        Assert.Empty(Vungle.Played);
        Assert.Empty(InterstitialAd.Shown);
        Assert.Equal(0, PlayerPrefs.GetInt("AdMobValue", 0));

        InsNonGameData.Ins.changeIsBuyBundleProduct(false);
        WinAndReturn(Seed(v => v < 300));
        Assert.Equal(new[] { placement2 }, Vungle.Played);
        Assert.Empty(InterstitialAd.Shown);
        Assert.Equal(1, PlayerPrefs.GetInt("AdMobValue", 0));
        Assert.False(InsDonDestroy.Ins.IsWinAStage);

        Host.Tick();   // the finished placement loads its next ad
        Assert.True(Vungle.isAdvertAvailable(placement2));
        WinAndReturn(Seed(v => v >= 300));
        Assert.Single(Vungle.Played);
        Assert.Equal(new[] { "interstitial" }, InterstitialAd.Shown);
    }
}
