/*
 * Shows a rewarded Unity Ads video and grants a reward chosen by a pattern number once it
 * finishes. ShowAd stores the pattern, Advertisement.Show reports back through HandleShowResult,
 * and rewardedPattern dispatches to one reward method before clearing the pattern to -1. A failed
 * video passes the same pattern to AdmobManager instead. Each reward method changes InsCommon
 * totals and then updates the scene objects it finds by name, so one reward path serves several
 * scenes.
 */
using UnityEngine;

using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;

public class UnityAdsManager : MonoBehaviour
{
    string gameId = "YOUR_UNITY_ADS_GAME_ID";
    public string placementId = "rewardedVideo";

    public GameObject GetHeartAniForUnityAds;
    public GameObject GetWingAniForUnityAds;
    /// <summary>
    /// Holds the pattern of the ad in progress between ShowAd and its result callback; -1 means
    /// none.
    /// </summary>
    int AdsParttern = -1;

    /// <summary>
    /// Each construction overwrites the static Ins, so it refers to the last instance built,
    /// including the one made by the field initializer.
    /// </summary>
    public UnityAdsManager()
    {
        Ins = this;
    }

    void Awake()
    {
        // Kept across scene loads so the result callback still reaches this object after a scene
        // change.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // The second argument turns on Unity Ads test mode.
        if (Advertisement.isSupported)
            Advertisement.Initialize(gameId, true);
    }

    public void ShowAd(int input)
    {
        AdsParttern = input;
        
        // The result arrives later through HandleShowResult, which reads the AdsParttern set just
        // above.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(placementId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished) //2
        {
            rewardedPattern(AdsParttern);
        }
        else if (result == ShowResult.Skipped)//1
        {
            // A skipped video grants nothing and leaves AdsParttern unchanged.
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)//0
        {
            // Falls back to AdmobManager with the same pattern; GameObject.Find returns null if no
            // such object is active, and this call then throws.
            ShowAdmobRewarded(AdsParttern);
            Debug.LogError("Video failed to show");
        }
    }

    /// <summary>
    /// Maps 1 to hearts, 2 to a stage key, 3 to wings, 4 to coins, 5 to the next-stage unlock and 6
    /// to a temporary character; any other value grants nothing.
    /// </summary>
    public void rewardedPattern(int Pattern)
    {
        if (Pattern == 1)//Get Heart
        {
            getHeart();

        }
        else if (Pattern == 2)
        {
            openStage();
        }
        else if (Pattern == 3) //Get wing.
        {
            getWing();
        }
        else if (Pattern == 4) //Get Coin
        {
            getCoin();
        }
        else if (Pattern == 5) //Next stage when revived and clear.
        {
            inStage_StageUnlock();
        }
        else if (Pattern == 6) //Play temp character.
        {
            openTempChar();
        }

        AdsParttern = -1;
    }

    public void ShowAdmobRewarded(int input)
    {
        GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowADReward(input);

    }

    public void getHeart()
    {
        Debug.Log("광고보고 하트10개 얻음");

        // Each scene lookup here is guarded, so the hearts are granted even when the animation or
        // panels are absent.
        if (GameObject.Find("GetHeartAni(UnityAds)") != null)
        {
            GameObject HeartPlusSet = GameObject.Find("GetHeartAni(UnityAds)").gameObject;
            HeartPlusSet.transform.GetChild(0).gameObject.SetActive(true);

            HeartPlusSet.GetComponent<Animator>().SetTrigger("Alarm");
        }
        // Adds 10 hearts before the refreshes below, so they show the new total.
        InsCommon.Ins.changeHeart(10);


        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").gameObject.GetComponent<StageScrollManager>().refreshItem();
        }

        // When a Player object is found, its Health handles the reward; otherwise a fanfare plays
        // instead.
        if (GameObject.Find("Player") != null)
        {
            GameObject.Find("Player").gameObject.GetComponent<Health>().unityadsReward();
        }
        else
        {
            AudioController.Play("Fanfare");
        }

        if (GameObject.Find("ReChargeHeartSet") != null)
        {
            // Closes child 0 of the recharge panel through that panel's UISetControl.
            GameObject.Find("ReChargeHeartSet").gameObject.GetComponent<UISetControl>().closeSet(GameObject.Find("ReChargeHeartSet").gameObject.transform.GetChild(0).gameObject);
        }

        Debug.Log("refreshiItem");
        //if this is title
        if (GameObject.Find("InAppShop(Off)") != null)
        {
            GameObject ThisSet = GameObject.Find("InAppShop(Off)").gameObject;
        }

        if (GameObject.Find("Player") != null)
        {
            AudioController.Play("NewRecord");
        }

        // Logs the reward to Tapjoy with the amount 10 as its value string.
        TapjoyUnity.Tapjoy.TrackEvent("광고", "하트 얻기", "10", null, 0);
    }

    public void openStage()
    {
        if (GameObject.Find("StageManager") != null)
        {
            GameObject.Find("StageManager").gameObject.GetComponent<StageManager>().getKeyWithAds();
        }
    }

    public void getWing()
    {
        if (GameObject.Find("GetWingAni(UnityAds)") != null)
        {
            GameObject WingPlusSet = GameObject.Find("GetWingAni(UnityAds)").gameObject;
            WingPlusSet.transform.GetChild(0).gameObject.SetActive(true);

            WingPlusSet.GetComponent<Animator>().SetTrigger("Alarm");
        }

        // Adds 4 revive goods; when a Player is present, the fly panel is closed and the revive
        // panel opened.
        InsCommon.Ins.changeReviveGoods(4);

        if (GameObject.Find("Player") != null)
        {
            PlayerMove.Ins.GetComponent<Health>().closeFlySet();
            PlayerMove.Ins.GetComponent<Health>().openReviveSet();
        }

        //refresh 
        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").gameObject.GetComponent<StageScrollManager>().refreshItem();
        }

        //In main title, refresh
        if (GameObject.Find("InAppShop(Off)") != null)
        {
            GameObject ThisSet = GameObject.Find("InAppShop(Off)").gameObject;

            // The shop panel holds two labels per item at children 3 and 4 under a fixed child
            // path. Rows 0, 1 and 2 show hearts, revive goods and keys, so reordering that
            // hierarchy breaks these lookups.
            ThisSet.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            ThisSet.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            ThisSet.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            ThisSet.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            ThisSet.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(2).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
            ThisSet.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.transform.GetChild(2).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
        }

        if (GameObject.Find("Player") != null)
        {
            AudioController.Play("NewRecord");
        }

        TapjoyUnity.Tapjoy.TrackEvent("광고", "날개 얻기", "4", null, 0);
    }

    public void getCoin()
    {
        // Unlike the other rewards, these lookups are unguarded: the coin animation object and
        // CharacterSet must be active in the scene, or this throws.
        GameObject CoinPlusSet = GameObject.Find("GetCoinAni(+100)(UnityAds)").gameObject;
        CoinPlusSet.transform.GetChild(0).gameObject.SetActive(true);

        CoinPlusSet.GetComponent<Animator>().SetTrigger("Alarm");

        // Adds 100 coins before the character panel refresh, so it shows the new total.
        InsCommon.Ins.changeTotalCoin(100);

        GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().refresh();

        TapjoyUnity.Tapjoy.TrackEvent("광고", "코인 얻기", "100", null, 0);
    }

    public void inStage_StageUnlock()
    {
        // Patterns 5 and 6 only forward to scene objects and do nothing when those are not found.
        if (GameObject.Find("InGameUIWinSet") != null)
        {
            GameObject.Find("InGameUIWinSet").GetComponent<UISetControl>().afterShowAdsForNextStage();
        }
    }

    public void openTempChar()
    {
        if (GameObject.Find("CharacterSet") != null)
        {
            GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().openTempCharWithUnityAds();
        }
    }

    public static UnityAdsManager Ins = new UnityAdsManager();
}
