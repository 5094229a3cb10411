/*
 * Holds per-stage results and the other progress that is not goods, in one shared static instance.
 * Stage results live in IntegrationStageScoreArr as one StageScore per stage. The Easy* properties
 * copy one field of every entry into a fresh array. The setIntergration setters keep the higher of
 * the stored and the new value, except Clear, which is overwritten. The constructor gives every
 * stage its own 30-entry quest row and every score array its own StageScore objects, so callers
 * can index and write without null checks.
 */
using System.Collections.Generic;

/// <summary>
/// Per-stage results, quests, rental characters, shop and mode flags, bundle versions and sizes,
/// play counters, the rank nickname and the mini-game best. Saved by SaveAndLoadData.
/// </summary>
public class InsNonGameData
{
    public static InsNonGameData Ins = new InsNonGameData();

    const int StageSize = 100, CharacterSize = 100, QuestSize = 30;

    // The one store of stage results; the other names below read it.
    StageScore[] IntegrationStageScoreArr = NewScores();
    /// <summary>
    /// These two arrays are separate from the integration store; in this class only their own
    /// properties touch them.
    /// </summary>
    StageScore[] StageStepOneScoreArr = NewScores();
    StageScore[] StageStepThirdScoreArr = NewScores();
    int[] TempCharactersUsingNumberOfTimes = new int[CharacterSize];
    /// <summary>
    /// Indexed by stage; CheckPointTrigger sets the selected stage's entry to true when a
    /// checkpoint is passed.
    /// </summary>
    bool[] IsPassedCheckPoint = new bool[StageSize];
    Dictionary<string, int> BundleVersion = new Dictionary<string, int>();
    Dictionary<string, long> ExServerFileSizeDic = new Dictionary<string, long>();
    bool IsInfiniteHeart, IsInfiniteWing, IsChallengeMode, IsBuyBundleProduct, isMiniGameMode1;
    int ChallengePoint;
    float MiniGameMode1Score;
    string UserRankNickname = "";

    // Quest states by [stage][quest]: 0 none, 1 met, 2 reward claimed.
    public int[][] IsStageQuestClear = new int[StageSize][];
    /// <summary>
    /// Plain public counters, 100 entries each, indexed by stage like the results.
    /// </summary>
    public int[] StageGameOver = new int[StageSize];
    public int[] StageUseHeart = new int[StageSize];
    public int[] StageUseFly = new int[StageSize];
    public int TotalGameOver, TotalUseHeart, TotalUseFly;
    public bool ShowIntroCartoon;

    /// <summary>
    /// Without this loop every quest row would be null, and IsStageQuestClear[s][q] would throw
    /// NullReferenceException.
    /// </summary>
    public InsNonGameData()
    {
        for (int i = 0; i < StageSize; i++)
        {
            IsStageQuestClear[i] = new int[QuestSize];
        }
    }

    /// <summary>
    /// Called once for each score array, so the three arrays never share a StageScore, and a write
    /// to one array's entry leaves the others alone.
    /// </summary>
    static StageScore[] NewScores()
    {
        StageScore[] scores = new StageScore[StageSize];
        for (int i = 0; i < StageSize; i++)
        {
            scores[i] = new StageScore();
        }
        return scores;
    }

    /// <summary>
    /// The setter swaps the whole store. The Easy* properties, the methods below and InsCommon's
    /// stage readers all read the field on each call, so they follow the new array.
    /// </summary>
    public StageScore[] aIntegrationStageScoreArr { get { return IntegrationStageScoreArr; } set { IntegrationStageScoreArr = value; } }
    public StageScore[] aStageStepOneScoreArr { get { return StageStepOneScoreArr; } set { StageStepOneScoreArr = value; } }
    public StageScore[] aStageStepThirdScoreArr { get { return StageStepThirdScoreArr; } set { StageStepThirdScoreArr = value; } }
    /// <summary>
    /// ConvertAll builds a new array on every read, so writing into the result changes nothing that
    /// is stored.
    /// </summary>
    public float[] aEasyEachStageMaxPercent { get { return System.Array.ConvertAll(IntegrationStageScoreArr, s => s.Percent); } }
    public int[] aEasyEachStageMaxCoin { get { return System.Array.ConvertAll(IntegrationStageScoreArr, s => s.Coin); } }
    public int[] aEasyEachStageMaxCrown { get { return System.Array.ConvertAll(IntegrationStageScoreArr, s => s.Crown); } }
    public bool[] aEasyEachStageClear { get { return System.Array.ConvertAll(IntegrationStageScoreArr, s => s.Clear); } }
    public bool[] aIsPassedCheckPoint { get { return IsPassedCheckPoint; } set { IsPassedCheckPoint = value; } }
    public Dictionary<string, int> aBundleVersion { get { return BundleVersion; } set { BundleVersion = value; } }
    public Dictionary<string, long> aExServerFileSizeDic { get { return ExServerFileSizeDic; } set { ExServerFileSizeDic = value; } }
    public bool aIsInfiniteHeart { get { return IsInfiniteHeart; } set { IsInfiniteHeart = value; } }
    public bool aIsInfiniteWing { get { return IsInfiniteWing; } set { IsInfiniteWing = value; } }
    public bool aIsChallengeMode { get { return IsChallengeMode; } set { IsChallengeMode = value; } }
    public bool aIsBuyBundleProduct { get { return IsBuyBundleProduct; } set { IsBuyBundleProduct = value; } }
    public bool aisMiniGameMode1 { get { return isMiniGameMode1; } set { isMiniGameMode1 = value; } }
    public int aChallengePoint { get { return ChallengePoint; } set { ChallengePoint = value; } }
    public float aMiniGameMode1Score { get { return MiniGameMode1Score; } set { MiniGameMode1Score = value; } }
    public string aUserRankNickname { get { return UserRankNickname; } set { UserRankNickname = value; } }

    public void changeIsBuyBundleProduct(bool value) { IsBuyBundleProduct = value; }

    // Uses left of a rental character; a use spent with none left keeps it at 0.
    public void changeTempCharactersUsingNumberOfTimes(int character, int delta) { TempCharactersUsingNumberOfTimes[character] = System.Math.Max(0, TempCharactersUsingNumberOfTimes[character] + delta); }
    public int checkTempCharactersUsingNumberOfTimes(int character) { return TempCharactersUsingNumberOfTimes[character]; }

    // The setters keep the best result of each kind.
    public bool getIntergrationStageClear(int stage) { return IntegrationStageScoreArr[stage].Clear; }
    public float getIntergrationStagePercent(int stage) { return IntegrationStageScoreArr[stage].Percent; }
    public void setIntergrationStageClear(int stage, bool value) { IntegrationStageScoreArr[stage].Clear = value; }
    /// <summary>
    /// With a best of 12 coins, a run of 9 keeps 12 and a run of 15 stores 15. The Clear setter
    /// above has no such guard, so passing false clears it.
    /// </summary>
    public void setIntergrationStageCoin(int stage, int coin) { IntegrationStageScoreArr[stage].Coin = System.Math.Max(IntegrationStageScoreArr[stage].Coin, coin); }
    public void setIntergrationStageCrown(int stage, int crown) { IntegrationStageScoreArr[stage].Crown = System.Math.Max(IntegrationStageScoreArr[stage].Crown, crown); }
    /// <summary>
    /// Percent keeps its maximum the same way, so a worse later run never lowers the saved value.
    /// </summary>
    public void setIntergrationStagePercent(int stage, float percent) { IntegrationStageScoreArr[stage].Percent = System.Math.Max(IntegrationStageScoreArr[stage].Percent, percent); }
}
