using System.Linq;
using System.Reflection;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A stage in play: coins, crowns and props (G4), progress (G5), death (G6), revive (G7), retry (G8).</summary>
public class StagePlayTests : GameTest
{
    Health health;
    PlayerMove move;
    SpawnManager spawn;
    GameObject props, failSet, checkPointSet, reChargeSet, flyMessage, rankFail, crownAni, bestAni, challengeDie;
    int died;

    void Died() { died++; }

    public StagePlayTests()
    {
        // OnDie is static: handlers left by earlier tests' objects are dropped.
        typeof(Health).GetField("OnDie", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Health.OnDie += Died;
    }

    public override void Dispose()
    {
        Health.OnDie -= Died;
        base.Dispose();
    }

    /// <summary>An active wrapper that Find sees, holding the inactive panel (child 0) with two Text children and the named Texts.</summary>
    static GameObject Set(string name, params string[] texts)
    {
        GameObject panel = Panel(name + "Panel", 2, Obj(name, null, typeof(Animator), typeof(UISetControl)));
        foreach (string t in texts) Obj(t, panel, typeof(Text));
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Stage 0 of two, the given level, six props with three shown at a time, two checkpoints of the level at z 40 and 70, the end at z 100.</summary>
    void Stage(int level = 0)
    {
        InsDonDestroy.Ins.SceneNames_OrderbyIndex.AddRange(new[] { "City", "Jungle" });
        InsDonDestroy.Ins.StageInformList.Add(new InsDonDestroy.StageInform { StageTitle_ = "City", StageSortIndex = 0 });
        InsDonDestroy.Ins.StageInformList.Add(new InsDonDestroy.StageInform { StageTitle_ = "Jungle", StageSortIndex = 1 });
        InsDonDestroy.Ins.aStageLevel = level;
        Host.Build(() =>
        {
            Obj("InsDonDestroy");
            Obj("UnityAdsManager", null, typeof(UnityAdsManager));
            foreach (string n in new[] { "GetHeartAni(Timer)", "GetHeartAni(UnityAds)", "GetWingAni(UnityAds)", "InGameUIWinSet" }) Set(n);
            failSet = Set("InGameUIFailSet", "FailSetProgressText", "FailSetCoinText");
            checkPointSet = Set("InGameUICheckPointSet", "LeftReviveNum", "ProgressText_", "CoinProgressText_", "FailSetCoronaText", "NextCheckPointProgressText_");
            reChargeSet = Set("ReChargeHeartSet");
            flyMessage = Set("GetFlyMessage");
            rankFail = Set("RanKModeUIFailSet");
            RankModeInGameFailset rf = rankFail.AddComponent<RankModeInGameFailset>();
            rf.ProgressText = rankFail.transform.GetChild(0).GetComponent<Text>();
            rf.CoinText = rankFail.transform.GetChild(1).GetComponent<Text>();
            rf.CrownText = rankFail.GetComponent<Text>();
            crownAni = Set("GetCrownAni");
            bestAni = Set("BestScoreAni");
            challengeDie = Set("ChallengeDie", "BeforeResult", "AllStagePoint", "AllProgress", "AllCoin", "AllCrown", "StagePointWeight",
                "ProgressWeight", "CoinWeight", "CrownWeight", "StagePointResult", "ProgressResult", "CoinResult", "CrownResult", "ChallengeResult");
            foreach (string n in new[] { "StageClearPoint", "StageProgress", "StageCoin", "StageCrown", "StageName" })
                for (int i = 1; i <= 2; i++) Obj(n + i, challengeDie, typeof(Text));
            Set("BestScore");

            GameObject canvas = Obj("MobileCanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
            Obj("NowCoinText", canvas, typeof(Text));
            Obj("NowProgressText", canvas, typeof(Text));
            GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow));
            cam.transform.position = new Vector3(0, 5, -10);

            GameObject points = Obj("Points", Obj(level == 1 ? "NormalCheckPoint" : "EasyCheckPoint"));
            for (int i = 0; i < 2; i++)
            {
                GameObject cp = Obj("CheckPoint" + i, points);
                Obj("Marker", cp).transform.position = new Vector3(0, 0, 40 + 30 * i);
                Obj("RevivePoint", cp).transform.position = new Vector3(1, 1, 38 + 30 * i);
            }

            GameObject player = Obj("Player");
            GameObject floor = Obj("FloorChecks", player);
            Obj("Check1", floor);
            Obj("Body", player);
            Obj("JumpEffect", Obj("Shadow", player), typeof(ParticleSystem));
            Obj("CameraPoint", player);
            player.AddComponent<Rigidbody>();
            player.AddComponent<BoxCollider>();
            player.AddComponent<CharacterMotor>();
            move = player.AddComponent<PlayerMove>();
            move.floorChecks = floor.transform;
            move.mainCam = cam.transform;
            move.StartPoint = Obj("StartPoint");
            move.EndPoint = Obj("EndPoint");
            move.EndPoint.transform.position = new Vector3(0, 0, 100);
            health = player.AddComponent<Health>();
            health.MobileCanvas = canvas;
            health.ReadyGoSet = Obj("ReadyGoSet", canvas);
            health.ChangeEffect = Obj("ChangeEffect");
            health.InGameUI = Obj("InGameUI", canvas);

            props = Obj("PropsTop");
            for (int i = 0; i < 6; i++) Obj("Prop" + i, props).SetActive(false);
            spawn = Obj("ManagerSet").AddComponent<SpawnManager>();
            spawn.PropsTop = props;
            spawn.preCount = 3;
            spawn.CoinEffect = Obj("CoinEffect");
            Obj("Sparkle", spawn.CoinEffect, typeof(ParticleSystem));
            spawn.LandingEffect = Obj("LandingEffect", null, typeof(ParticleSystem));
        });
        Host.Tick();
    }

    int[] Shown() { return Enumerable.Range(0, props.transform.childCount).Where(i => props.transform.GetChild(i).gameObject.activeSelf).ToArray(); }
    static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    string Child1(GameObject panel) { return panel.transform.GetChild(1).GetComponent<Text>().text; }
    /// <summary>The player is at <paramref name="z"/> (set twice, as the motor's target trails a frame), and progress has been read there.</summary>
    void At(float z)
    {
        health.transform.position = new Vector3(0, 0, z);
        Host.Tick();
        health.transform.position = new Vector3(0, 0, z);
        health.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(0.6f);
    }
    void Coins(int n) { for (int i = 0; i < n; i++) spawn.plusCoin(); }

    /// <summary>The host's part of a checkpoint trigger (a scene script outside src): the player is past checkpoint 0.</summary>
    void PassCheckPoint()
    {
        health.aIsPassSavePoint = true;
        health.aNextCheckPointPosIndex = 1;
        health.aRevivePropsIndex = 2;
        spawn.setCurrentCheckPointCoinCrown();
    }

    void Die()
    {
        health.Death();
        Host.Run(0.6f);
    }

    [Fact]
    public void G4_CoinsAndCrownsCountAndShowAndThePropsWindowMovesAndComesBackAtTheCheckpoint()
    {
        Stage();
        Assert.Equal(new[] { 0, 1, 2 }, Shown());
        Assert.Equal("0", Label("NowCoinText"));
        Assert.Equal("0 / 3", Child1(crownAni));

        Coins(2);
        spawn.plusCrown();
        Assert.Equal("2", Label("NowCoinText"));
        Assert.True(crownAni.activeSelf);
        Assert.Equal("1 / 3", Child1(crownAni));
        Assert.Equal(new[] { "Alarm" }, crownAni.transform.parent.GetComponent<Animator>().triggers);

        spawn.spawnProps();
        Assert.Equal(new[] { 1, 2, 3 }, Shown());
        spawn.spaceSpawnProps();
        Assert.Equal(new[] { 1, 2, 3, 4 }, Shown());

        spawn.setCurrentCheckPointCoinCrown();
        Coins(3);
        spawn.plusCrown();
        Assert.Equal("5", Label("NowCoinText"));
        Assert.Equal("2 / 3", Child1(crownAni));

        spawn.reviveGame(2);
        Assert.Equal(2, spawn.CoinNumber);
        Assert.Equal(1, spawn.CrownNumber);
        Assert.Equal("2", Label("NowCoinText"));
        Assert.Equal(new[] { 2, 3, 4 }, Shown());

        // Asking for props past the last one leaves the window at the end.
        for (int i = 0; i < 4; i++) spawn.spawnProps();
        Assert.Equal(new[] { 3, 4, 5 }, Shown());

        spawn.spawnCoinEffect(new Vector3(1, 2, 30));
        spawn.spawnLandingEffect(new Vector3(0, 0, 31));
        Assert.Equal(new Vector3(1, 4, 30), spawn.CoinEffect.transform.position);
        Assert.True(spawn.CoinEffect.GetComponentInChildren<ParticleSystem>().IsAlive());
        Assert.Equal(new Vector3(0, 0, 31), spawn.LandingEffect.transform.position);
        Assert.True(spawn.LandingEffect.GetComponent<ParticleSystem>().IsAlive());
    }

    [Fact]
    public void G5_ProgressShowsThePercentMarksEachFivePercentShowsTheNewBestOnceAndIsSaved()
    {
        InsNonGameData.Ins.setIntergrationStagePercent(0, 0.2f);
        Stage();
        bool[] marks = InsDonDestroy.Ins.aDidIPassStagePointTemp;

        At(12);
        Host.Run(1f);
        Assert.Equal("12", Label("NowProgressText"));
        Assert.Equal(new[] { true, true, false }, marks.Take(3));
        Assert.Equal(20f, move.PreviousBest, 2);
        Assert.False(bestAni.activeSelf);

        At(30);
        Assert.Equal(30f, move.PreviousBest, 2);
        Assert.True(bestAni.activeSelf);
        Assert.Equal("30%", Child1(bestAni));

        At(45);
        Host.Run(3.5f);
        Assert.Equal("45", Label("NowProgressText"));
        Assert.Equal(45f, move.PreviousBest, 2);
        Assert.Equal("30%", Child1(bestAni));
        Assert.Single(AudioController.Played, "NewRecord");
        Assert.Equal(9, marks.Count(m => m));
        Assert.False(marks[9]);

        Coins(4);
        spawn.plusCrown();
        health.changeStageBestScore();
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
        health.Death();
        health.Death();
        Host.Run(0.6f);
        Assert.Equal(1, died);
        Assert.Equal(1, InsNonGameData.Ins.TotalGameOver);
        Assert.Equal(1, InsNonGameData.Ins.StageGameOver[0]);
        Assert.True(failSet.activeSelf);
        Assert.False(checkPointSet.activeSelf);
        Assert.Equal("30%", Label("FailSetProgressText"));
        Assert.Equal("2", Label("FailSetCoinText"));
        Assert.Equal(Vector3.zero, health.transform.position);
        Assert.False(health.InGameUI.activeSelf);
        Assert.Equal(30f, InsNonGameData.Ins.getIntergrationStagePercent(0) * 100f, 2);

        health.reGame();
        At(50);
        Coins(3);
        PassCheckPoint();
        Die();
        Assert.Equal(2, died);
        Assert.True(checkPointSet.activeSelf);
        Assert.True(flyMessage.activeSelf);
        Assert.Equal("-", Label("LeftReviveNum"));
        Assert.Equal("50%", Label("ProgressText_"));
        Assert.Equal("3", Label("CoinProgressText_"));
        Assert.Equal("20%", Label("NextCheckPointProgressText_"));
    }

    [Fact]
    public void G6_RankModeDeathFillsTheRankFailPanelAndChallengeDeathScoresAndKeepsTheBest()
    {
        InsDonDestroy.Ins.aIsRankMode = true;
        Stage();
        At(40);
        Coins(5);
        spawn.plusCrown();
        Die();
        Assert.True(rankFail.activeSelf);
        Assert.False(failSet.activeSelf);
        Assert.Equal(new[] { "40%", "5", "1" }, new[] { rankFail.transform.GetChild(0), rankFail.transform.GetChild(1), rankFail.transform }.Select(t => t.GetComponent<Text>().text));
        Assert.Equal(0f, InsNonGameData.Ins.getIntergrationStagePercent(0));

        InsDonDestroy.Ins.aIsRankMode = false;
        InsNonGameData.Ins.aIsChallengeMode = true;
        PlayerPrefs.SetInt("AllStagePoint", 10);
        PlayerPrefs.SetInt("AllProgress", 100);
        PlayerPrefs.SetInt("AllCoin", 30);
        PlayerPrefs.SetInt("AllCrown", 2);
        health.reGame();
        At(45);
        Coins(20);
        spawn.plusCrown();
        health.DeathChallengeMode();
        health.DeathChallengeMode();
        Host.Run(0.6f);
        Assert.Equal(2, died);
        Assert.True(challengeDie.activeSelf);
        Assert.Equal("600", Label("ChallengeResult"));
        Assert.Equal("45", Label("StageProgress2"));
        Assert.Equal(600, InsNonGameData.Ins.aChallengePoint);
        Assert.Equal(20, PlayerPrefs.GetInt("StageCoin1"));

        health.reGame();
        At(10);
        health.DeathChallengeMode();
        Host.Run(0.6f);
        Assert.Equal("420", Label("ChallengeResult"));
        Assert.Equal("600", Label("BeforeResult"));
        Assert.Equal(600, InsNonGameData.Ins.aChallengePoint);
        Assert.Equal(new long[] { 600 }, Social.Scores.Select(s => s.Value));
    }

    [Fact]
    public void G7_ReviveSpendsAWingUnlessInfiniteAndPutsThePlayerAtTheCheckpointWithItsCoins()
    {
        InsCommon.Ins.aTotalReviveGoods = 2;
        Stage();
        At(50);
        Coins(3);
        PassCheckPoint();
        Coins(2);
        spawn.spawnProps();
        Die();
        Assert.True(checkPointSet.activeSelf);
        Assert.False(flyMessage.activeSelf);

        health.revive();
        Assert.Equal(1, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(1, InsNonGameData.Ins.StageUseFly[0]);
        Assert.Equal(3, spawn.CoinNumber);
        Assert.Equal("3", Label("NowCoinText"));
        Assert.Equal(new[] { 2, 3, 4 }, Shown());
        Assert.Equal(health.RevivePoint.transform.position, health.transform.position);
        Assert.False(health.IsDead);
        Assert.False(checkPointSet.activeSelf);
        Assert.True(health.ReadyGoSet.activeSelf);
        Assert.True(health.InGameUI.activeSelf);

        InsNonGameData.Ins.aIsInfiniteWing = true;
        Die();
        health.revive();
        Assert.Equal(1, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(2, InsNonGameData.Ins.TotalUseFly);

        InsNonGameData.Ins.aIsInfiniteWing = false;
        InsCommon.Ins.aTotalReviveGoods = 0;
        Die();
        flyMessage.SetActive(false);
        health.revive();
        Assert.True(flyMessage.activeSelf);
        Assert.True(health.IsDead);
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
        spawn.plusCrown();
        spawn.spawnProps();
        Die();

        retry.reGameForStage();
        Assert.Equal(14, InsCommon.Ins.aTotalCoin);
        Assert.Equal(4, InsCommon.Ins.aTotalHeart);
        Assert.Equal(0, spawn.CoinNumber);
        Assert.Equal("0", Label("NowCoinText"));
        Assert.Equal("0 / 3", Child1(crownAni));
        Assert.Equal(new[] { 0, 1, 2 }, Shown());
        Assert.Equal(Vector3.zero, health.transform.position);
        Assert.False(failSet.activeSelf);
        Assert.False(health.IsDead);
        Assert.True(health.ReadyGoSet.activeSelf);

        InsCommon.Ins.aTotalHeart = 0;
        Coins(2);
        Die();
        retry.reGameForStage();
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
        InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(3, 9);
        Stage(1);
        At(50);
        PassCheckPoint();
        for (int i = 0; i < 6; i++)
        {
            Die();
            Assert.Equal((6 - i).ToString(), Label("LeftReviveNum"));
            health.revive();
        }
        Assert.Equal(4, InsCommon.Ins.aTotalReviveGoods);
        Assert.Equal(3, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(3));
        Die();
        Assert.True(failSet.activeSelf);
        Assert.False(checkPointSet.activeSelf);

        health.reGame();
        Assert.Equal(2, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(3));
        Die();
        Assert.False(checkPointSet.activeSelf);
        health.reGame();
        At(50);
        PassCheckPoint();
        Die();
        Assert.True(checkPointSet.activeSelf);
        Assert.Equal("6", Label("LeftReviveNum"));
    }

    [Fact]
    public void G5_ALowerRunKeepsTheStageBestAndEachMilestoneIsReportedOnce()
    {
        Stage();
        At(45);
        Host.Run(5f);
        Die();
        health.reGame();
        At(30);
        Host.Run(3f);
        Die();
        Assert.Equal(0.45f, InsNonGameData.Ins.getIntergrationStagePercent(0), 3);
        Assert.Equal(9, Tapjoy.Tracked.Count(e => e.Category == "스테이지 퍼센트 첫 통과"));
        Assert.Equal(45f, move.PreviousBest, 2);
    }
}
