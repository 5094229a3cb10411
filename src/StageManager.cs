/*
 * Runs the stage-select lobby: it shows the heart recharge timer, checks whether a stage may be
 * played, spends keys, hearts or ad rewards to unlock and start stages, and loads the chosen theme
 * scene behind a loading screen. StagePlay opens the path, startStage checks hearts, character
 * uses and, for stages with a sort index above 4, the downloaded asset bundle against the server's
 * version list. When a bundle is missing or out of date, openDownloadNewSceneSet shows a download
 * panel whose button runs startDownNewSceneAssetCo. A 50-second loop started in Start relocks
 * temporary unlocks that have expired. State is shared through the InsCommon, InsNonGameData and
 * InsDonDestroy singletons and the fields TempClickSceneIndex, SceneAssetbundleSize and
 * InternetConnection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.IO;
using UnityEngine.Networking;
using UnityEngine.Events;
using TapjoyUnity;

/// <summary>
/// Scene component that holds the lobby and stage-select UI references and the coroutines that gate
/// entry to a stage.
/// </summary>
public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Panel shown by startStage when the heart check fails and infinite hearts are off.
    /// </summary>
    public GameObject NoSansoView;
    public GameObject Lobby;
    public GameObject SelectStage;
    public GameObject LoadingScreen;
    public GameObject timeNidle;
    public Text CountTimeText;
    public GameObject GetHeartAni;
    private bool PlayingCor;
    IEnumerator stopCrt;
    private long ClickedSystemTime = -1;
    private long NowSystemTime = -1;
    private long TimeGap;
    public long WaitingTime;
    private bool IsWaitingForHeart;
    /// <summary>
    /// Number of seconds a stage stays open after an ad unlock, compared in checkMinute against the
    /// stored unlock time.
    /// </summary>
    public long WaitingTimeForUnLockStage;

    public GameObject StageSet;
    public GameObject StageSwitchSet;
    public GameObject StageRightSet;
    public GameObject StageLeftSet;
    public GameObject LockMessageSet;
    /// <summary>
    /// Key price per stage, indexed by StageIndex (the value returned by
    /// caluculateStageIndexBySortingIndex), not by page.
    /// </summary>
    public int[] StageKeyCost;
    public GameObject NotKeyMessageSet;
    public GameObject GetKeyAni;
    public Text HeartAutoRechargeText;
    /// <summary>
    /// Cached InsDonDestroy object, found in Start or later in Update; the download coroutine reads
    /// bundle names through it, so it must be set before a download starts.
    /// </summary>
    private GameObject InsDondes;
    public GameObject HeartAutoRechargeSet;
    public GameObject InappHeartRechargeSet;
    public Text InappHeartRechargeText;
    public GameObject NotEnoughCharacter;
    /// <summary>
    /// Bundle size in bytes, taken from the HEAD response in openDownloadNewSceneCo and reused as
    /// the total for the progress text and the stored size.
    /// </summary>
    private int SceneAssetbundleSize;
    /// <summary>
    /// Scene index remembered between opening the download panel and the button press, because the
    /// button's handler takes no argument.
    /// </summary>
    private int TempClickSceneIndex;
    /// <summary>
    /// Result of the last checkInternetConnectionCo; read only after yielding on that coroutine.
    /// </summary>
    private bool InternetConnection;

    /// <summary>
    /// Hands the two ad reward animation objects to UnityAdsManager, starts the relock loop for the
    /// lifetime of this component, sends the lobby analytics event and caches InsDonDestroy if it
    /// already exists.
    /// </summary>
    void Start()
    {
        UnityAdsManager.Ins.GetHeartAniForUnityAds = GameObject.Find("GetHeartAni(UnityAds)");
        UnityAdsManager.Ins.GetWingAniForUnityAds = GameObject.Find("GetWingAni(UnityAds)");
        GetHeartAni = GameObject.Find("GetHeartAni(Timer)");
        StartCoroutine(checkMinute());
        GameObject.Find("UnityAnalytics").GetComponent<UnityAnalytics>().sendEventLobby();

        if (GameObject.Find("InsDonDestroy") != null)
        {
            InsDondes = GameObject.Find("InsDonDestroy");
        }
    }

    /// <summary>
    /// Refreshes the recharge timer labels every frame; with infinite hearts it returns at once and
    /// leaves both panels as they were.
    /// </summary>
    void Update()
    {
        if (InsNonGameData.Ins.aIsInfiniteHeart)
            return;

        // InsDonDestroy may appear after Start, so the lookup is repeated every frame until it
        // succeeds.
        if (InsDondes == null)
        {
            if (GameObject.Find("InsDonDestroy") != null)
            {
                InsDondes = GameObject.Find("InsDonDestroy");
            }
        }

        // When auto recharge is off, both timer panels are hidden and both labels get the fixed
        // full-basket message.
        if (InsDondes != null && InsDondes.GetComponent<InsDonDestroy>().aIsAutoRecharging == false)
        {
            HeartAutoRechargeSet.SetActive(false);
            InappHeartRechargeSet.SetActive(false);
            HeartAutoRechargeText.text = "하트 바구니가 가득 찼습니다.";
            InappHeartRechargeText.text = "하트 바구니가 가득 찼습니다.";
            return;
        }

        HeartAutoRechargeSet.SetActive(true);
        InappHeartRechargeSet.SetActive(true);
        if (InsDondes != null)
        {
            // Remaining seconds are HeartAutoRechargeTime minus the accrued time, shown as minutes
            // and seconds; 125 remaining gives "02 : 05".
            HeartAutoRechargeText.text =
                ((int)(InsDondes.GetComponent<InsDonDestroy>().HeartAutoRechargeTime -
                        InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime) / 60).ToString("00") + " : " +
                ((int)(InsDondes.GetComponent<InsDonDestroy>().HeartAutoRechargeTime -
                        InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime) % 60).ToString("00");

            InappHeartRechargeText.text =
                ((int)(InsDondes.GetComponent<InsDonDestroy>().HeartAutoRechargeTime -
                        InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime) / 60).ToString("00") + " : " +
                ((int)(InsDondes.GetComponent<InsDonDestroy>().HeartAutoRechargeTime -
                        InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime) % 60).ToString("00");
        }
    }

    /// <summary>
    /// Sets the heart total straight to zero, bypassing changeHeart.
    /// </summary>
    public void heartZeroBtn()
    {
        Debug.Log("-all HEart");
        InsCommon.Ins.aTotalHeart = 0;
    }

    public void noSansoViewCloseBtn()
    {
        NoSansoView.SetActive(false);
    }

    /// <summary>
    /// Plays the heart reward animation by enabling its first child and firing the "Alarm" trigger,
    /// then redraws the stage list.
    /// </summary>
    public void timeReward()
    {
        GetHeartAni.transform.GetChild(0).gameObject.SetActive(true);
        GetHeartAni.GetComponent<Animator>().SetTrigger("Alarm");
        GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
    }

    IEnumerator CloseGetHeartView()
    {
        yield return new WaitForSeconds(1.0f);
    }

    public void closeLockSet()
    {
        LockMessageSet.SetActive(false);
    }

    public void closeNotKeyMessageSet()
    {
        NotKeyMessageSet.SetActive(false);
    }

    /// <summary>
    /// Buys a permanent unlock for the stage on the current page: with 5 keys and a cost of 3, the
    /// key total drops to 2, the stage is marked infinitely unlocked, and everything is saved.
    /// </summary>
    public void buyStageWithKey()
    {
        int nowpage = GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().CurrentPage;
        // Too few keys shows the message and leaves the key total and unlock state unchanged.
        if (InsCommon.Ins.aTotalKey < StageKeyCost[caluculateStageIndexBySortingIndex(nowpage)])
        {
            NotKeyMessageSet.SetActive(true);
            return;
        }

        InsCommon.Ins.changeTotalKey(-1 * StageKeyCost[caluculateStageIndexBySortingIndex(nowpage)]);
        InsCommon.Ins.changeIsStageInfiniteUnLock(caluculateStageIndexBySortingIndex(nowpage), true);
        closeLockSet();
        AudioController.Play("Fanfare");
        GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
        SaveAndLoadData.InsSaveLoad.saveAll();
    }

    /// <summary>
    /// Finds the stage list entry whose StageSortIndex equals the scroll view's current page and
    /// returns its StageIndex; if several match the last one wins.
    /// </summary>
    public int caluculateStageIndexBySortingIndex(int index)
    {
        int nowpage = GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().CurrentPage;
        int returnValue = -1;

        for (int i = 0; i < InsDonDestroy.Ins.StageInformList.Count; i++)
        {
            if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex == nowpage)
            {
                returnValue = InsDonDestroy.Ins.StageInformList[i].StageIndex;
            }
        }

        // With no match the result is 0, so callers act on the first stage rather than failing.
        if (returnValue < 0)
        {
            Debug.Log("Error StageManager StageIndex is Invalid");
            return 0;
        }

        return returnValue;
    }

    /// <summary>
    /// Shows a reward ad with reward type 2: Vungle's first placement when Vungle is preferred, its
    /// manager exists and an ad is available, otherwise Unity Ads in each of the three fallback
    /// branches.
    /// </summary>
    public void showAdsForUnlockStage()
    {
        if (InsDonDestroy.Ins.IsVungleFirst == true)
        {
            if (GameObject.Find("VungleADSManager") != null)
            {
                if (Vungle.isAdvertAvailable(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[0]))
                {
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().RewardType = 2;
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().onPlayPlacement1();
                }
                else
                {
                    UnityAdsManager.Ins.ShowAd(2);
                }
            }
            else
            {
                UnityAdsManager.Ins.ShowAd(2);
            }
        }
        else
        {
            UnityAdsManager.Ins.ShowAd(2);
        }
    }

    /// <summary>
    /// Ad reward for the stage on the current page: it opens the stage temporarily and stores the
    /// unlock time that checkMinute later compares with WaitingTimeForUnLockStage.
    /// </summary>
    public void getKeyWithAds()
    {
        closeLockSet();
        int nowpage = GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().CurrentPage;

        InsCommon.Ins.changeIsStageNowUnLock(caluculateStageIndexBySortingIndex(nowpage), true);
        InsCommon.Ins.changeStageUnLockTime(caluculateStageIndexBySortingIndex(nowpage));

        GetKeyAni.transform.GetChild(0).gameObject.SetActive(true);
        GetKeyAni.GetComponent<Animator>().SetTrigger("Alarm");

        GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
        AudioController.Play("Fanfare");

        // Reports the ad unlock to Tapjoy with the page number as the value.
        Tapjoy.TrackEvent("광고", "로비_테마 열기 / 번호 : ", nowpage.ToString(), null, 0);
    }

    /// <summary>
    /// Every 50 seconds, closes each stage that is temporarily unlocked, not permanently unlocked,
    /// and older than WaitingTimeForUnLockStage; with a 600-second limit, a stage opened 601
    /// seconds ago is relocked at the next pass.
    /// </summary>
    IEnumerator checkMinute()
    {
        while (true)
        {
            for (int i = 0; i < InsCommon.Ins.aTotalStageEA; i++)
            {
                if (InsCommon.Ins.getStageInfiniteUnLock(i) == false)
                {
                    if (InsCommon.Ins.getStageNowUnLock(i) == true)
                    {
                        if ((System.DateTime.Now - InsCommon.Ins.getStageUnLockTime(i)).TotalSeconds > WaitingTimeForUnLockStage)
                        {
                            InsCommon.Ins.changeIsStageNowUnLock(i, false);
                            GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
                        }
                    }
                }
            }
            // Because of the 50-second wait a stage can stay open up to about 50 seconds past its
            // limit.
            yield return new WaitForSeconds(50.0f);
        }
    }

    /// <summary>
    /// Entry point for a stage button: indexes at or beyond the stage list count are ignored, and a
    /// stage that is neither permanently nor temporarily unlocked shows the lock message instead of
    /// starting.
    /// </summary>
    public void StagePlay(int _StageNum)
    {
        if (_StageNum >= InsDonDestroy.Ins.StageInformList.Count)
        {
            return;
        }

        if (InsCommon.Ins.getStageInfiniteUnLock(_StageNum) == false)
        {
            if (InsCommon.Ins.getStageNowUnLock(_StageNum) == false)
            {
                LockMessageSet.SetActive(true);
                return;
            }
            else
            {
                StartCoroutine(startStage(_StageNum));
            }
        }
        else
        {
            StartCoroutine(startStage(_StageNum));
        }
    }

    /// <summary>
    /// Checks run in this order and any failure ends the coroutine before a heart is spent: hearts,
    /// character uses, connectivity, then bundle state for stages whose sort index is above 4.
    /// </summary>
    IEnumerator startStage(int input)
    {
        TempClickSceneIndex = input;
        if (InsCommon.Ins.checkHeartEA(-1) == false && (InsNonGameData.Ins.aIsInfiniteHeart == false))
        {
            NoSansoView.SetActive(true);
            yield break;
        }

        // An unpurchased character needs at least one remaining temporary use to be played.
        if ((InsCommon.Ins.checkPurchasedCharacter(InsCommon.Ins.aSelectedCharacterIndex) == false) && (InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(InsCommon.Ins.aSelectedCharacterIndex) < 1))
        {
            NotEnoughCharacter.SetActive(true);
            yield break;
        }

        // The probe must finish first, because InternetConnection decides which bundle checks
        // follow.
        yield return StartCoroutine(checkInternetConnectionCo());

        if (InsDonDestroy.Ins.StageInformList[input].StageSortIndex > 4)
        {
            // The bundle folder under persistentDataPath is created if absent so later writes to
            // it succeed.
            string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
            if (!Directory.Exists(assetBundleDirectory))
                Directory.CreateDirectory(assetBundleDirectory);

            if (InternetConnection)
            {
                // Online, the server version list is refreshed before the local bundle is checked
                // for validity and then for a matching version; either failure opens the download
                // panel.
                yield return StartCoroutine(loadAssetbundleVersionFromWeb());
                if (InsDonDestroy.Ins.checkEachStageValid(input) == false)
                {
                    Debug.Log("Log : Internet Connection And Stage " + input + " Assetbundle Invalid!!!!");

                    openDownloadNewSceneSet(input);
                    yield break;
                }
                else
                {
                    if (InsDonDestroy.Ins.checkEachStageVersionInform(input) == false)
                    {
                        Debug.Log("Log : Internet Connection And Stage " + input + " Assetbundle's Version is Different");

                        openDownloadNewSceneSet(input);
                        yield break;
                    }
                }
                // The stored game version only rises, and only after an online check passes.
                if (PlayerPrefs.GetInt("MadRunnerVersion_", 0) < InsDonDestroy.Ins.MadrunnerVersion)
                {
                    PlayerPrefs.SetInt("MadRunnerVersion_", InsDonDestroy.Ins.MadrunnerVersion);
                }
            }
            else
            {
                // Offline, a stored version lower than the current one blocks play with the
                // no-connection panel; otherwise only bundle validity is checked.
                if (PlayerPrefs.GetInt("MadRunnerVersion_", 0) < InsDonDestroy.Ins.MadrunnerVersion)
                {
                    if (GameObject.Find("NoInternetConnection") != null)
                    {
                        GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
                    }
                    yield break;
                }
                else
                {
                    if (InsDonDestroy.Ins.checkEachStageValid(input) == false)
                    {
                        Debug.Log("Log : Internet Connection Faild and Stage " + input + " Assetbundle Invalid!!!!");

                        openDownloadNewSceneSet(input);
                        yield break;
                    }
                }
            }

        }
        if (GameObject.Find("InsDonDestroy") != null)
        {
            GameObject.Find("InsDonDestroy").GetComponent<InsDonDestroy>().setAutoAntiAliasing();
        }

        // A temporary character use is spent only after every check has passed.
        if (InsCommon.Ins.checkPurchasedCharacter(InsCommon.Ins.aSelectedCharacterIndex) == false)
        {
            InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(InsCommon.Ins.aSelectedCharacterIndex, -1);
        }
        if (GameObject.Find("Main_BUTTON") != null)
        {
            GameObject.Find("Main_BUTTON").SetActive(false);
        }
        // One heart is spent here, after the checks, so a blocked start costs nothing.
        InsCommon.Ins.changeHeart(-1);

        if (InsCommon.Ins.isBeepSoundFunc)
            AudioController.Play("ButtonMain");
        AudioController.StopMusic();
        InsCommon.Ins.changeSelectedStageIndex(input);
        // Each start resets the step index to 1 and the stage level to 0 before the scene loads.
        InsDonDestroy.Ins.aSelectedStepIndex = 1;
        InsDonDestroy.Ins.aStageLevel = 0;
        startLoadingScreen(input);
    }

    /// <summary>
    /// Remembers the scene index for startDownNewSceneAssetbundle, then fills and shows the
    /// download panel.
    /// </summary>
    public void openDownloadNewSceneSet(int SceneIndex)
    {
        TempClickSceneIndex = SceneIndex;
        StartCoroutine(openDownloadNewSceneCo(SceneIndex));
    }

    IEnumerator openDownloadNewSceneCo(int SceneIndex)
    {
        // Connectivity probe; on error the no-connection panel is shown and the download panel is
        // not opened.
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Error Internet Connection False");
            if (GameObject.Find("NoInternetConnection") != null)
            {
                GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
            }
            yield break;
        }

        WWW request = new WWW(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "AssetbundleVersionsText.txt"));
        yield return request;
        if (request.error != null)
        {
            Debug.Log("!!!!!!!!!!Error URL invalid!!!!!!!!!!");
            yield break;
        }

        // The old lists are cleared only after the version file arrived without error, so a failed
        // request keeps the previous data.
        InsDonDestroy.Ins.BundleNameList.Clear();
        InsDonDestroy.Ins.ServerBundleDictionary.Clear();

        // The file is comma separated entries of the form name/version; "a/3,b/5," gives a→3 and
        // b→5, and the trailing empty entry is dropped by RemoveEmptyEntries.
        string[] entries = request.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string entry in entries)
        {
            string[] parts = entry.Split(new char[] { '/' });
            // Each entry must hold a '/' and an integer after it, and a name may appear only once,
            // since Dictionary.Add throws on a repeated key.
            InsDonDestroy.Ins.ServerBundleDictionary.Add(parts[0], int.Parse(parts[1]));
            InsDonDestroy.Ins.BundleNameList.Add(parts[0]);
        }

        SceneAssetbundleSize = 0;
        // A HEAD request reads the bundle's size without downloading it; a missing Content-Length
        // header gives 0.
        UnityWebRequest sizeRequest = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, InsDonDestroy.Ins.aAssetbundleNameDic[SceneIndex]));
        yield return sizeRequest.Send();
        SceneAssetbundleSize = int.Parse(sizeRequest.GetResponseHeader("Content-Length") ?? "0");

        if (GameObject.Find("AdditiveDownloadScene") != null)
        {
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(true);
            // Removing existing listeners before adding one keeps repeated openings from stacking
            // several download handlers on the button.
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(true);
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.AddListener(startDownNewSceneAssetbundle);
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(0).GetComponent<Text>().text = SceneIndex.ToString();
            // Size is shown in megabytes with two decimals; 5242880 bytes gives "5.00MB".
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(5).GetComponent<Text>().text = (SceneAssetbundleSize / 1024f / 1024f).ToString("N2") + "MB";
        }
    }

    /// <summary>
    /// Button handler; it uses TempClickSceneIndex because the click carries no scene index.
    /// </summary>
    public void startDownNewSceneAssetbundle()
    {
        int SceneIndex = TempClickSceneIndex;
        StartCoroutine(startDownNewSceneAssetCo(SceneIndex));
    }

    IEnumerator startDownNewSceneAssetCo(int SceneIndex)
    {
        // A lost connection clears the button listener, resets the progress text (child 6) to "0",
        // closes the panel and shows the no-connection message.
        yield return StartCoroutine(checkInternetConnectionCo());
        if (InternetConnection == false)
        {
            if (GameObject.Find("AdditiveDownloadScene") != null)
            {
                Debug.Log("Hello! I'm Here");
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
            }
            if (GameObject.Find("AdditiveDownloadScene") != null)
            {
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
            }
            if (GameObject.Find("NoInternetConnection") != null)
            {
                GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
            }
            yield break;
        }
        // Hiding child 12 keeps the download button from being pressed again while this download
        // runs.
        GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(false);

        Debug.Log("Start Download New Scene");

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";

        UnityWebRequest request = UnityWebRequest.Get(Path.Combine(InsDonDestroy.Ins.TargetServerURI, InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]));
        var ao = request.Send();
        int TotalSize = SceneAssetbundleSize;

        // A request that ended with an error goes once more through the loop, to the failure branch.
        while (!ao.isDone || request.error != null)
        {
            // Connectivity is probed again on every pass, so each progress update waits for a full
            // web round trip.
            yield return StartCoroutine(checkInternetConnectionCo());
            if (InternetConnection == false || request.error != null)
            {
                if (GameObject.Find("AdditiveDownloadScene") != null)
                {
                    Debug.Log("Hello! I'm Here");
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                }
                if (GameObject.Find("AdditiveDownloadScene") != null)
                {
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
                }
                if (GameObject.Find("NoInternetConnection") != null)
                {
                    GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
                }
                yield break;
            }

            // Progress is the HEAD size times the request's progress in megabytes; 10485760 bytes
            // at 0.5 shows "5.00", and a size of 0 always shows "0.00".
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = (TotalSize * ao.progress / 1024 / 1024).ToString("N2");
            yield return null;
        }
        // FileMode.Create replaces any older file of the same name, and only downloadedBytes bytes
        // are written.
        FileStream fs = new FileStream(assetBundleDirectory + "/" + InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex], FileMode.Create);
        try
        {
            fs.Write(request.downloadHandler.data, 0, (int)request.downloadedBytes);
        }
        finally
        {
            // The finally block closes the stream even if the write throws.
            fs.Close();
            fs.Dispose();
        }

        // The local version for the bundle is set to the server's, updating or adding the entry;
        // the name must be present in ServerBundleDictionary or the lookup throws.
        if (InsNonGameData.Ins.aBundleVersion.ContainsKey(InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]))
        {
            InsNonGameData.Ins.aBundleVersion[InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]] = InsDonDestroy.Ins.ServerBundleDictionary[InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]];
            Debug.Log(InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex] + " Version changed " + InsDonDestroy.Ins.ServerBundleDictionary[InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]]);
        }
        else
        {
            InsNonGameData.Ins.aBundleVersion.Add(InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex], InsDonDestroy.Ins.ServerBundleDictionary[InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]]);
            Debug.Log(InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex] + " Version is " + InsDonDestroy.Ins.ServerBundleDictionary[InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]]);
        }

        // The server size is stored per bundle name in the same update-or-add way.
        if (InsNonGameData.Ins.aExServerFileSizeDic.ContainsKey(InsDonDestroy.Ins.aAssetbundleNameDic[SceneIndex]))
        {
            InsNonGameData.Ins.aExServerFileSizeDic[InsDonDestroy.Ins.aAssetbundleNameDic[SceneIndex]] = TotalSize;
        }
        else
        {
            InsNonGameData.Ins.aExServerFileSizeDic.Add(InsDonDestroy.Ins.aAssetbundleNameDic[SceneIndex], TotalSize);
        }

        Debug.Log("Download Complete!!!! " + InsDondes.GetComponent<InsDonDestroy>().aAssetbundleNameDic[SceneIndex]);
        // Local bundles are reloaded so the new file is used on the next start.
        InsDondes.GetComponent<InsDonDestroy>().loadFromLocalAll();

        // The panel is reset for its next use: size and progress texts go back to "0", the button
        // group is shown again and the panel is closed.
        if (GameObject.Find("AdditiveDownloadScene") != null)
        {
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(5).GetComponent<Text>().text = "0";
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(true);
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
        }
        // Saving at the end keeps the stored version and size in step with the file just written.
        SaveAndLoadData.InsSaveLoad.saveAll();
    }

    /// <summary>
    /// Sets InternetConnection from whether a request to a fixed address returned an error.
    /// </summary>
    IEnumerator checkInternetConnectionCo()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            InternetConnection = false;
        }
        else
        {
            InternetConnection = true;
        }
    }

    /// <summary>
    /// Replaces the server version list with the freshly downloaded file; on a request error it
    /// returns and the previous list stays in place.
    /// </summary>
    IEnumerator loadAssetbundleVersionFromWeb()
    {
        WWW request = new WWW(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "AssetbundleVersionsText.txt"));
        yield return request;
        if (request.error != null)
        {
            Debug.Log("!!!!!!!!!!Error URL invalid!!!!!!!!!!");
            yield break;
        }

        string[] entries = request.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        InsDonDestroy.Ins.BundleNameList.Clear();
        InsDonDestroy.Ins.ServerBundleDictionary.Clear();
        foreach (string entry in entries)
        {
            string[] parts = entry.Split(new char[] { '/' });
            InsDonDestroy.Ins.ServerBundleDictionary.Add(parts[0], int.Parse(parts[1]));
            InsDonDestroy.Ins.BundleNameList.Add(parts[0]);
        }

        Debug.Log(InsDonDestroy.Ins.ServerBundleDictionary.Count + "ServerBundleDictionaryCount");
    }

    /// <summary>
    /// Starts testStart by name, passing the scene index as its only argument.
    /// </summary>
    public void startLoadingScreen(int _Scene)
    {
        StartCoroutine("testStart", _Scene);
    }

    /// <summary>
    /// Shows the loading screen with a random tip in the Text components of children 4 and 5, waits
    /// one second, then loads the theme scene by name.
    /// </summary>
    IEnumerator testStart(int _Scene)
    {
        LoadingScreen.SetActive(true);
        GameObject.Find("TipManager").GetComponent<TipManager>().setRandomTip();
        string temptip = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();
        LoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = temptip;
        LoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = temptip;

        // Korean and English use KoreanFont; every other system language uses NormalFont.
        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
        {
            LoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
            LoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            LoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            LoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }

        yield return new WaitForSeconds(1.0f);
        string SceneName = StageDevelopementManager.Ins.ThemeTotalSceneNameList[_Scene];
        // LoadScene in its default single mode unloads the current scene, so this lobby and its
        // coroutines end here.
        SceneManager.LoadScene(SceneName);
    }

    public void homeBtn()
    {
        AudioController.Play("Button1");
        Lobby.SetActive(true);
        SelectStage.SetActive(false);
    }

    /// <summary>
    /// Adds ten hearts through changeHeart.
    /// </summary>
    public void TestSanso10()
    {
        Debug.Log("+10 HEart");
        InsCommon.Ins.changeHeart(10);
    }

    /// <summary>
    /// Opens the ranking panel; while the stored nickname flag is 0, which is also the default, the
    /// tip and nickname setting panels are shown too.
    /// </summary>
    public void OpenRankTap()
    {
        GameObject.Find("RankModeSet").transform.GetChild(0).gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("IsSetNickName", 0) == 0)
        {
            if (GameObject.Find("RankTip") != null)
            {
                GameObject.Find("RankTip").transform.GetChild(0).gameObject.SetActive(true);
            }
            if (GameObject.Find("RankNicknameSetting") != null)
            {
                GameObject.Find("RankNicknameSetting").transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        Tapjoy.TrackEvent("RankingModeTapClicked", 0);
    }

    /// <summary>
    /// Opens the rank board, asks RankManager to load all ranks, and counts the visit in
    /// AdMobValue.
    /// </summary>
    public void OpenRankResult()
    {
        if (GameObject.Find("RankTap") != null)
        {
            GameObject.Find("RankTap").transform.GetChild(0).gameObject.SetActive(true);

            if (GameObject.Find("RankManager") != null)
            {
                GameObject.Find("RankManager").GetComponent<RankManager>().getAllRankInformAndOpenRankTap(0);
            }

            Tapjoy.TrackEvent("RankingModeTap_RankBoardClicked", 0);

            // The counter starts at 1 and climbs by one per visit until it equals
            // AdmobPlayInterval; with an interval of 3 it goes 1, 2, 3 and then stays.
            if (PlayerPrefs.GetInt("AdMobValue", 1) != InsDonDestroy.Ins.AdmobPlayInterval)
            {
                PlayerPrefs.SetInt("AdMobValue", PlayerPrefs.GetInt("AdMobValue", 1) + 1);
            }
        }
    }
}
