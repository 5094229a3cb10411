using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    static readonly (int, string)[] Bundles = { (2, "scenetoyland"), (3, "scenecave"), (4, "scenespace"), (5, "scenetundra"),
        (7, "scenefood"), (10, "scenecityhard"), (11, "scenefantasyhard"), (12, "sceneghost"), (13, "scenehonesty") };
    readonly string model = SystemInfo.deviceModel;

    public override void Dispose()
    {
        Screen.width = 1920; Screen.height = 1080;
        SystemInfo.deviceModel = model;
        base.Dispose();
    }

    /// <summary>Scene 0's keepers: InsDonDestroy with its bundle list and SaveAndLoadData, plus what <paramref name="more"/> adds.</summary>
    InsDonDestroy Boot(Action more = null)
    {
        InsDonDestroy ins = null;
        Host.Build(() =>
        {
            ins = Obj("InsDonDestroy").AddComponent<InsDonDestroy>();
            ins.AssetbundleIndexNameList = Bundles.Select(b => new InsDonDestroy.AssetbundleIndexNameClass { IndexKey = b.Item1, AssetbundleNameValue = b.Item2 }).ToList();
            Obj("SaveAndLoadData", null, typeof(SaveAndLoadData));
            more?.Invoke();
        });
        return ins;
    }

    string BundleDir { get { return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "AssetBundles")).FullName; } }

    [Fact]
    public void B1_BootWritesTheDeviceTierLoadsTheSaveAndValidBundlesThenOpensTheLobby()
    {
        // (model, screen) -> ApplyDevice, Resolution, Camera, screen width after SetResolution
        var cases = new[] {
            ("SM-G950F", 1024, 600, 0, 0, -80, 640),  // a flagship on a small screen: the screen wins
            ("SM-J530F", 1920, 1080, 0, 2, -80, 1280), // a listed popular model
            ("SM-G950F", 2560, 1440, 3, 2, 0, 1280) };  // a flagship
        for (int n = 0; n < cases.Length; n++)
        {
            var c = cases[n];
            Host.Reset();
            Application.persistentDataPath = Path.Combine(DataPath, "device" + n);
            InsCommon.Ins = new InsCommon();
            InsNonGameData.Ins = new InsNonGameData();
            SystemInfo.deviceModel = c.Item1; Screen.width = c.Item2; Screen.height = c.Item3;
            bool saved = n == 1;
            if (saved)
            {
                // A save from an earlier game, and two downloaded bundles: one whole, one cut short.
                InsCommon.Ins.aTotalHeart = 7;
                InsNonGameData.Ins.aExServerFileSizeDic["scenetoyland"] = 100;
                InsNonGameData.Ins.aExServerFileSizeDic["scenecave"] = 200;
                File.WriteAllBytes(Path.Combine(BundleDir, "scenetoyland"), new byte[100]);
                File.WriteAllBytes(Path.Combine(BundleDir, "scenecave"), new byte[150]);
                new SaveAndLoadData().saveAll();
                InsCommon.Ins = new InsCommon();
                InsNonGameData.Ins = new InsNonGameData();
            }
            int lobby = -1;
            SceneManager.sceneLoaded += (s, m) => lobby = s.buildIndex;

            InsDonDestroy ins = Boot(() => Obj("LogoManager", null, typeof(LogoManager)));
            Assert.Equal(c.Item4, PlayerPrefs.GetInt("ApplyDevice", -1));
            Assert.Equal(c.Item5, PlayerPrefs.GetInt("Resolution", -1));
            Assert.Equal(c.Item6, PlayerPrefs.GetInt("Camera", -1));
            Assert.Equal(c.Item7, Screen.width);
            Host.Run(0.5f);

            Assert.Equal(1, lobby);
            Assert.True(ins != null && ins.gameObject.activeSelf);
            Assert.Equal(saved ? 7 : 20, InsCommon.Ins.aTotalHeart);
            Assert.Equal(saved, ins.SceneToyland != null);
            Assert.Null(ins.SceneCave);
            Assert.Null(ins.SceneSpace);
        }
    }

    [Fact]
    public void B4_RapidRechargeCountsFocusedTimeOutOfStageThenGivesTenHearts()
    {
        InsCommon.Ins.aTotalHeart = 0;
        UISetControl ui = null;
        TimerManager timer = null;
        GameObject notice = null;
        Boot(() =>
        {
            notice = Obj("RapidRechargeNotice");
            Obj("Notice", notice).SetActive(false);
            timer = Obj("Timer").AddComponent<TimerManager>();
            timer.CountTimeText = Obj("Count", timer.gameObject, typeof(Text)).GetComponent<Text>();
            timer.TimeNidle = Obj("Needle", timer.gameObject);
            ui = Obj("ReChargeHeartSet").AddComponent<UISetControl>();
            Obj("ReChargePanel", ui.gameObject);
        });
        Host.Tick();
        Host.Broadcast("OnApplicationFocus", true);
        InsCommon.Ins.aPreviousTime = DateTime.Now.AddDays(-1); // a stale stamp: the press restarts the clock

        ui.getHeartWithTimer();
        Assert.True(InsCommon.Ins.aIsWaitingHeart);
        Assert.True(notice.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(SaveAndLoadData.checkFirstGame());
        Host.Tick();
        Assert.Equal("120초", timer.CountTimeText.text);

        Back(60);
        Assert.Equal(60, (int)InsCommon.Ins.aAccureTime);
        Assert.Equal("60초", timer.CountTimeText.text);
        Assert.Equal(90f, timer.TimeNidle.transform.rotation.eulerAngles.z, 1); // -90 - 3 * 60
        ui.getHeartWithTimer(); // pressed again while waiting: the wait goes on
        Host.Tick();
        Assert.Equal(60, (int)InsCommon.Ins.aAccureTime);

        // In a stage the clock stands still; the stage's time is counted in one step once it ends.
        InsDonDestroy.Ins.aIsInGamePlaying = true;
        Back(30);
        Assert.Equal(60, (int)InsCommon.Ins.aAccureTime);
        InsDonDestroy.Ins.aIsInGamePlaying = false;
        Host.Tick();
        Assert.Equal(90, (int)InsCommon.Ins.aAccureTime);

        // Time out of focus is dropped.
        Host.Broadcast("OnApplicationFocus", false);
        Back(100);
        Host.Broadcast("OnApplicationFocus", true);
        Host.Tick();
        Assert.Equal(90, (int)InsCommon.Ins.aAccureTime);
        Assert.Equal(0, InsCommon.Ins.aTotalHeart);

        Back(31);
        Assert.Equal(10, InsCommon.Ins.aTotalHeart);
        Assert.False(InsCommon.Ins.aIsWaitingHeart);
        Assert.False(ui.transform.GetChild(0).gameObject.activeSelf);
        Host.Tick();
        Assert.Equal("120초", timer.CountTimeText.text);
        Assert.Equal(270f, timer.TimeNidle.transform.rotation.eulerAngles.z, 1);
        Back(200);
        Assert.Equal(10, InsCommon.Ins.aTotalHeart);
    }

    /// <summary>Sets the rapid recharge's last stamp back by <paramref name="seconds"/> and runs a frame.</summary>
    static void Back(double seconds)
    {
        InsCommon.Ins.aPreviousTime = InsCommon.Ins.aPreviousTime.AddSeconds(-seconds);
        Host.Tick();
    }

    /// <summary>The lobby's StageManager with the recharge counters it shows.</summary>
    StageManager Lobby()
    {
        StageManager sm = Obj("StageManager").AddComponent<StageManager>();
        Obj("UnityAnalytics", null, typeof(UnityAnalytics));
        sm.HeartAutoRechargeSet = Obj("HeartAutoRechargeSet");
        sm.InappHeartRechargeSet = Obj("InappHeartRechargeSet");
        sm.HeartAutoRechargeText = Obj("HeartAutoRechargeText", null, typeof(Text)).GetComponent<Text>();
        sm.InappHeartRechargeText = Obj("InappHeartRechargeText", null, typeof(Text)).GetComponent<Text>();
        return sm;
    }

    [Fact]
    public void B5_AutoRechargeGivesOneHeartPerFullIntervalUpToTheBowl()
    {
        InsCommon.Ins.aTotalHeart = 15;
        StageManager sm = null;
        Boot(() => sm = Lobby());
        Host.Tick();
        InsCommonAchievement a = InsCommonAchievement.Ins;

        Auto(20);
        Assert.Equal(15, InsCommon.Ins.aTotalHeart);
        Assert.Equal("00 : 29", sm.HeartAutoRechargeText.text);
        Auto(31);
        Assert.Equal(16, InsCommon.Ins.aTotalHeart);
        Assert.InRange(a.aHeartAutoRechargeAccureTime, 1, 1.5);
        Auto(130); // a long gap: two hearts, 31 s kept toward the next
        Assert.Equal(18, InsCommon.Ins.aTotalHeart);
        Assert.InRange(a.aHeartAutoRechargeAccureTime, 31, 31.5);
        Assert.Equal("00 : 18", sm.InappHeartRechargeText.text);
        Assert.True(sm.HeartAutoRechargeSet.activeSelf);

        Auto(500); // ten intervals, but the bowl holds 20
        Assert.Equal(20, InsCommon.Ins.aTotalHeart);
        Host.Tick();
        Assert.Equal(0, a.aHeartAutoRechargeAccureTime);
        Assert.False(sm.HeartAutoRechargeSet.activeSelf);
        Assert.Equal("하트 바구니가 가득 찼습니다.", sm.HeartAutoRechargeText.text);

        InsCommon.Ins.aTotalHeart = 25;
        Auto(500);
        Assert.Equal(25, InsCommon.Ins.aTotalHeart);
    }

    /// <summary>Sets the auto recharge's last stamp back by <paramref name="seconds"/> and runs a frame.</summary>
    static void Auto(double seconds)
    {
        InsCommonAchievement.Ins.aHeartAutoRechargeStartTime = InsCommonAchievement.Ins.aHeartAutoRechargeStartTime.AddSeconds(-seconds);
        Host.Tick();
    }
}
