using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A stage scene as the stage scripts find it, for the stage and mini-game tests. UI sets are active
/// wrappers whose inactive child 0 is the panel; the player's children are 0 floor checks, 1 body,
/// 2 shadow (with the jump particle), 3 camera point, and the character skin becomes child 4.
/// Three stages, Stage0 to Stage2; the player runs from StartPoint (z 0) to EndPoint (z 100) on a ground.
/// </summary>
public abstract class StageScene : GameTest
{
    protected GameObject Player, Cam, Canvas, ReadyGo, Effect, Props, Manager;
    protected Health Health;
    protected PlayerMove Move;
    protected SpawnManager Spawn;
    protected Rigidbody Body;
    protected Collider PlayerCol;

    protected StageScene()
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
        base.Dispose();
        // A script exception in a coroutine is only logged: it fails the test here.
        lock (Debug.Lines) Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
    }

    /// <summary>A UI set: an active wrapper (with the Animator the alerts use and the menu buttons' UISetControl)
    /// holding its inactive panel with <paramref name="children"/> children, then the named Texts.</summary>
    protected static GameObject Set(string name, int children = 2, params string[] texts)
    {
        GameObject set = Obj(name, null, typeof(Animator), typeof(UISetControl));
        GameObject panel = Panel(name + "Panel", children, set);
        foreach (string t in texts) Obj(t, panel, typeof(Text));
        panel.SetActive(false);
        return set;
    }

    protected static GameObject Shown(string set) { return GameObject.Find(set).transform.GetChild(0).gameObject; }
    protected static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static GameObject G(string name) { return GameObject.Find(name); }
    protected static DOTweenAnimation T(string name) { return G(name).GetComponent<DOTweenAnimation>(); }

    /// <summary>An inspector tween that never completes by itself (build time only).</summary>
    protected static DOTweenAnimation Tween(string name, GameObject parent = null, bool autoPlay = false)
    {
        DOTweenAnimation a = Obj(name, parent).AddComponent<DOTweenAnimation>();
        a.autoPlay = autoPlay;
        a.loops = -1;
        return a;
    }

    /// <summary>A checkpoint set: two checkpoints (marker at z 40 and 70, revive point child 1 just before;
    /// a revive restarts at prop 2 and 4), starting as the level does not want it, so the switch shows.</summary>
    static void CheckPoints(string name, bool on)
    {
        GameObject set = Obj(name + "_0", Obj(name));
        for (int i = 0; i < 2; i++)
        {
            GameObject cp = Obj("CheckPoint" + i, set);
            cp.AddComponent<CheckPointTrigger>().RevivePropsIndex = 2 + 2 * i;
            Obj("Marker", cp).transform.position = new Vector3(0, 0, 40 + 30 * i);
            Obj("RevivePoint", cp).transform.position = new Vector3(1, 1, 38 + 30 * i);
        }
        set.SetActive(on);
    }

    /// <summary>Loads stage <paramref name="stage"/>'s scene at <paramref name="level"/>, fills it (the test's
    /// <paramref name="extra"/> last; <paramref name="mini"/> gives the mini-game player), then runs its first frame.</summary>
    protected void BuildStage(int level = 0, Action extra = null, bool easySet = true, int stage = 0, bool mini = false)
    {
        InsDonDestroy.Ins.aStageLevel = level;
        InsCommon.Ins.aSelectedStageIndex = stage;
        SceneManager.LoadScene("Stage" + stage);
        Host.Build(() =>
        {
            Obj("InsDonDestroy");
            if (SaveAndLoadData.InsSaveLoad == null) Obj("SaveAndLoadData", null, typeof(SaveAndLoadData));
            foreach (string s in new[] { "GetHeartAni(UnityAds)", "GetWingAni(UnityAds)", "GetHeartAni(Timer)", "GetCrownAni", "BestScoreAni",
                "ReChargeHeartSet", "GetFlyMessage", "RanKModeUIFailSet", "InGameUIPauseSet", "NotEnoughKey", "NextStageOpenNotice", "NotExistNextStg" }) Set(s);
            Set("InGameUIFailSet", 2, "FailSetProgressText", "FailSetCoinText");
            Set("InGameUICheckPointSet", 2, "LeftReviveNum", "ProgressText_", "CoinProgressText_", "FailSetCoronaText", "NextCheckPointProgressText_");
            Set("InGameUIWinSet", 0, "ProgressTextForWin", "KeyReward", "CoinTextForWin", "CoronaTextForWin");
            Set("LoadingSet", 6);
            Obj("NowCoinText", null, typeof(Text));
            Text progress = Obj("NowProgressText", null, typeof(Text)).GetComponent<Text>();
            Canvas = Obj("MobileCanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
            ReadyGo = Obj("ReadyGoSet");
            ReadyGo.SetActive(false);
            Effect = Obj("ChangeEffect");
            Effect.SetActive(false);
            Cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow));
            Cam.transform.position = new Vector3(0, 5, -10);
            BoxCollider ground = Obj("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
            ground.size = new Vector3(400, 1, 4000);
            ground.transform.position = new Vector3(0, -1, 0);
            if (easySet) CheckPoints("EasyCheckPoint", level != 0);
            CheckPoints("NormalCheckPoint", level != 1);

            Props = Obj("PropsTop");
            for (int i = 0; i < 6; i++)
            {
                GameObject prop = Obj("Prop" + i, Props);
                Obj("EndLine", prop, typeof(SpawnPropsTrigger)).GetComponent<SpawnPropsTrigger>().IsSpaceSpawn = i == 1;
                prop.SetActive(false);
            }
            GameObject coins = Obj("Coins"), crowns = Obj("Crowns");
            for (int i = 0; i < 20; i++) Obj("Coin" + i, coins, typeof(CoinTrigger)).transform.position = new Vector3(0, 1, 2 + 4 * i);
            for (int i = 0; i < 3; i++) Obj("Crown" + i, crowns, typeof(CrownTrigger));
            Obj("Water", null, typeof(WaterTrigger));
            Obj("Count", Obj("AfterReviveCount"), typeof(AfterReviveCount)).SetActive(false);
            Manager = Obj("ManagerSet", null, typeof(UIManager));
            Spawn = Manager.AddComponent<SpawnManager>();
            Spawn.PropsTop = Props;
            Spawn.preCount = 3;
            Spawn.CoinEffect = Obj("CoinEffect");
            Obj("Sparkle", Spawn.CoinEffect, typeof(ParticleSystem));
            Spawn.LandingEffect = Obj("LandingEffect", null, typeof(ParticleSystem));

            Player = Obj("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CharacterMotor));
            Player.tag = "Player";
            Body = Player.GetComponent<Rigidbody>();
            PlayerCol = Player.GetComponent<Collider>();
            GameObject checks = Obj("FloorChecks", Player);
            Obj("Check", checks);
            Obj("Body", Player);
            Obj("JumpParticle", Obj("Shadow", Player), typeof(ParticleSystem));
            Obj("CameraPoint", Player);
            GameObject start = Obj("StartPoint"), end = Obj("EndPoint");
            end.transform.position = new Vector3(0, 0, 100);
            if (mini)
            {
                MiniGamePlayerMove m = Player.AddComponent<MiniGamePlayerMove>();
                m.mainCam = Cam.transform;
                m.floorChecks = checks.transform;
                m.StartPoint = start;
                m.EndPoint = end;
                m.NowProgressText = progress;
                m.StartPointList = new List<GameObject>();
                m.EndPointList = new List<GameObject>();
            }
            else
            {
                Move = Player.AddComponent<PlayerMove>();
                Move.mainCam = Cam.transform;
                Move.floorChecks = checks.transform;
                Move.StartPoint = start;
                Move.EndPoint = end;
                Move.DoorPoint = end;
            }
            Health = Player.AddComponent<Health>();
            Health.MobileCanvas = Canvas;
            Health.ReadyGoSet = ReadyGo;
            Health.ChangeEffect = Effect;
            Health.InGameUI = Obj("InGameUI");
            extra?.Invoke();
        });
        Host.Tick();
    }

    /// <summary>The player touches the next <paramref name="n"/> items still shown in <paramref name="set"/> ("Coins", "Crowns").</summary>
    protected void Take(string set, int n)
    {
        foreach (Transform c in G(set).transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Take(n).ToList()) Host.Send(c.gameObject, "OnTriggerEnter", PlayerCol);
    }

    /// <summary>The player falls into the water; the game over (or revive panel) follows half a second later.</summary>
    protected void Die()
    {
        Host.Send(G("Water"), "OnTriggerEnter", PlayerCol);
        Host.Run(0.6f);
    }

    /// <summary>A restart: the player data comes back from the save file.</summary>
    protected static void Restart()
    {
        InsCommon.Ins = new InsCommon();
        InsNonGameData.Ins = new InsNonGameData();
        InsTapjoyData.Ins = new InsTapjoyData();
        SaveAndLoadData.InsSaveLoad.Load();
    }
}
