/*
 * Ends a stage when the object named Player reaches this trigger while alive. It turns off touch
 * controls and camera follow, sends the player running and can glide the camera to a fixed pose.
 * It banks the coins and either saves the stage result or, in rank mode, posts rank data. Outside
 * rank mode it also records Tapjoy analytics. Six seconds later openClearSet shows the clear
 * screen, awards keys on a first clear and resets the coin and crown counters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class EndTrigger : MonoBehaviour {

    public GameObject MobileCanvas;
    public GameObject GameClearSet;
    public GameObject GameClearPerText;
    public GameObject OxygenTankText;

    public bool LockCameraPosAndRotate;
    public Vector3 LockCameraPos;
    public Vector3 LockCameraRotate;

    public float MovingTime;

    public float SplitAmount;

    public GameObject Review;

    private string[] StageClearId = new string[]{"ACHIEVEMENT_ID_STAGE_01", "ACHIEVEMENT_ID_STAGE_02", "ACHIEVEMENT_ID_STAGE_03", "ACHIEVEMENT_ID_STAGE_04", "ACHIEVEMENT_ID_STAGE_05", "ACHIEVEMENT_ID_STAGE_06"};

	// Use this for initialization
	void Start () {
	    // The inspector value of GameClearSet is replaced by this scene search, so an object named
	    // InGameUIWinSet must exist when Start runs.
	    GameClearSet = GameObject.Find("InGameUIWinSet").gameObject;
	}

	void OnTriggerEnter (Collider input) {
        // The player is matched by object name, not by tag, and a player whose Health reports
        // IsDead is ignored.
        if(input.name == "Player"){
             if(input.GetComponent<Health>().IsDead){
                   return;
              }
            loadAdmob();

            InsDonDestroy.Ins.IsWinAStage =true;

            GameObject.Find("DualTouchControls").GetComponent<Canvas>().enabled=false;
            GameObject.Find("Main Camera").GetComponent<CameraFollow>().enabled=false;
            GameObject.Find("Player").GetComponent<PlayerMove>().IsFly = false;
            GameObject.Find("Player").GetComponent<PlayerMove>().startRunToGlass();
            AudioController.Play("Clear");
            if(LockCameraPosAndRotate){

                StartCoroutine(moveCameraPos());
            }

            // Coins are added to the total here. The counters themselves are reset only in
            // openClearSet, after the clear screen has shown them.
            InsCommon.Ins.changeTotalCoin(SpawnManager.Ins.CoinNumber);
            int SelectedStageIndex = InsCommon.Ins.aSelectedStageIndex;
            if(InsDonDestroy.Ins.aIsRankMode){
                GameObject.Find("Player").GetComponent<Health>().aIsPassEndTrigger = true;
                GameObject.Find("Player").GetComponent<Health>().postRankData();
            }else{
                   InsNonGameData.Ins.setIntergrationStageCoin(SelectedStageIndex,SpawnManager.Ins.CoinNumber);
                   InsNonGameData.Ins.setIntergrationStageCrown(SelectedStageIndex,SpawnManager.Ins.CrownNumber);
                   // Outside rank mode the stage is stored with this run's coins and crowns and a
                   // progress of 1.0, the value the clear screen shows as 100%.
                   InsNonGameData.Ins.setIntergrationStagePercent(SelectedStageIndex,1.0f);
            }

            if(InsDonDestroy.Ins.aIsRankMode){

            }else{
                #region Tapjoy
                // Each analytics block runs only if an object named InsDonDestroy is in the scene.
                if (GameObject.Find("InsDonDestroy") != null)
                {
                    TapjoyUnity.Tapjoy.TrackEvent(InsDonDestroy.Ins.SceneNames_OrderbyIndex[InsCommon.Ins.aSelectedStageIndex] +" / Step : "+ InsDonDestroy.Ins.aSelectedStepIndex + " / Mode : " + InsDonDestroy.Ins.aStageLevel + "_Clear");
                }
                if (GameObject.Find("InsDonDestroy") != null)
                {
                    // One flag array holds first-clear flags for all stage levels. Level 0 uses
                    // the stage index, level 1 adds 100 and any other level adds 200, so stage 3
                    // on level 1 uses slot 103. An event is sent only while its flag is false, and
                    // then the flag is set.
                    if (InsDonDestroy.Ins.aStageLevel == 0)
                    {
                        if (!InsTapjoyData.Ins.DidIFirstClearStep1[InsCommon.Ins.aSelectedStageIndex])
                        {
                            TapjoyUnity.Tapjoy.TrackEvent("스테이지 첫 클리어", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, "모드 : " + "연습");
                            InsTapjoyData.Ins.DidIFirstClearStep1[InsCommon.Ins.aSelectedStageIndex] = true;
                        }
                    }
                    else if (InsDonDestroy.Ins.aStageLevel == 1)
                    {
                        if (!InsTapjoyData.Ins.DidIFirstClearStep1[InsCommon.Ins.aSelectedStageIndex + 100])
                        {
                            TapjoyUnity.Tapjoy.TrackEvent("스테이지 첫 클리어", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, "모드 : " + "기본");
                            InsTapjoyData.Ins.DidIFirstClearStep1[InsCommon.Ins.aSelectedStageIndex + 100] = true;
                        }
                    }
                    else 
                    {
                        if (!InsTapjoyData.Ins.DidIFirstClearStep1[InsCommon.Ins.aSelectedStageIndex + 200])
                        {
                            TapjoyUnity.Tapjoy.TrackEvent("스테이지 첫 클리어", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, "모드 : " + "도전");
                            InsTapjoyData.Ins.DidIFirstClearStep1[InsCommon.Ins.aSelectedStageIndex + 200] = true;
                        }
                    }

                    // Goes through the stage's 20 checkpoints, each worth (i + 1) * 5 percent, so
                    // i = 0 is 5% and i = 19 is 100%. Any checkpoint not yet sent is tracked and
                    // then flagged. Stage indexes above 11 leave the loop at once.
                    for (int i = 0; i < 20 ; i++)
                    {
                        if (InsCommon.Ins.aSelectedStageIndex > 11)
                        {
                            break;
                        }
                        if (InsTapjoyData.Ins.SendThemeStep1PointPassList[InsCommon.Ins.aSelectedStageIndex][i] == false)
                        {
                                TapjoyUnity.Tapjoy.TrackEvent("스테이지 퍼센트 첫 통과", InsDonDestroy.Ins.StageInformList[InsCommon.Ins.aSelectedStageIndex].StageTitle_ + " / 단계 : " + 1, ((i + 1) * 5).ToString() + " 퍼센트 통과");
                                InsTapjoyData.Ins.SendThemeStep1PointPassList[InsCommon.Ins.aSelectedStageIndex][i] = true;
                        }
                    }
                }
                #endregion Tapjoy
            }

            StartCoroutine("openClearSet");
        }
    }


    /// <summary>
    /// Waits six seconds, then fills in and opens either the rank-mode clear panel or the normal
    /// one. The normal panel shows a first-clear marker and gives 2 keys only for a first clear. On
    /// that first clear, stage index 8 also opens Review when it is assigned.
    /// </summary>
    IEnumerator openClearSet(){

        yield return new WaitForSeconds(6.0f);
        AudioController.Play("ChallengeSound");
        if(InsDonDestroy.Ins.aIsRankMode){
            if(GameObject.Find("RankModeUIClearSet") != null){
                GameObject RankModeUIClearSet =  GameObject.Find("RankModeUIClearSet");   
                // The rank panel is the first child of RankModeUIClearSet, and its values are set
                // before it is activated.
                RankModeInGameClearSet Rank = RankModeUIClearSet.transform.GetChild(0).gameObject.GetComponent<RankModeInGameClearSet>();
                Rank.aProgress = 100;
                Rank.aCoin = SpawnManager.Ins.CoinNumber;
                Rank.aCrown = SpawnManager.Ins.CrownNumber;
                RankModeUIClearSet.transform.GetChild(0).gameObject.SetActive(true);
              
            }
        }else{

          GameClearSet.transform.GetChild(0).gameObject.SetActive(true);
          GameObject.Find("ProgressTextForWin").GetComponent<Text>().text = "100%";
          GameObject.Find("CoinTextForWin").GetComponent<Text>().text = "" + SpawnManager.Ins.CoinNumber;
          GameObject.Find("CoronaTextForWin").GetComponent<Text>().text = "" + SpawnManager.Ins.CrownNumber;
                int SelectedStageIndex = InsCommon.Ins.aSelectedStageIndex;
                // The clear flag is read here before it is set below, so this branch sees only the
                // first clear of the stage.
                if(!InsNonGameData.Ins.getIntergrationStageClear(SelectedStageIndex)){
                    GameClearSet.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
                    InsCommon.Ins.changeTotalKey(2);
                    if (InsCommon.Ins.aSelectedStageIndex == 8 && Review !=null)
                    {
                        Review.SetActive(true);
                    }
                }else{
                    GameClearSet.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
                }
                InsNonGameData.Ins.setIntergrationStageClear(SelectedStageIndex, true);
        }

        // The counters are reset only after both panels have read them.
        SpawnManager.Ins.CoinNumber = 0;
        SpawnManager.Ins.CrownNumber = 0;

         InsDonDestroy.Ins.aIsInGamePlaying = false;
    }


        /// <summary>
        /// Moves the camera to LockCameraPos in SplitAmount equal jumps, one every MovingTime /
        /// SplitAmount seconds. For example, MovingTime 2 and SplitAmount 4 move a quarter of the
        /// distance every 0.5 s and finish after four jumps.
        /// </summary>
        IEnumerator moveCameraPos(){
            float t =0;
            float TmpSplitedMovingTime = MovingTime / SplitAmount;
            float SpendedTime = 0f;

    
            GameObject TmpCamera = GameObject.Find("Main Camera");

            // A zero axis in LockCameraPos means the camera keeps its current value on that axis.
            // The field itself is overwritten.
            if(LockCameraPos.x==0||LockCameraPos.y==0||LockCameraPos.z==0){
                if(LockCameraPos.x==0){
                    LockCameraPos.x = TmpCamera.transform.position.x;
                }
                if(LockCameraPos.y==0){
                    LockCameraPos.y = TmpCamera.transform.position.y;
                }
                if(LockCameraPos.z==0){
                    LockCameraPos.z = TmpCamera.transform.position.z;
                }
            }

            float PosXGap  = LockCameraPos.x-TmpCamera.transform.position.x;
            float PosYGap  = LockCameraPos.y-TmpCamera.transform.position.y;
            float PosZGap  = LockCameraPos.z-TmpCamera.transform.position.z;
            float SplitedPosXGap = PosXGap / SplitAmount;
            float SplitedPosYGap = PosYGap / SplitAmount;
            float SplitedPosZGap = PosZGap / SplitAmount;

            while (MovingTime > SpendedTime) {        
                t += Time.deltaTime;
                // Leftover time carries over in t, so a long frame's time is kept, yet at most one
                // jump happens per frame.
                if (t >= TmpSplitedMovingTime) {
                    SpendedTime += TmpSplitedMovingTime;
                    t -= TmpSplitedMovingTime;
                    TmpCamera.transform.position = new Vector3(TmpCamera.transform.position.x + SplitedPosXGap, TmpCamera.transform.position.y + SplitedPosYGap, TmpCamera.transform.position.z + SplitedPosZGap);
                    // Each jump also starts a 2-second local rotation tween toward
                    // LockCameraRotate.
                    TmpCamera.transform.DOLocalRotate(LockCameraRotate, 2,RotateMode.Fast);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Returns at once if the bundle product was bought. Otherwise, when Vungle is set to go
        /// first, it preloads the Vungle placement at index 2 of the manager's list. Then it has
        /// AdmobManager prepare its ads. Each step runs only if its manager object exists.
        /// </summary>
        public void loadAdmob(){
            if(InsNonGameData.Ins.aIsBuyBundleProduct){
                return;
             }

            if(InsDonDestroy.Ins.IsVungleFirst){
                if(GameObject.Find("VungleADSManager")!=null){
                    Vungle.loadAd(GameObject.Find("VungleADSManager").GetComponent<VungleADSManager>().aplacementIdList[2]);
                }
            }
            if(GameObject.Find("AdmobManager")!=null){
                 GameObject.Find("AdmobManager").GetComponent<AdmobManager>().InitialAdsBeforeShow();
            }
        }

}
