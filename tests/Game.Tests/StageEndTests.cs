using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds the scenes of a stage and of the mini-game as the scripts find them: UI sets are active
/// wrappers whose inactive child 0 is the panel; the player's children are 0 floor checks, 1 body,
/// 2 shadow (with the jump particle), 3 camera point, and the character skin becomes child 4.
/// </summary>
public abstract class SceneTest : GameTest
{
    protected GameObject player;
    protected GameServer server;
    readonly IWebProxy proxy = HttpClient.DefaultProxy;

    protected SceneTest()
    {
        for (int i = 0; i < 3; i++)
        {
            InsDonDestroy.Ins.StageInformList.Add(new InsDonDestroy.StageInform { StageTitle_ = "Stage" + i, StageIndex = i, StageSortIndex = i });
            InsDonDestroy.Ins.SceneNames_OrderbyIndex.Add("Stage" + i);
            InsDonDestroy.Ins.StageLevelDevelopInformList.Add(new InsDonDestroy.StageLevelDevelopInform { IsEasyStageDeveloped = true });
        }
        InsDonDestroy.Ins.NormalFont = new Font();
        InsDonDestroy.Ins.KoreanFont = new Font();
        lock (Debug.Lines) Debug.Lines.Clear();
    }

    public override void Dispose()
    {
        server?.Stop();
        HttpClient.DefaultProxy = proxy;
        base.Dispose();
        // A script exception in a coroutine is only logged: it fails the test here.
        lock (Debug.Lines) Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
    }

    /// <summary>The local server; the google.com probe is routed to it.</summary>
    protected void StartServer()
    {
        server = new GameServer();
        server.Start(0, DataPath);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port) { BypassProxyOnLocal = true };
    }

    protected static GameObject Set(string name, int children = 2, GameObject parent = null)
    {
        GameObject set = Obj(name, parent, typeof(Animator));
        Panel(name + "Panel", children, set).SetActive(false);
        return set;
    }

    protected static GameObject Shown(string set) { return GameObject.Find(set).transform.GetChild(0).gameObject; }

    /// <summary>What a stage and the mini-game both hold: camera, counters, pop-up sets, loading screen, save.</summary>
    protected static void Ui()
    {
        Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow));
        Obj("NowCoinText", null, typeof(Text));
        Obj("NowProgressText", null, typeof(Text));
        foreach (string s in new[] { "GetHeartAni(UnityAds)", "GetWingAni(UnityAds)", "GetHeartAni(Timer)", "GetCrownAni", "BestScoreAni",
            "InGameUIFailSet", "InGameUICheckPointSet", "ReChargeHeartSet", "GetFlyMessage", "RanKModeUIFailSet", "InGameUIPauseSet",
            "NotEnoughKey", "NextStageOpenNotice", "NotExistNextStg" }) Set(s);
        Set("LoadingSet", 6);
        if (SaveAndLoadData.InsSaveLoad == null) Obj("SaveAndLoadData", null, typeof(SaveAndLoadData));
        GameObject manager = Obj("ManagerSet", null, typeof(UIManager));
        SpawnManager spawn = manager.AddComponent<SpawnManager>();
        spawn.PropsTop = Obj("PropsTop");
        spawn.LandingEffect = Obj("LandingEffect", null, typeof(ParticleSystem));
    }

    /// <summary>The player with its move script and Health, on the way from StartPoint (z 0) to EndPoint (z 100).</summary>
    protected GameObject Player<T>() where T : Component
    {
        player = Obj("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CharacterMotor));
        Obj("Check", Obj("FloorChecks", player));
        Obj("Body", player);
        Obj("JumpParticle", Obj("Shadow", player), typeof(ParticleSystem));
        Obj("CameraPoint", player);
        T move = player.AddComponent<T>();
        GameObject end = Obj("EndPoint");
        end.transform.position = new Vector3(0, 0, 100);
        foreach (var f in new[] { ("mainCam", (object)GameObject.Find("Main Camera").transform), ("floorChecks", player.transform.GetChild(0)),
            ("StartPoint", Obj("StartPoint")), ("EndPoint", end), ("DoorPoint", end), ("NowProgressText", GameObject.Find("NowProgressText").GetComponent<Text>()) })
            typeof(T).GetField(f.Item1)?.SetValue(move, f.Item2);
        Health health = player.AddComponent<Health>();
        health.ChangeEffect = Obj("ChangeEffect");
        health.MobileCanvas = Obj("MobileCanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
        health.ReadyGoSet = Obj("ReadyGoSet");
        health.InGameUI = Obj("InGameUI");
        return player;
    }

    protected static int Sent(string category) { return Tapjoy.Tracked.Count(e => e.Category == category); }

    /// <summary>A restart: the player data comes back from the save file.</summary>
    protected static void Restart()
    {
        InsCommon.Ins = new InsCommon();
        InsNonGameData.Ins = new InsNonGameData();
        InsTapjoyData.Ins = new InsTapjoyData();
        SaveAndLoadData.InsSaveLoad.Load();
    }
}

public class StageEndTests : SceneTest
{
    GameObject end;

    /// <summary>Loads stage <paramref name="stage"/>'s scene and fills it, then runs its first frame.</summary>
    void Stage(int stage, Action more = null)
    {
        InsCommon.Ins.aSelectedStageIndex = stage;
        SceneManager.LoadScene("Stage" + stage);
        Host.Build(() =>
        {
            Ui();
            Obj("InsDonDestroy");
            Obj("DualTouchControls", null, typeof(Canvas));
            GameObject win = Obj("InGameUIWinSet", null, typeof(UISetControl));
            GameObject panel = Obj("WinPanel", win);
            foreach (string s in new[] { "ProgressTextForWin", "KeyReward", "CoinTextForWin", "CoronaTextForWin" }) Obj(s, panel, typeof(Text));
            panel.SetActive(false);
            Player<PlayerMove>();
            end = Obj("EndTrigger", null, typeof(BoxCollider), typeof(EndTrigger));
            more?.Invoke();
        });
        Host.Tick();
    }

    void Clear(int coins, int crowns)
    {
        for (int i = 0; i < coins; i++) SpawnManager.Ins.plusCoin();
        SpawnManager.Ins.CrownNumber = crowns;
        Host.Send(end, "OnTriggerEnter", player.GetComponent<Collider>());
    }

    static UISetControl Menu() { return GameObject.Find("InGameUIWinSet").GetComponent<UISetControl>(); }
    static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void G9_StageClear_BanksSavesAndGivesKeysOnTheFirstClearOnly()
    {
        InsCommon.Ins.aTotalCoin = 100;
        Stage(1);
        GameObject panel = Shown("InGameUIWinSet");

        // A dead player, or anything not named Player, clears nothing.
        player.GetComponent<Health>().IsDead = true;
        Clear(7, 2);
        Host.Send(end, "OnTriggerEnter", Obj("Ball", null, typeof(BoxCollider)).GetComponent<Collider>());
        Host.Run(7f);
        Assert.Equal(100, InsCommon.Ins.aTotalCoin);
        Assert.False(panel.activeSelf);
        Assert.False(InsNonGameData.Ins.getIntergrationStageClear(1));

        player.GetComponent<Health>().IsDead = false;
        Host.Send(end, "OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal(107, InsCommon.Ins.aTotalCoin);
        Assert.Equal(7, InsCommon.Ins.getStageMaxCoin(1));
        Assert.Equal(2, InsCommon.Ins.getStageMaxCrown(1));
        Assert.Equal(1f, InsCommon.Ins.getStageMaxPercent(1));
        Host.Run(5.9f);
        Assert.False(panel.activeSelf);
        Host.Run(0.2f);
        Assert.True(panel.activeSelf);
        Assert.Equal(new[] { "100%", "7", "2" }, new[] { Label("ProgressTextForWin"), Label("CoinTextForWin"), Label("CoronaTextForWin") });
        Assert.True(panel.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(2, InsCommon.Ins.aTotalKey);
        Assert.True(InsCommon.Ins.getEachStageIsClear(1));

        // A second clear with fewer coins banks them, keeps the best and gives no keys.
        Stage(1);
        Clear(3, 1);
        Host.Run(6.1f);
        Assert.Equal(110, InsCommon.Ins.aTotalCoin);
        Assert.Equal(7, InsCommon.Ins.getStageMaxCoin(1));
        Assert.Equal(2, InsCommon.Ins.aTotalKey);
        Assert.Equal("3", Label("CoinTextForWin"));
        Assert.False(Shown("InGameUIWinSet").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void G9_RankClear_PostsTheScoreAndFillsTheRankClearPanel()
    {
        StartServer();
        InsDonDestroy.Ins.aIsRankMode = true;
        RankModeInGameClearSet rank = null;
        Stage(2, () =>
        {
            Obj("RankManager", null, typeof(RankManager)).GetComponent<RankManager>().serverURL = "http://127.0.0.1:" + server.Port + "/";
            GameObject panel = Set("RankModeUIClearSet").transform.GetChild(0).gameObject;
            rank = panel.AddComponent<RankModeInGameClearSet>();
            rank.ProgressText = panel.GetComponent<Text>();
            rank.CoinText = panel.transform.GetChild(0).GetComponent<Text>();
            rank.CrownText = panel.transform.GetChild(1).GetComponent<Text>();
        });
        Clear(4, 1);
        Assert.Equal(4, InsCommon.Ins.aTotalCoin);
        Assert.Equal(0f, InsCommon.Ins.getStageMaxPercent(2));

        // Passed the end (100) + 4 coins x 3 + 1 crown x 50 + cleared (200), under the default nickname.
        HttpClient http = new HttpClient();
        Assert.True(Host.RunUntil(() => http.GetStringAsync("http://127.0.0.1:" + server.Port + "/rank?stage=2").Result.Contains("닉네임없음,362"), 5f));
        Host.Run(6.1f);
        Assert.True(rank.gameObject.activeSelf);
        Assert.Equal(new[] { "100%", "4", "1" }, new[] { rank.ProgressText.text, rank.CoinText.text, rank.CrownText.text });
        Assert.False(InsNonGameData.Ins.getIntergrationStageClear(2));
    }
}
