/*
 * Runs the player's death, revive and restart flow for one stage run. Death (normal and rank mode)
 * or DeathChallengeMode sets IsDead, records game-over stats and snapshots progress, coins and
 * crowns into the TempSave fields. It then freezes the player at respawnPos and shows a game-over
 * panel, a checkpoint revive panel, or the challenge score breakdown. revive continues from a
 * checkpoint by spending a revive good, while reGame restarts from the start by spending a heart.
 * Both reset input and reopen the ready panel through openReadySet, and closeReadySet later wakes
 * PlayerMove. Awake must run first, because it caches the panels and checkpoint list that every
 * later step uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System;
using TapjoyUnity;

/// <summary>
/// Kept on the player object, whose Rigidbody and PlayerMove components are read throughout the
/// class.
/// </summary>
public class Health : MonoBehaviour
{
    /// <summary>
    /// 스테이지 포인트 가중치
    /// </summary>
    private const int StagePointWeight = 1;

    /// <summary>
    /// 진행도 가중치
    /// </summary>
    private const int ProgressWeight = 2;

    /// <summary>
    /// 코인 가중치
    /// </summary>
    private const int CoinWeight = 3;

    /// <summary>
    /// 왕관 가중치
    /// </summary>
    private const int CrownWeight = 50;

    /// <summary>
    /// 스테이지 포인트 결과
    /// </summary>
    private int StagePointResult;

    /// <summary>
    /// 진행도 결과
    /// </summary>
    private int ProgressResult;

    /// <summary>
    /// 코인 결과
    /// </summary>
    private int CoinResult;

    /// <summary>
    /// 왕관 결과
    /// </summary>
    private int CrownResult;

    /// <summary>
    /// 도전모드 결과
    /// </summary>
    private int ChallengeResult;

    public int currentHealth = 1;

    public bool respawn;

    [HideInInspector]
    public bool dead;

    [HideInInspector]
    public Vector3 respawnPos;

    public GameObject PrefabGameOverSet;

    public GameObject GameOverSet;

    public GameObject GameClearSet;

    /// <summary>
    /// Guards Death and DeathChallengeMode so a second hit while already dead does nothing. Only
    /// revive and a successful reGame clear it.
    /// </summary>
    public bool IsDead;

    public Text ProgressText;

    public Text CoinText;

    public Text CoronaText;

    public Text HeartText;

    public GameObject InGameUI;

    public GameObject MobileCanvas;

    public GameObject ReadyGoSet;

    public GameObject NoticeSet;

    public GameObject ChangeEffect;

    public GameObject ButtonBlock;

    public GameObject MainCamera;

    public DOTweenAnimation CameraDOTween;

    /// <summary>
    /// Read through aIsPassSavePoint. Together with IsCanRevive, it decides in openGameOverSet
    /// whether the revive panel or the plain game-over panel is shown. reGame clears it.
    /// </summary>
    bool IsPassCheckPoint;

    /// <summary>
    /// Number of revives used since the last reGame. openReviveSet shows PossibleFrequency minus
    /// this value as the revives left.
    /// </summary>
    int ReviveNum;

    /// <summary>
    /// Handed to SpawnManager.reviveGame when reviving, so the spawn state can match the
    /// checkpoint.
    /// </summary>
    int RevivePropsIndex;

    /// <summary>
    /// Reset to 0 by reGame; otherwise it is only changed through aCoinNumBeforeCheckPoint.
    /// </summary>
    int CoinNumBeforeCheckPoint;

    public GameObject CheckPointSet;

    public GameObject RevivePoint;

    public Text CountDownText;

    /// <summary>
    /// Stop flag polled once per second by countdownCheckPoint. revive and reGame set it true so a
    /// running countdown ends without calling reGame again.
    /// </summary>
    public bool nowRevive;

    public GameObject GetFlyMessageSet;
    
    /// <summary>
    /// Starts true. revive turns it off once ReviveNum reaches PossibleFrequency on levels above 0,
    /// and reGame turns it back on.
    /// </summary>
    bool IsCanRevive = true;

    public GameObject ReChargeHeartSet;

    /// <summary>
    /// Revive cap for LevelIndex above 0. With 6, the sixth revive sets IsCanRevive false and the
    /// next death goes to normalGameOver.
    /// </summary>
    int PossibleFrequency = 6;

    /// <summary>
    /// Exposes IsPassEndTrigger, which calculateRankScore reads and then clears.
    /// </summary>
    public bool aIsPassEndTrigger
    {
        set { IsPassEndTrigger = value; }
        get { return IsPassEndTrigger; }
    }

    /// <summary>
    /// revive makes the Stage music start here, so play resumes near the checkpoint's part of the
    /// track. reGame sets it back to 0.
    /// </summary>
    public float CheckPointBGMStartAt;

    public GameObject GetHeartAni;

    private const int admobPlayInterval = 5;

    public GameObject timeNidle;
    
    public Text CountTimeText;

    bool PlayingCor;
    IEnumerator stopCrt;

    long ClickedSystemTime = -1;
    long NowSystemTime = -1;
    long TimeGap = 0;
    public long WaitingTime = 0;

    bool IsWaitingForHeart;

    /// <summary>
    /// Progress snapshot in percent (Stageper times 100), taken at death. The panels read it, and
    /// openReviveSet reads it again through tempSaveProgress.
    /// </summary>
    float TempSaveProgress;

    public float tempSaveProgress
    {
        set { TempSaveProgress = value; }
        get { return TempSaveProgress; }
    }

    /// <summary>
    /// Coin count snapshot taken at death, before DeathChallengeMode zeroes the live counter.
    /// </summary>
    int TempSaveCoin;

    public int tempSaveCoin
    {
        set { TempSaveCoin = value; }
        get { return TempSaveCoin; }
    }

    /// <summary>
    /// Crown count snapshot; only Death writes it.
    /// </summary>
    int TempSaveCorona;

    public int tempSaveCorona
    {
        set { TempSaveCorona = value; }
        get { return TempSaveCorona; }
    }

    public delegate void DieEventHandler();
    /// <summary>
    /// Static, so any handler stays subscribed across player instances until it is removed.
    /// DeathChallengeMode raises it at once, while Death raises it after the 0.5 second delay in
    /// openGameOverSet.
    /// </summary>
    public static event DieEventHandler OnDie;

    /// <summary>
    /// Camera settings captured in Awake and restored on every death path, so the next run starts
    /// with the original view.
    /// </summary>
    float OriginFieldOfViewSize;

    float OriginVisualFieldSize;

    void Awake()
    {
        // Each panel is the first child of a named root. They are cached here because
        // GameObject.Find cannot locate inactive objects, and the panels must be toggled on while
        // hidden.
        GameOverSet = GameObject.Find("InGameUIFailSet").transform.GetChild(0).gameObject;
        GameClearSet = GameObject.Find("InGameUIWinSet").transform.GetChild(0).gameObject;
        CheckPointSet = GameObject.Find("InGameUICheckPointSet").transform.GetChild(0).gameObject;
        ReChargeHeartSet = GameObject.Find("ReChargeHeartSet").transform.GetChild(0).gameObject;
        GetFlyMessageSet = GameObject.Find("GetFlyMessage").transform.GetChild(0).gameObject;
        RankmodeFailSet = GameObject.Find("RanKModeUIFailSet").transform.GetChild(0).gameObject;
        
        // The start position; reGame and both death paths move the player back here.
        respawnPos = this.transform.position;

        ChangeEffect.SetActive(true);

        // Clears any leftover horizontal input from the previous scene so the player does not
        // drift at spawn.
        if (CrossPlatformInputManager.AxisExists("Horizontal"))
        {
            CrossPlatformInputManager.SetAxisZero("Horizontal");
        }

        MainCamera = GameObject.Find("Main Camera").gameObject;

        // Shows the ready panel at load. MobileCanvas, ReadyGoSet and ChangeEffect must already be
        // assigned in the inspector for this to work.
        openReadySet();

        GetHeartAni = GameObject.Find("GetHeartAni(Timer)").gameObject;

        OriginVisualFieldSize = MainCamera.GetComponent<Camera>().farClipPlane;
        OriginFieldOfViewSize = MainCamera.GetComponent<Camera>().fieldOfView;

        // LevelIndex 0 uses the EasyCheckPoint group and 1 uses the NormalCheckPoint group. Any
        // other value hides both groups and leaves CheckPointObjectSet_ empty, so no next
        // checkpoint is ever shown.
        LevelIndex = InsDonDestroy.Ins.aStageLevel;
        ThemeStepIndex = InsDonDestroy.Ins.aSelectedStepIndex;
        CheckPointObjectSet_ = new List<GameObject>();
        if (LevelIndex == 0)
        {
            if (GameObject.Find("EasyCheckPoint") != null)
            {
                GameObject.Find("EasyCheckPoint").transform.GetChild(0).gameObject.SetActive(true);
                // Each child of the group's first child becomes one checkpoint entry, in hierarchy
                // order. NextCheckPointPosIndex indexes into this list.
                for (int i = 0; i < GameObject.Find("EasyCheckPoint").transform.GetChild(0).gameObject.transform.childCount; i++)
                {
                    CheckPointObjectSet_.Add(GameObject.Find("EasyCheckPoint").transform.GetChild(0).gameObject.transform.GetChild(i).gameObject);
                }

                // The revive point is the second child of the first checkpoint in the active
                // group.
                RevivePoint = GameObject.Find("EasyCheckPoint").transform.GetChild(0).GetChild(0).GetChild(1).gameObject;
            }

            if (GameObject.Find("NormalCheckPoint") != null)
            {
                GameObject.Find("NormalCheckPoint").transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else if (LevelIndex == 1)
        {
            if (GameObject.Find("EasyCheckPoint") != null)
            {
                GameObject.Find("EasyCheckPoint").transform.GetChild(0).gameObject.SetActive(false);
            }


            if (GameObject.Find("NormalCheckPoint") != null)
            {
                GameObject.Find("NormalCheckPoint").transform.GetChild(0).gameObject.SetActive(true);

                RevivePoint = GameObject.Find("NormalCheckPoint").transform.GetChild(0).GetChild(0).GetChild(1).gameObject;
                for (int i = 0; i < GameObject.Find("NormalCheckPoint").transform.GetChild(0).gameObject.transform.childCount; i++)
                {
                    CheckPointObjectSet_.Add(GameObject.Find("NormalCheckPoint").transform.GetChild(0).gameObject.transform.GetChild(i).gameObject);
                }
            }
        }
        else
        {
            if (GameObject.Find("EasyCheckPoint") != null)
            {
                GameObject.Find("EasyCheckPoint").transform.GetChild(0).gameObject.SetActive(false);
            }


            if (GameObject.Find("NormalCheckPoint") != null)
            {
                GameObject.Find("NormalCheckPoint").transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Ordered checkpoints for the active difficulty. The first child of each entry is the position
    /// used to compute the percent to the next checkpoint.
    /// </summary>
    public List<GameObject> CheckPointObjectSet_;
    private int NextCheckPointPosIndex;

    private int LevelIndex;

    public int aLevelIndex
    {
        get { return LevelIndex; }
        set { LevelIndex = value; }
    }

    /// <summary>
    /// Counts openReadySet calls so the jump notice shows only every ShowJumpNoticeInterval
    /// openings. With 8, it appears when Current is 0, 8 and 16, that is on the 1st, 9th and 17th
    /// opening.
    /// </summary>
    int CurrentShowJumpNoticeTime;
    int NextShowJumpNoticeTime;

    /// <summary>
    /// Hides the recharge panel after one second of scaled time.
    /// </summary>
    IEnumerator CloseGetHeartView()
    {
        yield return new WaitForSeconds(1f);
        closeReCharge();
    }

    public void unityadsReward()
    {
    }

    /// <summary>
    /// Plays the heart-recharge alert by enabling the animation object's first child and firing its
    /// Alarm trigger. checkHeartTimeGap calls it.
    /// </summary>
    public void timeReward()
    {
        if (GameObject.Find("GetHeartAni(Timer)").gameObject == null) return;

        GameObject HeartAni = GameObject.Find("GetHeartAni(Timer)").gameObject;

        HeartAni.transform.GetChild(0).gameObject.SetActive(true);
        HeartAni.GetComponent<Animator>().SetTrigger("Alarm");
    }

    public void closeReCharge()
    {
        ReChargeHeartSet.SetActive(false);
    }



    /// <summary>
    /// Blocks UI clicks by disabling the GraphicRaycaster while the ready panel is up.
    /// closeReadySet re-enables it after waking the player.
    /// </summary>
    public void openReadySet()
    {
        MobileCanvas.GetComponent<Canvas>().enabled = true;
        ReadyGoSet.SetActive(true);

        if (GameObject.Find("JumpNoticeSet_") != null)
        {
            // Shows the notice only when the counters meet, then moves the next showing
            // ShowJumpNoticeInterval calls ahead. Every other call hides it.
            if (CurrentShowJumpNoticeTime == NextShowJumpNoticeTime)
            {
                GameObject.Find("JumpNoticeSet_").transform.GetChild(0).gameObject.SetActive(true);
                NextShowJumpNoticeTime = NextShowJumpNoticeTime + ShowJumpNoticeInterval;
            }
            else
            {
                GameObject.Find("JumpNoticeSet_").transform.GetChild(0).gameObject.SetActive(false);
            }

            CurrentShowJumpNoticeTime++;
        }

        MobileCanvas.GetComponent<GraphicRaycaster>().enabled = false;
    }

    /// <summary>
    /// Ends the ready sequence: it hides the transition effect, starts Stage music and awakens the
    /// player, and only then lets the UI take input again.
    /// </summary>
    public void closeReadySet()
    {
        ChangeEffect.SetActive(false);
        ReadyGoSet.SetActive(false); 
        AudioController.PlayMusic("Stage");

        GetComponent<PlayerMove>().awakePlayer();
        MobileCanvas.GetComponent<GraphicRaycaster>().enabled = true;
    }

    public void closeNoticeSet()
    {
        // Puts time scale back to normal speed when the notice closes.
        Time.timeScale = 1f;
        NoticeSet.SetActive(false);
    }
    
    public int ShowJumpNoticeInterval = 8;

    private bool IsPassEndTrigger ;
    public GameObject RankmodeFailSet;
    
    
    
    /// <summary>
    /// Challenge-mode death. Unlike Death, it raises OnDie at once, zeroes the live coin counter,
    /// and skips the best-score save, rank post and ad. It then shows the score breakdown through
    /// CorChallengeDie.
    /// </summary>
    public void DeathChallengeMode()
    {
        if (IsDead) return;
        IsDead = true;
        MobileCanvas.GetComponent<Canvas>().enabled = false;
        MainCamera.GetComponent<CameraFollow>().enabled = false;

        refreshGameOverData();


        AudioController.Play("Water");
        AudioController.Play("Die");

        MainCamera.GetComponent<Camera>().DOShakePosition(0.5f, new Vector3(0f, 1f, 0f), 10, 90f, false);

        // Stageper is a fraction, so 0.37 becomes a saved progress of 37.
        TempSaveProgress = GetComponent<PlayerMove>().Stageper * 100f;
        // The coins are copied before the live counter is zeroed, because CorChallengeDie scores
        // from TempSaveCoin.
        TempSaveCoin = SpawnManager.Ins.CoinNumber;

        SpawnManager.Ins.CoinNumber = 0;


        if (OnDie != null)
        {
            OnDie.Invoke();
        }

        // Making the body kinematic before teleporting stops physics from moving the player away
        // from respawnPos.
        GetComponent<Rigidbody>().isKinematic = true;

        this.transform.position = respawnPos;
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);

        InGameUI.SetActive(false);
        AudioController.StopMusic();

        AudioController.Play("Bubble");
        int StageIndex_ = InsCommon.Ins.aSelectedStageIndex;




        if (GameObject.Find("EasyReviveSet__") != null)
        {
            GameObject.Find("EasyReviveSet__").transform.GetChild(0).gameObject.SetActive(false);
        }

        if (GameObject.Find("NormalReviveSet__") != null)
        {
            GameObject.Find("NormalReviveSet__").transform.GetChild(0).gameObject.SetActive(false);
        }



        MainCamera.GetComponent<Camera>().farClipPlane = OriginVisualFieldSize;
        MainCamera.GetComponent<Camera>().fieldOfView = OriginFieldOfViewSize;

        InsDonDestroy.Ins.aIsInGamePlaying = false;

        StartCoroutine("CorChallengeDie");
    }

    /// <summary>
    /// Uses real time, so the breakdown still appears if time scale is 0. The fields it reads from
    /// the scene by name must all exist, or the lookups fail.
    /// </summary>
    private IEnumerator CorChallengeDie()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        
        AudioController.Play("ChallengeSound");

        if (GameObject.Find("ChallengeDie") != null)
        {
            GameObject.Find("ChallengeDie").transform.GetChild(0).gameObject.SetActive(true);
        }
        
        GameObject.Find("BeforeResult").GetComponent<Text>().text = InsNonGameData.Ins.aChallengePoint.ToString();
        GameObject.Find("AllStagePoint").GetComponent<Text>().text = PlayerPrefs.GetInt("AllStagePoint", 0).ToString();
        // Totals add this run to the stored all-time values. Progress 37 with a stored AllProgress
        // of 100 shows 137.
        GameObject.Find("AllProgress").GetComponent<Text>().text = ((int) TempSaveProgress + PlayerPrefs.GetInt("AllProgress", 0)).ToString();
        GameObject.Find("AllCoin").GetComponent<Text>().text = (TempSaveCoin + PlayerPrefs.GetInt("AllCoin", 0)).ToString();
        GameObject.Find("AllCrown").GetComponent<Text>().text = (SpawnManager.Ins.CrownNumber + PlayerPrefs.GetInt("AllCrown", 0)).ToString();
        GameObject.Find("StagePointWeight").GetComponent<Text>().text = "x " + StagePointWeight.ToString();
        GameObject.Find("ProgressWeight").GetComponent<Text>().text = "x " + ProgressWeight.ToString();
        GameObject.Find("CoinWeight").GetComponent<Text>().text = "x " + CoinWeight.ToString();
        GameObject.Find("CrownWeight").GetComponent<Text>().text = "x " + CrownWeight.ToString();

        // The stage-point total is used without multiplying; StagePointWeight is 1, so the "x 1"
        // label matches.
        StagePointResult = PlayerPrefs.GetInt("AllStagePoint", 0);
        ProgressResult = ((int) TempSaveProgress + PlayerPrefs.GetInt("AllProgress", 0)) * ProgressWeight;
        CoinResult = (TempSaveCoin + PlayerPrefs.GetInt("AllCoin", 0)) * CoinWeight;
        CrownResult = (SpawnManager.Ins.CrownNumber + PlayerPrefs.GetInt("AllCrown", 0)) * CrownWeight;

        GameObject.Find("StagePointResult").GetComponent<Text>().text = StagePointResult.ToString();
        GameObject.Find("ProgressResult").GetComponent<Text>().text = ProgressResult.ToString();
        GameObject.Find("CoinResult").GetComponent<Text>().text = CoinResult.ToString();
        GameObject.Find("CrownResult").GetComponent<Text>().text = CrownResult.ToString();


        // Example: stage points 10, progress (37+100)×2 = 274, coins (5+20)×3 = 75, crowns
        // (1+2)×50 = 150, giving 509.
        ChallengeResult = ProgressResult + CoinResult + CrownResult + StagePointResult;
        GameObject.Find("ChallengeResult").GetComponent<Text>().text = ChallengeResult.ToString();

        // Only a score above the stored challenge point marks a new best, saves it and reports it
        // to the leaderboard, with no callback.
        if (InsNonGameData.Ins.aChallengePoint < ChallengeResult)
        {
            GameObject.Find("BestScore").transform.GetChild(0).gameObject.SetActive(true);
            InsNonGameData.Ins.aChallengePoint = ChallengeResult;
            Social.ReportScore(ChallengeResult, "CHALLENGE_LEADERBOARD_ID", null);
        }
        // Per-stage keys are 1-based, so selected stage index 2 writes StageProgress3. This run's
        // values overwrite what was stored there.
        PlayerPrefs.SetInt("StageProgress" + (InsCommon.Ins.aSelectedStageIndex + 1).ToString(), (int) TempSaveProgress);
        PlayerPrefs.SetInt("StageCoin" + (InsCommon.Ins.aSelectedStageIndex + 1).ToString(), TempSaveCoin);
        PlayerPrefs.SetInt("StageCrown" + (InsCommon.Ins.aSelectedStageIndex + 1).ToString(), GameObject.Find("ManagerSet").GetComponent<SpawnManager>().CrownNumber);

        // Fills one row per stage. Where a stage has no stored value, the current run's value is
        // shown as the fallback.
        for (int i = 0; i < InsDonDestroy.Ins.StageInformList.Count; i++)
        {
            GameObject.Find("StageClearPoint" + (i + 1).ToString()).GetComponent<Text>().text = PlayerPrefs.GetInt("ClearPoint" + (i + 1).ToString(), 0).ToString();
            GameObject.Find("StageProgress" + (i + 1).ToString()).GetComponent<Text>().text = PlayerPrefs.GetInt("StageProgress" + (i + 1).ToString(), (int) TempSaveProgress).ToString();
            GameObject.Find("StageCoin" + (i + 1).ToString()).GetComponent<Text>().text = PlayerPrefs.GetInt("StageCoin" + (i + 1).ToString(), TempSaveCoin).ToString();
            GameObject.Find("StageCrown" + (i + 1).ToString()).GetComponent<Text>().text = PlayerPrefs.GetInt("StageCrown" + (i + 1).ToString(), GameObject.Find("ManagerSet").GetComponent<SpawnManager>().CrownNumber).ToString();
            // Stages sorted before the selected one get white names. In the other branch, the name
            // recolored orange is the selected stage's row, not row i.
            if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex < InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageSortIndex)
            {
                GameObject.Find("StageName" + (i + 1).ToString()).GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            else
            {
                GameObject.Find("StageName" + (InsCommon.Ins.aSelectedStageIndex + 1).ToString()).GetComponent<Text>().color = new Color(255f / 255f, 162f / 255f, 62f / 255f);
            }
        }
    }

    /// <summary>
    /// Normal and rank-mode death. It snapshots progress, coins and crowns while the SpawnManager
    /// counters are still live, saves stage bests, posts a rank score in rank mode, and continues
    /// in openGameOverSet.
    /// </summary>
    public void Death()
    {
        if (IsDead) return;
        IsDead = true;
        refreshGameOverData();
        MobileCanvas.GetComponent<Canvas>().enabled = false;
        AudioController.Play("Water");
        AudioController.Play("Die");

        MainCamera.GetComponent<CameraFollow>().enabled = false;

        MainCamera.GetComponent<Camera>().DOShakePosition(0.5f, new Vector3(0f, 1f, 0f), 10, 90f, false);

        TempSaveProgress = GetComponent<PlayerMove>().Stageper * 100f;
        TempSaveCoin = SpawnManager.Ins.CoinNumber;
        TempSaveCorona = SpawnManager.Ins.CrownNumber;


        // Must run before openGameOverSet, because it reads the live SpawnManager counters, which
        // revive and reGame later zero.
        changeStageBestScore();
        if (InsDonDestroy.Ins.aIsRankMode)
        {
            postRankData();
        }
        StartCoroutine("openGameOverSet");
    }

    /// <summary>
    /// Falls back to a default nickname when none has been set, then hands the score to RankManager
    /// only if that object is in the scene.
    /// </summary>
    public void postRankData()
    {
        if (PlayerPrefs.GetInt("IsSetNickName", 0) == 0)
        {
            InsNonGameData.Ins.aUserRankNickname = "닉네임없음";
        }



        int score = calculateRankScore();

        if (GameObject.Find("RankManager") != null)
        {
            GameObject.Find("RankManager").GetComponent<RankManager>().checkScoreStart(score);
        }
    }

    /// <summary>
    /// Example: end trigger passed gives +100, 4 coins ×3 = 12, 1 crown ×50 = 50, and an uncleared
    /// run at Stageper 0.6 adds 120, for a total of 282. Clearing the stage instead adds a flat
    /// 200.
    /// </summary>
    public int calculateRankScore()
    {
        int score = 0;
        if (IsPassEndTrigger)
        {
            score = score + 100;
            // Cleared after counting, so a second call in the same run does not add the 100 again.
            IsPassEndTrigger = false;
        }



        score = score + SpawnManager.Ins.CoinNumber * 3;
        score = score + SpawnManager.Ins.CrownNumber * 50;

        if (GetComponent<PlayerMove>().aIsGameClear)
        {
            score = score + 200;
        }
        else
        {
            score = score + (int) (GetComponent<PlayerMove>().Stageper * 200f);
        }

        return score;
    }

    /// <summary>
    /// Called once per death because of the IsDead guard. It counts the death and one used heart,
    /// both per stage and in total, then sends an analytics event if that object exists.
    /// </summary>
    public void refreshGameOverData()
    {
        InsNonGameData.Ins.StageGameOver[InsCommon.Ins.aSelectedStageIndex]++;
        InsNonGameData.Ins.TotalGameOver++;

        InsNonGameData.Ins.TotalUseHeart++;
        InsNonGameData.Ins.StageUseHeart[InsCommon.Ins.aSelectedStageIndex]++;

        if (GameObject.Find("UnityAnalytics") != null)
        {
            GameObject.Find("UnityAnalytics").GetComponent<UnityAnalytics>().sendEventStageGameOver(InsCommon.Ins.aSelectedStageIndex);
        }
    }
    
    /// <summary>
    /// 에드몹 표시
    /// </summary>
    private void OpenAdMob()
    {
        // Bundle buyers never see these ads, and the AdMobValue counter is left untouched for
        // them.
        if (InsNonGameData.Ins.aIsBuyBundleProduct) return;
                
        // AdMobValue counts deaths since the last ad, starting at 1. With an interval of 5,
        // counters 1 to 3 only increment; at 4 ads are preloaded and the counter also moves to 5.
        // At 5 an ad is shown and the counter resets to 1.
        if (PlayerPrefs.GetInt("AdMobValue", 1) == (InsDonDestroy.Ins.AdmobPlayInterval - 1))
        {
            if (InsDonDestroy.Ins.IsVungleFirst)
            {
                if (GameObject.Find("VungleADSManager") != null)
                {
                    Vungle.loadAd(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[2]);
                }
            }
            
            if (GameObject.Find("AdmobManager") != null)
            {
                GameObject.Find("AdmobManager").GetComponent<AdmobManager>().InitialAdsBeforeShow();
            }
        }
        if (PlayerPrefs.GetInt("AdMobValue", 1) == InsDonDestroy.Ins.AdmobPlayInterval)
        {
            if (InsDonDestroy.Ins.IsVungleFirst)
            {
                if (GameObject.Find("VungleADSManager") != null)
                {
                    if (Vungle.isAdvertAvailable(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[2]))
                    {
                        // When Vungle is preferred and has an ad ready, it gets a 30% share
                        // (values 0 to 299 of 1000); the rest go to the AdMob interstitial.
                        int randomValue = UnityEngine.Random.Range(0, 1000);
                        if (randomValue < 300)
                        {
                            GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().onPlayPlacement2();
                            PlayerPrefs.SetInt("AdMobValue", 1);
                            InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                        }
                        else
                        {
                            if (GameObject.Find("AdmobManager") != null)
                            {
                                GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();
                                PlayerPrefs.SetInt("AdMobValue", 1);
                                InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                            }
                        }
                    }
                    else
                    {
                        // If AdmobManager is missing when an ad is due, the counter stays at the
                        // interval, so the next death tries again.
                        if (GameObject.Find("AdmobManager") != null)
                        {
                            GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();
                            PlayerPrefs.SetInt("AdMobValue", 1);
                            InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                        }
                    }
                }
                else
                {
                    if (GameObject.Find("AdmobManager") != null)
                    {
                        GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();
                        PlayerPrefs.SetInt("AdMobValue", 1);
                        InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                    }
                }
            }
            else
            {
                if (GameObject.Find("AdmobManager") != null)
                {
                    GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();
                    PlayerPrefs.SetInt("AdMobValue", 1);
                    InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                }
            }
        }
        else
        {
            PlayerPrefs.SetInt("AdMobValue", PlayerPrefs.GetInt("AdMobValue", 1) + 1);
        }
    }
    
    /// <summary>
    /// The delay runs on scaled time. aIsInGamePlaying is cleared first so other code stops
    /// treating the run as live during the wait.
    /// </summary>
    IEnumerator openGameOverSet()
	{
        InsDonDestroy.Ins.aIsInGamePlaying = false;
        yield return new WaitForSeconds(0.5f);
        if (OnDie != null)
        {
            OnDie();
        }

        GetComponent<Rigidbody>().isKinematic = true;

        this.transform.position = respawnPos;
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);

        InGameUI.SetActive(false);
        AudioController.StopMusic();

        AudioController.Play("Bubble");
        
        OpenAdMob();

        int StageIndex_ = InsCommon.Ins.aSelectedStageIndex;

        // Hides every child of both revive sets before deciding which panel to show.
        if (GameObject.Find("EasyReviveSet__") != null)
        {
            for (int i = 0; i < GameObject.Find("EasyReviveSet__").transform.childCount; i++)
            {
                GameObject.Find("EasyReviveSet__").transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (GameObject.Find("NormalReviveSet__") != null)
        {
            for (int i = 0; i < GameObject.Find("NormalReviveSet__").transform.childCount; i++)
            {
                GameObject.Find("NormalReviveSet__").transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
       // No checkpoint passed, or the revive cap reached, means a plain game over. Otherwise the
       // revive panel opens, and without revive goods or infinite wings the fly message is shown
       // over it.
       if (!IsPassCheckPoint || !IsCanRevive)
       {
           normalGameOver();
       }
       else if(IsPassCheckPoint && IsCanRevive)
       {
           if (InsCommon.Ins.checkReviveGoods(-1 ) || InsNonGameData.Ins.aIsInfiniteWing)
            {
                openReviveSet();
            }
            else
            {
                openReviveSet();
                GetFlyMessageSet.SetActive(true);
            }       
       }

       MainCamera.GetComponent<Camera>().farClipPlane = OriginVisualFieldSize;
       MainCamera.GetComponent<Camera>().fieldOfView = OriginFieldOfViewSize;
    }

    public void closeFlySet()
    {
        GetFlyMessageSet.SetActive(false);
    }

    /// <summary>
    /// Fills the revive panel: revives left, this run's progress, coins and crowns, and the percent
    /// still needed to reach the next checkpoint.
    /// </summary>
    public void openReviveSet()
    {
        CheckPointSet.SetActive(true);

        // Level 0 has no revive cap in revive, so a dash is shown instead of a count.
        if (LevelIndex>0)
        {
            GameObject.Find("LeftReviveNum").GetComponent<Text>().text = (PossibleFrequency - ReviveNum).ToString();
        }
        else
        {
             GameObject.Find("LeftReviveNum").GetComponent<Text>().text = "-";
        }
        
       GameObject.Find("ProgressText_").GetComponent<Text>().text = (TempSaveProgress).ToString("N0") + "%";
       GameObject.Find("CoinProgressText_").GetComponent<Text>().text = TempSaveCoin.ToString();
       GameObject.Find("FailSetCoronaText").GetComponent<Text>().text = SpawnManager.Ins.CrownNumber.ToString();

       // Past the last checkpoint, or with an empty list, it shows a no-next-checkpoint label:
       // Korean text for Korean systems, X otherwise.
       if (NextCheckPointPosIndex > CheckPointObjectSet_.Count -1)
       {
           if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean)
           {
               GameObject.Find("NextCheckPointProgressText_").GetComponent<Text>().text = "없음";   
           }
           else
           {
               GameObject.Find("NextCheckPointProgressText_").GetComponent<Text>().text = "X";
           }
       }
       else
       {
           float CheckPointProgress = 0;
           // With several start points, PlayerMove computes the distance. Otherwise it is the
           // checkpoint's z as a percent of the start-to-end span, minus the saved progress.
           // Example: start 0, end 200 and checkpoint 100 give 50%, and with 37 saved the result
           // is 13%.
           if (GetComponent<PlayerMove>().StartPointList.Count > 0)
           {
               CheckPointProgress = GetComponent<PlayerMove>().calculateCheckPointDistance(CheckPointObjectSet_[NextCheckPointPosIndex].gameObject.transform.GetChild(0).gameObject, NextCheckPointPosIndex);
           }
           else
           {
               CheckPointProgress =
                   (CheckPointObjectSet_[NextCheckPointPosIndex].gameObject.transform.GetChild(0).gameObject.transform
                        .position.z - GetComponent<PlayerMove>().StartPoint.transform.position.z) /
                   (GetComponent<PlayerMove>().EndPoint.transform.position.z -
                    GetComponent<PlayerMove>().StartPoint.transform.position.z) * 100f;

               // The saved progress is read from the object named Player, not from this instance.
               CheckPointProgress = (int)(CheckPointProgress - GameObject.Find("Player").GetComponent<Health>().tempSaveProgress);
           }
           GameObject.Find("NextCheckPointProgressText_").GetComponent<Text>().text = (CheckPointProgress).ToString("N0")+"%";   
       }        
    }
    
    /// <summary>
    /// These accessors let other components read and set the revive and checkpoint state kept here.
    /// </summary>
    public int aReviveNum
    {
        get { return ReviveNum; }
        set { ReviveNum = value; }
    }

    public int aNextCheckPointPosIndex
    {
        get { return NextCheckPointPosIndex; }
        set { NextCheckPointPosIndex = value; }
    }

    public bool aIsPassSavePoint
    {
        get { return IsPassCheckPoint; }
        set { IsPassCheckPoint = value; }
    }

    public bool aIsCanRevive
    {
        get { return IsCanRevive; }
        set { IsCanRevive = value; }
    }

    public int aRevivePropsIndex
    {
        get { return RevivePropsIndex; }
        set { RevivePropsIndex = value; }
    }

    public int aCoinNumBeforeCheckPoint
    {
        get { return CoinNumBeforeCheckPoint; }
        set { CoinNumBeforeCheckPoint = value; }
    }

    int ThemeStepIndex;

    /// <summary>
    /// Counts down from 60 to 0 over 61 one-second steps, with a sound each step. It exits early
    /// once nowRevive becomes true, and otherwise restarts through reGame. nowRevive is cleared
    /// first so an earlier revive does not end it at once.
    /// </summary>
    IEnumerator countdownCheckPoint()
    {
        nowRevive = false;
        int countdown = 60;
        Text countText = GameObject.Find("CountDownText").GetComponent<Text>();
        for (int i = 0; i < 61; i++)
        {
            countText.text = countdown.ToString();
            AudioController.Play("CountDown");
            yield return new WaitForSeconds(1);
            countdown--;
            if (nowRevive)
            {
                nowRevive = true;
                yield break;
            }
        }
        reGame();
    }

	public void normalGameOver()
	{
		// The first two game overs open the tutorial if ManagerSet carries a TutorialManager;
		// after that the tutorial is closed.
		if (InsCommon.Ins.aTutorialCount < 2)
		{
            if (GameObject.Find("ManagerSet").GetComponent<TutorialManager>() != null)
            {
                InsCommon.Ins.aTutorialCount++;
                GameObject.Find("ManagerSet").GetComponent<TutorialManager>().OpenTuto();
            }
		}
		else
		{
            if (GameObject.Find("ManagerSet").GetComponent<TutorialManager>() != null)
            {
                GameObject.Find("ManagerSet").GetComponent<TutorialManager>().CloseTuto();
            }		
		}

        // Rank mode passes the snapshot to its own fail panel; other modes fill the normal
        // game-over texts if they exist.
        if (InsDonDestroy.Ins.aIsRankMode)
        {
            RankmodeFailSet.GetComponent<RankModeInGameFailset>().aProgress = TempSaveProgress;
            RankmodeFailSet.GetComponent<RankModeInGameFailset>().aCoin = TempSaveCoin;
            RankmodeFailSet.GetComponent<RankModeInGameFailset>().aCrown = SpawnManager.Ins.CrownNumber;
            RankmodeFailSet.SetActive(true);
        }
        else
        {
            GameOverSet.SetActive(true);
            if (GameObject.Find("FailSetProgressText") != null)
            {
                GameObject.Find("FailSetProgressText").GetComponent<Text>().text = (TempSaveProgress).ToString("N0") + "%";
            }

            if (GameObject.Find("FailSetCoinText") != null)
            {
                GameObject.Find("FailSetCoinText").GetComponent<Text>().text = TempSaveCoin.ToString();
            }
        }

	    int StageIndex_ = InsCommon.Ins.aSelectedStageIndex;
	    
	    
	    // For step indexes 0, 1 and 2, PreviousBest becomes the stored stage percent times 100;
	    // any other step leaves it unchanged.
	    if (InsDonDestroy.Ins.aSelectedStepIndex == 0|| InsDonDestroy.Ins.aSelectedStepIndex ==2)
	    {
	        GetComponent<PlayerMove>().PreviousBest = InsNonGameData.Ins.getIntergrationStagePercent(InsCommon.Ins.aSelectedStageIndex) * 100f;
	    }
	    else if(InsDonDestroy.Ins.aSelectedStepIndex==1)
	    {
	        GetComponent<PlayerMove>().PreviousBest = InsNonGameData.Ins.getIntergrationStagePercent(InsCommon.Ins.aSelectedStageIndex) * 100f;
	    }		
	}

	/// <summary>
	/// Continues from the last checkpoint. Without revive goods or infinite wings, it only shows
	/// the fly message and returns with no state changed.
	/// </summary>
	public void revive()
	{
        if (InsCommon.Ins.checkReviveGoods(-1) || InsNonGameData.Ins.aIsInfiniteWing)
	    {
	        InsNonGameData.Ins.TotalUseFly++;
	        InsNonGameData.Ins.StageUseFly[InsCommon.Ins.aSelectedStageIndex]++;

	        if (GameObject.Find("UnityAnalytics") != null)
	        {
	            GameObject.Find("UnityAnalytics").GetComponent<UnityAnalytics>().sendEventStageGameOver(InsCommon.Ins.aSelectedStageIndex);
	        }	    
        }
        else
        {
            GetFlyMessageSet.SetActive(true);
            return;
        }
                
        // A character that is not purchased loses one temporary use for each revive.
        if(!InsCommon.Ins.checkPurchasedCharacter(InsCommon.Ins.aSelectedCharacterIndex))
        {
            InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(InsCommon.Ins.aSelectedCharacterIndex, -1);
        }

        // Set before anything else changes, so a running countdownCheckPoint stops instead of
        // calling reGame.
        nowRevive = true;

        // A revive good is spent unless infinite wings are active, even though the wing
        // achievement counter below always counts the use.
        if (!InsNonGameData.Ins.aIsInfiniteWing)
        {
            InsCommon.Ins.changeReviveGoods(-1);
        }
        
        InsCommonAchievement.Ins.ach_useWing ++; 

	    // Both counters go to zero; SpawnManager.reviveCoin below handles the coins for the
	    // checkpoint restart.
	    SpawnManager.Ins.CoinNumber = 0;
		SpawnManager.Ins.CrownNumber = 0;
		ReviveNum = ReviveNum + 1;
		// The cap only applies above level 0. With PossibleFrequency 6, ReviveNum reaching 6
		// blocks further revives until reGame.
		if (LevelIndex > 0)
		{
			if (ReviveNum >= PossibleFrequency)	
			{
				IsCanRevive = false;
			}
		}
        GetComponent<Rigidbody>().isKinematic = false;
        AudioController.Play("Restart");
        GetComponent<PlayerMove>().IsNewRecord = false;
        GameObject.Find("ManagerSet").GetComponent<SpawnManager>().reviveCoin();
		CheckPointSet.SetActive(false);
        GameOverSet.SetActive(false);
        GameClearSet.SetActive(false);
        GetFlyMessageSet.SetActive(false);
        RankmodeFailSet.SetActive(false);
        // Clears held horizontal and jump input so the revived player does not move or jump on its
        // own.
        if (CrossPlatformInputManager.AxisExists("Horizontal"))
        {
            CrossPlatformInputManager.SetAxisZero("Horizontal");
        }
        if (CrossPlatformInputManager.ButtonExists("Jump"))
        {
            CrossPlatformInputManager.SetButtonUp("Jump");
        }

        GetComponent<PlayerMove>().IsJumpKey = false;
        IsDead = false;

        Rigidbody rigidbdy = GetComponent<Rigidbody>();
        if (rigidbdy)
        {
            rigidbdy.velocity *= 0f;
        }

        // Unlike reGame, this path does not move the player to respawnPos; the spawn state comes
        // from reviveGame with RevivePropsIndex.
        SpawnManager.Ins.reviveGame(RevivePropsIndex);
        GetComponent<PlayerMove>().sleepPlayer();
        this.transform.rotation = Quaternion.identity;

        InGameUI.SetActive(true);
        GetComponent<PlayerMove>().aIsPopupReviveSet = true;
        openReadySet();
        GetComponent<PlayerMove>().readyRevivePlayer();
        ChangeEffect.SetActive(true);
        // Makes the next Stage music start at the checkpoint offset once closeReadySet plays it.
        AudioController.GetAudioItem("Stage").subItems[0].ClipStartTime = CheckPointBGMStartAt;
    }

    /// <summary>
    /// Grants 3 revive goods, then swaps the checkpoint panel to its first child if goods are now
    /// available, or to its second child if not.
    /// </summary>
    public void showAdsAndRechargeReviveGoods()
    {
        InsCommon.Ins.changeReviveGoods(3);

        for (int i = 0; i < CheckPointSet.transform.childCount; i++)
        {
            CheckPointSet.transform.GetChild(i).gameObject.SetActive(false);
        }

        if (InsCommon.Ins.checkReviveGoods(-1))
        {
            CheckPointSet.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            CheckPointSet.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    public void changeStageBestScore()
	{
        // Rank and challenge runs do not touch the stage records.
        if (InsDonDestroy.Ins.aIsRankMode) return;
        if (InsNonGameData.Ins.aIsChallengeMode) return;
       
	    
		int StageIndex_ = InsCommon.Ins.aSelectedStageIndex;
		GetComponent<PlayerMove>().aNextPercentMultipleValue = 1;

	    // Stores this run's coins, crowns and progress through InsNonGameData's per-stage setters.
	    InsNonGameData.Ins.setIntergrationStageCoin(StageIndex_, SpawnManager.Ins.CoinNumber);
        InsNonGameData.Ins.setIntergrationStageCrown(StageIndex_, SpawnManager.Ins.CrownNumber); 
        InsNonGameData.Ins.setIntergrationStagePercent(StageIndex_, GetComponent<PlayerMove>().Stageper);

        if (GameObject.Find("InsDonDestroy") != null)
        {
            // The 20 flags stand for 5% steps, where i maps to 5×(i+1), from 5% to 100%. Only
            // stage indexes up to 11 are tracked. The loop stops at the first step not passed this
            // run, and steps already reported are skipped, so each step's event is sent at most
            // once per stage.
            for (int i = 0; i < 20; i++)
            {
                if (InsCommon.Ins.aSelectedStageIndex > 11) break;
                if (!InsDonDestroy.Ins.aDidIPassStagePointTemp[i])
                {
                    InsDonDestroy.Ins.resetDidIPassStagePointTemp();
                    break;
                }
                if (InsTapjoyData.Ins.SendThemeStep1PointPassList[InsCommon.Ins.aSelectedStageIndex][i]) continue;
                // Tracks a Tapjoy event with the stage title and the passed percent, then marks
                // the step as sent.
                TapjoyUnity.Tapjoy.TrackEvent("스테이지 퍼센트 첫 통과", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_+ " / 단계 : 1", ((5*(i+1)).ToString()+" 퍼센트 통과"), null, 0) ;
                InsTapjoyData.Ins.SendThemeStep1PointPassList[InsCommon.Ins.aSelectedStageIndex][i] = true;
            }
        }
        // The per-run pass flags are cleared on every path, so the next run starts fresh.
        InsDonDestroy.Ins.resetDidIPassStagePointTemp();

    }

    /// <summary>
    /// Full restart from the start. It first banks this run's coins into the total and zeroes the
    /// counters, then needs a heart or infinite hearts to go on. Without one it opens the recharge
    /// panel and leaves the player dead.
    /// </summary>
    public void reGame()
	{
        // Stops any running countdownCheckPoint so it cannot trigger a second restart.
        nowRevive = true;

        InsCommon.Ins.changeTotalCoin(SpawnManager.Ins.CoinNumber);
		SpawnManager.Ins.CoinNumber = 0;
		SpawnManager.Ins.CrownNumber = 0;
		CoinNumBeforeCheckPoint = 0;
		
		Debug.Log("REGAME");

        if (InsCommon.Ins.checkHeartEA(-1) || InsNonGameData.Ins.aIsInfiniteHeart)
        {
            if(!InsCommon.Ins.checkPurchasedCharacter(InsCommon.Ins.aSelectedCharacterIndex))
            {
                InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(InsCommon.Ins.aSelectedCharacterIndex, -1);
            }

            GetComponent<Rigidbody>().isKinematic = false;
            AudioController.Play("Restart");
            InsCommon.Ins.changeHeart(-1);
            GetComponent<PlayerMove>().IsNewRecord = false;
            GameObject.Find("ManagerSet").GetComponent<SpawnManager>().initCoin();

            if (CheckPointSet != null)
            {
                CheckPointSet.SetActive(false);
            }

            GameOverSet.SetActive(false);
            GameClearSet.SetActive(false);
            CheckPointSet.SetActive(false);
            GetFlyMessageSet.SetActive(false);
            RankmodeFailSet.SetActive(false);
            
            if (CrossPlatformInputManager.AxisExists("Horizontal"))
            {
                CrossPlatformInputManager.SetAxisZero("Horizontal");
            }
            if (CrossPlatformInputManager.ButtonExists("Jump"))
            {
                CrossPlatformInputManager.SetButtonUp("Jump");
            }

            GetComponent<PlayerMove>().IsJumpKey = false;
            IsDead = false;

            Rigidbody rigidbdy = GetComponent<Rigidbody>();
            if (rigidbdy)
            {
                rigidbdy.velocity *= 0f;
            }

            // Unlike revive, this moves the player back to the start position and rebuilds the
            // stage through initGame.
            this.transform.position = respawnPos;
            GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);

            GameObject.Find("ManagerSet").GetComponent<SpawnManager>().initGame();
            GetComponent<PlayerMove>().sleepPlayer();
            this.transform.rotation = Quaternion.identity;

            InGameUI.SetActive(true);
            openReadySet();
            GetComponent<PlayerMove>().readyPlayer();
            ChangeEffect.SetActive(true);
            // Resets all checkpoint and revive state so the new run starts with no checkpoint
            // passed and the full revive allowance.
            NextCheckPointPosIndex = 0;
            IsPassCheckPoint = false;
            IsCanRevive = true;
            ReviveNum = 0;
        }
        else
        {
            ReChargeHeartSet.SetActive(true);
        }

        // The music offset goes back to the start of the track on both branches.
        AudioController.GetAudioItem("Stage").subItems[0].ClipStartTime = 0f;
    }

    public void closeGetFly()
	{
        GetFlyMessageSet.SetActive(false);
    }

    /// <summary>
    /// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds. When no click has
    /// been recorded, the elapsed time stays -1 and nothing happens.
    /// </summary>
    public void checkHeartTimeGap()
    {
        long NowTime = System.DateTime.Now.Ticks/10000000;
        long ElapsedTime = -1;
        if (InsCommon.Ins.aHeartButtonClickedTime != -1)
        {
            long Clicked = InsCommon.Ins.aHeartButtonClickedTime;
            ElapsedTime = NowTime - Clicked;
        }

        // At 120 seconds or more since the click, the wait ends and the alert plays. Example:
        // clicked at 1000 and now 1125 gives 125, so the reward fires.
        if (120 <= ElapsedTime)
        {
            InsCommon.Ins.aIsWaitingHeart = false;
            InsCommon.Ins.aHeartButtonClickedTime = -1;
            timeReward();
            return;
        }
    }
}
