/*
 * Handles the game's UI button callbacks: menu popups, pause and exit, ad rewards, restarting a
 * stage and advancing to the next one. Advancing runs calculateNextStageIndex first. For stages
 * past the first three in sort order it then checks downloaded asset bundles, either through the
 * download popup chain (openDownloadNewSceneSet, openDownloadNewSceneCo, the button handler
 * startDownNewSceneAssetbundle, then startDownNewSceneAssetCo) or through checkIsNextStageOpen.
 * checkIsNextStageOpen checks versions and unlock state, resolves the step and difficulty level,
 * and loads the scene. TempClickSceneIndex carries the chosen stage from the popup to its button,
 * SceneAssetbundleSize carries the size reported by a header-only request into the download, and
 * InternetConnection holds the last result of checkInternetConnectionCo. Most game state lives in
 * the InsDonDestroy, InsCommon and InsNonGameData singletons, and UI objects are reached by
 * GameObject.Find name plus child index.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using TapjoyUnity;

/// <summary>
/// Every public method is meant to be bound to a UI event. Because UI objects are looked up by name
/// and child position on each call, renaming a scene object or reordering its children silently
/// changes which element a method affects.
/// </summary>
public class UISetControl : MonoBehaviour
{
    // Initialize // Change Scene
    private int CurrentPage;
    /// <summary>
    /// Byte count taken from the Content-Length header in openDownloadNewSceneCo, 0 when the header
    /// is absent. startDownNewSceneAssetCo copies it at the start of the download to drive the
    /// progress text and to record the bundle size, so it is only meaningful after the popup
    /// coroutine has run for the same stage.
    /// </summary>
    private int SceneAssetbundleSize;
    /// <summary>
    /// Stage index handed from moveNextGameForStage or openDownloadNewSceneSet to
    /// startDownNewSceneAssetbundle. The download button listener takes no arguments, so this field
    /// is the only way the click knows which stage's bundle to fetch.
    /// </summary>
    private int TempClickSceneIndex;
    /// <summary>
    /// Written only by checkInternetConnectionCo. Readers yield on that coroutine first so the
    /// value reflects a fresh probe. Before the first probe completes it is false.
    /// </summary>
    private bool InternetConnection = false;
    private void Start()
    {

    }

    /// <summary>
    /// Forwards to the UnityAnalytics component's eventtest when an object with that name is in the
    /// scene, and does nothing otherwise.
    /// </summary>
    public void testAnal()
    {
        if (GameObject.Find("UnityAnalytics") != null)
        {
            GameObject.Find("UnityAnalytics").GetComponent<UnityAnalytics>().eventtest();
        }
    }

    // Popup Control (Open/Close)
    public void openLockPopup()
    {
        // When getIntergrationStageClear(8) reports false, the popup under
        // AdditiveStageCantDownSet is shown. Otherwise the fourth child (index 3) of TopCanvas is
        // activated instead. Each branch does nothing if its parent object is absent.
        if (InsNonGameData.Ins.getIntergrationStageClear(8) == false)
        {
            if (GameObject.Find("AdditiveStageCantDownSet") != null)
            {
                GameObject.Find("AdditiveStageCantDownSet").transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            if (GameObject.Find("TopCanvas") != null)
            {
                GameObject.Find("TopCanvas").transform.GetChild(3).gameObject.SetActive(true);
            }
            
        }
    }
    public void startStage (Text stageNum)
    {
        // The label text must be a plain integer. int.Parse throws FormatException on anything
        // else, and the StagePlay call is then never reached.
        int stageIndex = int.Parse(stageNum.text);
        GameObject.Find("StageManager").GetComponent<StageManager>().StagePlay(stageIndex);
    }
    /// <summary>
    /// Same behaviour as startStage: parses the label's text and passes it to
    /// StageManager.StagePlay, for buttons whose label holds an index rather than a number.
    /// </summary>
    public void startStageWithIndex(Text StageIndex)
    {
        int stageIndex = int.Parse(StageIndex.text);
        GameObject.Find("StageManager").GetComponent<StageManager>().StagePlay(stageIndex);
    }
    public void selectTheme(Text ThemeIndex)
    {
    }
    public void closeTheme()
    {
        // Hides only the first child of StageDetailSet, so the StageDetailSet object itself stays
        // active and can be found by name the next time.
        if (GameObject.Find("StageDetailSet") != null)
        {
            GameObject.Find("StageDetailSet").transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    // Page Move Functions
    public void PageMove(Text stageNum)
    {
        // The label holds a 1-based page number while _currentPage is zero-based, so a label of
        // "3" gives targetPage 2.
        int targetPage = int.Parse(stageNum.text) - 1;

        int currentPage;

        // Reads the snap component's current page directly from its field, so this comparison uses
        // the page index as the scroll snap last recorded it.
        currentPage = GameObject.Find("Stage Scroll Snap").GetComponent<HorizontalScrollSnap>()._currentPage;

        // Moves exactly one screen per call whatever the distance. Equal pages also go forward:
        // with current page 2 and label "3", targetPage 2 is not less than 2, so NextScreen runs.
        if (targetPage >= currentPage)
        {
            GameObject.Find("Stage Scroll Snap").GetComponent<HorizontalScrollSnap>().NextScreen();
        }
        else
        {
            GameObject.Find("Stage Scroll Snap").GetComponent<HorizontalScrollSnap>().PreviousScreen();
        }
    }
    public void closeSet(GameObject input)
    {
        // The scroll list is refreshed before the panel is hidden, so stage items reflect any
        // unlock changes made while the panel was open. When the scroll snap is missing, only the
        // hide happens.
        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
        }
        // The caller passes the panel object itself, so one handler serves every closable set.
        input.SetActive(false);
    }

    // Adrewarded And Get Heart
    public void getHeartWithUnityAds()
    {
        // Vungle is used only when IsVungleFirst is set, the VungleADSManager object exists and
        // its first placement has an ad ready. Every other case falls back to
        // UnityAdsManager.ShowAd. The same reward code, 1, goes to whichever path runs.
        if (InsDonDestroy.Ins.IsVungleFirst)
        {
            if (GameObject.Find("VungleADSManager") != null)
            {
                if (Vungle.isAdvertAvailable(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[0]))
                {
                    // RewardType is set before playback starts, so the code is in place when the
                    // placement's result is handled.
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().RewardType = 1;
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().onPlayPlacement1();
                }
                else
                {
                    UnityAdsManager.Ins.ShowAd(1);
                }
            }
            else
            {
                UnityAdsManager.Ins.ShowAd(1);
            }
        }
        else
        {
            UnityAdsManager.Ins.ShowAd(1);
        }
    }
    
    public void getHeartWithTimer ()
    {
        // The timer starts only when no heart wait is already running, so repeated taps during a
        // wait do nothing. The tracking event still fires when InsDonDestroy.Ins is null, as long
        // as no wait is running.
        if (InsCommon.Ins.aIsWaitingHeart == false)
        {
            if (InsDonDestroy.Ins != null)
            {
                InsDonDestroy.Ins.startTimer();
            }
            Tapjoy.TrackEvent("급속 충전", "하트 얻기", "10");
        }
        
    }

    // Ingame Popup About Stage Restart Or Exit
    public void reGameForStage()
    {
        // Delegates the restart to the Health component on the player's object. Without a live
        // PlayerMove instance the tap does nothing.
        if (PlayerMove.Ins != null)
        {
            PlayerMove.Ins.GetComponent<Health>().reGame();
        }

    }
    public void exitGameForStage()
    {
        // Time.timeScale persists across scene changes, so it is reset here. Otherwise leaving
        // from a paused game (openPauseSet sets 0) would leave the next scene frozen.
        Time.timeScale = 1.0f;
        InsDonDestroy.Ins.aIsInGamePlaying = false;
        if (PlayerMove.Ins != null)
        {
            // Sets the flag on the player's Health before leaving, while the player object still
            // exists.
            PlayerMove.Ins.GetComponent<Health>().nowRevive = true;
        }
        if (GameObject.Find("GooglePlayManager") != null)
        {
            // Cloud save is requested before goHome is called, so progress from the exited stage
            // is included.
            GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().SaveToCloud();
        }
        if (GameObject.Find("ManagerSet") != null)
        {
            GameObject.Find("ManagerSet").GetComponent<UIManager>().goHome();
        }
        // The event name depends on the mode: challenge mode uses a ChallengeMode_Exit_ prefix
        // with the stage's scene name, mini game mode 1 a fixed name, and otherwise the scene name
        // plus level. For example, a scene name S at aStageLevel 1 produces "S / Mode : 1_Exit".
        if (InsNonGameData.Ins.aIsChallengeMode == true)
        {
            Tapjoy.TrackEvent("ChallengeMode_Exit_ " + InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex]);
        }
        else if (InsNonGameData.Ins.aisMiniGameMode1 == true)
        {
            Tapjoy.TrackEvent("MiniGameMode1_Exit");
        }
        else
        {
            Tapjoy.TrackEvent(InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex] + " / Mode : " + InsDonDestroy.Ins.aStageLevel + "_Exit");
        }
    }
    public void closeStoreWing()
    {
    }
    public void getWingWithUnityAds()
    {
        // Same ad fallback order as getHeartWithUnityAds, with reward code 3.
        if (InsDonDestroy.Ins.IsVungleFirst)
        {
            if (GameObject.Find("VungleADSManager") != null)
            {
                if (Vungle.isAdvertAvailable(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[0]))
                {

                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().RewardType = 3;
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().onPlayPlacement1();
                }
                else
                {
                    UnityAdsManager.Ins.ShowAd(3);
                }
            }
            else
            {
                UnityAdsManager.Ins.ShowAd(3);
            }
        }
        else
        {
            UnityAdsManager.Ins.ShowAd(3);
        }

        // Runs after either ad path is started, whichever one ran. Unlike the ad manager lookup,
        // it is not guarded by a presence check.
        GameObject.Find("Google_IOS_IAPManager").GetComponent<InAppPurchaser>().refreshItem();
    }

    // Check Is Next Stage Able And Before Move Next Stage 
    public void moveNextGameForStage()
    {

        // Stored in the field as well as used here, so a download popup opened below has its
        // button bound to this stage.
        TempClickSceneIndex = calculateNextStageIndex();

        // A character that has not been bought loses one of its temporary uses each time the
        // player advances.
        if (InsCommon.Ins.checkPurchasedCharacter(InsCommon.Ins.aSelectedCharacterIndex) == false)
        {
            InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(InsCommon.Ins.aSelectedCharacterIndex, -1);
        }
        // Only stages that are not last in sort order can advance. With 10 stages sorted 0 to 9, a
        // current sort index of 9 is not below 9, so the no-next-stage popup opens instead.
        if (InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageSortIndex < InsDonDestroy.Ins.StageInformList.Count - 1)
        {
            // Stages whose sort index is 0, 1 or 2 skip the local bundle check. Later stages need
            // a downloaded asset bundle.
            if (InsDonDestroy.Ins.StageInformList[TempClickSceneIndex].StageSortIndex > 2)
            {
                // The folder is created before the validity check and before
                // startDownNewSceneAssetCo writes a file into it.
                string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
                if (Directory.Exists(assetBundleDirectory) == false)
                {
                    Directory.CreateDirectory(assetBundleDirectory);
                }
                // An invalid local bundle goes straight to the download popup. A valid one still
                // passes through checkIsNextStageOpen, which can open the same popup when the
                // server version differs.
                if (InsDonDestroy.Ins.checkEachStageValid(TempClickSceneIndex) == false)
                {
                    Debug.Log("Log : Stage " + TempClickSceneIndex.ToString() + " Assetbundle Invalid!!!!");

                    openDownloadNewSceneSet(TempClickSceneIndex);
                }
                else
                {
                    StartCoroutine(checkIsNextStageOpen());
                }
            }
            else
            {
                StartCoroutine(checkIsNextStageOpen());
            }
        }
        else
        {
            // Reached when the current stage is last in sort order. The popup is the first child
            // of NotExistNextStg.
            GameObject.Find("NotExistNextStg").transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    // Activate New Scene Download Popup
    public void openDownloadNewSceneSet(int SceneIndex)
    {
        // Sets the field again so that callers other than moveNextGameForStage, such as
        // checkIsNextStageOpen, also bind the download button to the right stage.
        TempClickSceneIndex = SceneIndex;
        StartCoroutine(openDownloadNewSceneCo(SceneIndex));
    }   
    private IEnumerator openDownloadNewSceneCo(int SceneIndex)
    {
        // A request to a fixed external address serves as the connectivity probe. Any error from
        // it counts as no connection.
        WWW www = new WWW("http://google.com");
        yield return www;

        if (www.error != null)
        {
            Debug.Log("Error Internet Connection False");
            if (GameObject.Find("NoInternetConnection") != null)
            {
                GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {

            // Fetches the server's version list. Without it the stage-to-bundle mapping below
            // cannot be built.
            WWW request = new WWW(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "AssetbundleVersionsText.txt"));
            yield return request;
            // The lists are cleared only after this check, so a failed fetch leaves the previous
            // bundle names and versions in place.
            if (request.error != null)
            {
                Debug.Log("!!!!!!!!!!Error URL invalid!!!!!!!!!!");
                yield break;
            }

            // The text is a comma-separated list of name/version pairs, and empty entries are
            // dropped. For example, "a/3,b/5" gives ServerBundleDictionary {a:3, b:5} and
            // BundleNameList [a, b] in file order.
            var entries = request.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            InsDonDestroy.Ins.BundleNameList.Clear();
            InsDonDestroy.Ins.ServerBundleDictionary.Clear();

            // Same parse as loadAssetbundleVersionFromWeb. A duplicate name makes Dictionary.Add
            // throw, an entry without a slash makes temp[1] throw, and a non-numeric version makes
            // Int32.Parse throw. Any of these ends the coroutine with the lists only partly
            // filled.
            foreach (var version in entries)
            {
                var temp = version.Split('/');
                InsDonDestroy.Ins.ServerBundleDictionary.Add(temp[0], Int32.Parse(temp[1]));
                InsDonDestroy.Ins.BundleNameList.Add(temp[0]);
            }

            // Download Information Of Assetbundle

            SceneAssetbundleSize = 0;

            // A header-only request returns the size without transferring the bundle. The bundle
            // for a stage sits at list position SceneIndex minus 2, so SceneIndex 3 uses
            // BundleNameList[1]. This relies on the server list being in stage order.
            UnityWebRequest getFileSizeUrl = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, InsDonDestroy.Ins.BundleNameList[SceneIndex-2]));
            yield return getFileSizeUrl.Send();
            // An absent Content-Length header becomes "0", so the popup then shows 0.00MB rather
            // than failing.
            SceneAssetbundleSize = Int32.Parse(getFileSizeUrl.GetResponseHeader("Content-Length") ?? "0");

            if (GameObject.Find("AdditiveDownloadScene") != null)
            {
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(true);

                // Old listeners are removed before the new one is added, so reopening the popup
                // never stacks several download starts on one button.
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(true);

                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.AddListener(startDownNewSceneAssetbundle);
                // The first child of the popup panel shows the stage index being downloaded.
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(0).GetComponent<Text>().text = SceneIndex.ToString();
                // Converts bytes to megabytes with two decimals. 15,728,640 bytes divided by
                // 1,048,576 gives "15.00MB". N2 also uses the current culture's group and decimal
                // separators.
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(5).GetComponent<Text>().text = ((SceneAssetbundleSize / 1048576.0f).ToString("N2")) + "MB"; // File Size Text
            }

        }
    }
    public void startDownNewSceneAssetbundle()
    {
        // Button listeners receive no arguments, so the stage comes from the field set when the
        // popup was opened.
        int SceneIndex = TempClickSceneIndex;

        StartCoroutine(startDownNewSceneAssetCo(SceneIndex));
    }
    private IEnumerator startDownNewSceneAssetCo(int SceneIndex)
    {
        // Get Assetbundle Before Check Internet Connection
        
        yield return StartCoroutine(checkInternetConnectionCo());

        // On failure, the listener is removed, the progress text is reset and the panel is hidden.
        // The button then cannot start a download until openDownloadNewSceneCo rebinds it.
        if (InternetConnection == false)
        {
            if (GameObject.Find("AdditiveDownloadScene") != null)
            {
                Debug.Log("Hello! I'm Here");
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
            }
            if (GameObject.Find("NoInternetConnection") != null)
            {
                GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
            }
            yield break;
        }

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        // The file name comes from the server list, so the resolved path is checked to be inside
        // the bundle folder before anything is requested or written. A name such as ../x resolves
        // outside the folder and stops here.
        string bundleFilePath = assetBundleDirectory + "/" + InsDonDestroy.Ins.BundleNameList[SceneIndex - 2];
        if (isPathInsideFolder(assetBundleDirectory, bundleFilePath) == false)
        {
            Debug.Log("Error : Assetbundle name is invalid " + InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]);
            yield break;
        }

        // Hides the button container so a second download cannot be started while this one runs.
        // The completion path turns it back on.
        GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(false);

        Debug.Log("Start Download New Scene");

        // Fetches the whole bundle into memory through the default download handler. The bytes are
        // written to disk only once the loop ends.
        UnityWebRequest www = UnityWebRequest.Get(Path.Combine(InsDonDestroy.Ins.TargetServerURI, InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]));

        var operation = www.Send();
        // Snapshot of the size from the popup's header request. It drives the progress text and is
        // also the value recorded as the bundle's size.
        int TotalSize = SceneAssetbundleSize;

        // A request that ended with an error goes once more through the loop, to the failure branch.
        while (!operation.isDone || www.error != null)
        {
            // Each pass waits for a full connectivity probe, so the progress text updates at the
            // pace of those probes rather than every frame.
            yield return StartCoroutine(checkInternetConnectionCo());

            if (InternetConnection == false || www.error != null)
            {
                if (GameObject.Find("AdditiveDownloadScene") != null)
                {
                    Debug.Log("Hello! I'm Here");
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
                }
                if (GameObject.Find("NoInternetConnection") != null)
                {
                    GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
                }
                yield break;
            }

            // Shows progress in megabytes from the expected size. 10,485,760 bytes at progress 0.5
            // shows "5.00". With an expected size of 0 it stays "0.00".
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = ((TotalSize * operation.progress) / 1048576.0f).ToString("N2");
            yield return null;
        }
        // FileMode.Create replaces any existing file of the same name, so an outdated bundle is
        // overwritten rather than appended to.
        FileStream www_fs = new FileStream(bundleFilePath, FileMode.Create);
        try
        {
            // Writes exactly downloadedBytes from the in-memory buffer. The finally block closes
            // the stream even if Write throws.
            www_fs.Write(www.downloadHandler.data, 0, (int)www.downloadedBytes);
        }
        finally
        {
            www_fs.Close();
        }

        // The local version map is set to the server's version for this bundle, updating an
        // existing key or adding a new one. This lets later checks see the bundle as current.
        if (InsNonGameData.Ins.aBundleVersion.ContainsKey(InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]) == true)
        {
            InsNonGameData.Ins.aBundleVersion[InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]] = InsDonDestroy.Ins.ServerBundleDictionary[InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]];
            Debug.Log(InsDonDestroy.Ins.BundleNameList[SceneIndex - 2] + " Version changed " + InsDonDestroy.Ins.ServerBundleDictionary[InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]]);
        }
        else
        {
            InsNonGameData.Ins.aBundleVersion.Add(InsDonDestroy.Ins.BundleNameList[SceneIndex - 2], InsDonDestroy.Ins.ServerBundleDictionary[InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]]);
            Debug.Log(InsDonDestroy.Ins.BundleNameList[SceneIndex - 2] + " Version is " + InsDonDestroy.Ins.ServerBundleDictionary[InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]]);
        }

        // Records the expected size from the header request, not the number of bytes actually
        // written.
        if (InsNonGameData.Ins.aExServerFileSizeDic.ContainsKey(InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]) == true)
        {
            InsNonGameData.Ins.aExServerFileSizeDic[InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]] = TotalSize;
        }
        else
        {
            InsNonGameData.Ins.aExServerFileSizeDic.Add(InsDonDestroy.Ins.BundleNameList[SceneIndex - 2], TotalSize);
        }

        Debug.Log("Download Complete!!!! " + InsDonDestroy.Ins.BundleNameList[SceneIndex - 2]);

        // Local bundles are reloaded only after the file and both maps are updated, so the reload
        // sees the new bundle.
        InsDonDestroy.Ins.loadFromLocalAll();

        if (GameObject.Find("AdditiveDownloadScene") != null)
        {
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(5).GetComponent<Text>().text = "0";
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";

            // Turns the button container back on so the popup is ready for the next stage, then
            // the panel is hidden.
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(true); // StartButton On
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);

        }
        // Called last, after the version and size maps have both been changed.
        SaveAndLoadData.InsSaveLoad.saveAll();
    }
    
    private static bool isPathInsideFolder(string baseFolder, string path)
    {
        try
        {
            // Both paths are normalised with GetFullPath, and the base gets exactly one trailing
            // separator. Otherwise a sibling folder such as AssetBundlesX would pass a plain
            // prefix test. For example, base /d/AssetBundles becomes "/d/AssetBundles/", and
            // /d/AssetBundles/../f resolves to /d/f, which returns false.
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // Ordinal comparison is case-sensitive and ignores culture, so a path differing only
            // in letter case does not match.
            return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            // Any exception from path resolution, such as invalid characters, is treated as
            // outside the folder.
            return false;
        }
    }

    /// <summary>
    /// Callers must use yield return StartCoroutine on this so the field is written before they
    /// read it. Starting it without waiting leaves the old value.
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
    /// Refreshes the bundle name list and server versions. Because the lists are cleared only after
    /// the error check, a failed fetch keeps the previous contents.
    /// </summary>
    private IEnumerator loadAssetbundleVersionFromWeb()
    {
        WWW request = new WWW(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "AssetbundleVersionsText.txt"));
        yield return request;

        if (request.error != null)
        {
            Debug.Log("!!!!!!!!!!Error URL invalid!!!!!!!!!!");
            yield break;
        }

        var entries = request.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        InsDonDestroy.Ins.BundleNameList.Clear();
        InsDonDestroy.Ins.ServerBundleDictionary.Clear();

        foreach (var version in entries)
        {
            var temp = version.Split('/');
            InsDonDestroy.Ins.ServerBundleDictionary.Add(temp[0], Int32.Parse(temp[1]));
            InsDonDestroy.Ins.BundleNameList.Add(temp[0]);
        }
        // Logs how many bundles were parsed from the server list.
        Debug.Log(InsDonDestroy.Ins.ServerBundleDictionary.Count + "ServerBundleDictionaryCount");
    }
    /// <summary>
    /// Sends header-only requests for five fixed bundle names, one after another. The first request
    /// that errors stops the rest, leaving earlier sizes written and the final assignment skipped.
    /// </summary>
    private IEnumerator getServerFileSizeAll()
    {
        InsDonDestroy.Ins.ServerFileSizeList.Clear();

        UnityWebRequest getFileSizeUrl = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "scenetoyland"));
        yield return getFileSizeUrl.Send();
        if (getFileSizeUrl.error != null) yield break;

        // Unlike openDownloadNewSceneCo, this has no default for a missing Content-Length header,
        // so a null header makes Int32.Parse throw and ends the coroutine.
        InsDonDestroy.Ins.aServerFileSizeDic["scenetoyland"] = Int32.Parse(getFileSizeUrl.GetResponseHeader("Content-Length"));

        getFileSizeUrl = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "scenecave"));
        yield return getFileSizeUrl.Send();
        if (getFileSizeUrl.error != null) yield break;

        InsDonDestroy.Ins.aServerFileSizeDic["scenecave"] = Int32.Parse(getFileSizeUrl.GetResponseHeader("Content-Length"));

        getFileSizeUrl = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "scenespace"));
        yield return getFileSizeUrl.Send();
        if (getFileSizeUrl.error != null) yield break;

        InsDonDestroy.Ins.aServerFileSizeDic["scenespace"] = Int32.Parse(getFileSizeUrl.GetResponseHeader("Content-Length"));

        getFileSizeUrl = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "scenetundra"));
        yield return getFileSizeUrl.Send();
        if (getFileSizeUrl.error != null) yield break;

        InsDonDestroy.Ins.aServerFileSizeDic["scenetundra"] = Int32.Parse(getFileSizeUrl.GetResponseHeader("Content-Length"));

        getFileSizeUrl = UnityWebRequest.Head(Path.Combine(InsDonDestroy.Ins.TargetServerURI, "scenefood"));
        yield return getFileSizeUrl.Send();
        if (getFileSizeUrl.error != null) yield break;

        InsDonDestroy.Ins.aServerFileSizeDic["scenefood"] = Int32.Parse(getFileSizeUrl.GetResponseHeader("Content-Length"));

        // Reached only after all five requests succeed. It then replaces aExServerFileSizeDic with
        // aServerFileSizeDic.
        InsNonGameData.Ins.aExServerFileSizeDic = InsDonDestroy.Ins.aServerFileSizeDic;
    }

    private IEnumerator checkIsNextStageOpen()
    {
        // The probe runs first because both the version gate and the offline check below read
        // InternetConnection.
        yield return StartCoroutine(checkInternetConnectionCo());
        int NextStageIndex = calculateNextStageIndex();

        // Only stages past sort index 2 depend on downloaded bundles, so only they go through the
        // version gate.
        if (InsDonDestroy.Ins.StageInformList[NextStageIndex].StageSortIndex > 2)
        {
            if (InternetConnection == true)
            {
                yield return StartCoroutine(loadAssetbundleVersionFromWeb());

                // A stored app version older than MadrunnerVersion, combined with challenge
                // bundles that are not all the same version, opens the update popup and stops
                // before any unlock check.
                if(PlayerPrefs.GetInt("MadRunnerVersion_", 0) < InsDonDestroy.Ins.MadrunnerVersion && InsDonDestroy.Ins.IsSameVersionAllChallengeAssetbundle() == false)
                {
                    InsDonDestroy.Ins.openNeedUpdateset();
                    yield break;
                }

                // A stage bundle whose version differs from the server's opens the download popup.
                // The unlock check is not reached on this call.
                if (InsDonDestroy.Ins.checkEachStageVersionInform(NextStageIndex) == false)
                {
                    Debug.Log("Log : Internet Connection And Stage " + NextStageIndex.ToString() + " Assetbundle's Version is Different");

                    openDownloadNewSceneSet(NextStageIndex);

                    yield break;
                }
                // The stored version is raised only after the online checks pass, so an
                // interrupted update is checked again next time.
                if (PlayerPrefs.GetInt("MadRunnerVersion_", 0) < InsDonDestroy.Ins.MadrunnerVersion)
                {
                    PlayerPrefs.SetInt("MadRunnerVersion_", InsDonDestroy.Ins.MadrunnerVersion);
                }
            }
            else
            {
                // Offline play is allowed only when the stored version has caught up. For example,
                // a stored 0 against a MadrunnerVersion of 5 shows the no-internet popup and
                // stops.
                if (PlayerPrefs.GetInt("MadRunnerVersion_", 0) < InsDonDestroy.Ins.MadrunnerVersion)
                {
                    if (GameObject.Find("NoInternetConnection") != null)
                    {
                        GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
                    }

                    yield break;
                }
            }
        }
        
        // Entry is allowed when the next stage is permanently unlocked (useKeyAndMoveNextStage
        // sets this) or when challenge mode is on. Otherwise the timed unlock from
        // afterShowAdsForNextStage is checked below.
        if (InsCommon.Ins.getStageInfiniteUnLock(NextStageIndex) || InsNonGameData.Ins.aIsChallengeMode)
        {
            /// Load next theme
            if (InsNonGameData.Ins.aIsChallengeMode)
            {
                // The exit event is sent while aSelectedStageIndex still points at the stage being
                // left. It is reassigned further down.
                Tapjoy.TrackEvent("ChallengeMode_Exit_ " + InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex]);
            }
            else
            {
                Tapjoy.TrackEvent(InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex] + " / Mode : " + InsDonDestroy.Ins.aStageLevel + "_Exit");
            }
            // The loading panel's tip text and font are set before it is shown, so the first frame
            // already displays the tip.
            GameObject tempLoadingSet = GameObject.Find("LoadingSet").gameObject;

            if (GameObject.Find("TipManager") != null)
            {
                GameObject.Find("TipManager").GetComponent<TipManager>().setRandomTip();
                string tempTip = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();
                // The same tip goes into children 4 and 5 of the loading panel.
                tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = tempTip;
                tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = tempTip;
            }

            // KoreanFont is used for both Korean and Japanese system languages, and NormalFont for
            // every other language.
            if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Japanese)
            {
                tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
            }
            else
            {
                tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            }
            
            tempLoadingSet.transform.GetChild(0).gameObject.SetActive(true);

            // Must be assigned before the step and level resolution, because every list lookup
            // below is indexed by it.
            InsCommon.Ins.aSelectedStageIndex = NextStageIndex;
         
            // For step 0, the current level is tried first and then the higher levels, in order.
            // For example, level 0 tries practice, normal and challenge. If none is marked
            // developed, the step drops to 1 and keeps the level, so the step 1 block below
            // adjusts it.
            if(InsDonDestroy.Ins.aSelectedStepIndex == 0)
            {
                if(InsDonDestroy.Ins.aStageLevel == 0)
                {
                    if(StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepPracticeDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 0;
                        InsDonDestroy.Ins.aStageLevel = 0;
                    }
                    else if(StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 0;
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                    else if(StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true )
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 0;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 1;
                        InsDonDestroy.Ins.aStageLevel = 0;
                    }
                }
                else if(InsDonDestroy.Ins.aStageLevel == 1)
                {
                    if(StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 0;
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                    else if(StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true )
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 0;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 1;
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                }
                else
                {
                    if(StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 0;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 1;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                }
            }

            // Step 2 follows the same rule as step 0, using the third-step list. Since this block
            // checks for 2 only, a step 0 that just fell back to 1 is not touched here.
            if(InsDonDestroy.Ins.aSelectedStepIndex == 2)
            {
                if(InsDonDestroy.Ins.aStageLevel == 0)
                {
                    if(StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepPracticeDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 2;
                        InsDonDestroy.Ins.aStageLevel = 0;
                    }
                    else if(StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 2;
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                    else if(StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 2;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 1;
                        InsDonDestroy.Ins.aStageLevel = 0;
                    }
                }
                else if(InsDonDestroy.Ins.aStageLevel == 1)
                {
                    if(StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 2;
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                    else if(StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true )
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 2;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 1;
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                }
                else
                {
                    if(StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 2;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aSelectedStepIndex = 1;
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                }
            }
            
            // Runs last, so it also handles fallbacks from steps 0 and 2. Level 0 tries easy, then
            // normal, and otherwise forces 2. Levels 1 and 2 keep the current value when neither
            // flag is set. For example, step 0 with no step-one flags becomes step 1 level 0, and
            // then becomes level 1 if only normal is developed.
            if(InsDonDestroy.Ins.aSelectedStepIndex == 1)
            {
                if(InsDonDestroy.Ins.aStageLevel == 0)
                {
                    if(InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsEasyStageDeveloped == true)
                    {
                        InsDonDestroy.Ins.aStageLevel = 0;
                    }
                    else if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsNormalStageDeveloped == true)
                    {
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                    else
                    {
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                }
                else if(InsDonDestroy.Ins.aStageLevel == 1)
                {
                    if(InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsNormalStageDeveloped == true)
                    {
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                    else if(InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsHardStageDeveloped == true)
                    {
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                }
                else
                {
                    if(InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsHardStageDeveloped == true)
                    {
                        InsDonDestroy.Ins.aStageLevel = 2;
                    }
                    else if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsNormalStageDeveloped == true)
                    {
                        InsDonDestroy.Ins.aStageLevel = 1;
                    }
                }
            }

            string SceneName_;

            // Step 0 takes its scene name from the step-one list and step 2 from the third-step
            // list. Step 1, and any other value, uses the stage's regular scene name.
            if(InsDonDestroy.Ins.aSelectedStepIndex == 0)
            {
                SceneName_ = StageDevelopementManager.Ins.ThemeStepOneSceneNameList[InsCommon.Ins.aSelectedStageIndex];
            }
            else if(InsDonDestroy.Ins.aSelectedStepIndex == 1)
            {
                SceneName_ = InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex];
            }
            else if(InsDonDestroy.Ins.aSelectedStepIndex == 2)
            {
                SceneName_ = StageDevelopementManager.Ins.ThemeStepThirdSceneNameList[InsCommon.Ins.aSelectedStageIndex];
            }
            else
            {
                SceneName_ = InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex];
            }

            // The loading panel was activated earlier, so it is showing when the scene change is
            // requested.
            SceneManager.LoadScene(SceneName_);
        }
        else
        {
            // The timed unlock set by afterShowAdsForNextStage also allows entry. This branch
            // repeats the event, loading panel, step and level resolution and scene choice of the
            // branch above, so a change to either copy must be mirrored in the other.
            if (InsCommon.Ins.getStageNowUnLock(NextStageIndex) == true)
            {
                if(InsNonGameData.Ins.aIsChallengeMode == true)
                {
                    Tapjoy.TrackEvent("ChallengeMode_Exit_ " + InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex]);
                }
                else
                {
                    // As above, the event names the stage being left, because the index is
                    // switched only afterwards.
                    Tapjoy.TrackEvent(InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex] + " / Mode : " + InsDonDestroy.Ins.aStageLevel + "_Exit");
                }
                GameObject tempLoadingSet = GameObject.Find("LoadingSet").gameObject;

                if (GameObject.Find("TipManager") != null)
                {
                    GameObject.Find("TipManager").GetComponent<TipManager>().setRandomTip();
                    string tempTip = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();
                    tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = tempTip;
                    tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = tempTip;
                }

                if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Japanese)
                {
                    tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                    tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                }
                else
                {
                    tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                    tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                }

                tempLoadingSet.transform.GetChild(0).gameObject.SetActive(true);

                // Assigned before the resolution below for the same reason as in the
                // permanent-unlock branch.
                InsCommon.Ins.aSelectedStageIndex = NextStageIndex;

                // Same step 0 fallback order as above: current level, then higher levels, then
                // step 1 with the same level.
                if (InsDonDestroy.Ins.aSelectedStepIndex == 0)
                {
                    if (InsDonDestroy.Ins.aStageLevel == 0)
                    {
                        if (StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepPracticeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 0;
                            InsDonDestroy.Ins.aStageLevel = 0;
                        }
                        else if (StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 0;
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                        else if (StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 0;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 1;
                            InsDonDestroy.Ins.aStageLevel = 0;
                        }
                    }
                    else if (InsDonDestroy.Ins.aStageLevel == 1)
                    {
                        if (StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 0;
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                        else if (StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 0;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 1;
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                    }
                    else
                    {
                        if (StageDevelopementManager.Ins.IsStepOneDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 0;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 1;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                    }
                }

                // Same step 2 fallback rule, using the third-step list.
                if (InsDonDestroy.Ins.aSelectedStepIndex == 2)
                {
                    if (InsDonDestroy.Ins.aStageLevel == 0)
                    {
                        if (StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepPracticeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 2;
                            InsDonDestroy.Ins.aStageLevel = 0;
                        }
                        else if (StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 2;
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                        else if (StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 2;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 1;
                            InsDonDestroy.Ins.aStageLevel = 0;
                        }
                    }
                    else if (InsDonDestroy.Ins.aStageLevel == 1)
                    {
                        if (StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepNormalDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 2;
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                        else if (StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 2;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 1;
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                    }
                    else
                    {
                        if (StageDevelopementManager.Ins.IsStepThirdDevelopeList[InsCommon.Ins.aSelectedStageIndex].IsStepChallengeDevelope == true)
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 2;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aSelectedStepIndex = 1;
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                    }
                }

                // Same step 1 level resolution. It runs after the other two blocks so that their
                // fallbacks are handled too.
                if (InsDonDestroy.Ins.aSelectedStepIndex == 1)
                {
                    if (InsDonDestroy.Ins.aStageLevel == 0)
                    {
                        if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsEasyStageDeveloped == true)
                        {
                            InsDonDestroy.Ins.aStageLevel = 0;
                        }
                        else if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsNormalStageDeveloped == true)
                        {
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                        else
                        {
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                    }
                    else if (InsDonDestroy.Ins.aStageLevel == 1)
                    {
                        if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsNormalStageDeveloped == true)
                        {
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                        else if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsHardStageDeveloped == true)
                        {
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                    }
                    else
                    {
                        if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsHardStageDeveloped == true)
                        {
                            InsDonDestroy.Ins.aStageLevel = 2;
                        }
                        else if (InsDonDestroy.Ins.StageLevelDevelopInformList[InsCommon.Ins.aSelectedStageIndex].IsNormalStageDeveloped == true)
                        {
                            InsDonDestroy.Ins.aStageLevel = 1;
                        }
                    }
                }

                string SceneName_;

                // Same mapping from step to scene name list as in the branch above.
                if (InsDonDestroy.Ins.aSelectedStepIndex == 0)
                {
                    SceneName_ = StageDevelopementManager.Ins.ThemeStepOneSceneNameList[InsCommon.Ins.aSelectedStageIndex];
                }
                else if (InsDonDestroy.Ins.aSelectedStepIndex == 1)
                {
                    SceneName_ = InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex];
                }
                else if (InsDonDestroy.Ins.aSelectedStepIndex == 2)
                {
                    SceneName_ = StageDevelopementManager.Ins.ThemeStepThirdSceneNameList[InsCommon.Ins.aSelectedStageIndex];
                }
                else
                {
                    SceneName_ = InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex];
                }

                SceneManager.LoadScene(SceneName_);
            }
            else
            {
                // checkKey(-2) matches the two keys that useKeyAndMoveNextStage spends. If it
                // passes, a notice offering to open the stage is shown, otherwise the
                // not-enough-keys popup.
                if (InsCommon.Ins.checkKey(-2))
                {
                    if (GameObject.Find("NextStageOpenNotice") != null)
                    {
                        GameObject.Find("NextStageOpenNotice").transform.GetChild(0).gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (GameObject.Find("NotEnoughKey") != null)
                    {
                        GameObject.Find("NotEnoughKey").transform.GetChild(0).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    public int calculateNextStageIndex()
    {
        // Looks for the entry whose sort index is one above the current stage's and returns that
        // entry's StageIndex, not its list position. For example, current sort index 4 finds the
        // entry with sort index 5, which might hold StageIndex 7.
        int tempSortIndex = InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageSortIndex;
        int TempIndex = -1;
        for (int i = 0; i < InsDonDestroy.Ins.StageInformList.Count; i++)
        {
            // Callers index StageInformList with the returned StageIndex, so each entry's list
            // position is expected to equal its StageIndex.
            if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex == tempSortIndex + 1)
            {
                TempIndex = InsDonDestroy.Ins.StageInformList[i].StageIndex;
                break;
            }
        }
        // No successor logs an error and returns 0, so callers then act on stage 0.
        if (TempIndex == -1)
        {
            Debug.Log("Error : NextStageIndex is invalid");
            return 0;
        }
        else
        {
            return TempIndex;
        }
    }
    public void useKeyAndMoveNextStage()
    {
        int TempIndex = calculateNextStageIndex();

        // Spends two keys and marks the stage permanently unlocked before the check runs, so the
        // check then takes its permanent-unlock branch. This method does not check the key count
        // itself.
        InsCommon.Ins.changeTotalKey(-2);
        InsCommon.Ins.changeIsStageInfiniteUnLock(TempIndex, true);
        StartCoroutine(checkIsNextStageOpen());
    }
    public void showAdsAndMoveNextStage()
    {
        // Same ad fallback order as getHeartWithUnityAds, with reward code 5.
        if (InsDonDestroy.Ins.IsVungleFirst)
        {
            if (GameObject.Find("VungleADSManager") != null)
            {
                if (Vungle.isAdvertAvailable(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[0]))
                {
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().RewardType = 5;
                    GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().onPlayPlacement1();
                }
                else
                {
                    UnityAdsManager.Ins.ShowAd(5);
                }
            }
            else
            {
                UnityAdsManager.Ins.ShowAd(5);
            }
        }
        else
        {
            UnityAdsManager.Ins.ShowAd(5);
        }

    }
    public void afterShowAdsForNextStage()
    {
        int nextStageIndex = calculateNextStageIndex();
        Debug.Log("광고해제인덱스" + nextStageIndex);
        // Sets the timed unlock flag and unlock time for the next stage. The check that follows
        // then passes through the timed-unlock branch, unless the stage is already permanently
        // unlocked.
        InsCommon.Ins.changeIsStageNowUnLock(nextStageIndex, true);
        InsCommon.Ins.changeStageUnLockTime(nextStageIndex);
        // The category and label strings are passed as written, with the stage index as the value.
        Tapjoy.TrackEvent("광고", "인게임_테마 열기 / 번호 : ", nextStageIndex.ToString());
        StartCoroutine(checkIsNextStageOpen());
    }

    public void reStageForStage()
    {
        // Restarting costs a use of a character that has not been bought, the same as advancing
        // does.
        if(InsCommon.Ins.checkPurchasedCharacter(InsCommon.Ins.aSelectedCharacterIndex) == false)
        {
            InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(InsCommon.Ins.aSelectedCharacterIndex, -1);
        }

        GameObject tempLoadingSet = GameObject.Find("LoadingSet").gameObject;

        if (GameObject.Find("TipManager") != null)
        {
            GameObject.Find("TipManager").GetComponent<TipManager>().setRandomTip();
            string tempTip = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();
            tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = tempTip;
            tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = tempTip;
        }

        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Japanese)
        {
            tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
            tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            tempLoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }

        tempLoadingSet.transform.GetChild(0).gameObject.SetActive(true);

        // Reloads the current stage without changing step or level. The regular scene name is the
        // default and is replaced only for step 0 or step 2.
        string SceneName_ = InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex];
        if (InsDonDestroy.Ins.aSelectedStepIndex == 0)
        {
            SceneName_ = StageDevelopementManager.Ins.ThemeStepOneSceneNameList[InsCommon.Ins.aSelectedStageIndex];
        }
        else if (InsDonDestroy.Ins.aSelectedStepIndex == 2)
        {
            SceneName_ = StageDevelopementManager.Ins.ThemeStepThirdSceneNameList[InsCommon.Ins.aSelectedStageIndex];
        }
        SceneManager.LoadScene(SceneName_);
    }
    public void openPauseSet()
    {
        // A time scale of 0 stops everything driven by scaled time while the pause panel is open.
        // closePauseSet, closeChildSet and exitGameForStage set it back to 1.
        Time.timeScale = 0.0f;
        GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(true);
        // Music pauses at once (zero fade) so it stays in step with the frozen game time.
        AudioController.PauseMusic(0.0f);
    }
    public void closePauseSet()
    {
        // Reverses openPauseSet in the same order: time resumes, the panel hides, and the music
        // resumes with no fade.
        Time.timeScale = 1.0f;
        GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(false);
        AudioController.UnpauseMusic(0.0f);
    }

    public void refreshMission()
    {
        // SendMessage is sent to the MissionManager GameObject, so OnEnable runs on every
        // component there that defines it, not only on QuestManager.
        GameObject.Find("MissionManager").GetComponent<QuestManager>().SendMessage("OnEnable");
    }
    public void TestHeartZero()
    {
        // Sets the heart count directly, without any save or UI refresh.
        InsCommon.Ins.aTotalHeart = 0;
    }
    public void TestHeartTen()
    {
        // Sets the heart count to 10 directly, likewise without a save or UI refresh.
        InsCommon.Ins.aTotalHeart = 10;
    }

    public void openComineSoonPopup()
    {
        // The button sound plays even when TopCanvas is not found.
        AudioController.Play("ButtonSelect");
        if (GameObject.Find("TopCanvas") != null)
        {
            // Selects the popup by TopCanvas child position 22, so reordering TopCanvas children
            // changes which popup opens.
            GameObject.Find("TopCanvas").transform.GetChild(22).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    public void openCouponPopup()
    {
        AudioController.Play("ButtonSelect");
        if (GameObject.Find("TopCanvas") != null)
        {
            // Selects the coupon popup by child position 23, so it is affected by the same
            // ordering rule as the popup above.
            GameObject.Find("TopCanvas").transform.GetChild(23).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void closeChildSet(GameObject input)
    {
        // A general close handler for panels opened during a pause. It also restores time and
        // music, so closing any such panel resumes play.
        Time.timeScale = 1.0f;
        input.SetActive(false);
        AudioController.UnpauseMusic(0.0f);
    }

    public void changeinfinite()
    {
        // Both flags are flipped independently, so if they ever differ they stay different after
        // the toggle.
        InsNonGameData.Ins.aIsInfiniteHeart = !InsNonGameData.Ins.aIsInfiniteHeart;
        InsNonGameData.Ins.aIsInfiniteWing = !InsNonGameData.Ins.aIsInfiniteWing;
        if (GameObject.Find("Google_IOS_IAPManager") != null)
        {
            GameObject.Find("Google_IOS_IAPManager").GetComponent<InAppPurchaser>().refreshItem();
        }
        // Both purchase methods are called after every toggle, whether the flags became true or
        // false. The InappManager object has no presence check.
        GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteHeart();
        GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteWing();
    }
}
