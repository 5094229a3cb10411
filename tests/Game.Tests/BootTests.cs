/*
 * Drives the boot scene through a test host with fake device, screen, clock, ad and network state,
 * then checks what the boot writes and opens. Boot builds scene 0's keeper objects plus any extra
 * ones a test needs. Back and Auto push the rapid and automatic heart-recharge stamps into the
 * past, so elapsed time is simulated without waiting. Serve, Installed and Lobby6 set up a local
 * bundle server, installed bundles and the download windows that the B3 tests share through
 * instance fields. Stage and Die build a playable player and kill it to step the interstitial ad
 * count.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : LobbyScene
{
    /// <summary>
    /// Captured when the test object is created, before any test changes the device model, so
    /// Dispose can put it back for later tests.
    /// </summary>
    readonly string model = SystemInfo.deviceModel;

    public override void Dispose()
    {
        // Puts back the device model that the B1 tests overwrite, then lets the base class tear
        // down the rest.
        SystemInfo.deviceModel = model;
        base.Dispose();
    }

    /// <summary>Scene 0's keepers: InsDonDestroy with its bundle list and SaveAndLoadData, plus what <paramref name="more"/> adds.</summary>
    InsDonDestroy Boot(Action more = null)
    {
        // Assigned inside the build callback, and more runs in that same callback, so any extra
        // objects join scene 0 in the same build as the keepers.
        InsDonDestroy ins = null;
        Host.Build(() =>
        {
            ins = Keeper();
            Add<SaveAndLoadData>();
            more?.Invoke();
        });
        return ins;
    }

    /// <summary>
    /// Directory.CreateDirectory returns the folder whether or not it already existed, so callers
    /// can write into it at once. The path follows Application.persistentDataPath at the moment of
    /// the call, which B1 changes for each case.
    /// </summary>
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
            // Each case starts from a reset host, its own data folder and fresh singletons, so no
            // save or preference from an earlier case can satisfy this one.
            Host.Reset();
            Host.ThrowErrors = true;
            Application.persistentDataPath = Path.Combine(DataPath, "device" + n);
            InsCommon.Ins = new InsCommon();
            InsNonGameData.Ins = new InsNonGameData();
            SystemInfo.deviceModel = c.Item1; Screen.width = c.Item2; Screen.height = c.Item3;
            // Only the second case boots over an existing save, so only it is expected to come
            // back with 7 hearts and the toyland bundle.
            bool saved = n == 1;
            if (saved)
            {
                // A save from an earlier game, and two downloaded bundles: one whole, one cut short.
                InsCommon.Ins.aTotalHeart = 7;
                InsNonGameData.Ins.aExServerFileSizeDic["scenetoyland"] = 100;
                InsNonGameData.Ins.aExServerFileSizeDic["scenecave"] = 200;
                // The toyland file matches its recorded 100 bytes, while the cave file holds only
                // 150 of the recorded 200, which is why SceneCave stays null below.
                File.WriteAllBytes(Path.Combine(BundleDir, "scenetoyland"), new byte[100]);
                File.WriteAllBytes(Path.Combine(BundleDir, "scenecave"), new byte[150]);
                new SaveAndLoadData().saveAll();
                // The singletons are replaced after saving, so the 7 hearts and the sizes can only
                // come back by loading the save during boot.
                InsCommon.Ins = new InsCommon();
                InsNonGameData.Ins = new InsNonGameData();
            }
            // -1 marks that no scene has loaded yet; the handler records the build index of each
            // loaded scene, and index 1 is the lobby.
            int lobby = -1;
            SceneManager.sceneLoaded += (s, m) => lobby = s.buildIndex;

            InsDonDestroy ins = Boot(() => Obj("LogoManager", null, typeof(LogoManager)));
            // The preferences are read straight after the build, before any time runs, so they
            // must be written during boot itself. In the third case, for instance, boot stores
            // tier 3 and camera 0 and brings the width down from 2560 to 1280.
            Assert.Equal(c.Item4, PlayerPrefs.GetInt("ApplyDevice", -1));
            Assert.Equal(c.Item5, PlayerPrefs.GetInt("Resolution", -1));
            Assert.Equal(c.Item6, PlayerPrefs.GetInt("Camera", -1));
            Assert.Equal(c.Item7, Screen.width);
            // Half a second of host time is enough for the boot to go on to the lobby.
            Host.Run(0.5f);

            Assert.Equal(1, lobby);
            Assert.True(ins != null && ins.gameObject.activeSelf);
            // Without a save, the boot leaves the starting count of 20 hearts.
            Assert.Equal(saved ? 7 : 20, InsCommon.Ins.aTotalHeart);
            // Only a whole bundle loads: cave is cut short, and space has no file in any case.
            Assert.Equal(saved, ins.SceneToyland != null);
            Assert.Null(ins.SceneCave);
            Assert.Null(ins.SceneSpace);
        }
    }

    [Fact]
    public void B4_RapidRechargeCountsFocusedTimeOutOfStageThenGivesTenHearts()
    {
        // Starting from zero hearts makes the later grant of ten easy to tell apart.
        InsCommon.Ins.aTotalHeart = 0;
        UISetControl ui = null;
        TimerManager timer = null;
        GameObject notice = null;
        Boot(() =>
        {
            notice = Dialog("RapidRechargeNotice");
            timer = Add<TimerManager>("Timer");
            timer.CountTimeText = Label("Count", timer.gameObject);
            timer.TimeNidle = Obj("Needle", timer.gameObject);
            ui = Add<UISetControl>("ReChargeHeartSet");
            Obj("ReChargePanel", ui.gameObject);
        });
        // Before the button is pressed, the countdown shows the full 120 seconds.
        Host.Tick();
        Assert.Equal("120초", timer.CountTimeText.text);
        InsCommon.Ins.aPreviousTime = DateTime.Now.AddDays(-1); // a stale stamp: the press restarts the clock

        // Pressing starts the wait: the notice's first child is shown, a save is written and the
        // accumulated time is zeroed. Because the stamp was a day old, it is also reset to about
        // now.
        ui.getHeartWithTimer();
        Assert.True(InsCommon.Ins.aIsWaitingHeart);
        Assert.True(notice.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(SaveAndLoadData.checkFirstGame());
        Assert.Equal(0, InsCommon.Ins.aAccureTime);
        Assert.InRange((DateTime.Now - InsCommon.Ins.aPreviousTime).TotalSeconds, 0, 30);
        InsCommon.Ins.aPreviousTime = DateTime.Now; // from here the test keeps the clock

        // After sixty seconds, 120 - 60 leaves 60 shown. The needle starts at -90 degrees and
        // turns 3 degrees a second, so it reaches -90 - 180 = -270, which reads back as 90.
        Back(60);
        Assert.Equal(60, (int)InsCommon.Ins.aAccureTime);
        Assert.Equal("60초", timer.CountTimeText.text);
        Assert.Equal(90f, timer.TimeNidle.transform.rotation.eulerAngles.z, 1); // -90 - 3 * 60
        ui.getHeartWithTimer(); // pressed again while waiting: the wait goes on
        Host.Tick();
        // The accumulated time still reads 60, so the second press did not zero it.
        Assert.Equal(60, (int)InsCommon.Ins.aAccureTime);

        // In a stage the clock stands still; the stage's time is counted in one step once it ends.
        InsDonDestroy.Ins.aIsInGamePlaying = true;
        Back(30);
        Assert.Equal(60, (int)InsCommon.Ins.aAccureTime);
        InsDonDestroy.Ins.aIsInGamePlaying = false;
        Host.Tick();
        // When the stage ends, the next frame adds the stage's 30 seconds at once: 60 + 30 = 90.
        Assert.Equal(90, (int)InsCommon.Ins.aAccureTime);

        // Time out of focus is dropped.
        Host.Broadcast("OnApplicationFocus", false);
        Back(100);
        Host.Broadcast("OnApplicationFocus", true);
        Host.Tick();
        // The 100 seconds spent out of focus were not added, so the total stays at 90 and no
        // hearts have been given yet.
        Assert.Equal(90, (int)InsCommon.Ins.aAccureTime);
        Assert.Equal(0, InsCommon.Ins.aTotalHeart);

        // Another 31 seconds take the total to 121, past 120, so the ten hearts arrive, the wait
        // ends and the recharge panel closes.
        Back(31);
        Assert.Equal(10, InsCommon.Ins.aTotalHeart);
        Assert.False(InsCommon.Ins.aIsWaitingHeart);
        Assert.False(ui.transform.GetChild(0).gameObject.activeSelf);
        // Once the wait is over, the countdown is back at 120 and the needle at 270, the same
        // angle as -90.
        Host.Tick();
        Assert.Equal("120초", timer.CountTimeText.text);
        Assert.Equal(270f, timer.TimeNidle.transform.rotation.eulerAngles.z, 1);
        // With no wait running, a further 200 seconds give no more hearts.
        Back(200);
        Assert.Equal(10, InsCommon.Ins.aTotalHeart);
    }

    /// <summary>Sets the rapid recharge's last stamp back by <paramref name="seconds"/> and runs a frame.</summary>
    static void Back(double seconds)
    {
        // Moving the stamp back, instead of waiting, makes the code see that many seconds passed
        // since its last frame; the Tick lets it count them.
        InsCommon.Ins.aPreviousTime = InsCommon.Ins.aPreviousTime.AddSeconds(-seconds);
        Host.Tick();
    }

    [Fact]
    public void B5_AutoRechargeGivesOneHeartPerFullIntervalUpToTheBowl()
    {
        // Fifteen hearts is below the cap of 20, so the automatic recharge runs from the start.
        InsCommon.Ins.aTotalHeart = 15;
        StageManager sm = null;
        Boot(() => sm = StageSelect());
        Host.Tick();
        InsCommonAchievement a = InsCommonAchievement.Ins;

        Auto(20);
        Assert.Equal(15, InsCommon.Ins.aTotalHeart);
        // After 20 seconds there is no heart yet and just under 30 seconds remain, shown as 00 :
        // 29, so one heart takes 50 seconds.
        Assert.Equal("00 : 29", sm.HeartAutoRechargeText.text);
        Auto(31);
        // 20 + 31 = 51 seconds: one 50-second interval gives one heart, and about 1 second carries
        // over.
        Assert.Equal(16, InsCommon.Ins.aTotalHeart);
        Assert.InRange(a.aHeartAutoRechargeAccureTime, 1, 1.5);
        Auto(130); // a long gap: two hearts, 31 s kept toward the next
        // 1 + 130 = 131 seconds: two intervals, 100 seconds, give two hearts, and 31 seconds are
        // kept.
        Assert.Equal(18, InsCommon.Ins.aTotalHeart);
        Assert.InRange(a.aHeartAutoRechargeAccureTime, 31, 31.5);
        // 50 - 31 leaves just over 18 seconds, which the in-app text also shows as 00 : 18.
        Assert.Equal("00 : 18", sm.InappHeartRechargeText.text);
        Assert.True(sm.HeartAutoRechargeSet.activeSelf);

        Auto(500); // ten intervals, but the bowl holds 20
        Assert.Equal(20, InsCommon.Ins.aTotalHeart);
        // On the next frame, with the cap reached, the carried time is cleared and the recharge
        // set is hidden in favour of the full-basket message.
        Host.Tick();
        Assert.Equal(0, a.aHeartAutoRechargeAccureTime);
        Assert.False(sm.HeartAutoRechargeSet.activeSelf);
        Assert.Equal("하트 바구니가 가득 찼습니다.", sm.HeartAutoRechargeText.text);

        // A count that is already over the cap is neither raised nor cut back.
        InsCommon.Ins.aTotalHeart = 25;
        Auto(500);
        Assert.Equal(25, InsCommon.Ins.aTotalHeart);
    }

    /// <summary>Sets the auto recharge's last stamp back by <paramref name="seconds"/> and runs a frame.</summary>
    static void Auto(double seconds)
    {
        // Works like Back, but moves the automatic recharge's start stamp, which lives in the
        // achievement singleton.
        InsCommonAchievement.Ins.aHeartAutoRechargeStartTime = InsCommonAchievement.Ins.aHeartAutoRechargeStartTime.AddSeconds(-seconds);
        Host.Tick();
    }

    /// <summary>The bundle server on this machine, with the google.com probe routed to it; its files are (name, version, size).</summary>
    void Serve(params (string, int, int)[] files)
    {
        string folder = Directory.CreateDirectory(Path.Combine(DataPath, "server")).FullName;
        // Every byte of a served file holds its version number, so a download that equals the
        // server's file also proves the right version came. versions.txt lists each file as
        // name/version before the folder is served.
        foreach (var f in files) File.WriteAllBytes(Path.Combine(folder, f.Item1), Enumerable.Repeat((byte)f.Item2, f.Item3).ToArray());
        File.WriteAllLines(Path.Combine(folder, "versions.txt"), files.Select(f => f.Item1 + "/" + f.Item2));
        Serve(folder);
    }

    /// <summary>An installed bundle: its file, recorded version and recorded size.</summary>
    void Installed(string name, int version, int size)
    {
        // The file is zero-filled, so its bytes differ from any served file, whose bytes all hold
        // its version number.
        File.WriteAllBytes(Path.Combine(BundleDir, name), new byte[size]);
        InsNonGameData.Ins.aBundleVersion[name] = version;
        InsNonGameData.Ins.aExServerFileSizeDic[name] = size;
    }

    /// <summary>
    /// Clicks the button at the second child of the window's child 12, which the B3 tests use to
    /// accept a download window.
    /// </summary>
    static void Press(Transform window) { window.GetChild(12).GetChild(1).GetComponent<Button>().onClick.Invoke(); }

    /// <summary>
    /// The unit in which the download windows show sizes: 1.5 * MB shows as 1.50MB.
    /// </summary>
    const int MB = 1024 * 1024;
    /// <summary>
    /// Set by Lobby6 and shared by the B3 tests that call it.
    /// </summary>
    InsDonDestroy ins;
    StageManager stage;
    UISetControl ui;
    Transform data, scene, offline;

    void Lobby6()
    {
        // Boots scene 0 with both download windows, the no-internet window, stage select and the
        // UI set. The keeper is then pointed at the local server's Version1 folder, and
        // StageList(6) and a 0.2 s run complete the setup.
        ins = Boot(() =>
        {
            data = Download("AdditiveDownloadData");
            scene = Download("AdditiveDownloadScene");
            offline = Download("NoInternetConnection");
            stage = StageSelect();
            ui = Add<UISetControl>("UISet");
        });
        ins.TargetServerURI = ServerUrl + "Version1/";
        StageList(6);
        Host.Run(0.2f);
    }

    [Fact]
    public void B3_OutdatedBundlesAndOneStageAreDownloadedRecordedAndSaved()
    {
        // The server holds toyland, cave and space at version 2 and tundra and food at version 1,
        // sized 1 MB, 0.5 MB, 1000 bytes, 0.75 MB and 0.25 MB.
        Serve(("scenetoyland", 2, MB), ("scenecave", 2, MB / 2), ("scenespace", 2, 1000), ("scenetundra", 1, MB * 3 / 4), ("scenefood", 1, MB / 4));
        // Toyland and cave are installed one version behind, space is current, and tundra and food
        // are absent.
        Installed("scenetoyland", 1, 10);
        Installed("scenecave", 1, 10);
        Installed("scenespace", 2, 1000);
        Lobby6();

        ins.getServerVersion();
        Assert.True(Host.RunUntil(() => ins.ServerBundleDictionary.Count == 5));
        Assert.False(ins.IsSameVersionAllChallengeAssetbundle()); // queues the two old ones: not the current one, nor the missing one
        ins.openNeedUpdateset();
        Assert.True(Host.RunUntil(() => data.gameObject.activeSelf));
        // The whole-update window totals the two outdated bundles: 1 MB + 0.5 MB = 1.50MB.
        Assert.Equal("1.50MB", data.GetChild(5).GetComponent<Text>().text);
        Press(data);
        // The save written at the end of the download is what turns checkFirstGame false.
        Assert.True(Host.RunUntil(() => !SaveAndLoadData.checkFirstGame()));
        Host.Run(0.2f);
        string folder = Path.Combine(DataPath, "server");
        foreach (string b in new[] { "scenetoyland", "scenecave" })
        {
            // Byte equality with the server's file shows that version 2 was fetched, since each
            // served byte holds its version.
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, b)), File.ReadAllBytes(Path.Combine(BundleDir, b)));
            Assert.Equal(2, InsNonGameData.Ins.aBundleVersion[b]);
            Assert.Equal(new FileInfo(Path.Combine(folder, b)).Length, InsNonGameData.Ins.aExServerFileSizeDic[b]);
        }
        Assert.NotNull(ins.SceneToyland);
        Assert.Null(ins.SceneTundra);

        // Stage 7's window offers food at 0.25 MB, and the UI set's stage 5 window offers tundra
        // at 0.75 MB; each window closes once its download is accepted.
        stage.openDownloadNewSceneSet(7);
        Assert.True(Host.RunUntil(() => scene.GetChild(0).GetComponent<Text>().text == "7"));
        Assert.Equal("0.25MB", scene.GetChild(5).GetComponent<Text>().text);
        Press(scene);
        Assert.True(Host.RunUntil(() => !scene.gameObject.activeSelf));
        ui.openDownloadNewSceneSet(5);
        Assert.True(Host.RunUntil(() => scene.GetChild(0).GetComponent<Text>().text == "5"));
        Assert.Equal("0.75MB", scene.GetChild(5).GetComponent<Text>().text);
        Press(scene);
        Assert.True(Host.RunUntil(() => !scene.gameObject.activeSelf));
        Host.Run(0.2f);
        Assert.NotNull(ins.SceneFood);
        Assert.NotNull(ins.SceneTundra);

        // The saved records come back, and both checks agree on every stage.
        new SaveAndLoadData().Load();
        Assert.Equal(MB / 4, InsNonGameData.Ins.aExServerFileSizeDic["scenefood"]);
        Assert.Equal(1, InsNonGameData.Ins.aBundleVersion["scenetundra"]);
        // Every stage from 1 to 7 now has a whole bundle of the current version.
        for (int i = 1; i < 8; i++)
        {
            Assert.True(ins.checkEachStageValid(i));
            Assert.True(ins.checkEachStageVersionInform(i));
        }
        // No step in this run fell back to the no-internet window.
        Assert.False(offline.gameObject.activeSelf);
    }

    [Fact]
    public void B3_WithTheServerDownNoInternetShowsAndNothingIsRecorded()
    {
        // Only toyland is newer on the server; it is installed at version 1 as a 10-byte file.
        Serve(("scenetoyland", 2, 1000), ("scenecave", 1, 1000), ("scenespace", 1, 1000), ("scenetundra", 1, 1000), ("scenefood", 1, 1000));
        Installed("scenetoyland", 1, 10);
        Lobby6();
        ins.getServerVersion();
        Assert.True(Host.RunUntil(() => ins.ServerBundleDictionary.Count == 5));
        Assert.False(ins.IsSameVersionAllChallengeAssetbundle());
        ins.openNeedUpdateset();
        Assert.True(Host.RunUntil(() => data.gameObject.activeSelf));
        stage.openDownloadNewSceneSet(7);
        Assert.True(Host.RunUntil(() => scene.GetChild(0).GetComponent<Text>().text == "7"));
        // The server stops only after both windows have opened, so the failures come from the
        // downloads themselves.
        Server.Stop();

        Press(scene); // one stage's download
        Assert.True(Host.RunUntil(() => offline.gameObject.activeSelf));
        Assert.False(scene.gameObject.activeSelf);
        offline.gameObject.SetActive(false);
        Press(data); // the whole-update download
        Assert.True(Host.RunUntil(() => offline.gameObject.activeSelf));
        Assert.False(data.gameObject.activeSelf);
        offline.gameObject.SetActive(false);
        ui.openDownloadNewSceneSet(5); // the pop-up itself
        Assert.True(Host.RunUntil(() => offline.gameObject.activeSelf));
        Host.Run(0.2f);

        // The version, size, file count and absent save show that none of the three failures wrote
        // anything, and stage 7's food bundle is still missing.
        Assert.Equal(1, InsNonGameData.Ins.aBundleVersion["scenetoyland"]);
        Assert.Equal(10, InsNonGameData.Ins.aExServerFileSizeDic["scenetoyland"]);
        Assert.Single(InsNonGameData.Ins.aBundleVersion);
        Assert.Single(Directory.GetFiles(BundleDir));
        Assert.True(SaveAndLoadData.checkFirstGame());
        Assert.False(ins.checkEachStageValid(7));
    }

    [Fact]
    public void B3_AnErrorAnswerSavesNoBundleAndAnUnreadableListKeepsTheOldOne()
    {
        Serve(("scenetoyland", 2, 1000), ("scenecave", 1, 1000), ("scenespace", 1, 1000), ("scenetundra", 1, 1000), ("scenefood", 1, 1000));
        Installed("scenetoyland", 1, 10);
        Installed("scenecave", 1, 2000); // longer than the server's file
        Lobby6();
        // Clearing the shared log, under the lock the test uses for it, means the waits below only
        // match lines produced by this test's steps.
        lock (Debug.Lines) Debug.Lines.Clear();
        ins.getServerVersion();
        Assert.True(Host.RunUntil(() => ins.ServerBundleDictionary.Count == 5));
        Assert.False(ins.IsSameVersionAllChallengeAssetbundle());
        ins.getFileSizeFromServer();
        ins.getFileSizeFromServer(); // a second call refreshes the sizes
        ins.getAssetbundleFromServer("scenecave"); // written over the old file, not into it
        // The old 2000-byte file ends at the server's 1000 bytes instead of keeping its tail, and
        // version 1 is recorded.
        Assert.True(Host.RunUntil(() => new FileInfo(Path.Combine(BundleDir, "scenecave")).Length == 1000 && InsNonGameData.Ins.aBundleVersion["scenecave"] == 1));
        ins.openNeedUpdateset();
        Assert.True(Host.RunUntil(() => data.gameObject.activeSelf));
        ui.openDownloadNewSceneSet(5);
        Assert.True(Host.RunUntil(() => scene.GetChild(0).GetComponent<Text>().text == "5"));

        // The files go from the server after the pop-ups opened: each download is answered 404.
        string folder = Path.Combine(DataPath, "server");
        foreach (string b in new[] { "scenetoyland", "scenetundra", "scenecave" }) File.Delete(Path.Combine(folder, b));
        Press(scene);
        Assert.True(Host.RunUntil(() => offline.gameObject.activeSelf));
        Assert.False(scene.gameObject.activeSelf);
        offline.gameObject.SetActive(false);
        Press(data);
        Assert.True(Host.RunUntil(() => offline.gameObject.activeSelf));
        Assert.False(data.gameObject.activeSelf);
        offline.gameObject.SetActive(false);
        stage.openDownloadNewSceneSet(7);
        Assert.True(Host.RunUntil(() => scene.GetChild(0).GetComponent<Text>().text == "7"));
        File.Delete(Path.Combine(folder, "scenefood"));
        Press(scene);
        Assert.True(Host.RunUntil(() => offline.gameObject.activeSelf));
        ins.getAssetbundleFromServer("scenecave");
        // The second cave request may end in either log line; the checks that follow only need it
        // to have finished.
        Assert.True(Host.RunUntil(() => { lock (Debug.Lines) return Debug.Lines.Any(l => l.Contains("scenecave download failed") || l.StartsWith("Save From Server")); }));
        // Every failed download left its version, file and size as they were: toyland stays at
        // version 1 and 10 bytes, cave keeps the 1000 bytes fetched earlier, and no save was
        // written.
        Assert.Equal(new[] { 1, 1 }, new[] { "scenetoyland", "scenecave" }.Select(b => InsNonGameData.Ins.aBundleVersion[b]));
        Assert.Equal(2, InsNonGameData.Ins.aBundleVersion.Count);
        Assert.Equal(10, new FileInfo(Path.Combine(BundleDir, "scenetoyland")).Length);
        Assert.Equal(1000, new FileInfo(Path.Combine(BundleDir, "scenecave")).Length);
        Assert.Equal(2, Directory.GetFiles(BundleDir).Length);
        Assert.True(SaveAndLoadData.checkFirstGame());

        // With the server's port closed the list can't be read: the last one stays and nothing throws.
        using (Socket closed = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            // The socket is bound but never listens, so the port stays taken and connections to it
            // are refused for as long as the socket lives.
            closed.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            ins.TargetServerURI = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndPoint).Port + "/";
            ins.getServerVersion();
            ins.openNeedUpdateset();
            ui.openDownloadNewSceneSet(5);
            stage.openDownloadNewSceneSet(7);
            // The wait is for four failures, one per call above. Either log form ends the wait,
            // and the check after the block then requires that none of them were exceptions.
            Assert.True(Host.RunUntil(() => { lock (Debug.Lines) return Debug.Lines.Count(l => l.Contains("Error URL invalid") || l.StartsWith("Exception")) >= 4; }));
        }
        // The bundle name list built before the port closed is kept unchanged.
        Assert.Equal(new[] { "scenespace", "scenefood" }, ins.BundleNameList);
        lock (Debug.Lines) Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
    }

    /// <summary>A stage's player with what Health and PlayerMove find, and the ad managers.</summary>
    Health Stage()
    {
        SpawnManager.Ins = new SpawnManager(); // its coin and crown counts only
        Health h = null;
        Host.Build(() =>
        {
            foreach (string n in new[] { "InGameUIFailSet", "InGameUIWinSet", "InGameUICheckPointSet", "ReChargeHeartSet", "GetFlyMessage", "RanKModeUIFailSet", "GetHeartAni(Timer)" })
                Dialog(n);
            Panel("Best", 2, Obj("BestScoreAni"));
            Obj("NowProgressText", null, typeof(Text));
            Obj("ManagerSet");
            Obj("AdmobManager", null, typeof(AdmobManager));
            Obj("VungleADSManager", null, typeof(VungleADSManager));
            GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow));
            GameObject player = Obj("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CharacterMotor));
            foreach (string n in new[] { "Floor", "Body", "Shadow", "CameraPoint" }) Obj(n, player);
            // Child 2 of the player is Shadow, so the jump particles sit under it.
            Obj("Jump", player.transform.GetChild(2).gameObject, typeof(ParticleSystem));
            PlayerMove move = player.AddComponent<PlayerMove>();
            move.mainCam = cam.transform;
            move.StartPoint = Obj("StartPoint");
            move.EndPoint = Obj("EndPoint");
            // The end point is placed 100 units along z.
            move.EndPoint.transform.position = new Vector3(0, 0, 100);
            h = player.AddComponent<Health>();
            h.MobileCanvas = Obj("MobileCanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
            h.ReadyGoSet = Obj("ReadyGoSet");
            h.ChangeEffect = Obj("ChangeEffect");
            h.InGameUI = Obj("InGameUI");
        });
        return h;
    }

    /// <summary>A game over: the death, its 0.5 s pause, and the ad's frame.</summary>
    static void Die(Health h)
    {
        // Cleared first so that the same player can die again on every call.
        h.IsDead = false;
        h.Death();
        Host.Run(0.6f);
    }

    [Fact]
    public void B6_AnInterstitialComesAtTheIntervalAfterItsPreloadAndNeverForABundleBuyer()
    {
        InsDonDestroy ins = Boot();
        // Vungle is preferred but has no ad, so nothing is filled from it at the start.
        ins.IsVungleFirst = true;
        Vungle.Available = false; // no Vungle ad to fill at start
        Host.Tick(); // the boot scene's first frame, before the stage
        Health h = Stage();
        Host.Tick();

        ins.startAdmobPattern2();
        // The host runs in half-second steps: at 64.5 s the count still reads 1, and by 65.5 s the
        // timer has set it to the full interval.
        Host.Run(64.5f, 0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("AdMobValue", 1));
        Host.Run(1f, 0.5f);
        Assert.Equal(ins.AdmobPlayInterval, PlayerPrefs.GetInt("AdMobValue", 1));
        Vungle.Available = true;

        Die(h); // at the interval: one ad, by either network, and the count starts over
        Assert.Equal(1, InterstitialAd.Shown.Count + Vungle.Played.Count);
        Assert.Equal(1, PlayerPrefs.GetInt("AdMobValue", 1));
        Assert.Equal(0, ins.AdmobPlayIntervalStartTime_);

        // Each death raises the count by one. Starting from 1, the deaths for n = 2 up to interval
        // - 1 leave it at interval - 1, asserted as 4, so the interval here is 5.
        for (int n = 2; n < ins.AdmobPlayInterval; n++) Die(h);
        Assert.Equal(4, PlayerPrefs.GetInt("AdMobValue", 1));
        Assert.False(Vungle.isAdvertAvailable("YOUR_INTERSTITIAL_PLACEMENT_ID"));
        Die(h); // one step before: the Vungle placement is loaded, nothing shown
        Assert.True(Vungle.isAdvertAvailable("YOUR_INTERSTITIAL_PLACEMENT_ID"));
        Assert.Equal(1, InterstitialAd.Shown.Count + Vungle.Played.Count);

        // Once the bundle is bought, deaths at the interval show no ad and the count stays at the
        // interval.
        InsNonGameData.Ins.aIsBuyBundleProduct = true;
        Die(h);
        Die(h);
        Assert.Equal(1, InterstitialAd.Shown.Count + Vungle.Played.Count);
        Assert.Equal(ins.AdmobPlayInterval, PlayerPrefs.GetInt("AdMobValue", 1));
    }

    [Fact]
    public void B1_TheDeviceIsDetectedOncePerInstallAndStoredSettingsApply()
    {
        SystemInfo.deviceModel = "SM-G160N"; // a model the code sends to the lowest resolution
        // For this model, boot stores the lowest resolution and a camera offset of -20, and sets
        // the width to 640.
        InsDonDestroy ins = Boot();
        Assert.Equal((int)AntiAliasingType.ANTI_ALIASINGE_OFF, PlayerPrefs.GetInt("Resolution", -1));
        Assert.False(PlayerPrefs.HasKey("ApplyDevice")); // in neither list: no tier stored, the middle one applies
        Assert.Equal(-20, PlayerPrefs.GetInt("Camera", -1));
        Assert.Equal(640, Screen.width);

        SystemInfo.deviceModel = "SM-G950F";
        // Detection already happened for this install, so a later start with a flagship model
        // leaves the tier unset and the width unchanged.
        ins.screenResolution(); // a later start: not detected again
        Assert.False(PlayerPrefs.HasKey("ApplyDevice"));
        Assert.Equal(640, Screen.width);

        PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.X_SERIES); // as the settings' quality and resolution cycles store them
        PlayerPrefs.SetInt("Resolution", (int)AntiAliasingType.ANTI_ALIASING_SAMPLE8);
        ins.screenResolution();
        // The stored tier and resolution now decide: the X series tier with 8-sample anti-aliasing
        // gives antiAliasing 3, camera 0 and a 2560 x 1440 screen.
        Assert.Equal(3, QualitySettings.antiAliasing);
        Assert.Equal(0, PlayerPrefs.GetInt("Camera", -1));
        Assert.Equal(2560, Screen.width);
        Assert.Equal(1440, Screen.height);
        PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.HIGH_END);
        // With the same stored resolution, the high-end tier sets antiAliasing to 0 and the camera
        // to -40.
        ins.screenResolution();
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(-40, PlayerPrefs.GetInt("Camera", -1));
    }

    [Fact]
    public void B3_AStageBundleCountsOnlyWhenWholeAndItsVersionOnlyWhenCurrent()
    {
        InsDonDestroy ins = Boot();
        Host.Run(0.2f);
        // The server versions are set by hand, so this test needs no server.
        ins.ServerBundleDictionary["scenetoyland"] = 2;
        ins.ServerBundleDictionary["scenecave"] = 2;
        foreach (int i in new[] { 0, 1, 6, 8, 9, 14 }) // built in, or with no bundle
            Assert.True(ins.checkEachStageValid(i) && ins.checkEachStageVersionInform(i));
        Assert.False(ins.checkEachStageValid(2)); // no file
        File.WriteAllBytes(Path.Combine(BundleDir, "scenetoyland"), new byte[50]);
        Assert.False(ins.checkEachStageValid(2)); // no size recorded
        InsNonGameData.Ins.aExServerFileSizeDic["scenetoyland"] = 60;
        Assert.False(ins.checkEachStageValid(2)); // cut short
        InsNonGameData.Ins.aExServerFileSizeDic["scenetoyland"] = 50;
        Assert.True(ins.checkEachStageValid(2));
        Assert.False(ins.checkEachStageVersionInform(2)); // no version recorded
        InsNonGameData.Ins.aBundleVersion["scenetoyland"] = 1;
        Assert.False(ins.checkEachStageVersionInform(2));
        InsNonGameData.Ins.aBundleVersion["scenetoyland"] = 2;
        Assert.True(ins.checkEachStageVersionInform(2));

        // Loading takes only the whole bundles, and the all-stages check holds once every listed stage's bundle is whole.
        ins.loadAssetbundle();
        Host.Run(0.2f);
        // loadAssetbundle takes toyland, which is now whole, and skips cave, which has no file.
        Assert.NotNull(ins.SceneToyland);
        Assert.Null(ins.SceneCave);
        // The list holds four empty stage entries. With cave still missing, the all-stages check
        // fails; writing a whole 70-byte cave bundle and recording its size makes it pass.
        ins.StageInformList = Enumerable.Range(0, 4).Select(i => new InsDonDestroy.StageInform()).ToList();
        Assert.False(ins.isExistAllChallengeAssetbundle());
        File.WriteAllBytes(Path.Combine(BundleDir, "scenecave"), new byte[70]);
        InsNonGameData.Ins.aExServerFileSizeDic["scenecave"] = 70;
        Assert.True(ins.isExistAllChallengeAssetbundle());
    }
}
