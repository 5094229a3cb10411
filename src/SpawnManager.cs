/*
 * Runs one level's session: per-level setup of character sounds and Tapjoy events, a sliding
 * window of active props under PropsTop, and coin and crown counters with checkpoint snapshots.
 * Awake registers the static Ins, wires UI and ad-animation references, swaps in character audio
 * and sends analytics; Start activates the first props, zeroes counters and prepares an ad. During
 * play spawnProps or spaceSpawnProps move the window forward one child at a time,
 * setCurrentCheckPointCoinCrown snapshots the counters, and reviveGame rebuilds the window from a
 * prop index and restores that snapshot, while initGame returns everything to the level start.
 * Prop indices depend on the order of PropsTop's children.
 */
using DG.Tweening;
using TapjoyUnity;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpawnManager : MonoBehaviour
{
    PoolingSystem poolingSystem;
    public GameObject PropsTop;
    /// <summary>
    /// Size of the prop window shown by prespawnProps and reviveSpawnProps.
    /// </summary>
    public int preCount;
    /// <summary>
    /// Overwritten in Awake with PropsTop's child count; the spawn methods stop once NowPropsCount
    /// reaches it.
    /// </summary>
    public int totalPropsCount;
    /// <summary>
    /// Index of the next child to activate, which also equals the number of children activated so
    /// far in this window.
    /// </summary>
    int NowPropsCount;
    /// <summary>
    /// Index used to pick the child to hide as the window advances.
    /// </summary>
    int DestroyPropsCount;
    public string[] PropsNumber;
  
	public GameObject[] PolyWater;
    int NextMovingIndex = 0;
	int ExMovingIndex = 2;
	public GameObject Player;
    /// <summary>
    /// Any positive value makes both spawn routines show every prop at once by raising preCount to
    /// totalPropsCount.
    /// </summary>
    public float TestPos;
    int NowLevel;
    public GameObject MobileCanvas;
    public int CoinNumber;
    public Text CoinText;    
    /// <summary>
    /// Scale of NowCoinText captured in Awake; plusCoin restores it before each shake so every
    /// shake starts from the same base scale.
    /// </summary>
    Vector3 CoinScale;
    public GameObject CoinIcon;
    public GameObject CoinEffect;
    public GameObject LandingEffect;
    public int TotalCoinNumber;
    public int CrownNumber;
    /// <summary>
    /// Points to the most recently awakened instance.
    /// </summary>
    public static SpawnManager Ins;
    int SavePointCoin;
    int SavePointCrown;
    void Awake()
    {
        Ins = this;
        if (Ins == null)
        {
            UnityEngine.Debug.Log("whynull");
        }
        // Requires scene objects named NowCoinText, GetHeartAni(UnityAds) and
        // GetWingAni(UnityAds); if any is missing, Find returns null and the chained calls throw.
        totalPropsCount = PropsTop.transform.childCount;
        CoinText = GameObject.Find("NowCoinText").GetComponent<Text>();
        CoinScale = GameObject.Find("NowCoinText").transform.localScale;

        UnityAdsManager.Ins.GetHeartAniForUnityAds = GameObject.Find("GetHeartAni(UnityAds)").gameObject;
        UnityAdsManager.Ins.GetWingAniForUnityAds = GameObject.Find("GetWingAni(UnityAds)").gameObject;

        // Replaces the first clip of four audio items with the selected character's clips, loaded
        // by index with suffixes _1 to _4; for character 3 the jump clip comes from
        // "CharSound/A_3/A3_1".
        AudioController.GetAudioItem("JumpUp").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_1") as AudioClip;
        AudioController.GetAudioItem("Die").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_2") as AudioClip;
        AudioController.GetAudioItem("NewRecord").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_3") as AudioClip;
        AudioController.GetAudioItem("Clear").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_4") as AudioClip;

        // A per-character flag in InsTapjoyData limits this event to the first play of each
        // character index for as long as that flag is kept.
        if (!InsTapjoyData.Ins.DidISendPlayCharacterData[InsCommon.Ins.aSelectedCharacterIndex])
        {
            Tapjoy.TrackEvent("캐릭터 첫 플레이", "플레이한 캐릭터 인덱스", InsCommon.Ins.aSelectedCharacterIndex.ToString() + " 번 캐릭터", null, 0);
            InsTapjoyData.Ins.DidISendPlayCharacterData[InsCommon.Ins.aSelectedCharacterIndex] = true;
        }

        // Exactly one branch runs: challenge mode wins over rank mode, and anything else is
        // treated as normal stage play with the step and level in the event name.
        if (InsNonGameData.Ins.aIsChallengeMode)
        {
            Tapjoy.TrackEvent("ChallengeMode_Start_" + InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex], 0);
            // In challenge mode the character event goes out only for stage index 0, whereas rank
            // and normal starts send it every time.
            if (InsCommon.Ins.aSelectedStageIndex == 0)
            {
                Tapjoy.TrackEvent("캐릭터", "플레이한 캐릭터 넘버", InsCommon.Ins.aSelectedCharacterIndex.ToString(), null, 0);
            }
        }
        else if (InsDonDestroy.Ins.aIsRankMode)
        {
            Tapjoy.TrackEvent("RankingMode_Start_" + InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex], 0);
            Tapjoy.TrackEvent("RankingMode_TotalPlay", 0);
            Tapjoy.TrackEvent("캐릭터", "플레이한 캐릭터 넘버", InsCommon.Ins.aSelectedCharacterIndex.ToString(), null, 0);
        }
        else
        {

            Tapjoy.TrackEvent(InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex] + " / Step : "
                + InsDonDestroy.Ins.aSelectedStepIndex + " / Mode : " + InsDonDestroy.Ins.aStageLevel + "_Start", 0);

            Tapjoy.TrackEvent("캐릭터", "플레이한 캐릭터 넘버", InsCommon.Ins.aSelectedCharacterIndex.ToString(), null, 0);

				// First-play flags use one array per step (0, 1, or any other), and the level
				// picks an offset inside it: 0 for level 0, 100 for level 1, 200 for any other.
				// For example, stage 4 at step 1 and level 2 checks and sets
				// DidIFirstPlayStep1[204]. Each array must reach stage index plus 200, and a stage
				// index of 100 or more would share a slot with the next level's range.
				if (InsDonDestroy.Ins.aSelectedStepIndex == 0)
				{
					if (InsDonDestroy.Ins.aStageLevel == 0)
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep0[InsCommon.Ins.aSelectedStageIndex + 0])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 0, "모드 : 연습", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep0[InsCommon.Ins.aSelectedStageIndex] = true;
						}
					}
					else if (InsDonDestroy.Ins.aStageLevel == 1)
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep0[InsCommon.Ins.aSelectedStageIndex + 100])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 0, "모드 : 기본", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep0[InsCommon.Ins.aSelectedStageIndex + 100] = true;
						}
					}
					else
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep0[InsCommon.Ins.aSelectedStageIndex + 200])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 0, "모드 : 도전", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep0[InsCommon.Ins.aSelectedStageIndex + 200] = true;
						}

					}
				}
				else if (InsDonDestroy.Ins.aSelectedStepIndex == 1)
				{
					if (InsDonDestroy.Ins.aStageLevel == 0)
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep1[InsCommon.Ins.aSelectedStageIndex + 0])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, "모드 : 연습", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep1[InsCommon.Ins.aSelectedStageIndex] = true;
						}
					}
					else if (InsDonDestroy.Ins.aStageLevel == 1)
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep1[InsCommon.Ins.aSelectedStageIndex + 100])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, "모드 : 기본", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep1[InsCommon.Ins.aSelectedStageIndex + 100] = true;
						}
					}
					else
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep1[InsCommon.Ins.aSelectedStageIndex + 200])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, "모드 : 도전", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep1[InsCommon.Ins.aSelectedStageIndex + 200] = true;
						}

					}
				}
				else
				{
					if (InsDonDestroy.Ins.aStageLevel == 0)
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep2[InsCommon.Ins.aSelectedStageIndex + 0])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 2, "모드 : 연습", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep2[InsCommon.Ins.aSelectedStageIndex] = true;
						}
					}
					else if (InsDonDestroy.Ins.aStageLevel == 1)
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep2[InsCommon.Ins.aSelectedStageIndex + 100])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 2, "모드 : 기본", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep2[InsCommon.Ins.aSelectedStageIndex + 100] = true;
						}
					}
					else
					{
						if (!InsTapjoyData.Ins.DidIFirstPlayStep2[InsCommon.Ins.aSelectedStageIndex + 200])
						{
							Tapjoy.TrackEvent("스테이지 첫 플레이", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 2, "모드 : 도전", null, 0);
							InsTapjoyData.Ins.DidIFirstPlayStep2[InsCommon.Ins.aSelectedStageIndex + 200] = true;
						}
					}
				}
        }
    }

    // Use this for initialization
    void Start () {
        // Activates the first preCount props while NowPropsCount is still 0, then zeroes the coin
        // and crown counters and their labels.
        prespawnProps();
        initCoin();

        // IsVungleFirst picks which ad network is prepared; each branch is skipped when its
        // manager object is absent, and the Vungle path loads the third placement id in the list.
        if (!InsDonDestroy.Ins.IsVungleFirst)
        {
            if (GameObject.Find("AdmobManager") != null)
            {
                GameObject.Find("AdmobManager").GetComponent<AdmobManager>().InitialAdsBeforeShow();
            }
        }
        else
        {
            if (GameObject.Find("VungleADSManager") != null)
            {
                Vungle.loadAd(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[2]);

            }
        }
    }

    /// <summary>
    /// Adds one coin, resets the label scale to the saved value, shows the new count and plays a
    /// 0.1-second scale shake of strength 0.3.
    /// </summary>
    public void plusCoin()
    {
        CoinNumber++;   
        CoinText.transform.localScale = CoinScale;
        CoinText.text = CoinNumber.ToString();
        CoinText.transform.DOShakeScale(0.1f, 0.3f, 0, 0f, false);
    }



    /// <summary>
    /// Shows the crown popup's first child with text such as "2 / 3" and fires its Alarm trigger;
    /// requires a GetCrownAni object. The shown total is always 3, and the count itself has no cap
    /// here.
    /// </summary>
    public void plusCrown()
    {
        CrownNumber++;
        GameObject.Find("GetCrownAni").transform.GetChild(0).gameObject.SetActive(true);
        GameObject.Find("GetCrownAni").transform.GetChild(0).GetChild(1).GetComponent<Text>().text = CrownNumber.ToString() + " / 3";
        GameObject.Find("GetCrownAni").GetComponent<Animator>().SetTrigger("Alarm");
        
    }
    /// <summary>
    /// The counters are always zeroed, but when CoinText is null both label updates are skipped,
    /// including the GetCrownAni lookup.
    /// </summary>
    public void initCoin()
    {        
        CoinNumber = 0;
        CrownNumber = 0;
        if (CoinText == null)
        {
            return;
        }
        
        CoinText.text = "0";
        GameObject.Find("GetCrownAni").transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "0 / 3";


    }
    public void reviveCoin()
    {
    }
    /// <summary>
    /// Moves the single shared coin effect two units above the given point and plays the particle
    /// system on its first child; one object serves every pickup.
    /// </summary>
    public void spawnCoinEffect(Vector3 Input)
    {
        CoinEffect.transform.position = new Vector3(Input.x, Input.y+2, Input.z);
        CoinEffect.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// Same reuse of one object for landings, placed exactly at the given point with the particle
    /// system on the object itself.
    /// </summary>
    public void spawnLandingEffect(Vector3 Input)
    {
        LandingEffect.transform.position = new Vector3(Input.x, Input.y, Input.z);
        LandingEffect.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// Shows children 0 to preCount-1 and adds them to NowPropsCount rather than setting it, so
    /// callers reset the counters first, as initGame does; a preCount above the child count makes
    /// GetChild throw.
    /// </summary>
    public void prespawnProps()
    {
        if(TestPos>0)
        {
            preCount = totalPropsCount;
        }
        
        for (int i = 0; i < preCount; i++)
        {
            PropsTop.transform.GetChild(i).gameObject.SetActive(true);
            NowPropsCount++;

        }
    }
    /// <summary>
    /// Clears the coin label, reactivates the revive set for the checkpoint just passed, then shows
    /// preCount props starting at index.
    /// </summary>
    public void reviveSpawnProps(int index)
    {
        CoinText.text = "0";
        if (TestPos > 0)
        {
            preCount = totalPropsCount;
        }
        // Only level indices 0 and 1 have revive sets, and the child used is
        // aNextCheckPointPosIndex - 1; with next checkpoint 3, child 2 is shown if the set has
        // more than two children.
        if (GameObject.Find("Player").GetComponent<Health>().aLevelIndex == 0)
        {
            if (GameObject.Find("EasyReviveSet__") != null)
            {
                if (GameObject.Find("EasyReviveSet__").transform.childCount > GameObject.Find("Player").GetComponent<Health>().aNextCheckPointPosIndex - 1)
                {
                    GameObject.Find("EasyReviveSet__").transform.GetChild(GameObject.Find("Player").GetComponent<Health>().aNextCheckPointPosIndex - 1).gameObject.SetActive(true);
                }
            }
        }
        else if (GameObject.Find("Player").GetComponent<Health>().aLevelIndex == 1)
        {
            if (GameObject.Find("NormalReviveSet__") != null)
            {
                if (GameObject.Find("NormalReviveSet__").transform.childCount > GameObject.Find("Player").GetComponent<Health>().aNextCheckPointPosIndex - 1)
                {
                    GameObject.Find("NormalReviveSet__").transform.GetChild(GameObject.Find("Player").GetComponent<Health>().aNextCheckPointPosIndex - 1).gameObject.SetActive(true);
                }
            }
        }

        // Unlike prespawnProps, indices past the last child are skipped, so a revive near the end
        // shows fewer props: index 18, preCount 5 and 20 children shows only 18 and 19.
        for (int i = index; i < preCount + index; i++)
		{
            if (i < PropsTop.transform.childCount)
            {
                PropsTop.transform.GetChild(i).gameObject.SetActive(true);
                NowPropsCount++;
            }
        }
    }

    /// <summary>
    /// Advances the window by one while keeping its size: hides the child at DestroyPropsCount and
    /// shows the child at NowPropsCount. With preCount 5 after initGame, the first call hides child
    /// 0 and shows child 5. Once every child has been shown, further calls change nothing.
    /// </summary>
    public void spawnProps()
    {
        if (NowPropsCount < totalPropsCount)
        {
            PropsTop.transform.GetChild(DestroyPropsCount).gameObject.SetActive(false);
            PropsTop.transform.GetChild(NowPropsCount).gameObject.SetActive(true);
            NowPropsCount++;
            DestroyPropsCount++;
        }
        
    }

    /// <summary>
    /// Also advances by one but hides the child one behind DestroyPropsCount, so the prop just
    /// passed stays visible. The first call after initGame hides nothing, which grows the window by
    /// one: with preCount 5 it shows child 5, and the next call shows 6 and hides 0. It shares its
    /// counters with spawnProps.
    /// </summary>
    public void spaceSpawnProps()
    {
        if (NowPropsCount < totalPropsCount)
        {
            PropsTop.transform.GetChild(NowPropsCount).gameObject.SetActive(true);
            if (DestroyPropsCount - 1 >= 0)
            {
                PropsTop.transform.GetChild(DestroyPropsCount - 1).gameObject.SetActive(false);
            }
            NowPropsCount++;
            DestroyPropsCount++;
        }
    }

    /// <summary>
    /// Returns to the level start: both counters at 0, every child hidden, the first preCount
    /// shown, checkpoint snapshots cleared and the player's IsFly flag reset; CoinNumber and
    /// CrownNumber are left to initCoin.
    /// </summary>
    public void initGame()
    {
        NowPropsCount = 0;
        DestroyPropsCount = 0;
        // Every child is hidden first because earlier windows may have left later children active.
        for (int i = 0; i < PropsTop.transform.childCount; i++)
        {
            PropsTop.transform.GetChild(i).gameObject.SetActive(false);
        }
        prespawnProps();
        SavePointCoin = 0;
        SavePointCrown = 0;

        ExMovingIndex = 2;
        NextMovingIndex = 0;
        GameObject.Find("Player").GetComponent<PlayerMove>().IsFly = false;

    }

    /// <summary>
    /// Rebuilds the window from a prop index: both counters start at index, every child is hidden,
    /// and reviveSpawnProps shows index onward and adds that many to NowPropsCount, so the next
    /// spawn continues right after the new window.
    /// </summary>
    public void reviveGame(int index)
    {
        NowPropsCount = index;
        DestroyPropsCount = index;
        for (int i = 0; i < PropsTop.transform.childCount; i++)
        {
            PropsTop.transform.GetChild(i).gameObject.SetActive(false);
        }
        reviveSpawnProps(index);
        // Rolls coins and crowns back to the last checkpoint snapshot and overwrites the "0" that
        // reviveSpawnProps wrote; the crown popup text is not refreshed here.
        CoinNumber = SavePointCoin;
        CrownNumber = SavePointCrown;
        CoinText.text = CoinNumber.ToString();

        ExMovingIndex = 2;
        NextMovingIndex = 0;
        GameObject.Find("Player").GetComponent<PlayerMove>().IsFly = false;

    }

    /// <summary>
    /// Loads the scene at build index 1.
    /// </summary>
    public void goToLobby()
    {
        SceneManager.LoadScene(1);
    }


    /// <summary>
    /// Lets other code read or overwrite the coin count that reviveGame restores.
    /// </summary>
    public int aSavePointCoin
    {
        get
        {
            return SavePointCoin;
        }
        set
        {
            SavePointCoin = value;
        }
    }

    /// <summary>
    /// Lets other code read or overwrite the crown count that reviveGame restores.
    /// </summary>
    public int aSavePointCrown
    {
        get
        {
            return SavePointCrown;
        }
        set
        {
            SavePointCrown = value;
        }
    }

    /// <summary>
    /// Records the current coins and crowns as the values reviveGame restores; calling it at each
    /// checkpoint keeps pickups made before that checkpoint after a revive.
    /// </summary>
    public void setCurrentCheckPointCoinCrown()
    {
        SavePointCoin = CoinNumber;
        SavePointCrown = CrownNumber;
    }  
}
