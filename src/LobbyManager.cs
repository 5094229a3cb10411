/*
 * Runs the lobby scene: it picks one of five menu canvases, moves the menu sets and icons, plays
 * the matching music, and handles settings, sign-in, ads and the back key. Start reads the
 * persistent singletons (InsDonDestroy, InsCommon, InsNonGameData) and takes one of two paths. On
 * a first run it shows the cartoon. When a game has just been played it jumps straight into stage
 * select. Otherwise it sets up Google Play sign-in. Menu buttons share currentMenu, and they must
 * call mainButtonAnimation and iconAnimation before storing the new menu number, because both read
 * the old one. Update sends the escape key to CheckBackspace, which closes one popup per press in
 * a fixed order and opens the quit dialog when nothing is open. Settings persist through
 * PlayerPrefs and SaveAndLoadData, and changeLanguage raises the static OnChange event after
 * relabelling the sign-in button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using DG.Tweening;

public class LobbyManager : MonoBehaviour {

    /// <summary>
    /// Shows the quality level "1" to "5". initQulitySetting and case 4 of settingControl derive it
    /// from the ApplyDevice PlayerPrefs key.
    /// </summary>
    public Text QulityText;         //설정팝업 화질설정 text
    /// <summary>
    /// Shows a resolution label such as "1280x720". initQulitySetting and case 5 of settingControl
    /// derive it from the Resolution PlayerPrefs key.
    /// </summary>
    public Text ResolutinText;         //설정팝업 화질설정 text


    public GameObject SettingView;      //환경설정 팝업

    public GameObject Cartoons;         //만화
    public GameObject ComingSoonView;   //공지사항

    public GameObject Lobby;            //로비
    public GameObject SelectStage;      //스테이지 선택
    public GameObject SelectCharacter;  //캐릭터 선택

    public GameObject Shopping;         //굴리기?
    public GameObject MainButton;       //메인버튼 활성화

    public GameObject ButtonEffect;     //메인버튼 변환시 효과

    public GameObject MoveMainBtn;      //메인버튼 통제

    public GameObject StageSet;         //스테이지셀렉 세트
    public GameObject CharacterSet;     //캐릭터선택 세트

    public GameObject CharacterCamera;  //캐릭터 카메라
    public GameObject CharacterLight;   //캐릭터 씬 조명

    public GameObject MultiPlay;        //멀티모드

    public GameObject InAppShopSet;     //상점
    public GameObject InAppShopCamera;  //상점카메라

    public GameObject SettingSet;       //환경설정

    public GameObject HorizontalScrollSnap;
    /// <summary>
    /// Menu icons indexed by menu number 0 to 4, the same numbers currentMenu holds. Each entry
    /// needs an Image and a DOTweenAnimation, because the icon scaling and tweening code reads
    /// both.
    /// </summary>
    public List<GameObject> MainIconList = new List<GameObject>();
    /// <summary>
    /// Icon labels with the same indices as MainIconList; each entry needs a Text so
    /// iconAnimaitonScale can recolour it.
    /// </summary>
    public List<GameObject> MainIconName = new List<GameObject>();
    public List<GameObject> IconBgOnOff = new List<GameObject>();
    /// <summary>
    /// Index 0 shows the music toggle and index 1 the sound effect toggle, as "O" for on and "X"
    /// for off.
    /// </summary>
    public List<Text> IconText = new List<Text>();
    /// <summary>
    /// Only element 0 is read: it is the highlight colour given to the selected icon and its label.
    /// </summary>
    public List<Color> IconColor = new List<Color>();

    public LobbyCharManager CharacterLobbyManagerScript;

    /// <summary>
    /// turnOffCanvas enables exactly one of these by index. The menu buttons use index 0 for stage
    /// select, 1 for characters, 2 for multiplayer, 3 for the shop and 4 for settings. Every entry
    /// needs both a Canvas and a CanvasScaler.
    /// </summary>
    public GameObject[] CanvasSet;

    public GameObject LobbySet;     //로비 세트
    public GameObject tempLoadingSet;   //로딩화면

    /// <summary>
    /// Starts at 0, which matches Start highlighting icon 0. Each select button passes it to the
    /// animations as the old menu, then overwrites it.
    /// </summary>
    int currentMenu;        //현재 활성화된 메뉴 번호
    /// <summary>
    /// Flipped on every iconScaleStep call, so the icon tween is paused on every second call only.
    /// </summary>
    bool isScaleCheck;

    public delegate void LangaueChangeHandler();
    /// <summary>
    /// Raised by changeLanguage after the new language is stored, so handlers read the new value.
    /// Being static, handlers stay attached across lobby instances until they remove themselves.
    /// </summary>
    public static event LangaueChangeHandler OnChange;

    bool CanEscapeKey = true;

    /// <summary>
    /// Seven achievement keys, indexed by stage 0 to 6. Achievement loops exactly 7 times over this
    /// array and the next two, so all three must keep at least seven entries.
    /// </summary>
    string[] StageMasterId = new string[] { "STAGE_MASTER_ACHIEVEMENT_ID_1", "STAGE_MASTER_ACHIEVEMENT_ID_2", "STAGE_MASTER_ACHIEVEMENT_ID_3", "STAGE_MASTER_ACHIEVEMENT_ID_4", "STAGE_MASTER_ACHIEVEMENT_ID_5", "STAGE_MASTER_ACHIEVEMENT_ID_6", "STAGE_MASTER_ACHIEVEMENT_ID_7" };
    string[] StageClearId = new string[] { "STAGE_CLEAR_ACHIEVEMENT_ID_1", "STAGE_CLEAR_ACHIEVEMENT_ID_2", "STAGE_CLEAR_ACHIEVEMENT_ID_3", "STAGE_CLEAR_ACHIEVEMENT_ID_4", "STAGE_CLEAR_ACHIEVEMENT_ID_5", "STAGE_CLEAR_ACHIEVEMENT_ID_6", "STAGE_CLEAR_ACHIEVEMENT_ID_7" };
    string[] CheckPoint = new string[] { "CHECKPOINT_ACHIEVEMENT_ID_1", "CHECKPOINT_ACHIEVEMENT_ID_2", "CHECKPOINT_ACHIEVEMENT_ID_3", "CHECKPOINT_ACHIEVEMENT_ID_4", "CHECKPOINT_ACHIEVEMENT_ID_5", "CHECKPOINT_ACHIEVEMENT_ID_6", "CHECKPOINT_ACHIEVEMENT_ID_7" };

    public bool aCanEscapeKey
    {
        set
        {
            this.CanEscapeKey = value;
        }
        get
        {
            return this.CanEscapeKey;
        }
    }

    public GameObject GetNewView;       //캐릭터 제네시스 뽑기 화면
    public GameObject GambleView;       //캐릭터 제네시스 뽑기 잠금해제 화면

    public GameObject StageLockView;    //스테이지 풀기 화멩
    public GameObject QuitView;         //종료 화면
    public GameObject AllBuyCharView;   //모든캐릭터 구매 화면
    public GameObject DailyRewardView;  //DailyReward 화멩
    public GameObject NotCoinMessage;   //코인부족 화면
    public GameObject NotKeyMessage;    //키 부족 화면
    public GameObject UnLockChar;       //언락캐릭터 나온거

    public GameObject Coopon;//쿠폰
    public GameObject Restore;//리스토어
    public GameObject GoogleLogin;//구글로그인화면
    public GameObject HintHeart;//회복 해금 설명
    public GameObject HintWing;//대쉬 해금 설명
    public GameObject HintKey;//열쇠 해금 설명
    public GameObject HintHeart2;//회복 설명
    public GameObject HintWing2;//대쉬 설명
    public GameObject HintKey2;//열쇠 설명
    public GameObject HintCoin;//코인 설명


    /// <summary>
    /// ControllerText and ControllerBtn are parallel lists. Index i is the controller scheme saved
    /// as the Controller PlayerPrefs value. ControllerBtn needs at least as many entries as
    /// ControllerText.
    /// </summary>
    public List<Text> ControllerText = new List<Text>();
    public List<Image> ControllerBtn = new List<Image>();
    public GameObject ControllerView;
    public Text JoystickValueText;
    public GameObject InitController;
    public Slider JoystickValueSlider;

    
    public GameObject LanSet;


    /// <summary>
    /// Unity maps the Android back button to the escape key, so one handler serves both. The key is
    /// polled each frame.
    /// </summary>
    void Update()
    {

        if (Input.GetKeyDown("escape"))
        {
            CheckBackspace();
        }
    }

    public void CloseQuitView()
    {
        QuitView.SetActive(false);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    void Awake()
    {

    }

    /// <summary>
    /// Reports achievement progress on a 0 to 100 scale and ignores the callbacks. Stage clear
    /// progress is the stage's max percent times 100; if getStageMaxPercent gives 0.45, the report
    /// is 45. Stage mastery needs all three of these: the stage cleared, 3 crowns and at least 100
    /// coins.
    /// </summary>
    void Achievement()
    {
        // Counts purchased characters for the collector achievement. Each one is worth 5 points,
        // so 12 characters report 60. At 20 or more the report is fixed at 100.
        int CharacterUnlockCount = 0;
        for (int i = 0; i < 7; i++)
        {
            if (InsNonGameData.Ins.aIsPassedCheckPoint[i])
            {
                Social.ReportProgress(CheckPoint[i], 100, (bool success) => {});
            }

            Social.ReportProgress(StageClearId[i], InsCommon.Ins.getStageMaxPercent(i) * 100, (bool success) => {});
            if (InsCommon.Ins.getEachStageIsClear(i) && InsCommon.Ins.getStageMaxCrown(i) == 3 && InsCommon.Ins.getStageMaxCoin(i) >= 100)
            {
                Social.ReportProgress(StageMasterId[i], 100.0f, (bool success) => { });
            }
        }

        for (int i = 0; i < InsCommon.Ins.aTotalCharacterEA; i++)
        {
            if (InsCommon.Ins.checkPurchasedCharacter(i))
            {
                CharacterUnlockCount++;
            }
        }

        if (CharacterUnlockCount >= 20)
        {
            Social.ReportProgress("CHARACTER_COLLECTOR_ACHIEVEMENT_ID", 100, (bool success) => { });
        }
        else
        {
            Social.ReportProgress("CHARACTER_COLLECTOR_ACHIEVEMENT_ID", CharacterUnlockCount*5, (bool success) => { });
        }

        Social.ReportProgress("DROP_IN_WATER_ACHIEVEMENT_ID", InsCommonAchievement.Ins.ach_dropInWater, (bool success) => { });
        if (InsCommonAchievement.Ins.ach_countPushMan < 1)//browneye업적이 미달했을경우 버그로 인하여 100을주입
        {
            Social.ReportProgress("PUSH_MAN_FALLBACK_ACHIEVEMENT_ID", 100, (bool success) => { });
        }
        else
        {            
            Social.ReportProgress("PUSH_MAN_ACHIEVEMENT_ID", InsCommonAchievement.Ins.ach_countPushMan, (bool success) => { });
        }
        Social.ReportProgress("USE_WING_ACHIEVEMENT_ID", InsCommonAchievement.Ins.ach_useWing, (bool success) => { });


    }



    /// <summary>
    /// Runs once when the lobby loads. The returning-from-a-game path ends in an early return, so
    /// the sign-in label, permission checks and turnOffCanvas(0) below run only on the other paths.
    /// </summary>
    void Start()
    {
        // controllerTextChange also writes the sign-in button label, so LanguageDictionary.Ins and
        // the GoogleLogin_Button object must already exist here.
        controllerTextChange();
        MainButton.SetActive(false);
        // Gives icon 0 the enlarged, highlighted look that matches currentMenu starting at 0.
        // iconAnimaitonScale later shrinks it by 0.2 in total when another menu is chosen.
        MainIconList[0].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        MainIconList[0].GetComponent<Image>().color = IconColor[0];
        MainIconName[0].GetComponent<Text>().color = IconColor[0];



        initQulitySetting();


        // Clears rank mode and mini game mode, so that leaving any mode through the lobby starts
        // from normal play.
        InsDonDestroy.Ins.aIsRankMode = false;
        InsNonGameData.Ins.aisMiniGameMode1 = false;

        //튜토리얼/플레이 시 설정할 스텝 초기화
        InsDonDestroy.Ins.aSelectedStepIndex = 1;


        // On the first run, the flag is saved before the cartoon opens, so the cartoon appears
        // once even if the app closes during it. This branch skips the sound icon labels and
        // achievement reporting.
        if (!InsNonGameData.Ins.ShowIntroCartoon)
        {
            AudioController.PlayMusic("StartScreenBg");
            InsNonGameData.Ins.ShowIntroCartoon = true;
            SaveAndLoadData.InsSaveLoad.saveAll();
            Cartoons.SetActive(true);

            TapjoyUnity.Tapjoy.TrackEvent("Game Initialization_CartoonOn", 0);
        }

        else
        {
            // Applies the saved music and effect toggles and syncs the settings icons with them.
            if (InsCommon.Ins.isBgSoundFunc)
            {
                IconText[0].text = "O";
                AudioController.PlayMusic("StartScreenBg");
            }
            else
            {
                IconText[0].text = "X";
                AudioController.Stop("StartScreenBg", 0.3f);
            }

            if (InsCommon.Ins.isBeepSoundFunc)
            {
                IconText[1].text = "O";
                AudioController.SetCategoryVolume("SFX", 1);
            }
            else
            {
                IconText[1].text = "X";
                AudioController.SetCategoryVolume("SFX", 0);
            }

            if (Social.localUser.authenticated)
            {
                Achievement();
            }
        }



        // IsStart is set by playBtn, so a lobby load after a game skips the menus. It goes
        // straight to stage select behind the loading screen.
        if (InsDonDestroy.Ins.IsStart)
        {

            string currentTipText = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();
            GameObject LoadingSet = GameObject.Find("LoadingSet").gameObject;
            // Children 4 and 5 of the loading panel are two Text labels, and both receive the same
            // tip.
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = currentTipText;
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = currentTipText;
            // Korean and English use KoreanFont; every other language uses NormalFont. The same
            // rule is repeated wherever the sign-in label font is set.
            if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
            {
                LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;

            }
            else
            {
                LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            }

            LoadingSet.transform.GetChild(0).gameObject.SetActive(true);

            playBtn();

            //Win a Game

            if (InsDonDestroy.Ins.IsWinAStage)
            {

                // Interstitials are considered only after a won stage; OpenAdMob clears the flag
                // again.
                OpenAdMob();
            }
            return;
        }
		//구글
		else
        {

            // When signed out, Start starts Google Play sign-in. It then sets up each cloud load
            // button if it is present. The authentication check is read again after the login
            // call. When still signed out, the button is disabled and its child 7 is shown. When
            // signed in, the manager checks for a saved file, or the button is disabled if the
            // manager is absent.
            if (!Social.localUser.authenticated)
            {
                if (GameObject.Find("GooglePlayManager") != null)
                {
                    GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().InitGPGS();
                    GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().LoginGPGS();
                }

                if (GameObject.Find("GoogleLoad_Button_First") != null)
                {
                    if (!Social.localUser.authenticated)
                    {
                        GameObject.Find("GoogleLoad_Button_First").GetComponent<Button>().interactable = false;
                        GameObject.Find("GoogleLoad_Button_First").transform.GetChild(7).gameObject.SetActive(true);
                    }
                    else
                    {
                        if (GameObject.Find("GooglePlayManager") != null)
                            GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().lobbycheckFileExistenceRoutine();
                        else
                        {
                            GameObject.Find("GoogleLoad_Button_First").GetComponent<Button>().interactable = false;
                            GameObject.Find("GoogleLoad_Button_First").transform.GetChild(7).gameObject.SetActive(true);
                        }
                    }
                }

                if (GameObject.Find("GoogleLoad_Button") != null)
                {
                    if (!Social.localUser.authenticated)
                    {
                        GameObject.Find("GoogleLoad_Button").GetComponent<Button>().interactable = false;
                        GameObject.Find("GoogleLoad_Button").transform.GetChild(7).gameObject.SetActive(true);
                    }
                    else
                    {
                        if (GameObject.Find("GooglePlayManager") != null)
                            GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().lobbycheckFileExistenceRoutine();
                        else
                        {
                            GameObject.Find("GoogleLoad_Button").GetComponent<Button>().interactable = false;
                            GameObject.Find("GoogleLoad_Button").transform.GetChild(7).gameObject.SetActive(true);
                        }

                    }
                }
            }
        }


        // The label shows "logout" text when signed in and "login" text when not. The lookup is
        // keyed by the language's int value and falls back to the English entry when the language
        // has no key.
        if (Social.localUser.authenticated)
        {
            if (LanguageDictionary.Ins.aGoolglePlayLogout.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)InsDonDestroy.Ins.SystemLanguage_];
            }
            else
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)SystemLanguage.English];
            }
        }
        else
        {
            if (LanguageDictionary.Ins.aGoolglePlayLogin.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)InsDonDestroy.Ins.SystemLanguage_];
            }
            else
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)SystemLanguage.English];
            }
        }

        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
        {
            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }




        if (GameObject.Find("PermissionManager") != null)
        {
            GameObject.Find("PermissionManager").GetComponent<PermissionManager>().initPermissionCheck();

            GameObject.Find("PermissionManager").GetComponent<PermissionManager>().CheckPermissions();
        }

        // Ends on canvas 0, the stage select canvas, with all the others disabled.
        turnOffCanvas(0);
    }

    //힌트 뷰 온,오프  int item 1번 : 회복 get 2번 : Wind get 3번 : 키 get
    public void hintViewOn(int item)
    {
        if (item == 1)
        {
            if (HintHeart.activeSelf == true)
            {
                HintHeart.SetActive(false);
            }
            else
            {
                HintHeart.SetActive(true);
            }
        }
        if (item == 2)
        {
            if (HintWing.activeSelf == true)
            {
                HintWing.SetActive(false);
            }
            else
            {
                HintWing.SetActive(true);
            }
        }
        if (item == 3)
        {
            if (HintKey.activeSelf == true)
            {
                HintKey.SetActive(false);
            }
            else
            {
                HintKey.SetActive(true);
            }
        }
        if (item == 4)
        {
            if (HintHeart2.activeSelf == true)
            {
                HintHeart2.SetActive(false);
            }
            else
            {
                HintHeart2.SetActive(true);
            }
        }
        if (item == 5)
        {
            if (HintWing2.activeSelf == true)
            {
                HintWing2.SetActive(false);
            }
            else
            {
                HintWing2.SetActive(true);
            }
        }
        if (item == 6)
        {
            if (HintKey2.activeSelf == true)
            {
                HintKey2.SetActive(false);
            }
            else
            {
                HintKey2.SetActive(true);
            }
        }
        if (item == 7)
        {
            if (HintCoin.activeSelf == true)
            {
                HintCoin.SetActive(false);
            }
            else
            {
                HintCoin.SetActive(true);
            }
        }
    }

    //캔버스 모두 끔
    public void turnOffCanvas(int input)
    {
        for (int i = 0; i < CanvasSet.Length; i++)
        {
            CanvasSet[i].GetComponent<Canvas>().enabled = false;
            CanvasSet[i].GetComponent<CanvasScaler>().enabled = false;
        }
        CanvasSet[input].GetComponent<Canvas>().enabled = true;
        CanvasSet[input].GetComponent<CanvasScaler>().enabled = true;
    }

    void OnApplicationQuit()
    {

        // Saves only if the save singleton still exists, since objects can be torn down in any
        // order while quitting.
        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();

        }
    }
    //공지사항 닫기
    public void CloseComingSoon()
    {
        AudioController.Play("ButtonClose");
        ComingSoonView.SetActive(false);
    }

    //홈 버튼
    public void HomeBtn()
    {
        if (InsCommon.Ins.isBeepSoundFunc)
        {
            AudioController.Play("ButtonMain");
        }

        Lobby.SetActive(true);
        SelectStage.SetActive(false);
        SelectCharacter.SetActive(false);



        
    }

    /// <summary>
    /// Hides the first child of LogoSet_AtFirst 3.4 seconds after the coroutine starts.
    /// </summary>
    IEnumerator waitForLogo()
    {
        yield return new WaitForSeconds(3.4f);
        GameObject.Find("LogoSet_AtFirst").transform.GetChild(0).gameObject.SetActive(false);
    }

    public void AdmobPlay()
    {
        GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();

    }

    public void LoginGoogle()
    {

        if (GameObject.Find("GooglePlayManager") != null)
        {
            GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().LoginGPGS();
           
        }
    }

    public void LogoutGoogle()
    {

        if (GameObject.Find("GooglePlayManager") != null)
        {
            GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().Logout();

        }
    }

    /// <summary>
    /// Tries to sign in first if needed, but opens the achievements UI in both cases.
    /// </summary>
    public void Achive()
    {
        if (!Social.localUser.authenticated)
        {
            if (GameObject.Find("GooglePlayManager") != null)
            {
                GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().InitGPGS();
                GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().LoginGPGS();
            }
        }
        Social.ShowAchievementsUI();
    }

    //플레이 버튼
    public void playBtn()
    {
		
		// Hides DontDestroyObject if one is active; GameObject.Find only finds active objects, so
		// a second call finds nothing and skips this.
		if(GameObject.Find("DontDestroyObject") != null)
		{

		GameObject.Find("DontDestroyObject").SetActive(false);
			
		}

        


		
		
        SelectStage.SetActive(true);


        // The stage music key is built from the current scroll page: page 2 gives "Stg2BGM". The
        // track restarts only when music is on and that track is not already playing.
        int k = GameObject.Find("Stage Scroll Snap").GetComponent<HorizontalScrollSnap>()._currentPage;
        // Setting IsStart makes the next lobby load take the returning path in Start.
        InsDonDestroy.Ins.IsStart = true;
        if (InsCommon.Ins.isBeepSoundFunc)
        {
            AudioController.Play("ButtonMain");
        }
        AudioController.Stop("StartScreenBg");
        MainButton.SetActive(true);
        StageSet.transform.localPosition = new Vector3(0, 0, 0);

        if (InsCommon.Ins.isBgSoundFunc && !AudioController.IsPlaying("Stg" + k.ToString() + "BGM"))
        {
            AudioController.StopMusic();
            AudioController.PlayMusic("Stg" + k.ToString() + "BGM");
        }
        // The lobby is hidden here and again 0.1 s later by changeEffectLobbyToStage.
        // closeTempLoading hides the loading overlay after 1 s.
        Lobby.SetActive(false);
        StartCoroutine("changeEffectLobbyToStage");
        
        StartCoroutine("closeTempLoading");
    }

    IEnumerator changeEffectLobbyToStage()
    {
        yield return new WaitForSeconds(0.1f);
        Lobby.SetActive(false);
    }

    /// <summary>
    /// Waits 0.7 s, switches to canvas 1, then starts closeTempLoading, which removes the loading
    /// overlay 1 s later.
    /// </summary>
    IEnumerator changeEffectCenterBlock()
    {
        yield return new WaitForSeconds(0.7f);
        turnOffCanvas(1);
        StartCoroutine("closeTempLoading");
    }

    //로딩 화면 끔
    IEnumerator closeTempLoading()
    {
        yield return new WaitForSeconds(1.0f);
        GameObject.Find("LoadingSet").transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches back to canvas 0 after 0.7 s; stageBackButton runs it alongside
    /// changeEffectStageToLobby, so the canvas changes before the lobby reappears.
    /// </summary>
    IEnumerator changeEffectCenterBlock2()
    {
        yield return new WaitForSeconds(0.7f);
        turnOffCanvas(0);
    }

    /// <summary>
    /// Waits 1s, then slides StageSet off to x = 1300 before the lobby music (when on) and view return.
    /// </summary>
    IEnumerator changeEffectStageToLobby()
    {
        yield return new WaitForSeconds(1.0f);
        StageSet.transform.DOLocalMoveX(1300, 0.05f,false);
        yield return new WaitForSeconds(0.01f);
        if (InsCommon.Ins.isBgSoundFunc)
        {
            AudioController.PlayMusic("StartScreenBg");
        }
        Lobby.SetActive(true);
    }

    //스테이지 선택창에서 뒤로 돌아가는 버튼
    public void stageBackButton()
    {
        // Stops the lobby track at once; changeEffectStageToLobby starts it again after its 1 s
        // delay if music is on.
        if (InsCommon.Ins.isBeepSoundFunc)
        {
            AudioController.Play("ButtonMain");
        }

        AudioController.Stop("StartScreenBg");
        StartCoroutine("changeEffectStageToLobby");


        StartCoroutine("changeEffectCenterBlock2");
    }


    //스테이지 선택 버튼
    public void selectStageBtn()
    {
        // Stage select: it shows canvas 0 and starts the current stage's music only if that track
        // is not already playing, so an unchanged selection does not restart it.
        turnOffCanvas(0);
        if (InsCommon.Ins.isBgSoundFunc)
        {
            int k = GameObject.Find("Stage Scroll Snap").GetComponent<HorizontalScrollSnap>()._currentPage;

            if (!AudioController.IsPlaying("Stg" + k.ToString() + "BGM"))
            {
                AudioController.StopMusic();
                AudioController.Play("ButtonMain");
                AudioController.PlayMusic("Stg" + k.ToString() + "BGM");
            }
        }


        //튜토리얼 선택 화면 뒤로가기

        if (GameObject.Find("StageDetailSet") != null)
        {
            GameObject.Find("StageDetailSet").transform.GetChild(0).gameObject.SetActive(false);
        }

        //랭킹모드 선택 화면 뒤로가기

        if (GameObject.Find("RankModeSet") != null)
        {
            GameObject.Find("RankModeSet").transform.GetChild(0).gameObject.SetActive(false);
        }

        //랭킹 모드 배너 선택화면 뒤로가기

        if (GameObject.Find("RankTap") != null)
        {
            GameObject.Find("RankTap").transform.GetChild(0).gameObject.SetActive(false);
        }

        {
            // Unlike the checks above, this Find is not guarded, so the Stage Scroll Snap object
            // must be active here.
            GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
        }

        StageSet.transform.localPosition = new Vector3(0, 0, 0);
        CharacterSet.SetActive(true);
        // Both animation calls read the old currentMenu, so this order with the assignment last is
        // required.
        mainButtonAnimation(0);
        iconAnimation(currentMenu, 0);
        currentMenu = 0;


    }

    
    //Dotnwing 종료시키는 내부 코르틴
    IEnumerator DoStopCor(DOTweenAnimation DotweenObject)
    {
        
        // Pauses the tween and resumes it after 24 s. Real time is used, so a zero timeScale does
        // not stretch the wait. GetComponent picks the first DOTweenAnimation on that object,
        // which may differ from the one passed in.
        DotweenObject.GetComponent<DOTweenAnimation>().DOPause();
        yield return new WaitForSecondsRealtime(24f);
        DotweenObject.GetComponent<DOTweenAnimation>().DOPlay();
    }


    public void DoStopBackGroundAni(DOTweenAnimation DotweenObject)
    {
        StartCoroutine(DoStopCor(DotweenObject));
    }


    //캐릭터 선택 버튼
    public void selectCharBtn()
    {


        // Character select: it shows canvas 1 with the lobby track, applies lobby anti-aliasing,
        // and turns on the character camera and light. CharBackButton turns those off again.
        turnOffCanvas(1);
        if (InsCommon.Ins.isBgSoundFunc)
        {
            if (!AudioController.IsPlaying("StartScreenBg"))
            {
                AudioController.StopMusic();
                AudioController.Play("ButtonMain");
                AudioController.PlayMusic("StartScreenBg");
            }
        }

        if (GameObject.Find("InsDonDestroy") != null)
        {
            GameObject.Find("InsDonDestroy").GetComponent<InsDonDestroy>().setLobbyAntiAliasing();
        }



        if (GameObject.Find("StageDetailSet") != null)
        {
            GameObject.Find("StageDetailSet").transform.GetChild(0).gameObject.SetActive(false);
        }

        CharacterCamera.GetComponent<Camera>().enabled = true;
        CharacterLight.SetActive(true);
        CharacterSet.transform.localPosition = new Vector3(0, 0, 0);
        CharacterSet.SetActive(true);
        mainButtonAnimation(1);
        iconAnimation(currentMenu, 1);
        currentMenu = 1;
    }


    //멀티플레이 버튼
    public void selectMultiBtn()
    {
        // Multiplayer: it shows canvas 2, moves the multiplayer set to the origin and closes the
        // stage detail panel.
        turnOffCanvas(2);

        if (InsCommon.Ins.isBgSoundFunc)
        {
            if (!AudioController.IsPlaying("StartScreenBg"))
            {
                AudioController.StopMusic();
                AudioController.Play("ButtonMain");
                AudioController.PlayMusic("StartScreenBg");
            }
        }


        MultiPlay.transform.localPosition = new Vector3(0, 0, 0);

        if (GameObject.Find("StageDetailSet") != null)
        {
            GameObject.Find("StageDetailSet").transform.GetChild(0).gameObject.SetActive(false);
        }


        mainButtonAnimation(2);
        iconAnimation(currentMenu, 2);
        currentMenu = 2;
    }

    //상점 버튼
    public void selectInappShopBtn()
    {

        if (InsCommon.Ins.isBgSoundFunc)
        {
            if (!AudioController.IsPlaying("StartScreenBg"))
            {
                AudioController.StopMusic();
                AudioController.Play("ButtonMain");
                AudioController.PlayMusic("StartScreenBg");
            }
        }

        // Shop: it shows canvas 3 and asks InappManager to refresh its items each time the shop
        // opens. The InappManager object must be active.
        turnOffCanvas(3);
        GameObject.Find("InappManager").GetComponent<InappManager>().refreshItem();


        if (GameObject.Find("StageDetailSet") != null)
        {
            GameObject.Find("StageDetailSet").transform.GetChild(0).gameObject.SetActive(false);
        }

        InAppShopSet.transform.localPosition = new Vector3(0, 0, 0);
        mainButtonAnimation(3);
        iconAnimation(currentMenu, 3);
        currentMenu = 3;
    }
    
    //옵션버튼
    public void selectSettingBtn()
    {
        if (InsCommon.Ins.isBgSoundFunc)
        {
            if (!AudioController.IsPlaying("StartScreenBg"))
            {
                AudioController.StopMusic();
                AudioController.Play("ButtonMain");
                AudioController.PlayMusic("StartScreenBg");
            }
        }

        // Settings: it shows canvas 4, moves the stage set off to x 1300 and brings the settings
        // set to the origin.
        turnOffCanvas(4);


        StageSet.transform.localPosition = new Vector3(1300, 0, 0);
        SettingSet.transform.localPosition = new Vector3(0, 0, 0);
        if (GameObject.Find("StageDetailSet") != null)
        {
            GameObject.Find("StageDetailSet").transform.GetChild(0).gameObject.SetActive(false);
        }


        mainButtonAnimation(4);
        iconAnimation(currentMenu, 4);
        currentMenu = 4;
    }



    //아이콘 이동 관련 리와인딩
    public void rewindAnimation(DOTweenAnimation RewindObject)
    {
        // Resets the given tween to its start without playing it.
        RewindObject.DORewind();
    }
    //아이콘 이동 관련 리와인딩
    public void rewindSet(int num)
    {
        // num is used as the y position of the main button bar; x and z stay 0.
        MoveMainBtn.transform.localPosition = new Vector3(0,num, 0);
    }

    //메인 버튼 통제
    public void mainButtonAnimation(int nextMenuNum)
    {
        // For a real change it plays the tween whose id joins both numbers: going from menu 0 to
        // menu 3 plays id "03". MoveMainBtn's DOTweenAnimation needs an id for every such pair.
        // Choosing the current menu again replays that icon's own tween instead.
        if (nextMenuNum != currentMenu)
        {

            MoveMainBtn.GetComponent<DOTweenAnimation>().DOPlayById(currentMenu+""+nextMenuNum);
        }
        else
        {
            MainIconList[currentMenu].GetComponent<DOTweenAnimation>().DOPlay();
        }
    }


    //스케일 일시정지
    public void iconScaleStep(int num)
    {
        if (isScaleCheck)
        {
            MainIconList[num].GetComponent<DOTweenAnimation>().DOPause();
            isScaleCheck = false;
        }
        else
        {
            isScaleCheck = true;
        }
    }

    //아이콘 버튼 통제
    public void iconAnimation(int curNum, int nextNum)
    {
        StartCoroutine(iconAnimaitonScale(curNum, nextNum));
    }

    /// <summary>
    /// Runs 10 steps, each shrinking the old icon and growing the new one by 0.02, so each changes
    /// by 0.2 in total. Each step waits at least 0.01 s. Z is forced to 1. Colours swap only after
    /// the loop. Equal indices change nothing.
    /// </summary>
    IEnumerator iconAnimaitonScale(int curNum, int nextNum)
    {
        float tempMove = 3.2f;
        float tempScale = 0.02f;


        if (curNum != nextNum)
        {
            for (int i = 0; i < 10; i++)
            {
                MainIconList[curNum].transform.localScale = new Vector3(MainIconList[curNum].transform.localScale.x - tempScale, MainIconList[curNum].transform.localScale.y - tempScale, 1);

                MainIconList[nextNum].transform.localScale = new Vector3(MainIconList[nextNum].transform.localScale.x + tempScale, MainIconList[nextNum].transform.localScale.y + tempScale, 1);
                yield return new WaitForSeconds(0.01f);
            }
            MainIconList[curNum].GetComponent<Image>().color = new Color(1, 1, 1);
            MainIconList[nextNum].GetComponent<Image>().color = IconColor[0];
            MainIconName[curNum].GetComponent<Text>().color = new Color(1, 1, 1);
            MainIconName[nextNum].GetComponent<Text>().color = IconColor[0];
        }
    }

    //상점창에서 뒤로 돌아가는 버튼
    public void InAppBackButton()
    {
        // Leaving the shop: it shows canvas 1, hides the shop camera, returns the stage set to the
        // origin and parks the shop set at (-320, -750).
        turnOffCanvas(1);
        Debug.Log("buckbutton");
        AudioController.Play("ButtonMain");
        InAppShopCamera.SetActive(false);


        StageSet.transform.localPosition = new Vector3(0, 0, 0);
        InAppShopSet.transform.localPosition = new Vector3(-320, -750, 0);

        // When music is on, it comes back for the stage saved in CurrentPage, for example index 3
        // plays "Stg3BGM".
        string tempStageNameChar = "Stg";

        int tempSaveIndex = GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().CurrentPage;


        tempStageNameChar = tempStageNameChar + tempSaveIndex.ToString() + "BGM";
        if (InsCommon.Ins.isBgSoundFunc)
        {
            AudioController.PlayMusic(tempStageNameChar);
        }

    }



    //캐릭터 설정에서 뒤로 돌아가는 버튼
    public void CharBackButton()
    {
        turnOffCanvas(1);
        Debug.Log("buckbutton");
        AudioController.Play("ButtonMain");

        // Stops whatever is playing and hides the character camera and light before the stage
        // track is chosen from the saved scroll page, the same way InAppBackButton does.
        AudioController.StopMusic();
        CharacterCamera.GetComponent<Camera>().enabled = false;
        CharacterLight.SetActive(false);


        StageSet.transform.localPosition = new Vector3(0, 0, 0);
        CharacterSet.transform.localPosition = new Vector3(-320, -750, 0);

        string tempStageNameChar = "Stg";

        int tempSaveIndex = GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().CurrentPage;


        tempStageNameChar = tempStageNameChar + tempSaveIndex.ToString()+"BGM";
        if (InsCommon.Ins.isBgSoundFunc)
        {
            AudioController.PlayMusic(tempStageNameChar);
        }
    }


    //랭킹버튼
    public void rankingBtn()
    {
        AudioController.Play("ButtonMain");
        ComingSoonView.SetActive(true);
    }

    //상점 버튼(보물함 버튼)
    public void shopBtn()
    {
        AudioController.Play("ButtonMain");
        Shopping.SetActive(true);

        Lobby.SetActive(false);
    }

    //상점 뒤로가기 버튼
    public void shopCloseBtn()
    {
        AudioController.Play("ButtonMain");
        Shopping.SetActive(false);

        Lobby.SetActive(true);
    }

    //환경설정 버튼
    public void settingBtn()
    {
        AudioController.Play("ButtonMain");
        SettingView.SetActive(true);

    }



    //종료 버튼
    public void quitBtn()
    {
        AudioController.Play("ButtonMain");
        Application.Quit();
    }

    //환경설정 끄기 버튼
    public void settingCloseBtn()
    {
        AudioController.Play("ButtonClose");
        SettingView.SetActive(false);
    }

    //환경설정
    public void settingControl(int _SettingNum)
    {
        // Runs one settings action by number and plays the select sound. Cases 0 and 1 save at
        // once through SaveAndLoadData. Cases 4 and 5 write PlayerPrefs and then ask InsDonDestroy
        // to apply the new screen settings.
        AudioController.Play("ButtonSelect");
        switch (_SettingNum)
        {
            case 0:
                // Flips the stored music flag, updates icon 0 and starts or fades out the lobby
                // track to match.
                if (InsCommon.Ins.isBgSoundFunc == true)
                {
                    IconText[_SettingNum].text = "X";

                    InsCommon.Ins.isBgSoundChange(false);
                    AudioController.Stop("StartScreenBg", 0.3f);
                }
                else
                {
                    IconText[_SettingNum].text = "O";
                    InsCommon.Ins.isBgSoundChange(true);
                    AudioController.PlayMusic("StartScreenBg");
                }

                AudioController.Play("ButtonSelect");

                SaveAndLoadData.InsSaveLoad.saveAll();
                break;

            case 1:

                // Muting or unmuting the whole SFX category makes every effect follow this one
                // flag.
                if (InsCommon.Ins.isBeepSoundFunc == true)
                {
                    IconText[_SettingNum].text = "X";

                    InsCommon.Ins.isBeepSoundChange(false);
                    AudioController.SetCategoryVolume("SFX", 0);
                }
                else
                {
                    IconText[_SettingNum].text = "O";

                    InsCommon.Ins.isBeepSoundChange(true);
                    AudioController.SetCategoryVolume("SFX", 1);
                }

                AudioController.Play("ButtonSelect");
                SaveAndLoadData.InsSaveLoad.saveAll();
                break;

            //만화 보기
            case 2:
                Cartoons.SetActive(true);
                AudioController.Play("ButtonSelect");
                break;

            case 3:
                AudioController.Play("ButtonSelect");
                break;

            //퀄리티셋팅
            case 4:
                AudioController.Play("ButtonSelect");
                // Steps quality in a cycle. LOW_END goes to HIGH_END, which goes to MALI_450, then
                // GENESIS, then X_SERIES, then back to LOW_END; the labels are "2", "3", "4", "5"
                // and "1". An unset key counts as MALI_450. Because the checks are else-if, the
                // value just written is not matched again.
                if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.LOW_END)
                {
                    PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.HIGH_END);
                    QulityText.text = "2";
                }
                else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.HIGH_END)
                {
                    PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.MALI_450);
                    QulityText.text = "3";
                }
                else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.MALI_450)
                {
                    PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.GENESIS);
                    QulityText.text = "4";
                }
                else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.GENESIS)
                {
                    PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.X_SERIES);
                    QulityText.text = "5";
                }
                else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.X_SERIES)
                {
                    PlayerPrefs.SetInt("ApplyDevice", (int)DeviceQualityType.LOW_END);
                    QulityText.text = "1";
                }
                GameObject.Find("InsDonDestroy").GetComponent<InsDonDestroy>().screenResolution();

                break;

            case 5:

                AudioController.Play("ButtonSelect");

                // Cycles SAMPLE8 to OFF, OFF to MID, MID to SAMPLE2 and SAMPLE2 back to SAMPLE8,
                // labelled from "640x360" up to "2560x1440". A stored value matching none of the
                // four writes nothing.
                if (PlayerPrefs.GetInt("Resolution", 1) == (int)AntiAliasingType.ANTI_ALIASING_SAMPLE8)
                {
                    PlayerPrefs.SetInt("Resolution", (int)AntiAliasingType.ANTI_ALIASINGE_OFF);

                    ResolutinText.text = "640x360";
                }

                else if (PlayerPrefs.GetInt("Resolution", 1) == (int)AntiAliasingType.ANTI_ALIASINGE_OFF)
                {
                    PlayerPrefs.SetInt("Resolution", (int)AntiAliasingType.ANTI_ALIASINGE_MID);

                    ResolutinText.text = "1024x576";
                }

                else if (PlayerPrefs.GetInt("Resolution", 1) == (int)AntiAliasingType.ANTI_ALIASINGE_MID)
                {
                    PlayerPrefs.SetInt("Resolution", (int)AntiAliasingType.ANTI_ALIASING_SAMPLE2);

                    ResolutinText.text = "1280x720";
                }

                else if (PlayerPrefs.GetInt("Resolution", 1) == (int)AntiAliasingType.ANTI_ALIASING_SAMPLE2)
                {
                    PlayerPrefs.SetInt("Resolution", (int)AntiAliasingType.ANTI_ALIASING_SAMPLE8);

                    ResolutinText.text = "2560x1440";
                }






                GameObject.Find("InsDonDestroy").GetComponent<InsDonDestroy>().screenResolution();

                break;




            //구글플레이서비스 로그인/로그아웃
            case 6:
                AudioController.Play("ButtonSelect");
                // Signs in or out and at once shows the label for the opposite action, using the
                // same English fallback as Start. Nothing happens without a GooglePlayManager.
                if (GameObject.Find("GooglePlayManager") != null)
                {
                    if (Social.localUser.authenticated)
                    {
                        GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().Logout();

                        if (LanguageDictionary.Ins.aGoolglePlayLogin.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
                        {
                            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)InsDonDestroy.Ins.SystemLanguage_];
                        }
                        else
                        {
                            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)SystemLanguage.English];
                        }



                    }
                    else
                    {
                        GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().InitGPGS();
                        GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().LoginGPGS();

                        if (LanguageDictionary.Ins.aGoolglePlayLogout.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
                        {
                            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)InsDonDestroy.Ins.SystemLanguage_];
                        }
                        else
                        {
                            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)SystemLanguage.English];
                        }


                    }
                }

                break;

            //클라우드 저장
            case 7:
                AudioController.Play("ButtonSelect");
                if (GameObject.Find("GooglePlayManager") != null)
                {
                    GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().SaveToCloudButton();
                }
                break;

            //클라우드 로드
            case 8:
                AudioController.Play("ButtonSelect");
                if (GameObject.Find("GooglePlayManager") != null)
                {
                    GameObject.Find("GooglePlayManager").GetComponent<GooglePlayManager>().LoadFromCloud();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows or hides the controller panel and refreshes its labels, so they match the saved choice
    /// each time it opens.
    /// </summary>
    public void controllerView(bool OnOff)
    {
        ControllerView.SetActive(OnOff);
        controllerTextChange();
    }

    public void controllerSetting(int num)
    {
        // Stores the chosen scheme index, which controllerTextChange then reads to mark the
        // matching button.
        PlayerPrefs.SetInt("Controller", num);

        controllerTextChange();

    }

    /// <summary>
    /// Marks the saved controller index with the "selected" text and a gold colour, (208, 162, 12)
    /// out of 255. Every other index gets the "select" text in gray 159. It then reloads the
    /// joystick value, defaulting to 40, and refreshes the sign-in button label and font.
    /// </summary>
    void controllerTextChange()
    {

        for (int i = 0; i < ControllerText.Count; i++)
        {
            if (PlayerPrefs.GetInt("Controller", 0) == i)
            {
                if (LanguageDictionary.Ins.aSelectedLanguageDic.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
                {
                    ControllerText[i].text = LanguageDictionary.Ins.aSelectedLanguageDic[(int)InsDonDestroy.Ins.SystemLanguage_];
                }
                else
                {
                    ControllerText[i].text = LanguageDictionary.Ins.aSelectedLanguageDic[(int)SystemLanguage.English];
                }

               
                ControllerBtn[i].color = new Color(208.0f / 255, 162f / 255, 12f / 255, 1.0f);
            }
            else
            {
                if (LanguageDictionary.Ins.aSelectLanguageDic.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
                {
                    ControllerText[i].text = LanguageDictionary.Ins.aSelectLanguageDic[(int)InsDonDestroy.Ins.SystemLanguage_];
                }
                else
                {
                    ControllerText[i].text = LanguageDictionary.Ins.aSelectLanguageDic[(int)SystemLanguage.English];
                }

                
                ControllerBtn[i].color = new Color(159f/255, 159f / 255, 159f / 255, 1.0f);
            }


        }

        JoystickValueSlider.value = PlayerPrefs.GetInt("JoyStickValue",40);
        JoystickValueText.text = PlayerPrefs.GetInt("JoyStickValue", 40).ToString();

        if (Social.localUser.authenticated)
        {
            if (LanguageDictionary.Ins.aGoolglePlayLogout.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)InsDonDestroy.Ins.SystemLanguage_];
            }
            else
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)SystemLanguage.English];
            }
        }
        else
        {
            if (LanguageDictionary.Ins.aGoolglePlayLogin.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)InsDonDestroy.Ins.SystemLanguage_];
            }
            else
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)SystemLanguage.English];
            }
        }

        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
        {
            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }
    }

    public void changeJoystickValue(Slider input)
    {
        // Stores the slider value truncated but shows it rounded: 40.6 is stored as 40 but shown
        // as "41".
        PlayerPrefs.SetInt("JoyStickValue", (int)input.value);

        JoystickValueText.text = input.value.ToString("N0");
    }


    void initQulitySetting()
    {

        // Reads ApplyDevice with the same MALI_450 default as settingControl, so the label matches
        // what case 4 will cycle from.
        if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.LOW_END)
        {
            QulityText.text = "1";
        }
        else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.HIGH_END)
        {
            QulityText.text = "2";
        }
        else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.MALI_450)
        {
            QulityText.text = "3";
        }
        else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.GENESIS)
        {
            QulityText.text = "4";
        }
        else if (PlayerPrefs.GetInt("ApplyDevice", (int)DeviceQualityType.MALI_450) == (int)DeviceQualityType.X_SERIES)
        {
            QulityText.text = "5";
        }

        // Unlike case 5, the default here is -1, so with no saved value the resolution label is
        // left as it was.
        if (PlayerPrefs.GetInt("Resolution", -1) == (int)AntiAliasingType.ANTI_ALIASINGE_OFF)
        {
            ResolutinText.text = "640x360";
        }

        else if (PlayerPrefs.GetInt("Resolution", -1) == (int)AntiAliasingType.ANTI_ALIASINGE_MID)
        {
            ResolutinText.text = "1024x576";
        }

        else if (PlayerPrefs.GetInt("Resolution", -1) == (int)AntiAliasingType.ANTI_ALIASING_SAMPLE2)
        {
            ResolutinText.text = "1280x720";
        }

        else if (PlayerPrefs.GetInt("Resolution", -1) == (int)AntiAliasingType.ANTI_ALIASING_SAMPLE8)
        {
            ResolutinText.text = "2560x1440";
        }
    }

    public void TestloginIOS()
    {
        if (!Social.localUser.authenticated)
        {

            // Calls the platform's Social sign-in directly and only logs the result.
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log(" - Social:SingIn= " + success);
            });

            Debug.Log("로그인안되있어서로그인");
        }
    }

    public void cartoonClose()
    {
        Cartoons.SetActive(false);
    }


    //버튼 이펙트 - 사용 x
    public void btnEffect(int _btnNum)
    {
    }

    /// <summary>
    /// Each press closes only the first open popup in this order. The gamble view is closed through
    /// LobbyCharManager only when the new-character view is also open. The new-character view alone
    /// ignores the key. When nothing is open, the quit dialog opens. Each unguarded Find below
    /// expects its object to be active in the scene.
    /// </summary>
    void CheckBackspace()
    {
        if (GambleView.activeSelf && GetNewView.activeSelf)
        {           
            if (GameObject.Find("CharacterSet") != null)
            {
                GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().closeGembleScreen();
            }

            return;
        }
        else if (GetNewView.activeSelf)
        {
            return;
        }

        else if (NotKeyMessage.activeSelf)
        {
            NotKeyMessage.SetActive(false);
        }
        else
        {
            if (StageLockView.activeSelf)
            {
                GameObject.Find("StageManager").GetComponent<StageManager>().closeLockSet();
            }
            else
            {
                if (QuitView.activeSelf)
                {
                    QuitView.SetActive(false);
                }
                else
                {
                    //캐릭터 모두 구매시 화면 뒤로가기

                    if (AllBuyCharView.activeSelf)
                    {
                        AllBuyCharView.SetActive(false);
                    }
                    else
                    {
                        //설정 dailyView 뒤로가기

                        if (DailyRewardView.activeSelf)
                        {
                            // Closing the daily reward view plays the coin sound.
                            AudioController.Play("UseCoin");
                            DailyRewardView.SetActive(false);
                        }
                        else
                        {
                            //코인 부족 화면 뒤로가기

                            if (NotCoinMessage.activeSelf)
                            {
                                NotCoinMessage.SetActive(false);
                            }
                            else
                            {
                                //캐릭터 언락 화면
                                if (UnLockChar.activeSelf)
                                {
                                    // Refreshes the stage list before closing the unlock popup, so
                                    // a newly unlocked character shows in the stage items.
                                    if (GameObject.Find("Stage Scroll Snap") != null)
                                    {
                                        GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
                                    }
                                    UnLockChar.SetActive(false);
                                }
                                else
                                {
                                    //쿠폰 뒤로가기
                                    if (GameObject.Find("CouponGiftPopup").transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        GameObject.Find("CouponGiftPopup").transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                    else
                                    if (GameObject.Find("CouponGiftPopup").transform.GetChild(1).gameObject.activeSelf)
                                    {
                                        GameObject.Find("CouponGiftPopup").transform.GetChild(1).gameObject.SetActive(false);
                                    }
                                    else
                                    if (GameObject.Find("CouponGiftPopup").transform.GetChild(2).gameObject.activeSelf)
                                    {
                                        GameObject.Find("CouponGiftPopup").transform.GetChild(2).gameObject.SetActive(false);
                                    }
                                    else
                                    if (GameObject.Find("CouponPopup").transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        GameObject.Find("CouponPopup").transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                    else

                                    //승급제 팁 뒤로가기

                                    if (GameObject.Find("RankTip").transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        GameObject.Find("RankTip").transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                    else

                                    //승급제 닉네임 설정 뒤로가기

                                    if (GameObject.Find("RankNicknameSetting").transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        GameObject.Find("RankNicknameSetting").transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                    else 

                                        //미니게임 보상 획득 뒤로가기

                                        if (GameObject.Find("MiniGameMode2RewardView").transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        GameObject.Find("MiniGameMode2RewardView").transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                    else



                                        //추가 스테이지 버튼 누를 시 뒤로가기

                                        if (GameObject.Find("AdditiveStageCantDownSet").transform.GetChild(0).gameObject.activeSelf)
                                    {
                                        GameObject.Find("AdditiveStageCantDownSet").transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                    else
                                    //만화 화면 뒤로가기
                                    if (Cartoons.activeSelf)
                                    {
                                        cartoonClose();
                                    }
                                    else
                                    {
                                        //컨트롤러 설정창 뒤로가기 js
                                        if (ControllerView.activeSelf)
                                        {
                                            ControllerView.SetActive(false);
                                        }
                                        else
                                        {
                                            //컨트롤러 초기화 창 뒤로가기 js
                                            if (InitController.activeSelf)
                                            {
                                                InitController.SetActive(false);
                                            }
                                            else
                                            {


                                                //추가 다운로드 화면 뒤로가기
                                                if (GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.activeSelf)
                                                {
                                                    GameObject.Find("AdditiveDownloadScene").transform.GetChild(0).gameObject.SetActive(false);
                                                }
                                                else

                                                    //인터넷 연결 없음 화면 뒤로가기
                                                    if (GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.activeSelf)
                                                {
                                                    GameObject.Find("NoInternetConnection").transform.GetChild(0).gameObject.SetActive(false);
                                                }
                                                else

                                                    //급속충전 공지 화면 뒤로가기
                                                    if (GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.activeSelf)
                                                {
                                                    GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.SetActive(false);
                                                }
                                                else

                                                    //광고 실패 시 뒤로가기
                                                    if (GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.activeSelf)
                                                {
                                                    GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.SetActive(false);
                                                }
                                                else
                                                    if (GameObject.Find("StageManager").GetComponent<StageManager>().NotEnoughCharacter.activeSelf)
                                                {
                                                    GameObject.Find("StageManager").GetComponent<StageManager>().NotEnoughCharacter.SetActive(false);
                                                }
                                                else
                                                    if (GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().GetaTempCharNotice.activeSelf)
                                                {
                                                    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().GetaTempCharNotice.SetActive(false);
                                                }
                                               
                                                else
                                                    if (GameObject.Find("LanguageSelectPopUp").transform.GetChild(0).gameObject.activeSelf)
                                                {
                                                    GameObject.Find("LanguageSelectPopUp").transform.GetChild(0).gameObject.SetActive(false);
                                                }                                              
                                                else
                                                {
                                                    QuitView.SetActive(true);
                                                }
                                            }
                                        }

                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Changes stored goods by fixed amounts. 0 and 1 add or remove 10 hearts, 2 and 3 add or
    /// remove 1000 coins, and 4 and 5 add or remove 10 keys. 6 marks characters 1 to
    /// TotalCharacterNumber as purchased. 7 adds 100 revive goods and 8 removes 10. Other values do
    /// nothing.
    /// </summary>
    public void DevelopButton(int num)
    {
        //인조하트 10개 생성
        if (num == 0)
        {
            InsCommon.Ins.changeHeart(10);
        }
        //인조하트 10개 삭제
        else if (num == 1)
        {
            InsCommon.Ins.changeHeart(-10);
        }

        //코인 1000개 생성
        else if (num == 2)
        {
            InsCommon.Ins.changeTotalCoin(1000);
        }

        //코인 1000개 삭제
        else if (num == 3)
        {
            InsCommon.Ins.changeTotalCoin(-1000);
        }

        //키 10개 생성
        else if (num == 4)
        {
            InsCommon.Ins.changeTotalKey(10);
        }


        //키 10개 삭제
        else if (num == 5)
        {
            InsCommon.Ins.changeTotalKey(-10);
        }

        //캐릭터 모두 언락 버튼
        else if (num == 6)
        {
            for (int i = 1; i <= GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().TotalCharacterNumber; i++)
            {
                InsCommon.Ins.changePurchasedCharacter(i);
            }
        }

        //부활 젬 생성
        else if (num == 7)
        {
            InsCommon.Ins.changeReviveGoods(100);
        }
        //부활 젬 삭제
        else if (num == 8)
        {
            InsCommon.Ins.changeReviveGoods(-10);
        }
    }


    public void openLanguageOption()
    {
        LanSet.SetActive(true);
    }

    /// <summary>
    /// Maps 0 to 4 to English, Japanese, Spanish, Chinese and Korean, and any other value to
    /// English. It then relabels the sign-in button with the same fallback and font rule as Start
    /// and raises OnChange for the other screens.
    /// </summary>
    public void changeLanguage(int num)
    {
        int oldLangauge = (int)InsDonDestroy.Ins.SystemLanguage_;

        if (num == 0)
        {
            Debug.Log("ChangeEnglish");
            InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.English;
        }
        else if (num == 1)
        {
            Debug.Log("ChangeJapanese");
            InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.Japanese;
        }
        else if (num == 2)
        {
            Debug.Log("ChangeSpanish");
            InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.Spanish;
        }
        else if (num == 3)
        {
            Debug.Log("ChangeChinese");
            InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.Chinese;
        }
        else if (num == 4)
        {
            Debug.Log("ChangeKorean");
            InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.Korean;
        }
        else
        {
            InsDonDestroy.Ins.SystemLanguage_ = SystemLanguage.English;
        }

        if (Social.localUser.authenticated)
        {
            if (LanguageDictionary.Ins.aGoolglePlayLogout.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)InsDonDestroy.Ins.SystemLanguage_];
            }
            else
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogout[(int)SystemLanguage.English];
            }
        }
        else
        {
            if (LanguageDictionary.Ins.aGoolglePlayLogin.ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)InsDonDestroy.Ins.SystemLanguage_];
            }
            else
            {
                GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().text = LanguageDictionary.Ins.aGoolglePlayLogin[(int)SystemLanguage.English];
            }
        }

        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
        {
            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            GameObject.Find("GoogleLogin_Button").gameObject.transform.GetChild(5).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }



        if (OnChange != null)
        {
            Debug.Log("OnChange");
            OnChange();
        }
    }

    //프리미엄 상품 구매시 광고 패스
    void OpenAdMob()
    {

        // Bundle buyers see no ad. This early return also leaves IsWinAStage set.
        if (InsNonGameData.Ins.aIsBuyBundleProduct)
        {
            return;
        }


        //AdMob 

        Debug.Log("Win a Game / Play Admob");


        // With IsVungleFirst set and placement 2 ready, a roll of 0 to 999 below 300 plays Vungle,
        // a 30% chance; otherwise AdMob shows an interstitial. Every path that shows an ad sets
        // AdMobValue to 1 and resets AdmobPlayIntervalStartTime_ to 0.
        if(InsDonDestroy.Ins.IsVungleFirst)
        {



            if (GameObject.Find("VungleADSManager") != null)
            {

                if (Vungle.isAdvertAvailable(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[2]))
                {

                int tempRandomValue = UnityEngine.Random.Range(0, 1000);

                        if (tempRandomValue < 300)
                        {



                            GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().onPlayPlacement2();
                            PlayerPrefs.SetInt("AdMobValue", 1);
                            InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                        }
                        else if (GameObject.Find("AdmobManager") != null)
                        {
                            GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();
                            
                            PlayerPrefs.SetInt("AdMobValue", 1);
                            InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                        }
                   


                }

                else if (GameObject.Find("AdmobManager") != null)
                {
                    GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();

                    PlayerPrefs.SetInt("AdMobValue", 1);
                    InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
                }
            }
            else if (GameObject.Find("AdmobManager") != null)
            {
                GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();

                PlayerPrefs.SetInt("AdMobValue", 1);
                InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
            }

        }
        else if (GameObject.Find("AdmobManager") != null)
        {
            GameObject.Find("AdmobManager").GetComponent<AdmobManager>().ShowInterstitialAd();

            PlayerPrefs.SetInt("AdMobValue", 1);
            InsDonDestroy.Ins.AdmobPlayIntervalStartTime_ = 0;
        }

        // Clears the win flag so the next lobby load does not show another ad for the same game.
        InsDonDestroy.Ins.IsWinAStage = false;
    }
}
