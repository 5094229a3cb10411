/*
 * Keeps one manager object alive across scenes that sets display quality, keeps downloaded stage
 * asset bundles up to date and runs the heart timers. Awake picks a quality tier and resolution
 * from the device model and screen size on first launch, stores them in PlayerPrefs and applies
 * them on every launch, then maps stage indices to bundle file names. Start loads saved data and
 * loads each downloadable stage bundle whose local file checkEachStageValid accepts; in the logo
 * scene this then starts the scene load. Updating needs the server version list first: local
 * bundles are compared by file size and version against records in InsNonGameData, stale ones are
 * queued in NeedUpdateBundleName, sized by HEAD requests for the popup, then downloaded, recorded,
 * saved and reloaded. Each frame outside gameplay, Update runs an auto recharge that adds one
 * heart per interval up to a cap and a manual wait that grants ten hearts, keeping their clocks in
 * InsCommon and InsCommonAchievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;
public class InsDonDestroy : MonoBehaviour
{
    /// <summary>
    /// Static singleton handle. The constructor below overwrites it, so it refers to whichever
    /// instance was constructed most recently, starting with the one this initializer creates.
    /// </summary>
    public static InsDonDestroy Ins = new InsDonDestroy();

    public InsDonDestroy()
    {
        Ins = this;
    }

    /// <summary>
    /// Per-stage display data set in the inspector; its Count bounds the stage indices, 1 to Count
    /// - 1, that isExistAllChallengeAssetbundle and IsSameVersionAllChallengeAssetbundle check
    /// against local bundles.
    /// </summary>
    public List<StageInform> StageInformList = new List<StageInform>();
    [System.Serializable]
    public class StageInform
    {
        public string StageTitle_;
        public Sprite StagePreview_;
        public string StageLevel_;
        public Color StageTopBackGround_;
        public Color StageBottomBackGround_;
        public int StageIndex;
        public int StageSortIndex;
    }
    [System.Serializable]
    public class StageLevelDevelopInform
    {
        public bool IsEasyStageDeveloped;
        public bool IsNormalStageDeveloped;
        public bool IsHardStageDeveloped;
    }

    public bool IsStart;
    public DateTime GameStartTime;
    private int GiveAutoHeartEA;
    /// <summary>
    /// IsFocus starts false, so Update's manual heart wait does not advance until a focus-gained
    /// event arrives; while IsInGamePlaying is set, Update skips all heart timing.
    /// </summary>
    bool IsFocus, IsInGamePlaying, IsAutoRecharging;
    int StageLevel;
    public List<string> DeathComment = new List<string>();
    public List<string> ThemeDescription = new List<string>();
    public List<string> StageLevelDescription = new List<string>();
    public List<StageLevelDevelopInform> StageLevelDevelopInformList = new List<StageLevelDevelopInform>();
    public AssetBundle Iconbundle, Soundbundle;

    /// <summary>
    /// Substrings matched against SystemInfo.deviceModel by SpecWeight on first launch: a match in
    /// PopularDevice stores LOW_END, a match in FlagShipDevice stores GENESIS, and because the
    /// flagship loop runs second it wins when a model matches both lists.
    /// </summary>
    private string[] PopularDevice = new string[] { "SM-A7", "SM-J5", "SM-J3", "SM-J7", "WAS-L", "SM-G61", "SM-G60", "SM-J727", "SM-G720", "SM-A8", "IM-100S", "LGM-K", "LGM-X" };
    private string[] FlagShipDevice = new string[] { "SM-G90", "SM-G92", "SM-G93", "SM-G95", "LG-F5", "LG-F6", "LG-F8", "LGM-V30", "LG-H83", "LGM-G600" };
    /// <summary>
    /// Byte counts for the pending download: the sum of all queued bundle sizes and the running
    /// total of bundles already finished, which together drive the megabyte labels of the download
    /// popup.
    /// </summary>
    private int totalAdditiveBundleSize, DownloadedAdditiveBundleSize;
    public List<string> SceneNames_OrderbyIndex = new List<string>();
    public AssetBundle SceneCity, SceneFantasy, SceneJungle, SceneCave, SceneToyland, SceneTundra, SceneSpace, SceneFood, myLoadedAssetBundle;
    /// <summary>
    /// Bundle names in the order they appear in the server's version text;
    /// loadSomeSceneAssetBundle, setAssetVersion and checkAndLoadAllAssetbundleversion index into
    /// it by position, so that order matters. ServerBundleDictionary maps the same names to their
    /// server version numbers.
    /// </summary>
    public List<string> BundleNameList = new List<string>();
    public Dictionary<string, int> ServerBundleDictionary = new Dictionary<string, int>();
    /// <summary>
    /// InternetConnection holds the result of the latest checkInternetConnectionCo probe and is
    /// false until one finishes.
    /// </summary>
    bool InternetConnection, IsLocalLoadComplete;
    public bool aInternetConnection
    {
        get
        {
            return InternetConnection;
        }
        set
        {
            InternetConnection = value;
        }
    }

    /// <summary>
    /// EachAdditiveBundleSize[i] is the server size of NeedUpdateBundleName[i]; openNeedUpdatesetCo
    /// fills the two lists in step and the download reads them by the same index.
    /// </summary>
    private List<int> EachAdditiveBundleSize = new List<int>();
    private List<string> NeedUpdateBundleName = new List<string>();
    public Material CommonMaterial;
    public Texture CommonTexture;
    public int MadrunnerVersion;
    public List<long> ServerFileSizeList = new List<long>();
    /// <summary>
    /// Base address for every bundle request. Names are joined to it with Path.Combine, which adds
    /// no separator of its own because the address already ends with a slash.
    /// </summary>
    public string TargetServerURI = "https://bundles.example/Version1.0.66/";

    /// <summary>
    /// Bundle name to byte size from the server's HEAD responses, filled by getServerFileSizeAll.
    /// </summary>
    Dictionary<string, long> ServerFileSizeDic = new Dictionary<string, long>();
    public Dictionary<string, long> aServerFileSizeDic
    {
        get
        {
            return ServerFileSizeDic;
        }
        set
        {
            ServerFileSizeDic = value;
        }
    }
    float[] ResolutionValue = new float[] { 0.4f, 0.6f, 0.8f, 1, 1 };
    /// <summary>
    /// HeartWaitingTime and HeartAutoRechargeTime are seconds, compared against elapsed
    /// TotalSeconds: the manual wait before Update grants 10 hearts, and the time per
    /// auto-recharged heart. HeartBowlSize is the heart count auto recharge fills up to.
    /// </summary>
    public int HeartWaitingTime = 120, HeartBowlSize = 20, HeartAutoRechargeTime = 50;
    public SystemLanguage SystemLanguage_;
    public bool IsVungleFirst;
    public DateTime AdmobPlayIntervalStartTime;
    /// <summary>
    /// AdmobPlayInterval is the value calculateOneMin writes to the AdMobValue preference, after
    /// counting AdmobPlayIntervalTimeSec one-second ticks in AdmobPlayIntervalStartTime_.
    /// </summary>
    public int AdmobPlayInterval = 5, AdmobPlayIntervalTimeSec = 65, AdmobPlayIntervalStartTime_;
    public GameObject LogoKoreanSubtitle;
    public string IOSTargetServerURI;
    bool IsRankMode;
    public Font NormalFont, KoreanFont;
    public bool aIsRankMode
    {
        get
        {
            return IsRankMode;
        }
        set
        {
            IsRankMode = value;
        }
    }
    /// <summary>
    /// Inspector pairs of stage index and bundle file name; Awake copies them into
    /// AssetbundleNameDic, which every stage-index lookup in this class goes through.
    /// </summary>
    public List<AssetbundleIndexNameClass> AssetbundleIndexNameList;

    [System.Serializable]
    public class AssetbundleIndexNameClass
    {
        public int IndexKey;
        public string AssetbundleNameValue;
    }
    int SelectedStepIndex = 1;
    public AssetBundle SceneCityHard, SceneFantasyHard;
    public int aSelectedStepIndex
    {
        get
        {
            return SelectedStepIndex;
        }
        set
        {
            SelectedStepIndex = value;
        }
    }
    /// <summary>
    /// Twenty flags; resetDidIPassStagePointTemp clears them using the array's own Length, so a
    /// replacement array of any size assigned through the setter is cleared in full.
    /// </summary>
    bool[] DidIPassStagePointTemp = new bool[20];
    public bool[] aDidIPassStagePointTemp
    {
        get
        {
            return DidIPassStagePointTemp;
        }
        set
        {
            DidIPassStagePointTemp = value;
        }
    }
    public void resetDidIPassStagePointTemp()
    {
        for (int i = 0; i < DidIPassStagePointTemp.Length; i++)
        {
            DidIPassStagePointTemp[i] = false;
        }
    }
    public bool IsWinAStage;
    Dictionary<int, string> AssetbundleNameDic = new Dictionary<int, string>();
    public Dictionary<int, string> aAssetbundleNameDic
    {
        get
        {
            return AssetbundleNameDic;
        }
        set
        {
            AssetbundleNameDic = value;
        }
    }
    public AssetBundle SceneGhost;
    public AssetBundle SceneHonesty;
    /// <summary>
    /// Display setup runs first, then this object is kept across scene loads and AssetbundleNameDic
    /// is built from the inspector list. A duplicate IndexKey makes Dictionary.Add throw, ending
    /// the fill at that entry.
    /// </summary>
    void Awake()
    {
        screenResolution();
        Application.targetFrameRate = 50;
        GameStartTime = DateTime.Now;
        DontDestroyOnLoad(this.gameObject);
        for (int i = 0; i < AssetbundleIndexNameList.Count; i++)
        {
            AssetbundleNameDic.Add(AssetbundleIndexNameList[i].IndexKey, AssetbundleIndexNameList[i].AssetbundleNameValue);
        }

    }
    /// <summary>
    /// Runs once per install, from screenResolution. A model matching neither list leaves
    /// ApplyDevice unset, which later reads as the default MALI_450. Setting Performence to 1 is
    /// what marks the first-launch setup as done.
    /// </summary>
    private void SpecWeight()
    {
        for (int i = 0; i < PopularDevice.Length; i++)
        {
            if (SystemInfo.deviceModel.Contains(PopularDevice[i]))
            {
                PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.LOW_END);
            }
        }
        for (int i = 0; i < FlagShipDevice.Length; i++)
        {
            if (SystemInfo.deviceModel.Contains(FlagShipDevice[i]))
            {
                PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.GENESIS);
            }
        }
        PlayerPrefs.SetInt("Performence", 1);
    }
    /// <summary>
    /// Called from Awake on every launch. The first block runs only while Performence is unset and
    /// chooses the stored tier and resolution index; after that each call just applies the stored
    /// values. Resolution 0 is 640x360, 1 is 1024x576 and also the default when unset, 2 is
    /// 1280x720, 3 is 2560x1440; any other stored value leaves the resolution untouched.
    /// </summary>
    public void screenResolution()
    {
        if (PlayerPrefs.GetInt("Performence", -1) == -1)
        {
            SpecWeight();
            if (SystemInfo.deviceModel.Contains("SM-G16") || SystemInfo.deviceModel.Contains("SM-G16"))
            {
                PlayerPrefs.SetInt("Resolution", 0);
            }
            else
            {
                // A screen below 1280 wide or 720 high gets the lowest resolution and the LOW_END
                // tier, overriding a GENESIS match from SpecWeight. For example a 1920x1080 screen
                // gets index 2, while a portrait 720x1280 screen fails the width test and gets
                // index 0.
                if (Screen.width < 1280 || Screen.height < 720)
                {
                    PlayerPrefs.SetInt("Resolution", 0);
                    PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.LOW_END);
                }
                else
                {
                    PlayerPrefs.SetInt("Resolution", 2);
                }
            }
        }
        // Only the X_SERIES tier, which the lobby's quality setting can store, turns anti-aliasing
        // on. An unset key reads as MALI_450.
        if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.X_SERIES)
        {
            QualitySettings.antiAliasing = 3;
        }
        else
        {
            QualitySettings.antiAliasing = 0;
        }
        // Camera offset stored per tier: -80 for LOW_END, -40 for HIGH_END, -20 for MALI_450
        // including an unset key, 0 for GENESIS and X_SERIES. Any other stored tier leaves the
        // previous Camera value in place.
        switch (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450))
        {
            case (int)DeviceQualityType.LOW_END:
                PlayerPrefs.SetInt("Camera", -80);
                break;
            case (int)DeviceQualityType.HIGH_END:
                PlayerPrefs.SetInt("Camera", -40);
                break;
            case (int)DeviceQualityType.MALI_450:
                PlayerPrefs.SetInt("Camera", -20);
                break;
            case (int)DeviceQualityType.GENESIS:
                PlayerPrefs.SetInt("Camera", 0);
                break;
            case (int)DeviceQualityType.X_SERIES:
                PlayerPrefs.SetInt("Camera", 0);
                break;
        }
        switch (PlayerPrefs.GetInt("Resolution", 1))
        {
            case 0:
                Screen.SetResolution(640, 360, true);
                break;
            case 1:
                Screen.SetResolution(1024, 576, true);
                break;
            case 2:
                Screen.SetResolution(1280, 720, true);
                break;
            case 3:
                Screen.SetResolution(2560, 1440, true);
                break;
        }
    }
    /// <summary>
    /// Loads saved progress unless this is the first game, then starts loading downloaded stage
    /// bundles from local storage; no network check happens on this path.
    /// </summary>
    void Start()
    {
        if (!SaveAndLoadData.checkFirstGame())
        {
            SaveAndLoadData.InsSaveLoad.Load();
        }
        loadFromLocalAll();//assetbundle load

        SystemLanguage_ = Application.systemLanguage;

        Debug.Log("SystemLanguage : " + SystemLanguage_.ToString() + " / Index : " + (int)SystemLanguage_);
    }
    /// <summary>
    /// Probes connectivity, but both outcomes end in the same local load, so the result only
    /// changes the log line.
    /// </summary>
    IEnumerator loadAsset()
    {
        Debug.Log("Starting Load Assetbundles");
        WWW www = new WWW("http://google.com");

        yield return www;
        if (www.error != null)
        {
            Debug.Log("Error Internet Connection False");
            loadFromLocalAll();
            yield break;
        }
        else
        {
            Debug.Log("HI!!!!!!!!! AssetBundle In Local");
            loadFromLocalAll();
        }
    }
    public void loadFromLocalAll()
    {
        StartCoroutine(loadFromLocal());
    }
    /// <summary>
    /// Loads each downloadable stage bundle from persistentDataPath/AssetBundles, one stage index
    /// at a time (2, 3, 4, 5, 7, 10, 11, 12, 13), each into its own field. A stage is loaded only
    /// if checkEachStageValid accepts its file and its field is still null, so running this again
    /// through loadAssetbundle after a download keeps bundles already held and picks up newly valid
    /// ones.
    /// </summary>
    IEnumerator loadFromLocal()
    {
        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        // Created here, so later writes into the directory and isExistLocalAssetBundle find it.
        if (!Directory.Exists(assetBundleDirectory))
        {
            Directory.CreateDirectory(assetBundleDirectory);
        }

        FileInfo File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", "scenejungle"));

        yield return new WaitForSeconds(0.1f);

        if (checkEachStageValid(2))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[2]));
            if (SceneToyland == null)
            {
                SceneToyland = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[2]));
            }
            if (SceneToyland == null)
            {
                Debug.Log("Failed to load Toy!");
            }
            else
            {
                Debug.Log("Successed to load Toy!");
            }
        }

        if (checkEachStageValid(3))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[3]));
            if (SceneCave == null)
            {
                SceneCave = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[3]));
            }
            if (SceneCave == null)
            {
                Debug.Log("Failed to load Cave!");

            }
            else
            {
                Debug.Log("Successed to load Cave!");

            }
        }
        if (checkEachStageValid(4))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[4]));
            if (SceneSpace == null)
            {
                SceneSpace = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[4]));
            }
            if (SceneSpace == null)
            {
                Debug.Log("Failed to load Space!");

            }
            else
            {
                Debug.Log("Successed to load Space!");

            }
        }
        if (checkEachStageValid(5))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[5]));
            if (SceneTundra == null)
            {
                SceneTundra = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[5]));
            }
            if (SceneTundra == null)
            {
                Debug.Log("Failed to load Tundra!");
            }
            else
            {
                Debug.Log("Successed to load Tundra!");
            }

        }
        if (checkEachStageValid(7))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[7]));
            if (SceneFood == null)
            {
                SceneFood = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[7]));
            }
            if (SceneFood == null)
            {
                Debug.Log("Failed to load Food!");
            }
            else
            {
                Debug.Log("Successed to load Food!");
            }

        }

        if (checkEachStageValid(10))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[10]));
            if (SceneCityHard == null)
            {
                SceneCityHard = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[10]));
            }
            if (SceneCityHard == null)
            {
                Debug.Log("Failed to load CityHard!");
            }
            else
            {
                Debug.Log("Successed to load CityHard!");
            }

        }
        if (checkEachStageValid(11))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[11]));
            if (SceneFantasyHard == null)
            {
                SceneFantasyHard = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[11]));
            }
            if (SceneFantasyHard == null)
            {
                Debug.Log("Failed to load FantasyHard!");
            }
            else
            {
                Debug.Log("Successed to load FantasyHard!");
            }

        }

        if (checkEachStageValid(12))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[12]));
            if (SceneGhost == null)
            {
                SceneGhost = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[12]));
            }
            if (SceneGhost == null)
            {
                Debug.Log("Failed to load SceneGhost!");
            }
            else
            {
                Debug.Log("Successed to load SceneGhost!");
            }

        }
        if (checkEachStageValid(13))
        {
            File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[13]));
            if (SceneHonesty == null)
            {
                SceneHonesty = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[13]));
            }
            if (SceneHonesty == null)
            {
                Debug.Log("Failed to load SceneHonesty!");
            }
            else
            {
                Debug.Log("Successed to load SceneHonesty!");
            }

        }

        // The load chain continues only when the logo scene's manager is present: the logo starts
        // its asynchronous scene load, the ad timer starts, and a start event is tracked. These
        // steps therefore come after all the bundle loads above.
        if (GameObject.Find("LogoManager") != null)
        {
            GameObject.Find("LogoManager").GetComponent<LogoManager>().startAsynchronousLoad();
            startAdmobPattern2();
            TapjoyUnity.Tapjoy.TrackEvent("MadRunner_Start", 0);
        }
    }
    /// <summary>
    /// Loads the bundle two places after SceneIndex in the server list, so SceneIndex 1 reads
    /// BundleNameList[3]. Nothing happens if that file is absent, and the loaded bundle is kept
    /// only in a local variable.
    /// </summary>
    public void loadSomeSceneAssetBundle(int SceneIndex)
    {
        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        if (File.Exists(Path.Combine(assetBundleDirectory + "/", BundleNameList[SceneIndex + 2])))
        {
            AssetBundle loadedBundle = AssetBundle.LoadFromFile(Path.Combine(assetBundleDirectory + "/", BundleNameList[SceneIndex + 2]));
            if (loadedBundle == null)
            {
                Debug.Log("Failed to load" + BundleNameList[SceneIndex + 2]);
            }
            else
            {
                Debug.Log("Successed to load" + BundleNameList[SceneIndex + 2]);
            }
        }
    }

    /// <summary>
    /// Checks only that the bundle directory exists, not that any bundle file is in it;
    /// loadFromLocal creates the directory, so after the first launch this returns true.
    /// </summary>
    public bool isExistLocalAssetBundle() //if it isn't assetbudle -> false 
    {
        string path = Application.persistentDataPath + "/AssetBundles";
        if (Directory.Exists(path))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void getServerVersion() //make using Dictionary
    {
        StartCoroutine(loadAssetbundleVersionFromWeb());//<= assigned dictionary

    }

    /// <summary>
    /// Fetches the server's comma-separated list of name/version entries and rebuilds
    /// BundleNameList and ServerBundleDictionary from it. On a request error it returns before
    /// clearing, so the previous lists survive.
    /// </summary>
    IEnumerator loadAssetbundleVersionFromWeb()
    {

        WWW request = new WWW(Path.Combine(TargetServerURI, "AssetbundleVersionsText.txt"));
        yield return request;

        if (request.error != null)
        {
            Debug.Log("!!!!!!!!!!Error URL invalid!!!!!!!!!!");
            yield break;
        }

        // For the text scenecave/3,scenefood/5 this yields two entries; each splits on the slash
        // into a name and an integer version, giving BundleNameList [scenecave, scenefood] and
        // ServerBundleDictionary {scenecave: 3, scenefood: 5}. A repeated name makes Add throw,
        // and a non-integer version makes int.Parse throw.
        string[] entries = request.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        BundleNameList.Clear();
        ServerBundleDictionary.Clear();

        foreach (string temp in entries)
        {

            string[] row = temp.Split('/');

            ServerBundleDictionary.Add(row[0], int.Parse(row[1]));
            BundleNameList.Add(row[0]);
        }
        Debug.Log(ServerBundleDictionary.Count + "ServerBundleDictionaryCount");

    }

    /// <summary>
    /// Returns true only when the locally recorded version of keyname equals the server's; a name
    /// with no local record returns false. Whenever a local record exists, the server list must
    /// already hold keyname, or the lookup throws.
    /// </summary>
    public bool checkAssetbundleVersion(string keyname)
    {
        foreach (string bundleVersionText in InsNonGameData.Ins.aBundleVersion.Keys)
        {
            Debug.Log(bundleVersionText + "'s Version is" + InsNonGameData.Ins.aBundleVersion[bundleVersionText]);
        }
        if (!InsNonGameData.Ins.aBundleVersion.ContainsKey(keyname))
        {
            Debug.Log("BundleVersion :" + keyname + " Doesn't contain In InsNongameBundleversion");
            return false;
        }
        else
        {
            if (InsNonGameData.Ins.aBundleVersion[keyname] != ServerBundleDictionary[keyname])
            {
                Debug.Log("BundleVersion :" + keyname + " Doesn't same ServerBundleDictionary");
                return false;
            }

            return true;

        }
    }
    public void getFileSizeFromServer()
    {
        StartCoroutine(getServerFileSizeAll());

    }
    /// <summary>
    /// Sends HEAD requests for five stage bundles in a fixed order and records each Content-Length.
    /// The first failed request ends the coroutine, leaving earlier sizes in ServerFileSizeDic
    /// without handing the dictionary to InsNonGameData; only a run where all five succeed does
    /// that.
    /// </summary>
    IEnumerator getServerFileSizeAll()
    {
        ServerFileSizeList.Clear();

        UnityWebRequest File1 = UnityWebRequest.Head(Path.Combine(TargetServerURI, "scenetoyland"));
        yield return File1.Send();
        if (File1.error != null) yield break;
        ServerFileSizeDic["scenetoyland"] = int.Parse(File1.GetResponseHeader("Content-Length"));


        UnityWebRequest File2 = UnityWebRequest.Head(Path.Combine(TargetServerURI, "scenecave"));
        yield return File2.Send();
        if (File2.error != null) yield break;
        ServerFileSizeDic["scenecave"] = int.Parse(File2.GetResponseHeader("Content-Length"));


        UnityWebRequest File3 = UnityWebRequest.Head(Path.Combine(TargetServerURI, "scenespace"));
        yield return File3.Send();
        if (File3.error != null) yield break;
        ServerFileSizeDic["scenespace"] = int.Parse(File3.GetResponseHeader("Content-Length"));

        UnityWebRequest File4 = UnityWebRequest.Head(Path.Combine(TargetServerURI, "scenetundra"));
        yield return File4.Send();
        if (File4.error != null) yield break;
        ServerFileSizeDic["scenetundra"] = int.Parse(File4.GetResponseHeader("Content-Length"));

        UnityWebRequest File5 = UnityWebRequest.Head(Path.Combine(TargetServerURI, "scenefood"));
        yield return File5.Send();
        if (File5.error != null) yield break;
        ServerFileSizeDic["scenefood"] = int.Parse(File5.GetResponseHeader("Content-Length"));

        InsNonGameData.Ins.aExServerFileSizeDic = ServerFileSizeDic;

    }
    /// <summary>
    /// Downloads keyname through saveFromWebToLocalSub and waits for it, but only when its local
    /// version is missing or differs from the server version; otherwise it finishes at once.
    /// </summary>
    IEnumerator checkAndLoadAssetbundleVersion(string keyname)
    {
        if (!InsNonGameData.Ins.aBundleVersion.ContainsKey(keyname) || InsNonGameData.Ins.aBundleVersion[keyname] != ServerBundleDictionary[keyname])
        {
            //키값이 없으면 다운
            //키값 동일하지만 감도는 다르면 다운.

            yield return StartCoroutine(saveFromWebToLocalSub(keyname));
        }
    }
    /// <summary>
    /// Goes through every server-listed bundle that already has a local file and decides whether it
    /// must be downloaded again. A file smaller than its recorded server size, or one whose
    /// recorded version differs from the server's, is deleted and queued. Names with no local file
    /// are neither queued nor deleted. Queued names are appended, and the queue is not cleared
    /// here.
    /// </summary>
    IEnumerator checkAndLoadAllAssetbundleversion()
    {

        Debug.Log("CheckAssetbundleVersion.....");

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        Debug.Log(InsNonGameData.Ins.aBundleVersion.Count.ToString());
        for (int i = 0; i < BundleNameList.Count; i++)
        {

            FileInfo File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", BundleNameList[i]));

            if (File_.Exists)
            {
                // The bundle at position 4 in the server list is deleted whenever present and is
                // not queued, so this pass does not download it again.
                if (i == 4)
                {
                    File_.Delete();
                }
                else
                {
                    // Needs a recorded server size for this name; a 9,000,000-byte file against a
                    // recorded 10,000,000 is treated as an incomplete download.
                    if (File_.Length < InsNonGameData.Ins.aExServerFileSizeDic[BundleNameList[i]])
                    {
                        File_.Delete();
                        Debug.Log("version is " + InsNonGameData.Ins.aBundleVersion.ContainsKey(BundleNameList[i]));
                        addNeedUpdateBundleName(BundleNameList[i]);
                    }
                    else
                    {

                        if (InsNonGameData.Ins.aBundleVersion.ContainsKey(BundleNameList[i])) //키값 있으면, 버전 필터를 거치고 ,새로 Make
                        {

                            if (InsNonGameData.Ins.aBundleVersion[BundleNameList[i]] != ServerBundleDictionary[BundleNameList[i]])
                            {
                                File_.Delete();
                                Debug.Log("version is " + InsNonGameData.Ins.aBundleVersion.ContainsKey(BundleNameList[i]));
                                addNeedUpdateBundleName(BundleNameList[i]);
                            }

                        }
                    }
                }


            }
            else
            {
                Debug.Log(BundleNameList[i] + "'s Not Exist OR Version Is same!! So Don't Download Assetbundle");
            }


        }
        yield return null;
        // With anything queued, the download popup flow takes over and loads the bundles once its
        // downloads finish; with nothing queued, the local bundles are loaded straight away.
        if (NeedUpdateBundleName != null && NeedUpdateBundleName.Count > 0)
        {
            openNeedUpdateset();

        }
        else
        {
            loadAssetbundle();
        }
        Debug.Log("CheckComplete...!!!!");
    }
    public void addNeedUpdateBundleName(string BundleName)
    {
        NeedUpdateBundleName.Add(BundleName);
    }
    public void openNeedUpdateset()
    {
        StartCoroutine(openNeedUpdatesetCo());
    }
    /// <summary>
    /// Prepares the download popup for the queued names. It first probes connectivity and shows the
    /// no-connection panel on failure. Otherwise it refreshes the server version list, so the
    /// versions recorded after download are current, then asks the server for each queued file's
    /// size.
    /// </summary>
    IEnumerator openNeedUpdatesetCo()
    {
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
            WWW request = new WWW(Path.Combine(TargetServerURI, "AssetbundleVersionsText.txt"));
            yield return request;
            if (request.error != null)
            {
                Debug.Log("!!!!!!!!!!Error URL invalid!!!!!!!!!!");
                yield break;
            }

            string[] entries = request.text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            BundleNameList.Clear();
            ServerBundleDictionary.Clear();

            foreach (string temp in entries)
            {

                string[] row = temp.Split('/');

                ServerBundleDictionary.Add(row[0], int.Parse(row[1]));
                BundleNameList.Add(row[0]);
            }//이부분을 계속 재실행 시키는게 제일 큰 낭비임


            // Counters reset so a reopened popup starts its totals from zero.
            totalAdditiveBundleSize = 0;
            DownloadedAdditiveBundleSize = 0;
            EachAdditiveBundleSize.Clear();

            for (int i = 0; i < NeedUpdateBundleName.Count; i++)
            {
                Debug.Log(NeedUpdateBundleName[i]);
            }
            for (int i = 0; i < NeedUpdateBundleName.Count; i++)
            {
                UnityWebRequest File_ = UnityWebRequest.Head(Path.Combine(TargetServerURI, NeedUpdateBundleName[i]));
                yield return File_.Send();
                // A missing Content-Length header counts as 0 bytes, so that bundle adds nothing
                // to the total or to the progress figures.
                EachAdditiveBundleSize.Add(int.Parse(File_.GetResponseHeader("Content-Length") ?? "0"));
                totalAdditiveBundleSize += EachAdditiveBundleSize[i];
            }


            // The popup may exist under either of two names. Old listeners are removed before
            // startDownloadNeedUpdateData is added, so reopening the popup does not stack a second
            // handler that would start a second download. Child 6 shows megabytes downloaded and
            // child 5 the total; 5,242,880 bytes shows as 5.00MB.
            if (GameObject.Find("AdditiveDownloadData") != null)
            {
                GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(12).gameObject.SetActive(true);
                GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("AdditiveDownloadData").transform.GetChild(0).gameObject.SetActive(true);
                GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.AddListener(startDownloadNeedUpdateData);
                GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(5).GetComponent<Text>().text = ((float)totalAdditiveBundleSize / (1024 * 1024)).ToString("N2") + "MB";

            }
            if (GameObject.Find("AdditiveDownloadScene") != null)
            {
                Debug.Log("Hello! I'm Here");

                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(true);
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(true);
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.AddListener(Ins.startDownloadNeedUpdateData);
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(5).GetComponent<Text>().text = ((float)totalAdditiveBundleSize / (1024 * 1024)).ToString("N2") + "MB";
            }
        }


    }
    public void startDownloadNeedUpdateData()
    {


        StartCoroutine(startDownloadNeedUpdateDataCO());
    }
    /// <summary>
    /// Downloads each queued bundle in order, showing progress in whichever popup exists. A lost
    /// connection, checked before and during each download, closes the popups, shows the
    /// no-connection panel and stops; the queue is left as it was, so the next attempt starts again
    /// from its first name. When all finish, the queue and counter are cleared, the stored game
    /// version is raised, everything is saved and the bundles are reloaded.
    /// </summary>
    IEnumerator startDownloadNeedUpdateDataCO()
    {

        if (GameObject.Find("AdditiveDownloadData") != null)
        {
            GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(12).gameObject.SetActive(false);
        }
        if (GameObject.Find("AdditiveDownloadScene") != null)
        {
            GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).gameObject.SetActive(false);
        }

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        if (!Directory.Exists(assetBundleDirectory))
        {
            Directory.CreateDirectory(assetBundleDirectory);
        }

        for (int i = 0; i < NeedUpdateBundleName.Count; i++)
        {
            yield return StartCoroutine(checkInternetConnectionCo());
            if (!InternetConnection)
            {

                if (GameObject.Find("AdditiveDownloadScene") != null)
                {
                    Debug.Log("Hello! I'm Here");
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
                }
                if (GameObject.Find("AdditiveDownloadData") != null)
                {

                    GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                    GameObject.Find("AdditiveDownloadData").transform.GetChild(0).gameObject.SetActive(false);
                }

                if (GameObject.Find("NoInternetConnection") != null)
                {
                    GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);
                }
                yield break;
            }
            // Send starts the request without waiting; the loop below polls its AsyncOperation.
            UnityWebRequest request1 = UnityWebRequest.Get(Path.Combine(TargetServerURI, NeedUpdateBundleName[i]));
            AsyncOperation ao1 = request1.Send();
            Debug.Log("NeedUpdate BundleName Is" + NeedUpdateBundleName[i]);

            // A request that ended with an error goes once more through the loop, to the failure branch.
            while (!ao1.isDone || request1.error != null)
            {
                // Each iteration waits for a full connectivity probe, so the progress text
                // refreshes at the pace of those probes rather than every frame.
                yield return StartCoroutine(checkInternetConnectionCo());
                if (!InternetConnection || request1.error != null)
                {

                    if (GameObject.Find("AdditiveDownloadScene") != null)
                    {
                        Debug.Log("Hello! I'm Here");
                        GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                        GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                        GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
                    }

                    if (GameObject.Find("AdditiveDownloadData") != null)
                    {

                        GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(12).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                        GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = "0";
                        GameObject.Find("AdditiveDownloadData").transform.GetChild(0).gameObject.SetActive(false);
                    }

                    if (GameObject.Find("NoInternetConnection") != null)
                    {
                        GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(true);

                    }
                    yield break;
                }
                if (GameObject.Find("AdditiveDownloadData") != null)
                {
                    // Megabytes so far: finished bundles plus this bundle's size times its
                    // progress. With 3,145,728 bytes finished and a 2,097,152-byte bundle at 0.5,
                    // this shows 4.00.
                    GameObject.Find("AdditiveDownloadData").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = (((DownloadedAdditiveBundleSize + EachAdditiveBundleSize[i] * ao1.progress) / (1024 * 1024))).ToString("N2");

                }
                if (GameObject.Find("AdditiveDownloadScene") != null)
                {
                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).GetChild(6).GetComponent<Text>().text = (((DownloadedAdditiveBundleSize + EachAdditiveBundleSize[i] * ao1.progress) / (1024 * 1024))).ToString("N2");

                }
                yield return null;
            }
            // Counted as finished only after the request completes without error.
            DownloadedAdditiveBundleSize += EachAdditiveBundleSize[i];

            // Any older file under this name is removed before the new bytes are written.
            FileInfo File_ = new FileInfo(assetBundleDirectory + "/" + NeedUpdateBundleName[i]);
            if (File_.Exists)
            {
                File_.Delete();
            }
            FileStream fs1 = new FileStream(assetBundleDirectory + "/" + NeedUpdateBundleName[i], FileMode.Create);
            try
            {
                fs1.Write(request1.downloadHandler.data, 0, (int)request1.downloadedBytes);
            }
            finally
            {
                fs1.Close();
            }
            // The version and size are recorded only after the file is written. A download that is
            // interrupted or answered with an error therefore leaves the old records in place.
            if (InsNonGameData.Ins.aBundleVersion.ContainsKey(NeedUpdateBundleName[i]))
            {
                InsNonGameData.Ins.aBundleVersion[NeedUpdateBundleName[i]] = ServerBundleDictionary[NeedUpdateBundleName[i]];
                Debug.Log(NeedUpdateBundleName[i] + " Version changed " + ServerBundleDictionary[NeedUpdateBundleName[i]]);
            }
            else
            {
                InsNonGameData.Ins.aBundleVersion.Add(NeedUpdateBundleName[i], ServerBundleDictionary[NeedUpdateBundleName[i]]);
                Debug.Log(NeedUpdateBundleName[i] + " Version is formed " + ServerBundleDictionary[NeedUpdateBundleName[i]]);
            }
            // The size recorded here is the one checkEachStageValid compares file lengths against.
            if (InsNonGameData.Ins.aExServerFileSizeDic.ContainsKey(NeedUpdateBundleName[i]))
            {
                InsNonGameData.Ins.aExServerFileSizeDic[NeedUpdateBundleName[i]] = EachAdditiveBundleSize[i];
            }
            else
            {
                InsNonGameData.Ins.aExServerFileSizeDic.Add(NeedUpdateBundleName[i], EachAdditiveBundleSize[i]);
            }
        }
        NeedUpdateBundleName.Clear();
        DownloadedAdditiveBundleSize = 0;
        // Raises the stored game version to MadrunnerVersion but never lowers it.
        if (PlayerPrefs.GetInt("MadRunnerVersion_", 0) < Ins.MadrunnerVersion)
        {
            PlayerPrefs.SetInt("MadRunnerVersion_", Ins.MadrunnerVersion);
        }


        // The save follows all version and size updates, and bundle loading comes last so
        // checkEachStageValid sees the new sizes.
        SaveAndLoadData.InsSaveLoad.saveAll(); //data save

        loadAssetbundle();
    }





    public void getAssetbundleFromServer(string Assetname)
    {
        StartCoroutine(saveFromWebToLocalSub(Assetname));
    }
    /// <summary>
    /// Downloads one bundle into the AssetBundles directory, which must already exist because
    /// FileStream does not create directories. On a request error nothing is written or recorded.
    /// Afterwards only the version record is updated, so ServerBundleDictionary must contain
    /// AssetName; the size record that checkEachStageValid uses stays as it was.
    /// </summary>
    IEnumerator saveFromWebToLocalSub(string AssetName)
    {
        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles/";
        UnityWebRequest request = UnityWebRequest.Get(Path.Combine(TargetServerURI, AssetName));


        yield return request.Send();
        if (request.error != null)
        {
            Debug.Log("Error : " + AssetName + " download failed " + request.error);
            yield break;
        }




        Debug.Log("Save From Server To" + assetBundleDirectory + AssetName);
        Debug.Log("File size: " + request.GetResponseHeader("Content-Length"));
        FileStream fs = new FileStream(Path.Combine(assetBundleDirectory, AssetName), FileMode.Create);
        try
        {
            fs.Write(request.downloadHandler.data, 0, (int)request.downloadedBytes);
        }
        finally
        {
            fs.Close();
        }
        if (InsNonGameData.Ins.aBundleVersion.ContainsKey(AssetName))
        {
            InsNonGameData.Ins.aBundleVersion[AssetName] = ServerBundleDictionary[AssetName];
            Debug.Log("LocalBundle Contains" + AssetName + "so upgrade it");
        }
        else
        {
            InsNonGameData.Ins.aBundleVersion.Add(AssetName, ServerBundleDictionary[AssetName]);
            Debug.Log("LocalBundle doesn't Contain" + AssetName + "so Make it");
        }

    }
    /// <summary>
    /// Same as loadFromLocalAll: reruns the local load, which skips stages whose bundle field is
    /// already set.
    /// </summary>
    public void loadAssetbundle()
    {

        StartCoroutine(loadFromLocal());
    }
    /// <summary>
    /// BundleIndex is a position in the server list, not a stage index; this records that bundle's
    /// server version as the local one without touching any file.
    /// </summary>
    public void setAssetVersion(int BundleIndex)
    {

        if (InsNonGameData.Ins.aBundleVersion.ContainsKey(BundleNameList[BundleIndex]))
        {
            InsNonGameData.Ins.aBundleVersion[BundleNameList[BundleIndex]] = ServerBundleDictionary[BundleNameList[BundleIndex]];
            Debug.Log(BundleNameList[BundleIndex] + " Version changed " + ServerBundleDictionary[BundleNameList[BundleIndex]]);
        }
        else
        {
            InsNonGameData.Ins.aBundleVersion.Add(BundleNameList[BundleIndex], ServerBundleDictionary[BundleNameList[BundleIndex]]);
            Debug.Log(BundleNameList[BundleIndex] + " Version is " + ServerBundleDictionary[BundleNameList[BundleIndex]]);
        }


    }
    /// <summary>
    /// Clears the download queue and counters, then checks stage indices 1 through
    /// StageInformList.Count - 1; index 0 is never checked. A mapped stage whose file fails
    /// checkEachStageValid is queued and makes the result false, and an index with no bundle name
    /// makes it false without queueing anything. Only presence and size are judged here, not
    /// versions.
    /// </summary>
    public bool isExistAllChallengeAssetbundle()
    {

        totalAdditiveBundleSize = 0;
        DownloadedAdditiveBundleSize = 0;
        EachAdditiveBundleSize.Clear();
        NeedUpdateBundleName.Clear();
        bool Valid = true;

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        for (int i = 1; i < StageInformList.Count; i++)
        {
            if (AssetbundleNameDic.ContainsKey(i))
            {
                FileInfo File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[i]));
                if (!checkEachStageValid(i))
                {
                    Valid = false;
                    addNeedUpdateBundleName(AssetbundleNameDic[i]);
                    Debug.Log("Log :Stage " + i.ToString() + " Assetbundle Invalid!!!");
                }
            }
            else
            {
                Valid = false;
            }


        }
        return Valid;
    }
    /// <summary>
    /// Like isExistAllChallengeAssetbundle, but queues only stages whose file passes
    /// checkEachStageValid while its version record differs from the server's; missing or short
    /// files are not queued by this check. Every index from 1 to StageInformList.Count - 1 must be
    /// in AssetbundleNameDic, or the lookup throws.
    /// </summary>
    public bool IsSameVersionAllChallengeAssetbundle()
    {

        totalAdditiveBundleSize = 0;
        DownloadedAdditiveBundleSize = 0;
        EachAdditiveBundleSize.Clear();
        NeedUpdateBundleName.Clear();
        bool Valid = true;

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        for (int i = 1; i < StageInformList.Count; i++)
        {
            FileInfo File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[i]));
            if (checkEachStageValid(i) && !checkEachStageVersionInform(i))
            {
                Valid = false;
                addNeedUpdateBundleName(AssetbundleNameDic[i]);
                Debug.Log("Log : Internet Connection And Stage " + i.ToString() + " Assetbundle's Version is Different");
            }


        }
        return Valid;
    }

    public void checkInternetConnection()
    {
        StartCoroutine(checkInternetConnectionCo());
    }
    /// <summary>
    /// Sets InternetConnection from a request to a fixed public address, counting any error as
    /// offline. Callers that yield on this coroutine read the flag after it is set;
    /// checkInternetConnection does not wait, so for its caller the flag changes later.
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
    /// Stage indices 0, 1, 6, 8 and 9, and any index without a bundle name, are valid with no file
    /// check. Otherwise the file must exist, its server size must be recorded, and its length must
    /// be at least that size: a recorded 10,000,000 bytes accepts a file of 10,000,000 or more and
    /// rejects 9,999,999. Versions are not considered here.
    /// </summary>
    public bool checkEachStageValid(int StageIndex)
    {
        if (StageIndex == 0)
        {
            return true;
        }
        if (StageIndex == 1)
        {
            return true;
        }
        if (StageIndex == 6)
        {
            return true;
        }
        if (StageIndex == 8)
        {
            return true;
        }
        if (StageIndex == 9)
        {
            return true;
        }
        if (!AssetbundleNameDic.ContainsKey(StageIndex))
        {
            return true;
        }

        string assetBundleDirectory = Application.persistentDataPath + "/AssetBundles";
        FileInfo File_ = new FileInfo(Path.Combine(assetBundleDirectory + "/", AssetbundleNameDic[StageIndex]));

        if (!File_.Exists)
        {
            return false;
        }

        if (!InsNonGameData.Ins.aExServerFileSizeDic.ContainsKey(AssetbundleNameDic[StageIndex]))
        {
            return false;
        }

        if (File_.Length < InsNonGameData.Ins.aExServerFileSizeDic[AssetbundleNameDic[StageIndex]])
        {

            return false;

        }
        return true;

    }

    /// <summary>
    /// Same exempt indices as checkEachStageValid. Otherwise a stage is current only when a local
    /// version is recorded and equals the server version, so ServerBundleDictionary must hold the
    /// name by then.
    /// </summary>
    public bool checkEachStageVersionInform(int StageIndex)
    {
        if (StageIndex == 0)
        {
            return true;
        }
        if (StageIndex == 1)
        {
            return true;
        }
        if (StageIndex == 6)
        {
            return true;
        }
        if (StageIndex == 8)
        {
            return true;
        }
        if (StageIndex == 9)
        {
            return true;
        }
        if (!AssetbundleNameDic.ContainsKey(StageIndex))
        {
            return true;
        }




        if (!InsNonGameData.Ins.aBundleVersion.ContainsKey(AssetbundleNameDic[StageIndex]))
        {
            return false;
        }
        if (InsNonGameData.Ins.aBundleVersion[AssetbundleNameDic[StageIndex]] != ServerBundleDictionary[AssetbundleNameDic[StageIndex]])
        {
            return false;
        }


        return true;

    }
    public void quitGame()
    {
        Application.Quit();
    }
    public void OneTimeBigIcon() { }
    /// <summary>
    /// Writes the text of every UI Text object Unity knows of to persistentDataPath/&lt;scene
    /// name&gt;.txt, one WriteLine per object, replacing any earlier file of that name.
    /// FindObjectsOfTypeAll also returns inactive objects and loaded assets, so their texts are
    /// included.
    /// </summary>
    public void extractionText()
    {
        Debug.Log("Start File I/O");
        string scenename = SceneManager.GetActiveScene().name;
        Text[] textobjs = Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[];
        Debug.Log(textobjs.Length + " : _Text Counts");

        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/" + scenename + ".txt");


        foreach (Text textobj in textobjs)
        {
            sw.WriteLine(textobj.text);
        }
        sw.Close();
    }
    void OnApplicationQuit()
    {
    }
    /// <summary>
    /// Forces the X_SERIES anti-aliasing level regardless of tier; setAutoAntiAliasing goes back to
    /// the tier rule that screenResolution applies.
    /// </summary>
    public void setLobbyAntiAliasing()
    {
        QualitySettings.antiAliasing = 3;
    }
    public void setAutoAntiAliasing()
    {
        if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.X_SERIES)
        {
            QualitySettings.antiAliasing = 3;
        }
        else
        {
            QualitySettings.antiAliasing = 0;
        }
    }
    /// <summary>
    /// Begins the manual heart wait: Update then adds focused time since aPreviousTime to
    /// aAccureTime and grants hearts once it passes HeartWaitingTime. The notice is shown and
    /// progress saved only when their objects exist.
    /// </summary>
    public void startTimer()
    {
        Debug.Log("타이머시작");


        InsCommon.Ins.aIsWaitingHeart = true;
        InsCommon.Ins.aPreviousTime = DateTime.Now;
        InsCommon.Ins.aAccureTime = 0;
        if (GameObject.Find("RapidRechargeNotice") != null)
        {
            GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.SetActive(true);
        }
        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }

    }
    /// <summary>
    /// Losing focus saves to the cloud when its manager exists and pauses the manual wait.
    /// Regaining focus moves aPreviousTime to now, so time spent away is not added to that wait;
    /// this method leaves the auto-recharge clock alone.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus == false)
        {
            if (GameObject.Find("GooglePlayManager") != null)
            {
                GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().SaveToCloud();
            }

            IsFocus = false;
        }
        else
        {

            InsCommon.Ins.aPreviousTime = DateTime.Now;

            IsFocus = true;

        }

    }
    /// <summary>
    /// Heart timing runs every frame outside gameplay and without infinite hearts. Auto recharge is
    /// checked before the focus test, so losing focus does not pause it. The early returns skip
    /// checkAutoRechargeHeart without moving its start time, so time spent in gameplay is counted
    /// in one lump on the first frame after.
    /// </summary>
    void Update()
    {
        if (IsInGamePlaying)
        {
            return; //인게임에선 계산 안해도 됨 ㅇㅋ?
        }
        if (InsNonGameData.Ins.aIsInfiniteHeart) //무한 하트면 리턴
        {
            return;
        }

        checkAutoRechargeHeart(); //상시계산중
        if (!InsCommon.Ins.aIsWaitingHeart)
        {
            return;
        }
        if (!IsFocus)
        {
            return;
        }

        double totalSeconds = (DateTime.Now - InsCommon.Ins.aPreviousTime).TotalSeconds;   //이전프레임간에 시간간격 구하기
        InsCommon.Ins.aAccureTime += totalSeconds;   //누적해서 시간 계산
        InsCommon.Ins.aPreviousTime = DateTime.Now; //갱신

        // Fires on the first frame where accumulated focused time exceeds HeartWaitingTime, just
        // over 120 seconds with the default; accumulation then restarts from zero and waiting ends
        // until startTimer is called again. The reward is reported to the stage screen if present,
        // otherwise to the in-game health when the fail set exists.
        if (HeartWaitingTime < InsCommon.Ins.aAccureTime)
        {
            InsCommon.Ins.aIsWaitingHeart = false;
            InsCommon.Ins.aAccureTime = 0;
            InsCommon.Ins.changeHeart(10);
            if (GameObject.Find("StageManager") != null)
            {
                GameObject.Find("StageManager").GetComponent<StageManager>().timeReward();
            }
            else if (GameObject.Find("InGameUIFailSet") != null)
            { //인게임
                PlayerMove.Ins.GetComponent<Health>().timeReward();
            }
            if (GameObject.Find("ReChargeHeartSet") != null)
            {
                GameObject.Find("ReChargeHeartSet").gameObject.GetComponent<UISetControl>().closeSet(GameObject.Find("ReChargeHeartSet").gameObject.transform.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// At or above the cap (more than HeartBowlSize - 1 hearts, so 20 or more by default) the clock
    /// is reset, so time spent full never turns into hearts. Below it, the time since the last call
    /// is added and each full HeartAutoRechargeTime becomes one heart.
    /// </summary>
    public void checkAutoRechargeHeart()
    {
        if (InsCommon.Ins.aTotalHeart > HeartBowlSize - 1)
        {
            IsAutoRecharging = false;
            InsCommonAchievement.Ins.aHeartAutoRechargeStartTime = DateTime.Now;
            InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime = 0;
            return;
        }
        else
        {
            IsAutoRecharging = true;
        }

        double totalSeconds = (DateTime.Now - InsCommonAchievement.Ins.aHeartAutoRechargeStartTime).TotalSeconds;   //이전프레임간에 시간간격 구하기
        InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime += totalSeconds;   //누적해서 시간 계산
        InsCommonAchievement.Ins.aHeartAutoRechargeStartTime = DateTime.Now; //갱신
        if (HeartAutoRechargeTime < InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime)
        {
            // Whole intervals become hearts and the remainder carries over: with 130 accumulated
            // seconds and a 50-second interval, 2 hearts are offered and 30 seconds kept. The
            // remainder is kept even if giveAutoHeart stops early at the cap.
            GiveAutoHeartEA = (int)(InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime / HeartAutoRechargeTime);
            InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime = InsCommonAchievement.Ins.aHeartAutoRechargeAccureTime % HeartAutoRechargeTime;
            giveAutoHeart(GiveAutoHeartEA);
            GiveAutoHeartEA = 0;
        }
    }


    /// <summary>
    /// Both refreshes run even when no heart was added, so the stage list and shop views redraw
    /// after each recharge tick.
    /// </summary>
    public void giveAutoHeart(int EA)
    {
        for (int i = 0; i < EA; i++)
        {
            // Each single heart is checked against the cap, so a large EA never fills past
            // HeartBowlSize.
            if (InsCommon.Ins.aTotalHeart > HeartBowlSize - 1)
            {
                break;
            }
            InsCommon.Ins.changeHeart(1);
            Debug.Log("Heart+1");
        }
        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
        }

        if (GameObject.Find("InappManager") != null)
        {

            GameObject.Find("InappManager").GetComponent<InappManager>().refreshItem();
        }


    }
    public bool aIsInGamePlaying
    {
        get
        {
            return IsInGamePlaying;
        }
        set
        {
            IsInGamePlaying = value;
        }
    }
    public bool aIsAutoRecharging
    {
        get
        {
            return IsAutoRecharging;
        }
        set
        {
            IsAutoRecharging = value;
        }
    }
    public int aStageLevel
    {
        get
        {
            return StageLevel;
        }
        set
        {
            StageLevel = value;
        }
    }

    public void startAdmobPattern2()
    {
        StartCoroutine(calculateOneMin());
    }

    /// <summary>
    /// Counts one-second ticks while the AdMobValue preference, read as 1 when unset, differs from
    /// AdmobPlayInterval, and writes AdmobPlayInterval into it once AdmobPlayIntervalTimeSec ticks
    /// have passed; while the two match it only waits frame by frame. The counter is never reset
    /// after that, so when other code changes the preference later it is set back within about a
    /// second.
    /// </summary>
    IEnumerator calculateOneMin()
    {
        AdmobPlayIntervalStartTime = DateTime.Now;
        AdmobPlayIntervalStartTime_ = 0;
        while (true)
        {
            if (PlayerPrefs.GetInt("AdMobValue", 1) == AdmobPlayInterval)
            {
                yield return null;
                continue;
            }
            yield return new WaitForSeconds(1f);
            AdmobPlayIntervalStartTime_++;
            if (AdmobPlayIntervalStartTime_ >= AdmobPlayIntervalTimeSec)
            {
                PlayerPrefs.SetInt("AdMobValue", AdmobPlayInterval);
            }
        }

    }

    /// <summary>
    /// Sets the coin total outright, while hearts, revive goods and keys go through their change
    /// methods with fixed amounts.
    /// </summary>
    public void makingSaveData()
    {
        InsCommon.Ins.aTotalCoin = 10000;
        InsCommon.Ins.changeHeart(500);
        InsCommon.Ins.changeReviveGoods(5000);
        InsCommon.Ins.changeTotalKey(20);
    }
}
