/*
 * Tests of a stage in play, driven only through a few helpers: Stage builds the level with its
 * result panels and caches them, At places the player, and Coins, Take, PassCheckPoint and Line
 * stand in for contacts. Die, revive and the retry calls then move the stage between play, death
 * and restart. Each test reads the outcome back from on-screen labels and from the InsNonGameData,
 * InsCommon and InsDonDestroy singletons. Tests that need preset singleton values set them before
 * Stage, so the stage starts from those values. The died counter, hooked to Health.OnDie, is the
 * only state the helpers share.
 */
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A stage in play: coins, crowns and props (G4), progress (G5), death (G6), revive (G7), retry (G8).</summary>
public class StagePlayTests : StageScene
{
    /// <summary>
    /// Filled by Stage; a test that calls BuildStage directly leaves these null and reads labels
    /// instead.
    /// </summary>
    GameObject failSet, checkPointSet, reChargeSet, flyMessage, rankFail, crownAni, bestAni, challengeDie;
    /// <summary>
    /// Incremented by each OnDie call; xUnit creates a fresh class instance per test, so it starts
    /// at 0 in each.
    /// </summary>
    int died;

    void Died() { died++; }

    public StagePlayTests() { Health.OnDie += Died; }

    public override void Dispose()
    {
        // Unhooked before base.Dispose, so the handler does not outlive the test that added it.
        Health.OnDie -= Died;
        base.Dispose();
    }

    /// <summary>Stage 0, the given level, six props with three shown at a time, two checkpoints of the level at z 40 and 70, the end at z 100;
    /// the rank-mode fail panel and the challenge result panel.</summary>
    void Stage(int level = 0)
    {
        BuildStage(level, () =>
        {
            // The rank fail panel shows progress on child 0, coins on child 1 and crowns on the
            // set itself, the order G6 checks as "40%", "5", "1".
            RankModeInGameFailset rf = Shown("RanKModeUIFailSet").AddComponent<RankModeInGameFailset>();
            rf.ProgressText = rf.transform.GetChild(0).GetComponent<Text>();
            rf.CoinText = rf.transform.GetChild(1).GetComponent<Text>();
            rf.CrownText = rf.GetComponent<Text>();
            // The results panel is child 0 of the ChallengeDie set; the named texts are what the
            // challenge death fills, such as ChallengeResult and BeforeResult.
            GameObject panel = Set("ChallengeDie", 2, "BeforeResult", "AllStagePoint", "AllProgress", "AllCoin", "AllCrown", "StagePointWeight",
                "ProgressWeight", "CoinWeight", "CrownWeight", "StagePointResult", "ProgressResult", "CoinResult", "CrownResult", "ChallengeResult").transform.GetChild(0).gameObject;
            // Five names times three gives fifteen per-stage texts, such as StageProgress2, which
            // the challenge test reads.
            foreach (string n in new[] { "StageClearPoint", "StageProgress", "StageCoin", "StageCrown", "StageName" })
                for (int i = 1; i <= 3; i++) Obj(n + i, panel, typeof(Text));
            Set("BestScore");
        });
        // Cached only after BuildStage, since the panels exist only once the stage is built.
        failSet = Shown("InGameUIFailSet");
        checkPointSet = Shown("InGameUICheckPointSet");
        reChargeSet = Shown("ReChargeHeartSet");
        flyMessage = Shown("GetFlyMessage");
        rankFail = Shown("RanKModeUIFailSet");
        crownAni = Shown("GetCrownAni");
        bestAni = Shown("BestScoreAni");
        challengeDie = Shown("ChallengeDie");
    }

    /// <summary>
    /// Indices of the active props in child order, so a test can compare the visible window as an
    /// array, e.g. {0, 1, 2} at the start.
    /// </summary>
    int[] Shown() { return Enumerable.Range(0, Props.transform.childCount).Where(i => Props.transform.GetChild(i).gameObject.activeSelf).ToArray(); }
    /// <summary>
    /// Child 1 holds the text of the crown and best-score animations, e.g. "1 / 3" or "30%".
    /// </summary>
    string Child1(GameObject panel) { return panel.transform.GetChild(1).GetComponent<Text>().text; }
    /// <summary>The player is at <paramref name="z"/> (set twice, as the motor's target trails a frame), and progress has been read there.</summary>
    void At(float z, float x = 0)
    {
        Health.transform.position = new Vector3(x, 0, z);
        Host.Tick();
        Health.transform.position = new Vector3(x, 0, z);
        // Zeroing the speed keeps the earlier run from carrying the player past z during the 0.6 s
        // wait.
        Health.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(0.6f);
    }
    void Coins(int n) { Take("Coins", n); }

    /// <summary>The player touches checkpoint 0 of the level.</summary>
    void PassCheckPoint() { Host.Send(Health.CheckPointObjectSet_[0], "OnTriggerEnter", PlayerCol); }

    /// <summary>The player crosses prop <paramref name="i"/>'s end line.</summary>
    void Line(int i) { Host.Send(Props.transform.GetChild(i).GetChild(0).gameObject, "OnTriggerEnter", PlayerCol); }

    [Fact]
    public void G4_CoinsCrownsAndPropLinesCountByContactAndTakenCoinsComeBackOnARetry()
    {
        // With the start at z 0 and the end at z 100, a z of 12 reads as 12 percent in the tests
        // below.
        Stage();
        GameObject coins = G("Coins"), crowns = G("Crowns");
        Assert.Equal(new[] { 0, 1, 2 }, Shown());
        Assert.Equal("0", Label("NowCoinText"));
        Assert.Equal("0 / 3", Child1(crownAni));

        Coins(2);
        Take("Crowns", 1);
        Assert.Equal("2", Label("NowCoinText"));
        // Taking two coins hides child 1 of the coin group.
        Assert.False(coins.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 3, 6), Spawn.CoinEffect.transform.position);
        Assert.True(Spawn.CoinEffect.GetComponentInChildren<ParticleSystem>().IsAlive());
        Assert.True(crownAni.activeSelf);
        Assert.Equal("1 / 3", Child1(crownAni));
        Assert.Equal(new[] { "Alarm" }, crownAni.transform.parent.GetComponent<Animator>().triggers);

        // Prop 0's line moves the window on; prop 1's keeps one more prop behind; past the last prop it stays.
        Line(0);
        // Prop 0's line moves the window from {0,1,2} to {1,2,3}; prop 1's line adds 4 but keeps
        // 1.
        Assert.Equal(new[] { 1, 2, 3 }, Shown());
        Line(1);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Shown());
        for (int i = 2; i < 6; i++) Line(i);
        Assert.Equal(new[] { 1, 3, 4, 5 }, Shown());

        // A landing shows its effect where the player lands.
        Health.closeReadySet();
        // A tick at height 4, then a tick on the ground at z 31, makes a landing; the effect is
        // checked to whole units.
        Health.transform.position = new Vector3(0, 4, 30);
        Host.Tick();
        Health.transform.position = new Vector3(0, 0, 31);
        Host.Tick();
        Assert.Equal(31f, Spawn.LandingEffect.transform.position.z, 0);
        Assert.True(Spawn.LandingEffect.GetComponent<ParticleSystem>().IsAlive());

        // The retry brings the taken coins and crown back, for the counters to start again.
        Die();
        // The retry is called on the fail set's parent, where the UISetControl sits.
        failSet.transform.parent.GetComponent<UISetControl>().reGameForStage();
        Assert.All(coins.transform.Cast<Transform>().Concat(crowns.transform.Cast<Transform>()), c => Assert.True(c.gameObject.activeSelf));
        Coins(1);
        Assert.Equal("1", Label("NowCoinText"));
    }

    [Fact]
    public void G5_ProgressShowsThePercentMarksEachFivePercentShowsTheNewBestOnceAndIsSaved()
    {
        // A stored best of 20 percent, so passing 20 percent is the first new best.
        InsNonGameData.Ins.setIntergrationStagePercent(0, 0.2f);
        Stage();
        bool[] marks = InsDonDestroy.Ins.aDidIPassStagePointTemp;

        At(12);
        Host.Run(1f);
        Assert.Equal("12", Label("NowProgressText"));
        // Mark i stands for 5·(i+1) percent: at 12 percent, the 5 and 10 marks are set and the 15
        // mark is not.
        Assert.Equal(new[] { true, true, false }, marks.Take(3));
        Assert.Equal(20f, Move.PreviousBest, 2);
        Assert.False(bestAni.activeSelf);

        At(30);
        Assert.Equal(30f, Move.PreviousBest, 2);
        Assert.True(bestAni.activeSelf);
        // The best animation shows once, at 30; it still reads "30%" at 45, and NewRecord plays a
        // single time.
        Assert.Equal("30%", Child1(bestAni));

        At(45);
        Host.Run(3.5f);
        Assert.Equal("45", Label("NowProgressText"));
        Assert.Equal(45f, Move.PreviousBest, 2);
        Assert.Equal("30%", Child1(bestAni));
        Assert.Single(AudioController.Played, "NewRecord");
        // At 45 percent the nine marks from 5 to 45 are set, and the 50 mark is not.
        Assert.Equal(9, marks.Count(m => m));
        Assert.False(marks[9]);

        Coins(4);
        Take("Crowns", 1);
        // Saving writes percent, coins and crown, tracks one milestone event per set mark (nine),
        // then clears the marks.
        Health.changeStageBestScore();
        StageScore saved = InsNonGameData.Ins.aIntegrationStageScoreArr[0];
        Assert.Equal(0.45f, saved.Percent, 3);
        Assert.Equal(4, saved.Coin);
        Assert.Equal(1, saved.Crown);
        Assert.Equal(9, Tapjoy.Tracked.Count(e => e.Category == "스테이지 퍼센트 첫 통과"));
        Assert.Equal(0, marks.Count(m => m));

        // Past the end the text keeps its last value.
        At(120);
        Assert.Equal("45", Label("NowProgressText"));
    }

    [Fact]
    public void G6_DeathFiresOnDieOnceAndOpensGameOverOrTheRevivePanelAfterACheckpoint()
    {
        InsCommon.Ins.aTotalReviveGoods = 0;
        Stage();
        At(30);
        Coins(2);
        // Water contact comes before Die, so this death is a drowning at 30 percent.
        Host.Send(G("Water"), "OnTriggerEnter", PlayerCol);
        Die();
        Assert.Equal(1, died);
        Assert.Equal(1, InsNonGameData.Ins.TotalGameOver);
        Assert.Equal(1, InsNonGameData.Ins.StageGameOver[0]);
        Assert.True(failSet.activeSelf);
        // No checkpoint was passed yet, so the death opens game over, not the revive panel.
        Assert.False(checkPointSet.activeSelf);
        Assert.Equal("30%", Label("FailSetProgressText"));
        Assert.Equal("2", Label("FailSetCoinText"));
        // The player is put back at the start, and the 30 percent is saved as the stage percent.
        Assert.Equal(Vector3.zero, Health.transform.position);
        Assert.False(Health.InGameUI.activeSelf);
        Assert.Equal(30f, InsNonGameData.Ins.getIntergrationStagePercent(0) * 100f, 2);

        Health.reGame();
        At(50);
        Coins(3);
        Assert.False(InsNonGameData.Ins.aIsPassedCheckPoint[0]);
        PassCheckPoint();
        Assert.True(InsNonGameData.Ins.aIsPassedCheckPoint[0]);
        Die();
        Assert.Equal(2, died);
        Assert.True(checkPointSet.activeSelf);
        Assert.True(flyMessage.activeSelf);
        // With no revive goods the fly message shows; "-" is the revive count shown on level 0.
        Assert.Equal("-", Label("LeftReviveNum"));
        Assert.Equal("50%", Label("ProgressText_"));
        Assert.Equal("3", Label("CoinProgressText_"));
        // The next checkpoint is at 70 percent, 20 points past the player's 50.
        Assert.Equal("20%", Label("NextCheckPointProgressText_"));
    }

    [Fact]
    public void G6_OnASecondLegTheRevivePanelShowsWhatIsLeftToTheNextCheckpoint()
    {
        BuildStage(0, () =>
        {
            for (int i = 2; i < 5; i++)
            {
                GameObject cp = Obj("CheckPoint" + i, G("EasyCheckPoint").transform.GetChild(0).gameObject, typeof(CheckPointTrigger));
                Obj("Marker", cp).transform.position = new Vector3(60, 0, 100);
                Obj("RevivePoint", cp);
            }
            GameObject start = Obj("StartPoint1"), end = Obj("EndPoint1");
            start.transform.position = new Vector3(10, 0, 100);
            end.transform.position = new Vector3(110, 0, 100);
            Move.StartPointList.AddRange(new[] { Move.StartPoint, start });
            Move.EndPointList.AddRange(new[] { Move.EndPoint, end });
        });
        // Touching a checkpoint on the second leg, then setting Section to 1, puts the player on
        // the leg from x 10 to x 110.
        Host.Send(Health.CheckPointObjectSet_[3], "OnTriggerEnter", PlayerCol);
        Move.Section = 1;
        At(100, 30);
        Die();
        // The numbers fit each leg being half the stage: x 30 is 20 of the leg's 100, giving 50 +
        // 20/2 = 60 percent; the marker at x 60 gives 75, and 75 − 60 = 15.
        Assert.Equal("60%", Label("ProgressText_"));
        Assert.Equal("15%", Label("NextCheckPointProgressText_"));
    }

    [Fact]
    public void G6_RankModeDeathFillsTheRankFailPanelAndChallengeDeathScoresAndKeepsTheBest()
    {
        InsDonDestroy.Ins.aIsRankMode = true;
        Stage();
        At(40);
        Coins(5);
        Take("Crowns", 1);
        Die();
        Assert.True(rankFail.activeSelf);
        Assert.False(failSet.activeSelf);
        Assert.Equal(new[] { "40%", "5", "1" }, new[] { rankFail.transform.GetChild(0), rankFail.transform.GetChild(1), rankFail.transform }.Select(t => t.GetComponent<Text>().text));
        // A rank-mode death saves no stage percent.
        Assert.Equal(0f, InsNonGameData.Ins.getIntergrationStagePercent(0));

        InsDonDestroy.Ins.aIsRankMode = false;
        InsNonGameData.Ins.aIsChallengeMode = true;
        // Preset totals the challenge death reads when it computes its result.
        PlayerPrefs.SetInt("AllStagePoint", 10);
        PlayerPrefs.SetInt("AllProgress", 100);
        PlayerPrefs.SetInt("AllCoin", 30);
        PlayerPrefs.SetInt("AllCrown", 2);
        Health.reGame();
        At(45);
        Coins(20);
        Take("Crowns", 1);
        Health.DeathChallengeMode();
        // The second call fires no further OnDie: died goes from 1 to 2, not 3.
        Health.DeathChallengeMode();
        Host.Run(0.6f);
        Assert.Equal(2, died);
        Assert.True(challengeDie.activeSelf);
        Assert.Equal("600", Label("ChallengeResult"));
        Assert.Equal("45", Label("StageProgress2"));
        Assert.Equal(600, InsNonGameData.Ins.aChallengePoint);
        Assert.Equal(20, PlayerPrefs.GetInt("StageCoin1"));

        Health.reGame();
        At(10);
        Health.DeathChallengeMode();
        Host.Run(0.6f);
        // A lower run shows its own result against the earlier 600 as BeforeResult; the kept best
        // and the one reported score stay 600.
        Assert.Equal("420", Label("ChallengeResult"));
        Assert.Equal("600", Label("BeforeResult"));
        Assert.Equal(600, InsNonGameData.Ins.aChallengePoint);
        Assert.Equal(new long[] { 600 }, Social.Scores.Select(s => s.Value));
    }

    [Fact]
    public void G7_ReviveSpendsAWingUnlessInfiniteAndPutsThePlayerAtTheCheckpointWithItsCoins()
    {
        // Two revive goods, so the revive panel opens without the fly message.
        InsCommon.Ins.aTotalReviveGoods = 2;
        Stage();
        At(50);
        Coins(3);
        PassCheckPoint();
        Coins(2);
        Line(0);
        Die();
        Assert.True(checkPointSet.activeSelf);
        Assert.False(flyMessage.activeSelf);

        Health.revive();
        Assert.Equal(1, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(1, InsNonGameData.Ins.StageUseFly[0]);
        // The coin count goes back to the 3 held at the checkpoint; the 2 taken after it are
        // dropped.
        Assert.Equal(3, Spawn.CoinNumber);
        Assert.Equal("3", Label("NowCoinText"));
        Assert.Equal(new[] { 2, 3, 4 }, Shown());
        Assert.Equal(Health.RevivePoint.transform.position, Health.transform.position);
        Assert.False(Health.IsDead);
        Assert.False(checkPointSet.activeSelf);
        Assert.True(Health.ReadyGoSet.activeSelf);
        Assert.True(Health.InGameUI.activeSelf);

        // The ready screen's end shows the after-revive countdown; the player runs on from the revive point when it ends.
        GameObject count = G("AfterReviveCount").transform.GetChild(0).gameObject;
        Health.closeReadySet();
        Assert.True(count.activeSelf);
        Host.Run(0.5f);
        // During the countdown the player stays between z 30 and 38; after endCount it runs on,
        // reaching 39 to 60 within 0.5 s.
        Assert.InRange(Health.transform.position.z, 30f, 38f);
        count.GetComponent<AfterReviveCount>().endCount();
        Host.Run(0.5f);
        Assert.False(count.activeSelf);
        Assert.True(InsDonDestroy.Ins.aIsInGamePlaying);
        Assert.InRange(Health.transform.position.z, 39f, 60f);

        // With infinite wings the revive spends no goods but is still counted as a fly use.
        InsNonGameData.Ins.aIsInfiniteWing = true;
        Die();
        Health.revive();
        Assert.Equal(1, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(2, InsNonGameData.Ins.TotalUseFly);

        InsNonGameData.Ins.aIsInfiniteWing = false;
        InsCommon.Ins.aTotalReviveGoods = 0;
        Die();
        flyMessage.SetActive(false);
        // With no goods and no infinite wings the revive shows the fly message and leaves the
        // player dead.
        Health.revive();
        Assert.True(flyMessage.activeSelf);
        Assert.True(Health.IsDead);
        Assert.Equal(0, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(2, InsNonGameData.Ins.TotalUseFly);
    }

    [Fact]
    public void G8_RetryBanksTheCoinsSpendsAHeartAndResetsTheStage()
    {
        InsCommon.Ins.aTotalHeart = 5;
        InsCommon.Ins.aTotalCoin = 10;
        Stage();
        UISetControl retry = failSet.transform.parent.GetComponent<UISetControl>();
        At(40);
        Coins(4);
        Take("Crowns", 1);
        Line(0);
        Die();

        retry.reGameForStage();
        // The retry banks the 4 coins taken into the total (10 + 4) and spends one heart.
        Assert.Equal(14, InsCommon.Ins.aTotalCoin);
        Assert.Equal(4, InsCommon.Ins.aTotalHeart);
        Assert.Equal(0, Spawn.CoinNumber);
        Assert.Equal("0", Label("NowCoinText"));
        Assert.Equal("0 / 3", Child1(crownAni));
        Assert.Equal(new[] { 0, 1, 2 }, Shown());
        Assert.Equal(Vector3.zero, Health.transform.position);
        Assert.False(failSet.activeSelf);
        Assert.False(Health.IsDead);
        Assert.True(Health.ReadyGoSet.activeSelf);

        InsCommon.Ins.aTotalHeart = 0;
        Coins(2);
        Die();
        retry.reGameForStage();
        // With no hearts left the retry opens the recharge panel and keeps the fail set; the 2
        // coins are still banked (14 + 2 = 16).
        Assert.True(reChargeSet.activeSelf);
        Assert.True(failSet.activeSelf);
        Assert.Equal(0, InsCommon.Ins.aTotalHeart);
        Assert.Equal(16, InsCommon.Ins.aTotalCoin);
    }

    [Fact]
    public void G7_G8_ANormalLevelAllowsSixRevivesARetryRestoresThemAndARentalCharacterSpendsAUseOnEach()
    {
        InsCommon.Ins.aTotalReviveGoods = 10;
        InsCommon.Ins.aSelectedCharacterIndex = 3;
        // Character 3 is a rental with nine uses, one spent on each revive.
        InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(3, 9);
        Stage(1);
        At(50);
        PassCheckPoint();
        for (int i = 0; i < 6; i++)
        {
            Die();
            // The shown count goes 6, 5, ..., 1 before each of the six revives; goods drop from 10
            // to 4 and uses from 9 to 3.
            Assert.Equal((6 - i).ToString(), Label("LeftReviveNum"));
            Health.revive();
        }
        Assert.Equal(4, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(3, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(3));
        Die();
        // The seventh death has no revive left and opens game over.
        Assert.True(failSet.activeSelf);
        Assert.False(checkPointSet.activeSelf);

        Health.reGame();
        // A retry with the rental character spends one more use.
        Assert.Equal(2, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(3));
        Die();
        Assert.False(checkPointSet.activeSelf);
        Health.reGame();
        At(50);
        PassCheckPoint();
        Die();
        Assert.True(checkPointSet.activeSelf);
        // After the retry a death past the checkpoint again offers all six revives.
        Assert.Equal("6", Label("LeftReviveNum"));
    }

    [Fact]
    public void G5_ALowerRunKeepsTheStageBestAndEachMilestoneIsReportedOnce()
    {
        Stage();
        At(45);
        Host.Run(5f);
        Die();
        Health.reGame();
        At(30);
        Host.Run(3f);
        Die();
        // The stored best stays at 45 percent, and the milestones from 5 to 30 are not tracked a
        // second time.
        Assert.Equal(0.45f, InsNonGameData.Ins.getIntergrationStagePercent(0), 3);
        Assert.Equal(9, Tapjoy.Tracked.Count(e => e.Category == "스테이지 퍼센트 첫 통과"));
        Assert.Equal(45f, Move.PreviousBest, 2);
    }
}
