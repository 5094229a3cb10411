/*
 * Initializes the Vungle SDK with the keys of placements, keeps each placement's playable state
 * updated from SDK events, and plays ads on request. When an ad ends with a completed view,
 * giveRewardVungle grants the reward chosen earlier by a caller through RewardType, then resets it
 * to -1. Rewards reach the game by finding scene objects by name, skipping absent ones, then
 * updating InsCommon totals, panels, animations and shop texts and logging a Tapjoy event. The
 * object survives scene loads and passes app pause and resume on to the SDK.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

using TapjoyUnity;

public class VungleADSManager : MonoBehaviour
{
    private string androidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";
    /// <summary>
    /// Maps each placement ID to whether the SDK last reported it playable; the keys are the IDs
    /// passed to init, and placementIdList is built from them.
    /// </summary>
    private Dictionary<string, bool> placements = new Dictionary<string, bool>{{"YOUR_TEST_PLACEMENT_ID", false}, {"YOUR_DEFAULT_PLACEMENT_ID", false}, {"YOUR_INTERSTITIAL_PLACEMENT_ID", false}};
    private string iosAppID = "YOUR_VUNGLE_IOS_APP_ID";
    /// <summary>
    /// Null until SetupButtonsAndText fills it from Start; the play methods and the finish handler
    /// index it at 0 and 2, so calling them earlier throws.
    /// </summary>
    private List<string> placementIdList = null;
    /// <summary>
    /// Set true only when the SDK raises onInitializeEvent.
    /// </summary>
    private bool adInited = false;

    ///////////////////////////////////////////////
    public Button VungleADSButton;

    /// <summary>
    /// Hands out the live dictionary; replacing it after init changes what adPlayableEvent writes
    /// into, not the IDs the SDK was initialized with.
    /// </summary>
    public Dictionary<string, bool> aplacements
    {
        get { return placements; }
        set { placements = value; }
    }
    public List<string> aplacementIdList
    {
        get { return placementIdList; }
        set { placementIdList = value; }
    }

    /// <summary>
    /// Reward for the next completed view: 1 hearts, 2 stage key, 3 wing, 5 in-stage unlock, 6
    /// temporary character. -1 means none is set.
    /// </summary>
    public int RewardType = -1;

    //부모 게임요소 불러오기
    GameObject GetHeartAniForUnityAds;
    /// <summary>
    /// Both animation objects are found by name in Start only, so they refer to objects in the
    /// scene where this manager started.
    /// </summary>
    GameObject GetWingAniForUnityAds;
    ////////////////////////////////////////////////////

    void Awake()
    {
        // Keeping this object across scenes keeps alive the handlers that capture it and are
        // registered once from Start.
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // Runs the SDK setup once per manager, before any placement can be played.
        SetupButtonsAndText();

        if(GameObject.Find("GetHeartAni(UnityAds)") != null)
        {
            GetHeartAniForUnityAds = GameObject.Find("GetHeartAni(UnityAds)");
        }

        if(GameObject.Find("GetWingAni(UnityAds)") != null)
        {
            GetWingAniForUnityAds = GameObject.Find("GetWingAni(UnityAds)");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    public void SetupButtonsAndText()
    {
        DebugLog("SetupButtonsAndText Start!!@@@@");

        // The key order copied here fixes which placements indexes 0 and 2 mean in the play
        // methods and in the reload after a finished ad.
        placementIdList = new List<string>(placements.Keys);

        string appId = androidAppID;

        onInitButton();
    }


    private void onInitButton()
    {
        DebugLog("onInitButton Start!!@@@@");
        
        string[] placementIds = new string[placements.Keys.Count];
        placements.Keys.CopyTo(placementIds, 0);
        string appId = androidAppID;

        Vungle.init(appId, placementIds);

        // Handlers are attached right after init is requested. Every call adds another copy of
        // each handler, so running this twice would grant each reward twice.
        initializeEventHandlers();
    }


    private void initializeEventHandlers()
    {
        DebugLog("initializeEventHandlers Start!!@@@@");
        
        Vungle.onAdStartedEvent += (placementID) =>
        {
            DebugLog("Ad " + placementID + " is starting!  Pause your game  animation or sound here.");
        };

        // A completed view grants the reward for the current RewardType. A partial view grants
        // nothing and leaves RewardType as it was, so the next completed view grants it.
        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            DebugLog(
                "Ad finished - placementID " + placementID +
                ", was call to action clicked:" + args.WasCallToActionClicked +
                ", is completed view:" + args.IsCompletedView
            );

            // and do reward when complete view
            if (args.IsCompletedView)
            {
                //보상 보여주기
                giveRewardVungle();
            }

            // Only the placement at index 2 is requested again after it finishes.
            if (placementID == placementIdList[2])
            {
                Vungle.loadAd(placementID);
            }
        };

        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            DebugLog("Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);
            // The indexer setter also inserts any placement ID the dictionary doesn't hold yet.
            placements[placementID] = adPlayable;
        };

        Vungle.onLogEvent += (log) =>
        {
            DebugLog("Log: " + log);
        };

        Vungle.onInitializeEvent += () =>
        {
            adInited = true;
            DebugLog("SDK initialized");
        };
    }


    private void DebugLog(string message)
    {
        // Each message gets a fixed prefix and the local time, which makes SDK log lines easy to
        // filter.
        Debug.Log("VungleUnitySample " + DateTime.Now + ": " + message);
    }


    public void onPlayPlacement1()
    {
        // Plays whichever placement ID came first when the keys were copied into placementIdList.
        Vungle.playAd(placementIdList[0]);

    }


    public void onPlayPlacement2()
    {
        // Plays the third placement ID, the same one the finish handler requests again.
        Vungle.playAd(placementIdList[2]);

    }

    //해당 타입에따른 보상지급위해 넘어온다.
    public void giveRewardVungle()
    {
        // Catches a completed view that no caller prepared, for example an ad played without
        // setting RewardType first.
        if(RewardType == -1)
        {
            Debug.Log("VungleRewardError!! RewardType is invalid");
            return;
        }

		// RewardType이 1이면 하트 획득 2면 스테이지 오픈 3이면 날개 획득
		switch (RewardType) 
		{
            case 1: 
                {
                    getHeart();
                    break;
                }

            case 2: 
                {
                    openStage();
                    break;
                }

            case 3: 
                {
                    getWing();
                    break;
                }

            case 4:
                {
                    break;
                }

            case 5: 
                {
                    inStage_StageUnlock();
                    break;
                }
            case 6: 
                {
                    openTempChar();
                    break;
                }

            default: 
                {
                    Debug.Log("RewardType is not correct!!");
                    break;
                }
        }
        
        // Reset after every type, unknown ones included, so a later completed view grants nothing
        // unless RewardType is set again.
        RewardType = -1;
    }


    /// <summary>
    /// Passes the reward to LobbyCharManager on CharacterSet, and does nothing in scenes without
    /// that object.
    /// </summary>
    public void openTempChar()
    {
        if (GameObject.Find("CharacterSet") != null)
        {
            GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().openTempCharWithUnityAds();
        }
    }

    /// <summary>
    /// Adds 4 revive goods, plays the wing animation, swaps the player's fly panel for the revive
    /// panel when a player exists, refreshes the stage list, and rewrites the shop counters.
    /// </summary>
    public void getWing()
    {
        if(GetWingAniForUnityAds != null)
        {
            GetWingAniForUnityAds.transform.GetChild(0).gameObject.SetActive(true);
            GetWingAniForUnityAds.GetComponent<Animator>().SetTrigger("Alarm");
        }
        if (GameObject.Find("GetWingAni(UnityAds)") != null)
        {
            GameObject WingPlusSet =  GameObject.Find("GetWingAni(UnityAds)").gameObject;

            //정확한 위치에 나올 UI 켜기
            WingPlusSet.transform.GetChild(0).gameObject.SetActive(true);
            //정확한 위치에 나올 UI의 애니메이션 트리거 발동
            WingPlusSet.GetComponent<Animator>().SetTrigger("Alarm");
        }

        // The shop texts below are filled after this change, so they show the new totals.
        InsCommon.Ins.changeReviveGoods(4);

        //플레이어가 화면에 있을 때 만 실행
        if (GameObject.Find("Player") != null)
        {
            // The Find only checks that a player is in the scene; the panels themselves are
            // reached through PlayerMove.Ins.
            PlayerMove.Ins.GetComponent<Health>().closeFlySet();
            PlayerMove.Ins.GetComponent<Health>().openReviveSet();
        }


        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").gameObject.GetComponent<StageScrollManager>().refreshItem();
        }

        if (GameObject.Find("InAppShop(Off)") != null)
        {
            GameObject IAS = GameObject.Find("InAppShop(Off)").gameObject;

            // Follows a fixed child-index path in the shop panel. Rows 0, 1 and 2 hold hearts,
            // revive goods and keys, and children 3 and 4 of each row get the same value, so
            // reordering that hierarchy breaks these lines.
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(2).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(2).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
        }

        TapjoyUnity.Tapjoy.TrackEvent("광고", "날개 얻기", "4", null, 0);
    }

    /// <summary>
    /// Adds 10 hearts, plays the heart animation, refreshes the stage list, lets the player's
    /// Health react, closes the recharge panel if it is open, and rewrites the shop counters.
    /// </summary>
    public void getHeart()
    {
        Debug.Log("광고보고 하트10개 얻음");
        if (GameObject.Find("GetHeartAni(UnityAds)") != null)
        {
            GameObject HeartPlusSet = GameObject.Find("GetHeartAni(UnityAds)").gameObject;

            //정확한 위치에 나올 UI 켜기
            HeartPlusSet.transform.GetChild(0).gameObject.SetActive(true);
            //정확한 위치에 나올 UI의 애니메이션 트리거 발동
            HeartPlusSet.GetComponent<Animator>().SetTrigger("Alarm");
        }

        InsCommon.Ins.changeHeart(10);

        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").gameObject.GetComponent<StageScrollManager>().refreshItem();
        }

        if (GameObject.Find("Player") != null)
        {
            // Health on the found player gets a chance to react to the ad reward, in addition to
            // the heart total already raised above.
            GameObject.Find("Player").gameObject.GetComponent<Health>().unityadsReward();
        }

        if (GameObject.Find("ReChargeHeartSet") != null)
        {
            // closeSet receives the panel's first child, found through a second lookup by the same
            // name.
            GameObject.Find("ReChargeHeartSet").gameObject.GetComponent<UISetControl>().closeSet(GameObject.Find("ReChargeHeartSet").gameObject.transform.GetChild(0).gameObject);
        }

        Debug.Log("refreshiItem");

        if (GameObject.Find("InAppShop(Off)") != null)
        {
            GameObject IAS = GameObject.Find("InAppShop(Off)").gameObject;

            // Uses the same child path as getWing, so both rewards leave all six shop counters
            // current.
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(2).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
            IAS.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(2).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
        }

        TapjoyUnity.Tapjoy.TrackEvent("광고", "하트 얻기", "10", null, 0);
    }

    /// <summary>
    /// Passes the key reward to StageManager when that object is in the scene; otherwise the
    /// completed ad grants nothing.
    /// </summary>
    public void openStage()
    {
        if (GameObject.Find("StageManager") != null)
        {
            GameObject.Find("StageManager").gameObject.GetComponent<StageManager>().getKeyWithAds();
        }
    }

    /// <summary>
    /// Lets the win panel's UISetControl carry on to the next stage after the ad, when that panel
    /// exists.
    /// </summary>
    public void inStage_StageUnlock()
    {
        if (GameObject.Find("InGameUIWinSet") != null)
        {
            GameObject.Find("InGameUIWinSet").GetComponent<UISetControl>().afterShowAdsForNextStage();
        }
    }
}
