/*
 * Drives the mode-1 mini game on a built stage. MiniGame writes a saved best, builds a mini stage
 * and attaches a MiniGameManager wired to the start panel. Run holds the "MiniGame" axis at 1 for
 * a span of game time and then releases it. The tests check when the running best replaces the
 * saved one, how it is posted, saved and shown on leaving or on a focus loss, and that it survives
 * Restart. They also cover the back key's start, pause and resume steps and which collider the
 * start box reacts to.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MiniGameTests : StageScene
{
    /// <summary>
    /// Assigned inside MiniGame's build callback, so it stays null until MiniGame has run.
    /// </summary>
    MiniGameManager mini;

    void MiniGame(float savedBest)
    {
        // The saved best is written before BuildStage, so the stage is built against it; later
        // bests are compared with this number.
        InsNonGameData.Ins.aMiniGameMode1Score = savedBest;
        BuildStage(mini: true, extra: () =>
        {
            // Added to the shared Manager object inside the build callback, together with its
            // start panel.
            mini = Manager.AddComponent<MiniGameManager>();
            mini.startSet = Obj("StartSet");
        });
    }

    void Run(float seconds)
    {
        // The axis is raised only for this Host.Run and reset afterwards, so later Host.Tick calls
        // advance the game without it.
        CrossPlatformInputManager.SetAxis("MiniGame", 1);
        Host.Run(seconds);
        CrossPlatformInputManager.SetAxis("MiniGame", 0);
    }

    [Fact]
    public void M1_MiniGame_ABestAboveTheSavedOneIsKeptReportedAndSavedOnLeaving()
    {
        MiniGame(20f);
        Assert.True(InsNonGameData.Ins.aisMiniGameMode1);
        Assert.Contains(TapjoyUnity.Tapjoy.Tracked, e => e.Name == "MiniGameMode1_Start");
        mini.startMiniGame();
        Assert.False(mini.startSet.activeSelf);
        Run(2f);
        Assert.False(Shown("BestScoreAni").activeSelf); // past 10 %, below the saved best: no new best yet
        Run(3f);
        // After 5 s in all, the best lies between 30 and 50, which is above the saved 20, so the
        // best-score animation now shows.
        Assert.InRange(mini.BestScore, 30f, 50f);
        Assert.True(Shown("BestScoreAni").activeSelf);

        // A jump from the ground; a second press in the air does nothing.
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.2f);
        // The second press comes 0.2 s after the first, while the player is in the air; the
        // velocity and the single "JumpUp" sound below show it was ignored.
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Tick();
        Assert.Equal(13f, Player.GetComponent<Rigidbody>().velocity.y, 3);
        Assert.Single(AudioController.Played, "JumpUp");

        float best = mini.BestScore;
        // Until the player leaves, the saved value is still 20. goHomeForMiniGameMode1 writes the
        // best, posts it to Social as a long and shows the loading panel.
        Assert.Equal(20f, InsNonGameData.Ins.aMiniGameMode1Score);
        Player.GetComponent<MiniGamePlayerMove>().goHomeForMiniGameMode1();
        Assert.Equal(best, InsNonGameData.Ins.aMiniGameMode1Score);
        Assert.Contains(Social.Scores, s => s.Value == (long)best);
        Assert.True(Shown("LoadingSet").activeSelf);
        Host.Run(0.1f);
        // 0.1 s after leaving, the scene at build index 1 is active.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Restart();
        Assert.Equal(best, InsNonGameData.Ins.aMiniGameMode1Score);
    }

    [Fact]
    public void M1_LosingFocusSavesOnlyABestAboveTheSavedOne()
    {
        // With a saved best of 30, a 2.5 s run does not beat it, so a focus loss leaves the best
        // at 30, posts no score and writes no save file.
        MiniGame(30f);
        mini.startMiniGame();
        Run(2.5f);
        Host.Broadcast("OnApplicationFocus", false);
        Assert.Equal(30f, mini.BestScore);
        Assert.Empty(Social.Scores);
        Assert.False(File.Exists(SaveAndLoadData.SavePath));

        // Three more seconds push the best past 30. The next focus loss posts exactly one score,
        // and the value still stands after Restart.
        Run(3f);
        Host.Broadcast("OnApplicationFocus", false);
        float best = mini.BestScore;
        Assert.True(best > 30f);
        Assert.Single(Social.Scores);
        Restart();
        Assert.Equal(best, InsNonGameData.Ins.aMiniGameMode1Score);
    }

    [Fact]
    public void M1_BackKeyStartsPausesAndResumes_StartBoxTouchesOnlyThePlayer()
    {
        // With a saved best of 0, three escape presses in turn start the game (start panel hidden,
        // playing flag set), pause it (timeScale 0, pause panel shown) and resume it.
        MiniGame(0f);
        Input.PressKey("escape");
        Host.Tick();
        Assert.False(mini.startSet.activeSelf);
        Assert.True(InsDonDestroy.Ins.aIsInGamePlaying);
        Input.PressKey("escape");
        Host.Tick();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("InGameUIPauseSet").activeSelf);
        Input.PressKey("escape");
        Host.Tick();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("InGameUIPauseSet").activeSelf);

        GameObject box = Obj("StartBox", null, typeof(StartBox));
        // The skin Animator sits on the player's fifth child (index 4).
        Animator skin = Player.transform.GetChild(4).GetComponent<Animator>();
        // A ball hitting the start box leaves DistanceToTarget at 0; the player hitting it sets
        // the value to 0.6.
        Host.Send(box, "OnCollisionEnter", new Collision(Obj("Ball")));
        Assert.Equal(0f, skin.floats["DistanceToTarget"]);
        Host.Send(box, "OnCollisionEnter", new Collision(Player));
        Assert.Equal(0.6f, skin.floats["DistanceToTarget"]);
    }
}
