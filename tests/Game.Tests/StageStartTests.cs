/*
 * Checks what the stage scripts do on a stage's first frame and ready screen. BuildStage fills the
 * scene and runs one frame, with Tutorial as the extra step so the tutorial objects exist before
 * that frame. The first test reads the checkpoint choice, the first props window, the counters,
 * the first-play tracking and the controller hints. It then checks that the player moves only
 * after the ready screen closes. After Host.Reset, the same test builds level 1 with a tutorial
 * count of 2. The second test counts ready-screen openings for the jump notice.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageStartTests : StageScene
{
    /// <summary>
    /// Builds two controllers' pads under an inactive TutoUI, plus per-controller Left, Right and
    /// Jump hints. The index of each matches the "Controller" preference.
    /// </summary>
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
            // The hints autoplay and loop forever, so a Paused state can only come from the stage
            // code pausing the unchosen controller.
            t.Left.Add(Tween("Left" + i, canvas, true).gameObject);
            t.Right.Add(Tween("Right" + i, canvas, true).gameObject);
            t.Jump.Add(Tween("Jump" + i, canvas, true).gameObject);
        }
    }

    /// <summary>
    /// Counts tracked events in the stage first-play category; each first play of a level adds one.
    /// </summary>
    static int FirstPlays() { return TapjoyUnity.Tapjoy.Tracked.Count(e => e.Category == "스테이지 첫 플레이"); }

    [Fact]
    public void G1_StageStart_CheckpointsByLevelReadyScreenRunPropsAndTutorial()
    {
        // Level 0, first play, the second controller chosen.
        PlayerPrefs.SetInt("Controller", 1);
        BuildStage(0, Tutorial);
        // CheckPoints builds the easy set inactive at level 0 and the normal set active, so these
        // asserts show the stage code switched both.
        GameObject easy = G("EasyCheckPoint").transform.GetChild(0).gameObject;
        Assert.True(easy.activeSelf);
        Assert.False(G("NormalCheckPoint").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, Health.CheckPointObjectSet_.Count);
        // The revive point is child 1 of the first checkpoint, at z 38.
        Assert.Same(easy.transform.GetChild(0).GetChild(1).gameObject, Health.RevivePoint);
        Assert.True(ReadyGo.activeSelf);
        Assert.True(Effect.activeSelf);
        Assert.False(Canvas.GetComponent<GraphicRaycaster>().enabled);
        // The first props window and the counters.
        Assert.Equal(new[] { true, true, true, false, false, false }, Enumerable.Range(0, 6).Select(i => Props.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal("0", G("NowCoinText").GetComponent<Text>().text);
        // Child 1 of the crown panel shows taken over total; the scene holds three crowns.
        Assert.Equal("0 / 3", G("GetCrownAni").transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.True(InsTapjoyData.Ins.DidIFirstPlayStep1[0]);
        Assert.True(InsTapjoyData.Ins.DidISendPlayCharacterData[0]);
        Assert.Equal(1, FirstPlays());
        // The tutorial with the chosen controller; the other controller's hints are paused.
        Assert.True(G("TutoUI").activeSelf);
        Assert.True(G("Pad1").activeSelf);
        // GameObject.Find skips inactive objects, so null means Pad0 stayed hidden.
        Assert.Null(G("Pad0"));
        Assert.Equal(TweenState.Paused, T("Left0").state);
        Assert.Equal(TweenState.Paused, T("Jump0").state);
        Assert.Equal(TweenState.Playing, T("Right1").state);

        // The player waits on the ready screen, and runs once it closes.
        Host.Run(0.3f);
        // After 0.3 s behind the ready screen, the player is still at the StartPoint.
        Assert.Equal(0f, Player.transform.position.z, 3);
        Health.closeReadySet();
        Assert.False(ReadyGo.activeSelf);
        Assert.False(Effect.activeSelf);
        Assert.True(Canvas.GetComponent<GraphicRaycaster>().enabled);
        Assert.Equal("Stage", AudioController.Music);
        Assert.True(InsDonDestroy.Ins.aIsInGamePlaying);
        // Half a second of running should carry the player past z 1.
        Host.Run(0.5f);
        Assert.True(Player.transform.position.z > 1f);

        // Level 1 after two tutorials, in a scene without easy checkpoints (the code checks for it).
        Host.Reset();
        // This is set after Host.Reset so that the reset does not clear it.
        InsCommon.Ins.aTutorialCount = 2;
        // Without the easy set, the normal set is the one built inactive at level 1, and the code
        // must turn it on.
        BuildStage(1, Tutorial, easySet: false);
        GameObject normal = G("NormalCheckPoint").transform.GetChild(0).gameObject;
        Assert.True(normal.activeSelf);
        Assert.Equal(2, Health.CheckPointObjectSet_.Count);
        Assert.Same(normal.transform.GetChild(0).GetChild(1).gameObject, Health.RevivePoint);
        // Null here means the tutorial objects are no longer found as active once two tutorials
        // are done.
        Assert.Null(G("TutorialTrigger"));
        Assert.Null(G("TutorialCanvas"));
        Assert.True(InsTapjoyData.Ins.DidIFirstPlayStep1[100]);
        Assert.Equal(2, FirstPlays());
        Assert.Equal(1, TapjoyUnity.Tapjoy.Tracked.Count(e => e.Category == "캐릭터 첫 플레이"));
    }

    [Fact]
    public void G1_JumpNoticeShowsOnTheFirstAndEveryEighthReadyScreen()
    {
        BuildStage(0, () => Set("JumpNoticeSet_"));
        GameObject notice = G("JumpNoticeSet_").transform.GetChild(0).gameObject;
        Assert.True(notice.activeSelf);
        // The first ready screen came with the build, so i numbers each later opening. Only the
        // 9th, eight after the first, shows the notice again.
        for (int i = 2; i <= 9; i++)
        {
            Health.openReadySet();
            Assert.Equal(i == 9, notice.activeSelf);
        }
    }
}
