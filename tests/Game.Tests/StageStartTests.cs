using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>A stage scene around the player (Player with PlayerMove and Health, the UI sets they find,
/// SpawnManager on ManagerSet, Main Camera with CameraFollow, a ground box), as the stage scripts read it.</summary>
public abstract class StageTest : GameTest
{
    protected GameObject Player, Cam, ReadyGo, Effect, Canvas, Props, Manager;
    protected Health Health;
    protected PlayerMove Move;
    protected Rigidbody Body;
    protected Collider PlayerCol;

    protected StageTest()
    {
        // Health.OnDie is static: drop the handlers left by earlier tests' objects.
        typeof(Health).GetField("OnDie", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>An active wrapper holding an inactive child 0, as Health and PlayerMove find their panels.</summary>
    protected static GameObject Wrapped(string name)
    {
        GameObject w = Obj(name);
        Obj(name + "_0", w).SetActive(false);
        return w;
    }

    /// <summary>An inspector tween that never completes by itself (build time only).</summary>
    protected static DOTweenAnimation Tween(string name, GameObject parent = null, bool autoPlay = false)
    {
        DOTweenAnimation a = Obj(name, parent).AddComponent<DOTweenAnimation>();
        a.autoPlay = autoPlay;
        a.loops = -1;
        return a;
    }

    protected static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>Something that is not the player, with a collider, away from the player's ground ray.</summary>
    protected static Collider Thing(string name, string tag = "Untagged")
    {
        GameObject go = Obj(name, null, typeof(BoxCollider));
        go.tag = tag;
        go.transform.position = new Vector3(100, 0, 0);
        return go.GetComponent<Collider>();
    }

    static void CheckPoints(string name, bool on)
    {
        GameObject set = Obj(name + "_0", Obj(name));
        for (int i = 0; i < 2; i++) { GameObject cp = Obj(name + i, set); Obj("Flag", cp); Obj("Revive", cp); }
        set.SetActive(on);
    }

    protected void BuildStage(int level, Action extra = null, bool easySet = true)
    {
        InsDonDestroy.Ins.aStageLevel = level;
        InsDonDestroy.Ins.SceneNames_OrderbyIndex = new List<string> { "City" };
        InsDonDestroy.Ins.StageInformList = new List<InsDonDestroy.StageInform> { new InsDonDestroy.StageInform { StageTitle_ = "City" } };
        Host.Build(() =>
        {
            foreach (string n in new[] { "InGameUIFailSet", "InGameUIWinSet", "InGameUICheckPointSet", "ReChargeHeartSet", "GetFlyMessage",
                "RanKModeUIFailSet", "GetHeartAni(Timer)", "GetHeartAni(UnityAds)", "GetWingAni(UnityAds)" }) Wrapped(n);
            foreach (string n in new[] { "BestScoreAni", "GetCrownAni" })
            {
                GameObject panel = Obj(n + "_0", Obj(n, null, typeof(Animator)));
                Obj("Icon", panel);
                Obj("Label", panel, typeof(Text));
                panel.SetActive(false);
            }
            Obj("NowProgressText", null, typeof(Text));
            Obj("NowCoinText", null, typeof(Text));
            // Each checkpoint set starts as the other level wants it, so the switch shows.
            if (easySet) CheckPoints("EasyCheckPoint", level != 0);
            CheckPoints("NormalCheckPoint", level != 1);
            Cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow));
            Cam.transform.position = new Vector3(0, 5, -10);
            Canvas = Obj("MobileCanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
            ReadyGo = Obj("ReadyGoSet");
            ReadyGo.SetActive(false);
            Effect = Obj("ChangeEffect");
            Effect.SetActive(false);
            BoxCollider ground = Obj("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
            ground.size = new Vector3(400, 1, 4000);
            ground.transform.position = new Vector3(0, -0.5f, 0);
            Props = Obj("PropsTop");
            for (int i = 0; i < 6; i++) Obj("Prop" + i, Props).SetActive(false);
            Manager = Obj("ManagerSet");
            SpawnManager spawn = Manager.AddComponent<SpawnManager>();
            spawn.PropsTop = Props;
            spawn.preCount = 3;
            spawn.LandingEffect = Obj("LandingEffect", null, typeof(ParticleSystem));

            Player = Obj("Player");
            Player.tag = "Player";
            Player.transform.position = new Vector3(0, 0.5f, 0);
            GameObject checks = Obj("FloorChecks", Player);
            Obj("Check1", checks);
            Obj("Body", Player);
            Obj("Dust", Obj("Shadow", Player), typeof(ParticleSystem));
            Obj("CameraPoint", Player);
            Body = Player.AddComponent<Rigidbody>();
            Player.AddComponent<CharacterMotor>();
            PlayerCol = Player.AddComponent<BoxCollider>();
            Move = Player.AddComponent<PlayerMove>();
            Move.mainCam = Cam.transform;
            Move.floorChecks = checks.transform;
            Move.StartPoint = Obj("StartPoint");
            Move.EndPoint = Obj("EndPoint");
            Move.EndPoint.transform.position = new Vector3(0, 0, 1000);
            Health = Player.AddComponent<Health>();
            Health.MobileCanvas = Canvas;
            Health.ReadyGoSet = ReadyGo;
            Health.ChangeEffect = Effect;
            Health.InGameUI = Obj("InGameUI");
            extra?.Invoke();
        });
        Host.Tick();
    }

    /// <summary>Presses Jump for one frame; the player's vertical speed after it.</summary>
    protected float Press()
    {
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Tick();
        return Body.velocity.y;
    }

    /// <summary>Gravity's part: the player is slowed to 1 upward, so a jump shows as a new vertical speed.</summary>
    protected void Fall() { Body.velocity = new Vector3(Body.velocity.x, 1, Body.velocity.z); }

    /// <summary>The physics' part of a landing: after some air time, back on the ground, still; the next frames see the ground.</summary>
    protected void Land()
    {
        Host.Run(0.1f);
        Body.velocity = Vector3.zero;
        Player.transform.position = new Vector3(Player.transform.position.x, 0.5f, Player.transform.position.z);
        Host.Tick();
        Host.Tick();
    }

    protected static GameObject G(string name) { return GameObject.Find(name); }
    protected static DOTweenAnimation T(string name) { return G(name).GetComponent<DOTweenAnimation>(); }
}

public class StageStartTests : StageTest
{
    void Tutorial()
    {
        Obj("TutorialTrigger");
        GameObject canvas = Obj("TutorialCanvas");
        TutorialManager t = Manager.AddComponent<TutorialManager>();
        t.TutoUI = Obj("TutoUI", canvas);
        t.TutoUI.SetActive(false);
        t.TutoUIController = new List<GameObject>();
        t.Left = new List<GameObject>();
        t.Right = new List<GameObject>();
        t.Jump = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            GameObject pad = Obj("Pad" + i, t.TutoUI);
            pad.SetActive(false);
            t.TutoUIController.Add(pad);
            t.Left.Add(Tween("Left" + i, canvas, true).gameObject);
            t.Right.Add(Tween("Right" + i, canvas, true).gameObject);
            t.Jump.Add(Tween("Jump" + i, canvas, true).gameObject);
        }
    }

    static int FirstPlays() { return TapjoyUnity.Tapjoy.Tracked.Count(e => e.Category == "스테이지 첫 플레이"); }

    [Fact]
    public void G1_StageStart_CheckpointsByLevelReadyScreenRunPropsAndTutorial()
    {
        // Level 0, first play, the second controller chosen.
        PlayerPrefs.SetInt("Controller", 1);
        BuildStage(0, Tutorial);
        GameObject easy = G("EasyCheckPoint").transform.GetChild(0).gameObject;
        Assert.True(easy.activeSelf);
        Assert.False(G("NormalCheckPoint").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, Health.CheckPointObjectSet_.Count);
        Assert.Same(easy.transform.GetChild(0).GetChild(1).gameObject, Health.RevivePoint);
        Assert.True(ReadyGo.activeSelf);
        Assert.True(Effect.activeSelf);
        Assert.False(Canvas.GetComponent<GraphicRaycaster>().enabled);
        // The first props window and the counters.
        Assert.Equal(new[] { true, true, true, false, false, false }, Enumerable.Range(0, 6).Select(i => Props.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal("0", G("NowCoinText").GetComponent<Text>().text);
        Assert.Equal("0 / 3", G("GetCrownAni").transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.True(InsTapjoyData.Ins.DidIFirstPlayStep1[0]);
        Assert.True(InsTapjoyData.Ins.DidISendPlayCharacterData[0]);
        Assert.Equal(1, FirstPlays());
        // The tutorial with the chosen controller; the other controller's hints are paused.
        Assert.True(G("TutoUI").activeSelf);
        Assert.True(G("Pad1").activeSelf);
        Assert.Null(G("Pad0"));
        Assert.Equal(TweenState.Paused, T("Left0").state);
        Assert.Equal(TweenState.Paused, T("Jump0").state);
        Assert.Equal(TweenState.Playing, T("Right1").state);

        // The player waits on the ready screen, and runs once it closes.
        Host.Run(0.3f);
        Assert.Equal(0f, Player.transform.position.z, 3);
        Health.closeReadySet();
        Assert.False(ReadyGo.activeSelf);
        Assert.False(Effect.activeSelf);
        Assert.True(Canvas.GetComponent<GraphicRaycaster>().enabled);
        Assert.Equal("Stage", AudioController.Music);
        Assert.True(InsDonDestroy.Ins.aIsInGamePlaying);
        Host.Run(0.5f);
        Assert.True(Player.transform.position.z > 1f);

        // Level 1 after two tutorials, in a scene without easy checkpoints (the code checks for it).
        Host.Reset();
        InsCommon.Ins.aTutorialCount = 2;
        BuildStage(1, Tutorial, easySet: false);
        GameObject normal = G("NormalCheckPoint").transform.GetChild(0).gameObject;
        Assert.True(normal.activeSelf);
        Assert.Equal(2, Health.CheckPointObjectSet_.Count);
        Assert.Same(normal.transform.GetChild(0).GetChild(1).gameObject, Health.RevivePoint);
        Assert.Null(G("TutorialTrigger"));
        Assert.Null(G("TutorialCanvas"));
        Assert.True(InsTapjoyData.Ins.DidIFirstPlayStep1[100]);
        Assert.Equal(2, FirstPlays());
        Assert.Equal(1, TapjoyUnity.Tapjoy.Tracked.Count(e => e.Category == "캐릭터 첫 플레이"));
    }

    [Fact]
    public void G1_JumpNoticeShowsOnTheFirstAndEveryEighthReadyScreen()
    {
        BuildStage(0, () => Wrapped("JumpNoticeSet_"));
        GameObject notice = G("JumpNoticeSet_").transform.GetChild(0).gameObject;
        Assert.True(notice.activeSelf);
        for (int i = 2; i <= 9; i++)
        {
            Health.openReadySet();
            Assert.Equal(i == 9, notice.activeSelf);
        }
    }
}
