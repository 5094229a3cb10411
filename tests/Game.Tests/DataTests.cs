/*
 * Checks that save data survives a round trip, that each coupon grants its gift once, and that the
 * heart and wing counters follow the infinite flags. The save test fills the data singletons,
 * saves, swaps in fresh singletons and loads into them, then compares each object's fields as
 * JSON. The coupon test builds a CouponManager through Coupons and drives it through Enter, which
 * reports which result panel opened.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests : GameTest
{
    // --- B2 save and load ---

    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>Every field of <paramref name="loaded"/> equals <paramref name="saved"/>'s, and each was changed from a fresh object's, so none is left untested.</summary>
    static void SameFields(object saved, object loaded, object fresh)
    {
        // Every instance field, public or not, is checked, and serialising each value compares
        // arrays, lists and dictionaries by their contents rather than by reference.
        foreach (FieldInfo f in saved.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            string s = JsonSerializer.Serialize(f.GetValue(saved), Plain);
            // A field left at its fresh value would pass the round trip even if it were never
            // saved, so the test must change every field first.
            Assert.True(s != JsonSerializer.Serialize(f.GetValue(fresh), Plain), f.Name + " was not filled");
            Assert.True(s == JsonSerializer.Serialize(f.GetValue(loaded), Plain), f.Name + " was not kept");
        }
    }

    [Fact]
    public void B2_SaveAllThenLoadBringsBackEveryField()
    {
        // Before any save exists, checkFirstGame reports a first game.
        Host.Build(() => Obj("SaveAndLoadData", null, typeof(SaveAndLoadData)));
        Assert.True(SaveAndLoadData.checkFirstGame());

        InsCommon c = InsCommon.Ins;
        // Every field is moved off its default. changeHeart(-5) from the starting 20 is why 15
        // hearts are expected after loading.
        c.changeHeart(-5); c.changeReviveGoods(3); c.changeTotalKey(4); c.changeTotalCoin(250);
        c.aTotalCharacterEA = 70; c.aTotalStageEA = 40;
        c.changePurchasedCharacter(5); c.changeIsStageInfiniteUnLock(3, true); c.changeIsStageNowUnLock(4, true);
        c.changeStageUnLockTime(4); c.changeSelectedStageIndex(6); c.aSelectedCharacterIndex = 5;
        c.isBgSoundChange(false); c.isBeepSoundChange(false); c.aTutorialCount = 2; c.aScrollTutorial = 1;
        c.aAccureTime = 12.75; c.aHeartButtonClickedTime = 636000000000000000L; c.aIsWaitingHeart = true;
        // Milliseconds are set so that any loss of sub-second precision would show.
        c.aPreviousTime = new DateTime(2026, 1, 2, 3, 4, 5, 678);

        InsNonGameData n = InsNonGameData.Ins;
        n.setIntergrationStagePercent(2, 0.75f); n.setIntergrationStageCoin(2, 30); n.setIntergrationStageCrown(2, 3);
        n.setIntergrationStageClear(2, true); n.aStageStepOneScoreArr[1].Coin = 7; n.aStageStepThirdScoreArr[1].Percent = 0.5f;
        n.changeTempCharactersUsingNumberOfTimes(8, 3); n.aIsPassedCheckPoint[6] = true;
        // A size past the int range checks that recorded sizes are kept whole.
        n.aBundleVersion["stage1"] = 4; n.aExServerFileSizeDic["stage1"] = 123456789012L;
        n.aIsInfiniteHeart = n.aIsInfiniteWing = n.aIsChallengeMode = n.aisMiniGameMode1 = true; n.changeIsBuyBundleProduct(true);
        // A nickname with non-ASCII letters checks that text survives the save.
        n.aChallengePoint = 900; n.aMiniGameMode1Score = 42.5f; n.aUserRankNickname = "Kim 김";
        n.IsStageQuestClear[2][29] = 2; n.StageGameOver[2] = 3; n.StageUseHeart[2] = 4; n.StageUseFly[2] = 5;
        n.TotalGameOver = 6; n.TotalUseHeart = 7; n.TotalUseFly = 8; n.ShowIntroCartoon = true;

        InsCommonAchievement a = InsCommonAchievement.Ins;
        a.aHeartAutoRechargeAccureTime = 33.5; a.aHeartAutoRechargeStartTime = new DateTime(2025, 12, 31, 23, 59, 59);
        a.aUsedCouponList.Add("SPRING"); a.ach_useWing = 1; a.ach_countPushMan = 2; a.ach_dropInWater = 3;

        InsTapjoyData t = InsTapjoyData.Ins;
        t.DidIFirstPlayStep0[1] = t.DidIFirstPlayStep1[101] = t.DidIFirstPlayStep2[201] = t.DidIFirstClearStep1[102] = true;
        t.DidISendPlayCharacterData[5] = true; t.SendThemeStep1PointPassList[3][19] = true;

        SaveAndLoadData.InsSaveLoad.saveAll();
        Assert.False(SaveAndLoadData.checkFirstGame());

        // A restart: fresh singletons, then the save loaded into them.
        InsCommon.Ins = new InsCommon();
        InsNonGameData.Ins = new InsNonGameData();
        InsCommonAchievement.Ins = new InsCommonAchievement();
        InsTapjoyData.Ins = new InsTapjoyData();
        // The save loads into the fresh singletons, while c, n, a and t still hold the saved
        // objects for the comparison.
        SaveAndLoadData.InsSaveLoad.Load();

        SameFields(c, InsCommon.Ins, new InsCommon());
        SameFields(n, InsNonGameData.Ins, new InsNonGameData());
        SameFields(a, InsCommonAchievement.Ins, new InsCommonAchievement());
        SameFields(t, InsTapjoyData.Ins, new InsTapjoyData());
        Assert.Equal(15, InsCommon.Ins.aTotalHeart);
        Assert.Equal(0.75f, InsCommon.Ins.getStageMaxPercent(2));
        // Character 0 counts as purchased as well as character 5.
        Assert.True(InsCommon.Ins.checkPurchasedCharacter(5) && InsCommon.Ins.checkPurchasedCharacter(0));
        Assert.Equal(3, InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(8));
        Assert.Equal(new[] { "SPRING" }, InsCommonAchievement.Ins.aUsedCouponList);
    }

    // --- L8 coupon ---

    CouponManager coupon;

    void Coupons()
    {
        Host.Build(() =>
        {
            // Three codes but only two gifts, so NOGIFT's index has no gift.
            coupon = Obj("CouponSet").AddComponent<CouponManager>();
            coupon.CouponField = Obj("CouponField", coupon.gameObject, typeof(InputField)).GetComponent<InputField>();
            coupon.CorrectSet = Panel("CorrectSet", 14, coupon.gameObject);
            coupon.InCorrectSet = Obj("InCorrectSet", coupon.gameObject);
            coupon.UsedCouponSet = Obj("UsedCouponSet", coupon.gameObject);
            coupon.CouponContent = new List<string> { "SPRING", "WINTER", "NOGIFT" };
            coupon.GiftList = new List<GiftInformation>
            {
                new GiftInformation { HeartEA = 5, KeyEA = 2, WingEA = 3, CoinEA = 100, CharacterIndex = 4, StageIndex = 7 },
                new GiftInformation { CoinEA = 50 },
            };
        });
    }

    string Enter(string code)
    {
        // All result panels are hidden first, so whichever is active afterwards was opened by this
        // entry. The field must also be empty after every entry, whatever the result.
        foreach (GameObject p in new[] { coupon.CorrectSet, coupon.InCorrectSet, coupon.UsedCouponSet }) p.SetActive(false);
        coupon.CouponField.text = code;
        coupon.inputCoupon();
        Assert.Equal("", coupon.CouponField.text);
        return coupon.CorrectSet.activeSelf ? "correct" : coupon.UsedCouponSet.activeSelf ? "used" : coupon.InCorrectSet.activeSelf ? "incorrect" : "none";
    }

    string Line(int child) { return coupon.CorrectSet.transform.GetChild(child).GetComponent<Text>().text; }

    [Fact]
    public void L8_CouponGivesItsGiftOnceAndRefusesUnknownCodes()
    {
        Coupons();
        InsCommon c = InsCommon.Ins;
        int hearts = c.aTotalHeart;

        Assert.Equal("correct", Enter("SPRING"));
        Assert.Equal(hearts + 5, c.aTotalHeart);
        Assert.Equal(2, c.aTotalKey);
        // The gift's WingEA is credited to the revive goods count.
        Assert.Equal(3, c.aTotalReviveGoods);
        Assert.Equal(100, c.aTotalCoin);
        Assert.True(c.checkPurchasedCharacter(4));
        Assert.True(c.getStageInfiniteUnLock(7));
        // Children 8 to 13 list the heart, key, wing and coin counts, then character 4 and stage
        // 7, both shown one higher as 5 and 8.
        Assert.Equal(new[] { "5 개", "2 개", "3 개", "100 개", "5 번 캐릭터", "8 번 스테이지" }, new[] { Line(8), Line(9), Line(10), Line(11), Line(12), Line(13) });

        // A code that was already used opens the used panel and gives nothing again.
        Assert.Equal("used", Enter("SPRING"));
        Assert.Equal(hearts + 5, c.aTotalHeart);
        Assert.Equal(100, c.aTotalCoin);

        Assert.Equal("correct", Enter("WINTER"));
        Assert.Equal(150, c.aTotalCoin);
        Assert.Equal(hearts + 5, c.aTotalHeart);
        // WINTER grants coins only: the heart line shows zero, and the character and stage lines
        // show X.
        Assert.Equal(new[] { "0  개", "X", "X" }, new[] { Line(8), Line(12), Line(13) });

        // Codes match exactly: a lower-case code is unknown and is not used up.
        Assert.Equal("incorrect", Enter("spring"));
        Assert.Equal("incorrect", Enter("AUTUMN"));

        // A listed code with no gift at its index gives nothing and is not used up.
        Assert.Equal("incorrect", Enter("NOGIFT"));
        Assert.Equal(150, c.aTotalCoin);
        Assert.Equal(2, c.aTotalKey);
        Assert.Equal("incorrect", Enter("NOGIFT"));
        // Only codes that actually granted a gift are recorded as used.
        Assert.Equal(new[] { "SPRING", "WINTER" }, InsCommonAchievement.Ins.aUsedCouponList);
    }

    // --- G12 counters ---

    [Fact]
    public void G12_CountersShowTotalsOrTheInfiniteState()
    {
        Text hearts = null, wings = null;
        Image infHeart = null, infWing = null;
        CheckPointSetManager check = null;
        InsCommon.Ins.aTotalHeart = 12;
        InsCommon.Ins.aTotalReviveGoods = 4;
        Host.Build(() =>
        {
            hearts = Obj("HeartCount", null, typeof(Text)).GetComponent<Text>();
            // For both counter kinds, type 0 follows hearts and type 1 follows wings.
            hearts.gameObject.AddComponent<DisplayWing>().type = 0;
            wings = Obj("WingCount", null, typeof(Text)).GetComponent<Text>();
            wings.gameObject.AddComponent<DisplayWing>().type = 1;
            infHeart = Obj("HeartInfinite", null, typeof(Image)).GetComponent<Image>();
            infHeart.gameObject.AddComponent<DisplayUnlimited>().type = 0;
            infWing = Obj("WingInfinite", null, typeof(Image)).GetComponent<Image>();
            infWing.gameObject.AddComponent<DisplayUnlimited>().type = 1;
            // The infinite images start disabled, so only the components can turn them on.
            infHeart.enabled = infWing.enabled = false;
            GameObject set = Obj("CheckPointSet");
            check = set.AddComponent<CheckPointSetManager>();
            check.InfiniteHearts = Obj("InfiniteHearts", set);
            check.HeartsText = Obj("HeartsText", set, typeof(Text));
            check.InfiniteWings = Obj("InfiniteWings", set);
            check.WingText = Obj("WingText", set, typeof(Text));
        });
        // With neither flag set, the counts show as numbers and every infinite marker is off.
        Host.Tick();
        Assert.Equal("12", hearts.text);
        Assert.Equal("4", wings.text);
        Assert.False(infHeart.enabled || infWing.enabled);
        Assert.True(check.HeartsText.activeSelf && check.WingText.activeSelf);
        Assert.False(check.InfiniteHearts.activeSelf || check.InfiniteWings.activeSelf);
        Assert.Equal("12", check.HeartsText.GetComponent<Text>().text);
        Assert.Equal("4", check.WingText.GetComponent<Text>().text);

        // Infinite hearts only: the heart counters switch, the wing ones stay.
        InsNonGameData.Ins.aIsInfiniteHeart = true;
        InsCommon.Ins.aTotalReviveGoods = 3;
        Host.Tick();
        // The checkpoint set is disabled and re-enabled, and the assertions below show that it
        // picked up the new heart state.
        check.gameObject.SetActive(false);
        check.gameObject.SetActive(true);
        Assert.True(string.IsNullOrEmpty(hearts.text));
        Assert.Equal("3", wings.text);
        Assert.True(infHeart.enabled);
        Assert.False(infWing.enabled);
        Assert.True(check.InfiniteHearts.activeSelf && !check.HeartsText.activeSelf);
        Assert.True(check.WingText.activeSelf && !check.InfiniteWings.activeSelf);
        Assert.Equal("3", check.WingText.GetComponent<Text>().text);

        InsNonGameData.Ins.aIsInfiniteWing = true;
        Host.Tick();
        // This time the checkpoint set is refreshed by calling refreshinform directly instead of
        // re-enabling it.
        check.refreshinform();
        Assert.True(string.IsNullOrEmpty(wings.text));
        Assert.True(infWing.enabled);
        Assert.True(check.InfiniteWings.activeSelf && !check.WingText.activeSelf);
    }
}
