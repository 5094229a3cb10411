/*
 * Covers the end of a stage run: clearing through the end trigger, rank-mode score posting, the
 * in-stage pause and exit menus and the back key, next-stage and restart loading, quest progress
 * and rewards, and Tapjoy analytics. Stage builds a stage with a DualTouchControls canvas and an
 * EndTrigger kept in end. Clear takes coins and crowns and then sends the player's collider into
 * that trigger. Sent, Menu, Quest and Marks read results back from tracked events and scene
 * objects, and Restart shows which values survive a reload.
 */
using System;
using System.Linq;
using System.Net.Http;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageEndTests : StageScene
{
    /// <summary>
    /// Replaced by each Stage call, so it always refers to the most recently built stage's trigger.
    /// </summary>
    GameObject end;
    /// <summary>Loads stage <paramref name="stage"/>'s scene with its end trigger and fills it, then runs its first frame.</summary>
    void Stage(int stage, Action more = null)
    {
        BuildStage(stage: stage, extra: () =>
        {
            Obj("DualTouchControls", null, typeof(Canvas));
            end = Obj("EndTrigger", null, typeof(BoxCollider), typeof(EndTrigger));
            // Extra objects are created inside the same build callback, after the end trigger
            // exists.
            more?.Invoke();
        });
    }

    void Clear(int coins, int crowns)
    {
        // Coins and crowns are taken before the trigger fires, so the clear counts them.
        Take("Coins", coins);
        Take("Crowns", crowns);
        Host.Send(end, "OnTriggerEnter", Player.GetComponent<Collider>());
    }

    /// <summary>
    /// Counts the tracked events in one category across everything tracked since the last
    /// Tapjoy.Reset.
    /// </summary>
    static int Sent(string category) { return Tapjoy.Tracked.Count(e => e.Category == category); }
    static UISetControl Menu() { return GameObject.Find("InGameUIWinSet").GetComponent<UISetControl>(); }

    [Fact]
    public void G9_StageClear_BanksSavesAndGivesKeysOnTheFirstClearOnly()
    {
        InsCommon.Ins.aTotalCoin = 100;
        Stage(1);
        GameObject panel = Shown("InGameUIWinSet");

        // A dead player, or anything not named Player, clears nothing.
        Player.GetComponent<Health>().IsDead = true;
        // Both a dead player and a collider named Ball hit the trigger. After 7 s nothing is
        // banked, the win panel stays hidden and no integrated clear is recorded.
        Clear(7, 2);
        Host.Send(end, "OnTriggerEnter", Obj("Ball", null, typeof(BoxCollider)).GetComponent<Collider>());
        Host.Run(7f);
        Assert.Equal(100, InsCommon.Ins.aTotalCoin);
        Assert.False(panel.activeSelf);
        Assert.False(InsNonGameData.Ins.getIntergrationStageClear(1));

        Player.GetComponent<Health>().IsDead = false;
        Host.Send(end, "OnTriggerEnter", Player.GetComponent<Collider>());
        // The live player's clear banks at once: coins 100 + 7 = 107, best coins 7, best crowns 2,
        // best percent 1.
        Assert.Equal(107, InsCommon.Ins.aTotalCoin);
        Assert.Equal(7, InsCommon.Ins.getStageMaxCoin(1));
        Assert.Equal(2, InsCommon.Ins.getStageMaxCrown(1));
        Assert.Equal(1f, InsCommon.Ins.getStageMaxPercent(1));
        Host.Run(5.9f);
        // The win panel appears between 5.9 s and 6.1 s after the clear.
        Assert.False(panel.activeSelf);
        Host.Run(0.2f);
        Assert.True(panel.activeSelf);
        Assert.Equal(new[] { "100%", "7", "2" }, new[] { Label("ProgressTextForWin"), Label("CoinTextForWin"), Label("CoronaTextForWin") });
        // The panel's child 1 shows on this first clear, and 2 keys are granted; on the second
        // clear it stays hidden.
        Assert.True(panel.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(2, InsCommon.Ins.aTotalKey);
        Assert.True(InsCommon.Ins.getEachStageIsClear(1));

        // A second clear with fewer coins banks them, keeps the best and gives no keys.
        Stage(1);
        Clear(3, 1);
        Host.Run(6.1f);
        // The second clear banks 3 more coins (107 + 3 = 110), keeps the best at 7, grants no keys
        // and labels this run's 3.
        Assert.Equal(110, InsCommon.Ins.aTotalCoin);
        Assert.Equal(7, InsCommon.Ins.getStageMaxCoin(1));
        Assert.Equal(2, InsCommon.Ins.aTotalKey);
        Assert.Equal("3", Label("CoinTextForWin"));
        Assert.False(Shown("InGameUIWinSet").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void G9_RankClear_PostsTheScoreAndFillsTheRankClearPanel()
    {
        Serve(DataPath);
        InsDonDestroy.Ins.aIsRankMode = true;
        RankModeInGameClearSet rank = null;
        Stage(2, () =>
        {
            // The rank manager posts to the local server started by Serve.
            Obj("RankManager", null, typeof(RankManager)).GetComponent<RankManager>().serverURL = ServerUrl;
            GameObject panel = Set("RankModeUIClearSet").transform.GetChild(0).gameObject;
            rank = panel.AddComponent<RankModeInGameClearSet>();
            rank.ProgressText = panel.GetComponent<Text>();
            rank.CoinText = panel.transform.GetChild(0).GetComponent<Text>();
            rank.CrownText = panel.transform.GetChild(1).GetComponent<Text>();
        });
        Clear(4, 1);
        // Rank mode banks the 4 coins but leaves stage 2's best percent at 0.
        Assert.Equal(4, InsCommon.Ins.aTotalCoin);
        Assert.Equal(0f, InsCommon.Ins.getStageMaxPercent(2));

        // Passed the end (100) + 4 coins x 3 + 1 crown x 50 + cleared (200), under the default nickname.
        HttpClient http = new HttpClient();
        // Polls the served stage-2 ranking for up to 5 s until the posted line with 362 appears.
        Assert.True(Host.RunUntil(() => http.GetStringAsync(ServerUrl + "rank?stage=2").Result.Contains("닉네임없음,362"), 5f));
        Host.Run(6.1f);
        Assert.True(rank.gameObject.activeSelf);
        // After 6.1 s the rank clear panel shows 100%, 4 and 1, and no integrated clear is
        // recorded.
        Assert.Equal(new[] { "100%", "4", "1" }, new[] { rank.ProgressText.text, rank.CoinText.text, rank.CrownText.text });
        Assert.False(InsNonGameData.Ins.getIntergrationStageClear(2));
    }

    [Fact]
    public void G10_InStageMenus_PauseAndLeaveBankTheCoinsSaveAndLoadTheLobby()
    {
        // The single tip is the text the loading panel is expected to show on leaving.
        Stage(0, () => Obj("TipManager", null, typeof(TipManager)).GetComponent<TipManager>().TipList.Add("Jump early"));
        UIManager ui = GameObject.Find("ManagerSet").GetComponent<UIManager>();
        Player.GetComponent<Health>().closeReadySet();
        Host.Run(4.5f);
        float z = Player.transform.position.z;
        // Pausing freezes the player for the 1 s run, sets timeScale to 0 and pauses the music;
        // closing the pause set undoes all three.
        Menu().openPauseSet();
        Host.Run(1f);
        Assert.Equal(z, Player.transform.position.z);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("InGameUIPauseSet").activeSelf && AudioController.MusicPaused);
        Menu().closePauseSet();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("InGameUIPauseSet").activeSelf || AudioController.MusicPaused);
        GameObject notice = Shown("NotEnoughKey");
        // Opening any notice through UIManager pauses time and music the same way, and closeSet
        // undoes it.
        ui.openSet(notice);
        Assert.True(Time.timeScale == 0f && notice.activeSelf && AudioController.MusicPaused);
        ui.closeSet(notice);
        Assert.False(Time.timeScale == 0f || notice.activeSelf || AudioController.MusicPaused);

        // Leaving with 5 coins, at the progress of the run.
        Host.Run(0.5f);
        float progress = Player.GetComponent<PlayerMove>().Stageper;
        // After 5 s of running, the progress is between 0.3 and 0.5.
        Assert.InRange(progress, 0.3f, 0.5f);
        Take("Coins", 5);
        // Leaving banks the 5 coins, sets the spawn count to 0, stores the run's progress as the
        // best and tracks the exit event.
        Menu().exitGameForStage();
        Assert.Equal(5, InsCommon.Ins.aTotalCoin);
        Assert.Equal(0, SpawnManager.Ins.CoinNumber);
        Assert.Equal(progress, InsCommon.Ins.getStageMaxPercent(0));
        Assert.Contains(Tapjoy.Tracked, e => e.Name == "Stage0 / Mode : 0_Exit");
        GameObject loading = Shown("LoadingSet");
        Assert.True(loading.activeSelf);
        // The loading panel's child 5 shows the tip, and child 4 uses InsDonDestroy's NormalFont.
        Assert.Equal("Jump early", loading.transform.GetChild(5).GetComponent<Text>().text);
        Assert.Same(InsDonDestroy.Ins.NormalFont, loading.transform.GetChild(4).GetComponent<Text>().font);
        Host.Run(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Restart();
        Assert.Equal(5, InsCommon.Ins.aTotalCoin);
        Assert.Equal(progress, InsCommon.Ins.getStageMaxPercent(0));
    }

    [Fact]
    public void G10_BackKeyAfterAGameOverClosesTheTopNoticeThenLeavesByTheFailPanel()
    {
        // With no hearts, a retry from the fail panel opens the recharge set instead of
        // restarting.
        InsCommon.Ins.aTotalHeart = 0;
        Stage(0, () =>
        {
            // ReadyGo gets four children, and an inactive JumpTip goes under the fourth.
            for (int i = 0; i < 4; i++) Obj("Ready" + i, ReadyGo);
            Obj("JumpTip", ReadyGo.transform.GetChild(3).gameObject).SetActive(false);
            foreach (string s in new[] { "InGameReview", "RapidRechargeNotice", "ChallengeDie", "ChallengeLastClear", "RankModeUIClearSet" }) Set(s);
        });
        Player.GetComponent<Health>().closeReadySet();
        Die();
        GameObject.Find("InGameUIFailSet").GetComponent<UISetControl>().reGameForStage();
        Assert.True(Shown("ReChargeHeartSet").activeSelf);
        // The first escape closes only the topmost notice and leaves the fail panel; the second
        // leaves the stage, tracking the exit and showing the loading panel.
        Input.PressKey("escape");
        Host.Tick();
        Assert.False(Shown("ReChargeHeartSet").activeSelf);
        Assert.True(Shown("InGameUIFailSet").activeSelf);
        Input.PressKey("escape");
        Host.Tick();
        Assert.Contains(Tapjoy.Tracked, e => e.Name == "Stage0 / Mode : 0_Exit");
        Assert.True(Shown("LoadingSet").activeSelf);
    }

    [Fact]
    public void G10_NextStage_LoadsWhenUnlockedElseOffersAKeyOrAnAd()
    {
        Serve(DataPath);
        // Stage 1 is unlocked for good, so moving on from stage 0 loads Stage1 at once.
        InsCommon.Ins.changeIsStageInfiniteUnLock(1, true);
        Stage(0);
        Menu().moveNextGameForStage();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Stage1", 5f));
        Assert.Equal(1, InsCommon.Ins.aSelectedStageIndex);

        // Stage 2 is locked: with no key the player is told so, and an ad opens it for now.
        Stage(1);
        Menu().moveNextGameForStage();
        Assert.True(Host.RunUntil(() => Shown("NotEnoughKey").activeSelf, 5f));
        // After the ad, Stage2 loads, opened for now but not for good.
        Menu().afterShowAdsForNextStage();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Stage2", 5f));
        Assert.True(InsCommon.Ins.getStageNowUnLock(2));
        Assert.False(InsCommon.Ins.getStageInfiniteUnLock(2));

        // With two keys (the ad's unlock lapsed) the key offer shows, and using them opens it for good.
        InsCommon.Ins.changeIsStageNowUnLock(2, false);
        InsCommon.Ins.aTotalKey = 2;
        Stage(1);
        Menu().moveNextGameForStage();
        Assert.True(Host.RunUntil(() => Shown("NextStageOpenNotice").activeSelf, 5f));
        // Using the keys spends both (2 to 0) and opens stage 2 for good.
        Menu().useKeyAndMoveNextStage();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Stage2", 5f));
        Assert.Equal(0, InsCommon.Ins.aTotalKey);
        Assert.True(InsCommon.Ins.getStageInfiniteUnLock(2));

        // The last stage has no next one.
        Stage(2);
        Menu().moveNextGameForStage();
        Assert.True(Shown("NotExistNextStg").activeSelf);

        // Restarting the stage spends a use of a rented character and loads the stage again.
        InsCommon.Ins.aSelectedCharacterIndex = 3;
        InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(3, 2);
        GameObject old = Player;
        Menu().reStageForStage();
        Assert.Equal(1, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(3));
        // Unity's overloaded == reports a destroyed object as null, so the old player was
        // destroyed by the reload.
        Assert.True(old == null);
        Assert.Equal("Stage2", SceneManager.GetActiveScene().name);
        // On the first or third step it loads that step's scene.
        Stage(2, () => Add<StageDevelopementManager>().ThemeStepThirdSceneNameList.AddRange(new[] { "", "", "Stage2Third" }));
        InsDonDestroy.Ins.aSelectedStepIndex = 2;
        Menu().reStageForStage();
        Assert.Equal("Stage2Third", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Assigned by QuestScene's build callback.
    /// </summary>
    QuestManager quests;

    void QuestScene()
    {
        Stage(0, () =>
        {
            QuestCheck check = Obj("QuestChecker", null, typeof(QuestCheck)).GetComponent<QuestCheck>();
            check.questClearColor = Color.red;
            // Ten quests default to a progress requirement of 101, which a run never reaches.
            // Quest 0 has no requirement and pays reward type 0 (50). Quest 1 needs 30 progress
            // and 5 coins and pays type 1 (3). Quest 2 needs a crown and pays type 2 (2). Quest 3
            // keeps the 101 requirement with type 4. Quest 9 pays type 3 (7).
            check.QuestList = Enumerable.Range(0, 10).Select(i => new QuestItem { progress = 101 }).ToList();
            check.QuestList[0] = new QuestItem { RewardType = 0, RewardAmount = 50 };
            check.QuestList[1] = new QuestItem { progress = 30, coins = 5, RewardType = 1, RewardAmount = 3 };
            check.QuestList[2] = new QuestItem { crowns = 1, RewardType = 2, RewardAmount = 2 };
            check.QuestList[3].RewardType = 4;
            check.QuestList[9] = new QuestItem { RewardType = 3, RewardAmount = 7 };
            foreach (string s in new[] { "GetCoinReward", "GetHeartReward", "GetWingReward", "GetCharacterReward" }) Set(s);
            GameObject mission = Obj("MissionManager");
            // Six pages of five slots with twelve parts each; part 11 starts inactive, and only
            // page 0 is shown.
            for (int p = 0; p < 6; p++)
            {
                GameObject page = Obj("Page" + p, mission);
                for (int q = 0; q < 5; q++)
                {
                    GameObject slot = Obj("Quest", page);
                    for (int c = 0; c < 12; c++) Obj("Part" + c, slot, typeof(Image), typeof(Text)).SetActive(c != 11);
                }
                page.SetActive(p == 0);
            }
            quests = mission.AddComponent<QuestManager>();
            quests.nowPageText = Obj("PageText", null, typeof(Text)).GetComponent<Text>();
        });
    }

    /// <summary>
    /// Maps a quest index to page i / 5, slot i % 5; for example, quest 9 is page 1, slot 4.
    /// </summary>
    Transform Quest(int i, int part) { return quests.transform.GetChild(i / 5).GetChild(i % 5).GetChild(part); }

    [Fact]
    public void G11_Quests_MetQuestsTurnClaimableOneAtATimeAndPayOnce()
    {
        QuestScene();
        int[] state = InsNonGameData.Ins.IsStageQuestClear[0];
        Assert.Equal(new[] { 1, 0, 0, 0 }, state.Take(4));
        // Quest 0 has no requirement, so it is marked 1 (claimable) at the start and its part 11
        // shows.
        Assert.True(Quest(0, 11).gameObject.activeSelf);
        Menu().refreshMission();
        Assert.Equal(1, state[9]);
        // The refresh marks quest 9 and sets its part 2 sprite to "CharImage/7".
        Assert.Equal("CharImage/7", Quest(9, 2).GetComponent<Image>().sprite.name);

        // At 40 % with 5 coins and a crown, each refresh marks one more; quest 3 is never met.
        Player.GetComponent<PlayerMove>().Stageper = 0.4f;
        Take("Coins", 5);
        Take("Crowns", 1);
        Menu().refreshMission();
        // 1 marks a met quest that can be claimed. Each refresh marks at most one more, so quest 2
        // waits for two more refreshes.
        Assert.Equal(new[] { 1, 1, 0, 0 }, state.Take(4));
        Menu().refreshMission();
        Menu().refreshMission();
        Assert.Equal(new[] { 1, 1, 1, 0 }, state.Take(4));

        // Each reward is paid and its claim button hidden; an unknown reward type pays nothing.
        foreach (int q in new[] { 0, 1, 2, 9, 3 }) quests.getReward(q);
        // Coins 0 + 50, hearts 3 more than at the start (23), goods 2, character 7 owned. Paid
        // quests move to 2, and quest 3, with unknown type 4, stays 0.
        Assert.Equal(50, InsCommon.Ins.aTotalCoin);
        Assert.Equal(23, InsCommon.Ins.aTotalHeart);
        Assert.Equal(2, InsCommon.Ins.aTotalReviveGoods);
        Assert.True(InsCommon.Ins.checkPurchasedCharacter(7));
        Assert.Equal(new[] { 2, 2, 2, 0 }, state.Take(4));
        Assert.Equal(2, state[9]);
        Assert.False(Quest(0, 11).gameObject.activeSelf);
        Assert.True(Quest(9, 10).GetComponent<Image>().enabled);
        Assert.True(Shown("GetCharacterReward").activeSelf);
        Assert.Contains("Alarm", GameObject.Find("GetWingReward").GetComponent<Animator>().triggers);
        Assert.True(Quest(3, 2).GetComponent<Image>().enabled);

        // Pages turn within 0-5.
        for (int i = 0; i < 7; i++) quests.nextPage();
        // nextPage stops at page 5, and the text shows the page plus one; prePage stops at 0.
        Assert.Equal(5, quests.nowPage);
        Assert.Equal("6", quests.nowPageText.text);
        Assert.True(quests.transform.GetChild(5).gameObject.activeSelf);
        for (int i = 0; i < 7; i++) quests.prePage();
        Assert.Equal(0, quests.nowPage);
        Assert.Equal("1", quests.nowPageText.text);
        Assert.False(quests.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(quests.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void G11_QuestCheckTestNumberMarksTheFirstQuestsMet()
    {
        Host.Build(() =>
        {
            QuestCheck check = Obj("QuestChecker", null, typeof(QuestCheck)).GetComponent<QuestCheck>();
            check.stageNumber = 2;
            // questTestNumber 3 marks quests 0 to 2 of stage 2 at start-up and leaves stage 0
            // untouched.
            check.questTestNumber = 3;
        });
        Host.Tick();
        Assert.Equal(new[] { 1, 1, 1, 0 }, InsNonGameData.Ins.IsStageQuestClear[2].Take(4));
        Assert.Equal(0, InsNonGameData.Ins.IsStageQuestClear[0].Sum());
    }

    /// <summary>
    /// Returns Parameter1 of each five-percent mark event, in the order the events were tracked.
    /// </summary>
    static string[] Marks() { return Tapjoy.Tracked.Where(e => e.Category == "스테이지 퍼센트 첫 통과").Select(e => e.Parameter1).ToArray(); }

    [Fact]
    public void M3_Analytics_FirstPlayFirstClearAndEachFivePercentMarkAreSentOnce()
    {
        Stage(1);
        Assert.Equal(1, Sent("캐릭터 첫 플레이"));
        Assert.Equal(1, Sent("스테이지 첫 플레이"));
        // Placing the player at z 12 and running 1.1 s passes the 5% and 10% marks, and they are
        // sent by the time goHome returns.
        Player.transform.position = new Vector3(0, 0, 12);
        Host.Run(1.1f);
        GameObject.Find("ManagerSet").GetComponent<UIManager>().goHome();
        Assert.Equal(new[] { "5 퍼센트 통과", "10 퍼센트 통과" }, Marks());
        Host.Run(0.1f);

        // Next play, after a restart: no first play again; the clear sends the marks not yet sent.
        Restart();
        Tapjoy.Reset();
        Stage(1);
        Clear(0, 0);
        Assert.Equal(0, Sent("캐릭터 첫 플레이") + Sent("스테이지 첫 플레이"));
        Assert.Equal(1, Sent("스테이지 첫 클리어"));
        // Range(3, 18) gives 15, 20, …, 100: the marks the first run did not send.
        Assert.Equal(Enumerable.Range(3, 18).Select(i => i * 5 + " 퍼센트 통과"), Marks());
        Host.Run(6.1f);
        GameObject.Find("ManagerSet").GetComponent<UIManager>().goHome();
        Host.Run(0.1f);

        Restart();
        Tapjoy.Reset();
        Stage(1);
        Clear(0, 0);
        Host.Run(6.1f);
        // A third play sends nothing new, while stage 2's first play still counts.
        Assert.Equal(0, Sent("스테이지 첫 플레이") + Sent("스테이지 첫 클리어") + Marks().Length);
        Stage(2);
        Assert.Equal(1, Sent("스테이지 첫 플레이"));
    }
}
