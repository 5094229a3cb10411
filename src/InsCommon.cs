/*
 * Holds the player's goods and progress flags in one static instance that every reader shares.
 * Each private field has a pass-through property. The change methods add a signed delta with no
 * bound, and the matching check methods report whether that delta would keep the total at zero or
 * more, so a spend is checked first and applied second. The per-stage and per-character arrays
 * hold 100 entries each, so their indexes run from 0 to 99 and any other index throws
 * IndexOutOfRangeException. Stage results are not kept here; they are read from InsNonGameData on
 * each call.
 */
using System;

/// <summary>
/// The player's goods (hearts, wings, keys, coins), owned characters, stage unlocks, selections,
/// sound flags, tutorial counters and the rapid heart recharge timer. Saved by SaveAndLoadData.
/// </summary>
public class InsCommon
{
    /// <summary>
    /// Ins is a plain settable field, so assigning a new instance replaces all of this state at
    /// once for every reader.
    /// </summary>
    public static InsCommon Ins = new InsCommon();

    const int StageSize = 100, CharacterSize = 100;

    // A new player starts with a full heart bowl (InsDonDestroy.HeartBowlSize), the first
    // character and the first stage.
    int TotalHeart = 20;
    int TotalReviveGoods;
    int TotalKey;
    int TotalCoin;
    int TotalCharacterEA = 65;
    /// <summary>
    /// Starts equal to StageSize, the length of every per-stage array below.
    /// </summary>
    int TotalStageEA = StageSize;
    bool[] PurchasedCharacter = new bool[CharacterSize];
    bool[] StageInfiniteUnLock = new bool[StageSize];
    bool[] StageNowUnLock = new bool[StageSize];
    DateTime[] StageUnLockTime = new DateTime[StageSize];
    int SelectedStageIndex;
    int SelectedCharacterIndex;
    bool IsBgSound = true, IsBeepSound = true;
    int TutorialCount, ScrollTutorial;
    double AccureTime;
    long HeartButtonClickedTime = -1;
    bool IsWaitingHeart;
    /// <summary>
    /// Taken in local time when the instance is built.
    /// </summary>
    DateTime PreviousTime = DateTime.Now;

    /// <summary>
    /// Only character 0 and stage 0 start set; every other entry stays false until changed.
    /// </summary>
    public InsCommon()
    {
        PurchasedCharacter[0] = true;
        StageInfiniteUnLock[0] = true;
    }

    public int aTotalHeart { get { return TotalHeart; } set { TotalHeart = value; } }
    public int aTotalReviveGoods { get { return TotalReviveGoods; } set { TotalReviveGoods = value; } }
    public int aTotalKey { get { return TotalKey; } set { TotalKey = value; } }
    public int aTotalCoin { get { return TotalCoin; } set { TotalCoin = value; } }
    public int aTotalCharacterEA { get { return TotalCharacterEA; } set { TotalCharacterEA = value; } }
    public int aTotalStageEA { get { return TotalStageEA; } set { TotalStageEA = value; } }
    public int aSelectedStageIndex { get { return SelectedStageIndex; } set { SelectedStageIndex = value; } }
    public int aSelectedCharacterIndex { get { return SelectedCharacterIndex; } set { SelectedCharacterIndex = value; } }
    public int aTutorialCount { get { return TutorialCount; } set { TutorialCount = value; } }
    public int aScrollTutorial { get { return ScrollTutorial; } set { ScrollTutorial = value; } }
    public double aAccureTime { get { return AccureTime; } set { AccureTime = value; } }
    public long aHeartButtonClickedTime { get { return HeartButtonClickedTime; } set { HeartButtonClickedTime = value; } }
    public bool aIsWaitingHeart { get { return IsWaitingHeart; } set { IsWaitingHeart = value; } }
    public DateTime aPreviousTime { get { return PreviousTime; } set { PreviousTime = value; } }
    public bool isBgSoundFunc { get { return IsBgSound; } }
    public bool isBeepSoundFunc { get { return IsBeepSound; } }

    /// <summary>
    /// Nothing is checked here: changeHeart(-5) at 3 hearts leaves -2, so a caller runs
    /// checkHeartEA(-5) first and changes only when it is true.
    /// </summary>
    public void changeHeart(int delta) { TotalHeart += delta; }
    public void changeReviveGoods(int delta) { TotalReviveGoods += delta; }
    public void changeTotalKey(int delta) { TotalKey += delta; }
    public void changeTotalCoin(int delta) { TotalCoin += delta; }

    /// <summary>
    /// With 20 hearts, checkHeartEA(-1) is true because 19 &gt;= 0; with 0 hearts it is false
    /// because -1 falls below zero.
    /// </summary>
    public bool checkHeartEA(int delta) { return TotalHeart + delta >= 0; }
    public bool checkReviveGoods(int delta) { return TotalReviveGoods + delta >= 0; }
    public bool checkKey(int delta) { return TotalKey + delta >= 0; }
    public bool checkPurchasePossibility(int delta) { return TotalCoin + delta >= 0; }

    /// <summary>
    /// A purchase only sets the flag; no method in this class clears one.
    /// </summary>
    public void changePurchasedCharacter(int index) { PurchasedCharacter[index] = true; }
    public bool checkPurchasedCharacter(int index) { return PurchasedCharacter[index]; }

    public void changeSelectedStageIndex(int index) { SelectedStageIndex = index; }
    public void changeIsStageInfiniteUnLock(int index, bool value) { StageInfiniteUnLock[index] = value; }
    public bool getStageInfiniteUnLock(int index) { return StageInfiniteUnLock[index]; }
    public void changeIsStageNowUnLock(int index, bool value) { StageNowUnLock[index] = value; }
    public bool getStageNowUnLock(int index) { return StageNowUnLock[index]; }
    /// <summary>
    /// Stamps the current local time; an entry that was never stamped reads back as
    /// default(DateTime).
    /// </summary>
    public void changeStageUnLockTime(int index) { StageUnLockTime[index] = DateTime.Now; }
    public DateTime getStageUnLockTime(int index) { return StageUnLockTime[index]; }

    // The stage results live in InsNonGameData's one store.
    public bool getEachStageIsClear(int index) { return InsNonGameData.Ins.aIntegrationStageScoreArr[index].Clear; }
    /// <summary>
    /// Each call reads InsNonGameData.Ins and its current array, so a replaced store or a new best
    /// value is seen at once.
    /// </summary>
    public int getStageMaxCoin(int index) { return InsNonGameData.Ins.aIntegrationStageScoreArr[index].Coin; }
    public int getStageMaxCrown(int index) { return InsNonGameData.Ins.aIntegrationStageScoreArr[index].Crown; }
    public float getStageMaxPercent(int index) { return InsNonGameData.Ins.aIntegrationStageScoreArr[index].Percent; }

    /// <summary>
    /// The sound flags change only through these two methods, since isBgSoundFunc and
    /// isBeepSoundFunc are read-only.
    /// </summary>
    public void isBgSoundChange(bool value) { IsBgSound = value; }
    public void isBeepSoundChange(bool value) { IsBeepSound = value; }
}
