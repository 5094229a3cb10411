// The start: does the Unity player's part for one short play, and prints what the game's code did.
// It builds the scenes (objects and inspector values), ticks frames, presses the play button,
// delivers the contacts with the coins, the crown, the props' end lines and the goal; every rule and
// number printed comes from src/.
// Run: dotnet run --project example (a second run loads the save the first one wrote).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// This machine's settings: a data folder that outlives the run, and the local server for every request.
Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-example");
// The server starts before anything else so that its port can go into the proxy and into
// InsDonDestroy.TargetServerURI; after Start, the port is read back from server.Port.
GameServer server = new GameServer();
server.Start(0, null);
// With BypassProxyOnLocal set, requests to local addresses such as the server's own URI go
// straight to it. HttpClient requests that use the default proxy are sent through the local
// server.
System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + server.Port) { BypassProxyOnLocal = true };
Host.ThrowErrors = true;
string[] stages = { "City", "Fantasy", "Jungle" };
// The build order sets the indexes the code waits on: Logo is 0, Lobby 1, and City, Fantasy and
// Jungle are 2, 3 and 4.
SceneManager.BuildScenes = new[] { "Logo", "Lobby" }.Concat(stages).ToList();
Console.WriteLine("data folder: " + Application.persistentDataPath + (SaveAndLoadData.checkFirstGame() ? " (no save yet)" : " (save found)"));

// Scene 0, as the player loads it.
Host.Build(() =>
{
    InsDonDestroy ins = Obj("InsDonDestroy").AddComponent<InsDonDestroy>();
    ins.TargetServerURI = "http://127.0.0.1:" + server.Port + "/";
    ins.SceneNames_OrderbyIndex = stages.ToList();
    // StageIndex and StageSortIndex both equal the stage's position: City is 0, Fantasy 1 and
    // Jungle 2. City's 0 is the index that StagePlay(0) and aIntegrationStageScoreArr[0] use
    // below.
    ins.StageInformList = stages.Select((s, i) => new InsDonDestroy.StageInform { StageTitle_ = s, StageIndex = i, StageSortIndex = i }).ToList();
    int[] keys = { 2, 3, 4, 5, 7, 10, 11, 12, 13 };
    string[] bundles = { "scenetoyland", "scenecave", "scenespace", "scenetundra", "scenefood", "scenecityhard", "scenefantasyhard", "sceneghost", "scenehonesty" };
    // Keys and bundle names pair by position, 2 with scenetoyland and 13 with scenehonesty, so the
    // two arrays must keep the same length; a shorter bundles array throws
    // IndexOutOfRangeException.
    ins.AssetbundleIndexNameList = keys.Select((k, i) => new InsDonDestroy.AssetbundleIndexNameClass { IndexKey = k, AssetbundleNameValue = bundles[i] }).ToList();
    ins.NormalFont = new Font { name = "NormalFont" };
    ins.KoreanFont = new Font { name = "KoreanFont" };
    Obj("SaveAndLoadData", null, typeof(SaveAndLoadData));
    Obj("LogoManager", null, typeof(LogoManager));
    Obj("UnityAnalytics", null, typeof(UnityAnalytics));
});

// The next scenes are filled as they load.
Button play = null;
// FillLobby and FillStage assign these when their scenes load, and they stay null until then, so
// each use below comes after a wait for its scene.
GameObject player = null, endTrigger = null, winSet = null;
// FillStage appends every coin, crown and end line here, and the run loop walks this list to
// deliver contacts.
List<GameObject> triggers = new List<GameObject>();
// It is subscribed before the first wait, so the lobby is filled as soon as it loads; a scene that
// is neither Lobby nor one of the stages gets nothing.
SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name == "Lobby") FillLobby();
    else if (stages.Contains(scene.name)) FillStage();
};

// This waits until build index 1, Lobby, is active, with 10f passed as the limit.
Host.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 10f);
Console.WriteLine("boot: the game opened build index " + SceneManager.GetActiveScene().buildIndex + " (" + SceneManager.GetActiveScene().name + ")");
// The totals are stored here so the prints after play and after the return home can show before
// and after.
int heartsBefore = InsCommon.Ins.aTotalHeart, coinsBefore = InsCommon.Ins.aTotalCoin, keysBefore = InsCommon.Ins.aTotalKey;
Console.WriteLine("lobby: hearts " + heartsBefore + ", coins " + coinsBefore + ", keys " + keysBefore);

// The listener added in FillLobby calls StageManager.StagePlay(0); the heart count printed next
// shows whatever that costs.
play.onClick.Invoke();
Host.RunUntil(() => SceneManager.GetActiveScene().name == stages[0], 10f);
Console.WriteLine("play pressed: scene " + SceneManager.GetActiveScene().name + " loaded, hearts " + heartsBefore + " -> " + InsCommon.Ins.aTotalHeart);

// The ready screen plays; its last animation frame calls closeReadySet.
Host.Run(2f);
// After two seconds of the ready screen, the call that its last animation frame would make is made
// directly, and the run's timing starts here.
player.GetComponent<Health>().closeReadySet();
float start = Time.time;
HashSet<GameObject> touched = new HashSet<GameObject>();
while (player.transform.position.z < endTrigger.transform.position.z && Time.time - start < 60f)
{
    // Each pass advances one frame.
    Host.Tick();
    // The player enters each shown trigger it reaches, once.
    foreach (GameObject t in triggers)
        if (t.activeInHierarchy && player.transform.position.z >= t.transform.position.z && touched.Add(t))
            Host.Send(t, "OnTriggerEnter", player.GetComponent<Collider>());
}
Console.WriteLine("run: " + (Time.time - start).ToString("N1") + " s to z " + player.transform.position.z.ToString("N1")
    + ", progress " + player.GetComponent<PlayerMove>().NowProgressText.text + "%, coins " + SpawnManager.Ins.CoinNumber + " and crowns " + SpawnManager.Ins.CrownNumber + " taken by contact");

// The goal contact is sent even when the loop ended on the 60-second limit.
Host.Send(endTrigger, "OnTriggerEnter", player.GetComponent<Collider>());
// 6.5 seconds are run so the clear screen has time to appear before it is read.
Host.Run(6.5f);
// Child order follows Panel's arguments: 0 ExitButton, 1 KeyReward, 2 ProgressTextForWin, 3
// CoinTextForWin and 4 CoronaTextForWin.
GameObject panel = winSet.transform.GetChild(0).gameObject;
Console.WriteLine("goal: clear screen " + (panel.activeSelf ? "shown" : "not shown") + ", key reward " + (panel.transform.GetChild(1).gameObject.activeSelf ? "shown" : "not shown")
    + ", coins on it " + panel.transform.GetChild(3).GetComponent<Text>().text);

// The clear screen's exit button goes home.
panel.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
// The exit button's listener, exitGameForStage, leads back to the lobby; the values below are read
// once the lobby is active.
Host.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 10f);
// Slot 0 is City, the stage that StagePlay(0) started.
StageScore best = InsNonGameData.Ins.aIntegrationStageScoreArr[0];
Console.WriteLine("back in " + SceneManager.GetActiveScene().name + ": hearts " + heartsBefore + " -> " + InsCommon.Ins.aTotalHeart
    + ", coins banked " + coinsBefore + " -> " + InsCommon.Ins.aTotalCoin + ", keys " + keysBefore + " -> " + InsCommon.Ins.aTotalKey);
// Percent is multiplied by 100 and rounded by N0, so a stored 0.5 prints as 50.
Console.WriteLine("stage " + stages[0] + " saved: coins " + best.Coin + ", crowns " + best.Crown + ", percent " + (best.Percent * 100f).ToString("N0") + ", cleared " + best.Clear);
Console.WriteLine("save file: " + SaveAndLoadData.SavePath + (File.Exists(SaveAndLoadData.SavePath) ? " (" + new FileInfo(SaveAndLoadData.SavePath).Length + " bytes)" : " (missing)"));
// Only log lines that start with Exception are counted.
Console.WriteLine("script errors logged: " + Debug.Lines.Count(l => l.StartsWith("Exception")));
server.Stop();
return 0;

// The object is parented first, then gets its components in the order given, and is returned for
// more setup.
static GameObject Obj(string name, GameObject parent = null, params Type[] components)
{
    GameObject go = new GameObject(name);
    if (parent != null) go.transform.SetParent(parent.transform);
    foreach (Type t in components) go.AddComponent(t);
    return go;
}

// A wrapper the scripts find by name, holding its panel as an inactive child 0.
static GameObject Panel(string name, params string[] texts)
{
    // The wrapper stays active so a lookup by name finds it, while its panel starts hidden.
    GameObject wrap = Obj(name);
    GameObject panel = Obj(name + "Panel", wrap);
    // Each named child gets both a Text and a Button, in argument order, so GetChild(n) returns
    // the n-th name.
    foreach (string t in texts) Obj(t, panel, typeof(Text), typeof(Button));
    panel.SetActive(false);
    return wrap;
}

// Sets the world position and returns the same object, so creating and placing fit in one
// expression.
static GameObject At(GameObject go, float x, float y, float z) { go.transform.position = new Vector3(x, y, z); return go; }

void FillLobby()
{
    StageManager sm = Obj("StageManager").AddComponent<StageManager>();
    sm.LockMessageSet = Obj("LockMessageSet");
    sm.NoSansoView = Obj("NoSansoView");
    sm.NotEnoughCharacter = Obj("NotEnoughCharacter");
    // The lock, NoSansoView and not-enough-character messages start hidden; the two heart recharge
    // sets stay shown.
    foreach (GameObject g in new[] { sm.LockMessageSet, sm.NoSansoView, sm.NotEnoughCharacter }) g.SetActive(false);
    sm.HeartAutoRechargeSet = Obj("HeartAutoRechargeSet");
    sm.InappHeartRechargeSet = Obj("InappHeartRechargeSet");
    sm.HeartAutoRechargeText = Obj("HeartAutoRechargeText", null, typeof(Text)).GetComponent<Text>();
    sm.InappHeartRechargeText = Obj("InappHeartRechargeText", null, typeof(Text)).GetComponent<Text>();
    sm.LoadingScreen = Panel("LoadingScreen", "Bar", "Back", "Icon", "Title", "Tip", "TipShadow");
    Obj("TipManager").AddComponent<TipManager>().TipList.Add("Jump over the gaps.");
    // The theme's scene names follow stages, the same order as InsDonDestroy's lists.
    Obj("StageDevelopementManager").AddComponent<StageDevelopementManager>().ThemeTotalSceneNameList = stages.ToList();
    play = Obj("PlayButton", null, typeof(Button)).GetComponent<Button>();
    // The closure captures sm, so a click plays stage index 0 on this lobby's StageManager.
    play.onClick.AddListener(() => sm.StagePlay(0));
}

void FillStage()
{
    // The camera starts at (0, 5, -8), behind and above the player's start at (0, 0.5, 0).
    GameObject cam = At(Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow)), 0f, 5f, -8f);
    GameObject canvas = Obj("DualTouchControls", null, typeof(Canvas), typeof(GraphicRaycaster));
    // These wrappers only need to be found by name, so they get no text children.
    foreach (string n in new[] { "InGameUIFailSet", "InGameUICheckPointSet", "ReChargeHeartSet", "GetFlyMessage", "RanKModeUIFailSet", "GetHeartAni(UnityAds)", "GetWingAni(UnityAds)" }) Panel(n);
    winSet = Panel("InGameUIWinSet", "ExitButton", "KeyReward", "ProgressTextForWin", "CoinTextForWin", "CoronaTextForWin");
    UISetControl win = winSet.AddComponent<UISetControl>();
    // Child 0 of the win panel is ExitButton, so its click runs exitGameForStage on this
    // UISetControl.
    winSet.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(win.exitGameForStage);
    Panel("GetHeartAni(Timer)").AddComponent<Animator>();
    Panel("GetCrownAni", "Icon", "Count").AddComponent<Animator>();
    Panel("BestScoreAni", "Icon", "Best").AddComponent<Animator>();
    Panel("LoadingSet", "Bar", "Back", "Icon", "Title", "Tip", "TipShadow");
    Obj("NowCoinText", canvas, typeof(Text));
    Obj("NowProgressText", canvas, typeof(Text));

    GameObject managers = Obj("ManagerSet");
    GameObject propsTop = Obj("PropsTop");
    // Props sit 20 apart, at z 0 to 80. For prop i the coins are at 20i+5 and 20i+15 and the end
    // line is at 20i+20, so prop 2 has coins at 45 and 55, the crown at 50 and its end line at 60.
    // Every prop starts hidden, and the run loop skips its triggers until it is shown.
    for (int i = 0; i < 5; i++)
    {
        // Each prop: two coins, its end line, and a crown in the middle one.
        GameObject prop = At(Obj("Prop" + i, propsTop), 0f, 0f, 20f * i);
        triggers.Add(At(Obj("Coin", prop, typeof(CoinTrigger)), 0f, 1f, 20f * i + 5f));
        triggers.Add(At(Obj("Coin", prop, typeof(CoinTrigger)), 0f, 1f, 20f * i + 15f));
        if (i == 2) triggers.Add(At(Obj("Crown", prop, typeof(CrownTrigger)), 0f, 1f, 20f * i + 10f));
        triggers.Add(At(Obj("EndLine", prop, typeof(SpawnPropsTrigger)), 0f, 0f, 20f * i + 20f));
        prop.SetActive(false);
    }
    SpawnManager spawn = managers.AddComponent<SpawnManager>();
    spawn.PropsTop = propsTop;
    spawn.preCount = 2;
    spawn.LandingEffect = Obj("LandingEffect", null, typeof(ParticleSystem));
    spawn.CoinEffect = Obj("CoinEffect");
    Obj("Sparkle", spawn.CoinEffect, typeof(ParticleSystem));
    managers.AddComponent<UIManager>();

    // Centred at z 60 with size (10, 1, 200), the floor spans x -5 to 5 and z -40 to 160, with its
    // top at y 0, so it reaches past the end trigger and the door point.
    BoxCollider floor = At(Obj("Floor", null, typeof(BoxCollider)), 0f, -0.5f, 60f).GetComponent<BoxCollider>();
    floor.size = new Vector3(10f, 1f, 200f);
    // The end trigger at z 100 is the run loop's bound and lines up with EndPoint below.
    endTrigger = At(Obj("EndTrigger", null, typeof(BoxCollider), typeof(EndTrigger)), 0f, 1f, 100f);
    endTrigger.GetComponent<BoxCollider>().isTrigger = true;

    // At y 0.5, the default unit box collider puts the player's bottom on the floor's top at y 0.
    player = At(Obj("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CharacterMotor)), 0f, 0.5f, 0f);
    // CoinTrigger and CheckPointTrigger accept only colliders tagged Player, and CameraFollow
    // finds the player by that tag.
    player.tag = "Player";
    GameObject checks = Obj("FloorChecks", player);
    At(Obj("Check1", checks), 0f, 0.5f, 0f);
    Obj("Body", player);
    Obj("ParticleSystem", Obj("Shadow", player), typeof(ParticleSystem));
    Obj("CameraPoint", player);
    Health health = player.AddComponent<Health>();
    health.MobileCanvas = canvas;
    health.ReadyGoSet = Obj("ReadyGoSet", canvas);
    health.ChangeEffect = Obj("ChangeEffect");
    health.InGameUI = Obj("InGameUI", canvas);
    PlayerMove move = player.AddComponent<PlayerMove>();
    move.mainCam = cam.transform;
    move.floorChecks = checks.transform;
    // The start and end points at z 0 and 100 match the player's start and the end trigger; the
    // door point is 10 further on.
    move.StartPoint = At(Obj("StartPoint"), 0f, 0f, 0f);
    move.EndPoint = At(Obj("EndPoint"), 0f, 0f, 100f);
    move.DoorPoint = At(Obj("DoorPoint"), 0f, 0.5f, 110f);
}
