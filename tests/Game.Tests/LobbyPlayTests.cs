using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>The lobby's stage play, unlocks, ranking mode, characters and heart countdown (L5, L6, L9, L10, B5).</summary>
public class LobbyPlayTests : LobbyScene
{
    StageManager stage;
    StageScrollManager scroll;
    string loaded;

    public LobbyPlayTests()
    {
        Serve(Directory.CreateDirectory(Path.Combine(DataPath, "bundles")).FullName);
        SceneManager.sceneLoaded += (s, m) => loaded = s.name;
        InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.English;
        StageList(10);
        InsDonDestroy.Ins.SceneNames_OrderbyIndex.AddRange(Enumerable.Range(0, 10).Select(i => "Scene" + i));
    }

    /// <summary>The lobby's stage side: StageManager with its pop-ups, and what it finds by name; with the carousel when asked.</summary>
    void Lobby(bool carousel = false)
    {
        Host.Build(() =>
        {
            Add<SaveAndLoadData>();
            Add<UnityAdsManager>();
            Add<TipManager>().TipList.Add("Jump early");
            Add<StageDevelopementManager>().ThemeTotalSceneNameList.AddRange(InsDonDestroy.Ins.SceneNames_OrderbyIndex);
            if (carousel)
            {
                Add<LanguageDictionary>("LanguageDic");
                scroll = Carousel();
            }
            stage = StageSelect();
        });
        Host.Tick();
    }

    void Page(int page)
    {
        scroll.GetComponent<HorizontalScrollSnap>()._currentPage = page;
        scroll.changePage();
    }

    bool Locked(int sortIndex) { return scroll.StageScrollingPanel.GetChild(sortIndex).GetChild(0).GetChild(25).gameObject.activeSelf; }

    /// <summary>Plays through to the scene load: the probe answers, then the loading screen's second passes.</summary>
    void Loads()
    {
        Assert.True(Host.RunUntil(() => stage.LoadingScreen.activeSelf || loaded != null, 10f));
        Host.Run(1.1f);
    }

    [Fact]
    public void L5_StagePlay_LockedNoHeartNoCharacterElseAHeartAndTheStageScene()
    {
        Lobby();
        stage.StagePlay(3);
        Assert.True(stage.LockMessageSet.activeSelf);

        InsCommon.Ins.changeIsStageNowUnLock(3, true);
        InsCommon.Ins.aTotalHeart = 0;
        stage.StagePlay(3);
        Assert.True(stage.NoSansoView.activeSelf);

        InsCommon.Ins.aTotalHeart = 5;
        InsCommon.Ins.aSelectedCharacterIndex = 4;
        stage.StagePlay(3);
        Assert.True(stage.NotEnoughCharacter.activeSelf);
        Assert.False(stage.LoadingScreen.activeSelf);

        // A rented character: one use spent with the heart; the stage's scene comes up behind the loading screen.
        InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(4, 2);
        stage.StagePlay(99); // past the stage list: nothing happens
        Obj("StageNum", null, typeof(Text)).GetComponent<Text>().text = "3";
        Obj("UISetControl", null, typeof(UISetControl)).GetComponent<UISetControl>().startStage(GameObject.Find("StageNum").GetComponent<Text>());
        Loads();
        Assert.Equal(InsDonDestroy.Ins.SceneNames_OrderbyIndex[3], loaded);
        Assert.Equal(4, InsCommon.Ins.aTotalHeart);
        Assert.Equal(1, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(4));
        Assert.Equal(3, InsCommon.Ins.aSelectedStageIndex);
    }

    [Fact]
    public void L5_StagePlay_OwnedCharacterKeepsItsRentalsAndShowsATip()
    {
        Lobby();
        InsCommon.Ins.aSelectedCharacterIndex = 0;
        InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(0, 1);
        stage.StagePlay(0);
        Assert.True(Host.RunUntil(() => stage.LoadingScreen.activeSelf, 10f));
        Assert.Equal("Jump early", stage.LoadingScreen.transform.GetChild(0).GetChild(4).GetComponent<Text>().text);
        Assert.Null(loaded);
        Host.Run(1.1f);
        Assert.Equal("Scene0", loaded);
        Assert.Equal(19, InsCommon.Ins.aTotalHeart);
        Assert.Equal(1, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(0));
    }

    [Fact]
    public void L5_ALaterStagePlaysWithItsCurrentBundleElseOffersTheDownload()
    {
        string bundles = Path.Combine(DataPath, "bundles"), local = Directory.CreateDirectory(Path.Combine(DataPath, "AssetBundles")).FullName;
        File.WriteAllText(Path.Combine(bundles, "versions.txt"), "scenefood/3\nscenetundra/2");
        File.WriteAllBytes(Path.Combine(bundles, "scenefood"), new byte[10]);
        File.WriteAllBytes(Path.Combine(bundles, "scenetundra"), new byte[1572864]);
        File.WriteAllBytes(Path.Combine(local, "scenefood"), new byte[10]);
        InsNonGameData.Ins.aBundleVersion["scenefood"] = 3;
        InsNonGameData.Ins.aExServerFileSizeDic["scenefood"] = 10;
        InsDonDestroy.Ins.aAssetbundleNameDic = new Dictionary<int, string> { { 5, "scenetundra" }, { 7, "scenefood" } };
        InsDonDestroy.Ins.TargetServerURI = ServerUrl;
        InsCommon.Ins.changeIsStageInfiniteUnLock(5, true);
        InsCommon.Ins.changeIsStageInfiniteUnLock(7, true);
        Lobby();
        GameObject download = Download("AdditiveDownloadScene").gameObject;

        stage.StagePlay(5);
        Assert.True(Host.RunUntil(() => download.activeSelf, 10f));
        Assert.Equal("1.50MB", download.transform.GetChild(5).GetComponent<Text>().text);
        Assert.Equal(20, InsCommon.Ins.aTotalHeart);

        stage.StagePlay(7);
        Loads();
        Assert.Equal("Scene7", loaded);
        Assert.Equal(19, InsCommon.Ins.aTotalHeart);
    }

    [Fact]
    public void L6_UnlockWithKeysOrAnAd_AndTheMinuteCheckRelocks()
    {
        Lobby(carousel: true);
        InsCommon.Ins.aTotalKey = 4;
        Page(3);
        stage.buyStageWithKey();
        Assert.False(Locked(3));
        Assert.Equal(0, InsCommon.Ins.aTotalKey);
        Assert.Equal("0", scroll.KeyText.text);

        Page(5);
        stage.buyStageWithKey();
        Assert.True(stage.NotKeyMessageSet.activeSelf);
        Assert.True(Locked(5));

        // The rewarded ad unlocks the page's stage for now.
        stage.LockMessageSet.SetActive(true);
        stage.showAdsForUnlockStage();
        Host.Tick();
        Assert.False(Locked(5));
        Assert.False(stage.LockMessageSet.activeSelf);
        Assert.True(stage.GetKeyAni.transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains(AudioController.Played, p => p == "Fanfare");

        // The bought unlock was saved.
        SaveAndLoadData.InsSaveLoad.Load();
        Assert.True(InsCommon.Ins.getStageInfiniteUnLock(3));
        Assert.Equal(0, InsCommon.Ins.aTotalKey);

        // With no time allowed, the next check (every 50 s) relocks the ad's unlock but not the bought one.
        stage.WaitingTimeForUnLockStage = 0;
        InsCommon.Ins.changeIsStageNowUnLock(5, true);
        InsCommon.Ins.changeStageUnLockTime(5);
        Host.Run(45f, 0.5f);
        Assert.False(Locked(5));
        Host.Run(6f, 0.5f);
        Assert.True(Locked(5));
        Assert.False(InsCommon.Ins.getStageNowUnLock(5));
        Assert.False(Locked(3));
    }

    [Fact]
    public void L6_ACardOutOfListOrderUnlocksTheStageOnItsPage()
    {
        // List position and page differ: the stage shown on page 2 is stage 7, at key cost 8.
        InsDonDestroy.Ins.StageInformList[2].StageSortIndex = 7;
        InsDonDestroy.Ins.StageInformList[7].StageSortIndex = 2;
        Lobby(carousel: true);
        InsCommon.Ins.aTotalKey = 9;
        Page(2);
        stage.buyStageWithKey();
        Assert.True(InsCommon.Ins.getStageInfiniteUnLock(7));
        Assert.False(InsCommon.Ins.getStageInfiniteUnLock(2));
        Assert.Equal(1, InsCommon.Ins.aTotalKey);
        Assert.False(Locked(2));
    }

    RankingModeSetManager_Lobby rank;
    RankManager board;
    GameObject nicknameDialog;

    void RankLobby()
    {
        Lobby();
        Host.Build(() =>
        {
            Add<LanguageDictionary>("LanguageDic");
            board = Add<RankManager>();
            board.serverURL = ServerUrl;
            board.ChangeNicknameCost = 100;
            board.RankContent = Content("RankContent");
            board.RankRow = Panel("RankRowPrefab", 3);
            foreach (string n in new[] { "RankModeSet", "RankTip", "RankTap" }) Dialog(n);
            nicknameDialog = Dialog("RankNicknameSetting").transform.GetChild(0).gameObject;
            rank = RankMode();
        });
        Host.Tick();
    }

    Transform RankCard(int sortIndex) { return rank.RankModePanel.GetChild(sortIndex); }

    [Fact]
    public void L9_RankingMode_CardsNicknameStartAndTheServersBoard()
    {
        InsDonDestroy.Ins.StageInformList[1].StageSortIndex = 4;
        InsDonDestroy.Ins.StageInformList[4].StageSortIndex = 1;
        RankLobby();
        Assert.Equal(10, rank.RankModePanel.childCount);
        Assert.Equal(4, RankCard(1).GetComponent<RankCardInformManager>().StageIndex);
        Assert.Equal("2", RankCard(1).GetChild(0).GetChild(12).GetComponent<Text>().text);
        Assert.Equal("Space", RankCard(1).GetChild(0).GetChild(6).GetComponent<Text>().text);

        stage.OpenRankTap();
        Assert.True(GameObject.Find("RankModeSet").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(nicknameDialog.activeSelf);
        nicknameDialog.SetActive(false);

        // No nickname yet: the card opens the nickname dialog and no stage starts.
        RankCard(0).GetComponent<RankCardInformManager>().startStageWithIndex();
        Assert.True(nicknameDialog.activeSelf);
        Assert.False(InsDonDestroy.Ins.aIsRankMode);

        // The first nickname is free, a change costs ChangeNicknameCost coins, too few coins shows NotCoinMessage.
        InsCommon.Ins.aTotalCoin = 150;
        rank.NicknameInputfield.text = "Ann";
        rank.submitUserNickName();
        Assert.Equal("Ann", InsNonGameData.Ins.aUserRankNickname);
        Assert.Equal(150, InsCommon.Ins.aTotalCoin);
        Assert.False(nicknameDialog.activeSelf);
        rank.NicknameInputfield.text = "Anna";
        rank.submitUserNickName();
        Assert.Equal(50, InsCommon.Ins.aTotalCoin);
        rank.NicknameInputfield.text = "Annie";
        rank.submitUserNickName();
        Assert.True(rank.NotCoinMessage.activeSelf);
        Assert.Equal("Anna", InsNonGameData.Ins.aUserRankNickname);
        Assert.Equal(50, InsCommon.Ins.aTotalCoin);

        // Scores posted for stage 0 come back on the board, best first; another stage's do not.
        InsCommon.Ins.aSelectedStageIndex = 0;
        board.checkScoreStart(70);
        InsNonGameData.Ins.aUserRankNickname = "Bo";
        board.checkScoreStart(90);
        InsCommon.Ins.aSelectedStageIndex = 1;
        board.checkScoreStart(99);
        Assert.True(Host.RunUntil(() => Rows(0).Length + Rows(1).Length == 3, 10f));
        stage.OpenRankResult();
        Assert.True(GameObject.Find("RankTap").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => board.RankContent.childCount == 2, 10f));
        Assert.Equal(new[] { "1", "Bo", "90" }, Enumerable.Range(0, 3).Select(i => board.RankContent.GetChild(0).GetChild(i).GetComponent<Text>().text));
        Assert.Equal("Anna", board.RankContent.GetChild(1).GetChild(1).GetComponent<Text>().text);
        Assert.Equal(2, PlayerPrefs.GetInt("AdMobValue", 1));

        // With a nickname, the card starts its stage in rank mode.
        RankCard(0).GetComponent<RankCardInformManager>().startStageWithIndex();
        Loads();
        Assert.True(InsDonDestroy.Ins.aIsRankMode);
        Assert.Equal("Scene0", loaded);
    }

    string[] Rows(int stageIndex)
    {
        using (HttpClient c = new HttpClient())
            return c.GetStringAsync(ServerUrl + "rank?stage=" + stageIndex).Result.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void L9_NicknameWithoutARankManagerChargesAndStoresNothing()
    {
        RankLobby();
        UnityEngine.Object.Destroy(board.gameObject);
        PlayerPrefs.SetInt("IsSetNickName", 1);
        InsCommon.Ins.aTotalCoin = 500;
        rank.NicknameInputfield.text = "Cy";
        rank.submitUserNickName();
        Assert.Equal(500, InsCommon.Ins.aTotalCoin);
        Assert.NotEqual("Cy", InsNonGameData.Ins.aUserRankNickname);
    }

    LobbyCharManager chars;

    void CharacterLobby()
    {
        Lobby();
        Host.Build(() => chars = Characters());
        Host.Tick();
    }

    [Fact]
    public void L10_Characters_RentalByAdPurchaseRefreshAndGambleScreen()
    {
        CharacterLobby();
        ShowCharacter(7);
        UnityAdsManager.Ins.ShowAd(6);
        Host.Tick();
        Assert.Equal(3, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(7));
        Assert.True(chars.GetaTempCharNotice.activeSelf);
        Assert.Equal("3", chars.TempCountText.text);
        Assert.False(chars.LockSet.activeSelf);
        Assert.Equal(7, InsCommon.Ins.aSelectedCharacterIndex);

        // A locked character is shown locked and not selected.
        ShowCharacter(9);
        InsCommon.Ins.aTotalCoin = 40;
        chars.refresh();
        Assert.True(chars.LockSet.activeSelf);
        Assert.False(chars.TempCountText.gameObject.activeSelf);
        Assert.Equal("40", chars.CoinText.text);
        Assert.Equal(7, InsCommon.Ins.aSelectedCharacterIndex);

        InsCommon.Ins.changePurchasedCharacter(9);
        chars.buyCharacter_IAP();
        Assert.False(chars.LockSet.activeSelf);
        Assert.Equal(9, InsCommon.Ins.aSelectedCharacterIndex);
        SaveAndLoadData.InsSaveLoad.Load();
        Assert.True(InsCommon.Ins.checkPurchasedCharacter(9));
        Assert.Equal(3, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(7));

        chars.closeGembleScreen();
        Assert.False(chars.GambleScreen.activeSelf);
    }

    [Fact]
    public void L10_DevelopButtonEachCase()
    {
        CharacterLobby();
        LobbyManager lobby = Obj("LobbyManager").AddComponent<LobbyManager>();
        InsCommon c = InsCommon.Ins;
        int[] before = { c.aTotalHeart, c.aTotalCoin, c.aTotalKey, c.aTotalReviveGoods };
        lobby.DevelopButton(0); Assert.Equal(before[0] + 10, c.aTotalHeart);
        lobby.DevelopButton(1); Assert.Equal(before[0], c.aTotalHeart);
        lobby.DevelopButton(2); Assert.Equal(before[1] + 1000, c.aTotalCoin);
        lobby.DevelopButton(3); Assert.Equal(before[1], c.aTotalCoin);
        lobby.DevelopButton(4); Assert.Equal(before[2] + 10, c.aTotalKey);
        lobby.DevelopButton(5); Assert.Equal(before[2], c.aTotalKey);
        lobby.DevelopButton(7); Assert.Equal(before[3] + 100, c.aTotalReviveGoods);
        lobby.DevelopButton(8); Assert.Equal(before[3] + 90, c.aTotalReviveGoods);
        chars.TotalCharacterNumber = 12;
        lobby.DevelopButton(6);
        Assert.True(c.checkPurchasedCharacter(1) && c.checkPurchasedCharacter(12));
        Assert.False(c.checkPurchasedCharacter(13));
        lobby.DevelopButton(9); // no such case: nothing changes
        Assert.Equal(before[0], c.aTotalHeart);
    }

    [Fact]
    public void B5_StageManagerShowsTheAutoRechargeCountdownOrTheFullBasket()
    {
        // InsDonDestroy comes from the boot scene, so it updates before the lobby's scripts.
        Host.Build(() => Keeper());
        Lobby();
        Assert.Equal("하트 바구니가 가득 찼습니다.", stage.HeartAutoRechargeText.text);
        Assert.False(stage.HeartAutoRechargeSet.activeSelf);

        // Under 20 hearts with 19.5 s gone of the 50: "00 : 30" left.
        InsCommon.Ins.aTotalHeart = 12;
        InsCommonAchievement.Ins.aHeartAutoRechargeStartTime = DateTime.Now.AddSeconds(-19.5);
        Host.Tick();
        Assert.True(stage.HeartAutoRechargeSet.activeSelf);
        Assert.Equal("00 : 30", stage.HeartAutoRechargeText.text);
        Assert.Equal("00 : 30", stage.InappHeartRechargeText.text);

        InsDonDestroy.Ins.HeartAutoRechargeTime = 200;
        Host.Tick();
        Assert.Equal("03 : 00", stage.HeartAutoRechargeText.text);

        // Infinite hearts: the counter is left as it is.
        InsNonGameData.Ins.aIsInfiniteHeart = true;
        InsDonDestroy.Ins.HeartAutoRechargeTime = 50;
        Host.Tick();
        Assert.Equal("03 : 00", stage.HeartAutoRechargeText.text);
    }
}
