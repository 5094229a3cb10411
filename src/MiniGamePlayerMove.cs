/*
 * Drives the player of a mini game that runs along one axis. Awake tags the object, builds its
 * floor-ray origins and loads the selected character's skin, animator layer and sounds. Update
 * handles jump input, the escape-key menu states and the grounded check. FixedUpdate pushes the
 * body along z through CharacterMotor and feeds the animator. Start launches a coroutine that
 * turns the player's position between start and end markers into a progress percent and a
 * best-score popup every half second. Other objects freeze and release the player through
 * fixPlayer, sleepPlayer and awakePlayer, and the home path saves before loading a scene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using TapjoyUnity;

/// <summary>
/// CharacterMotor does the actual moving and Rigidbody takes the jump impulses, so Unity adds both
/// whenever this component is attached.
/// </summary>
[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(Rigidbody))]
public class MiniGamePlayerMove : MonoBehaviour {

    public bool sidescroller = false;
    /// <summary>
    /// Its yaw sets screenMovementSpace in Update, and its CameraFollow component is rewound and
    /// re-enabled by readyPlayer and readyRevivePlayer.
    /// </summary>
    public Transform mainCam;
    /// <summary>
    /// Each child becomes one downward ray origin in IsGrounded; it must be assigned before Awake,
    /// which reads childCount.
    /// </summary>
    public Transform floorChecks;
    [HideInInspector]
    public int onEnemyBounce = 0;
    public Animator animator;

    [Header("Movement Settings")]
    public float accel = 70f;
    /// <summary>
    /// The air values are picked in Update whenever grounded is false.
    /// </summary>
    public float airAccel = 18f;
    public float decel = 7.6f;
    public float airDecel = 1.1f;
    [Range(0f, 5f)]
    public float rotateSpeed = 0.7f;
    [Range(0f, 5f)]
    public float airRotateSpeed = 0.4f;
    /// <summary>
    /// This cap is passed to ManageSpeed every physics step.
    /// </summary>
    public float maxSpeed = 9f;
    public float slopeLimit = 40f;
    public float slideAmount = 35f;
    public float movingPlatformFriction = 7.7f;

    [Header("Jump Settings")]
    public Vector3 jumpForce = new Vector3(0, 13, 0);
    public Vector3 secondJumpForce = new Vector3(0, 13, 0);
    public Vector3 thirdJumpForce = new Vector3(0, 13, 0);
    /// <summary>
    /// JumpCalculations compares this with groundedCount, which is a frame count, not seconds.
    /// </summary>
    public float jumpDelay = 0.1f;
    public float jumpLeniancy = 0.17f;
    /// <summary>
    /// Clamped to at most 2 in JumpCalculations; a jump fires only when it comes out as 0.
    /// </summary>
    private int onJump = 0;
    //is grounded?
    private bool grounded;
    private Transform[] floorCheckers;
    private Quaternion screenMovementSpace;
    private float airPressTime;
    //time since last grounded
    private float groundedCount;
    private float curAccel, curDecel, curRotateSpeed, slope;
    //input variables
    private Vector3 direction, moveDirection, screenMovementForward, screenMovementRight, movingObjSpeed = Vector3.zero;
    //component variables
    private CharacterMotor characterMotor;
    private Rigidbody rigid;

    public bool IsJumpKey;
    public int BoostCount;
    public int MaxBoostCount = 9;

    public float DefaultAutoSpeed;
    private float NowAutoSpeed;
    /// <summary>
    /// Works as a 0/1 switch: landing effects and sound play only while it is above 0.
    /// </summary>
    private float startRun;

    //게임클리어, 실패 했을때 뜨는 창.
    public GameObject StopScreen;

    /************** MINI GAME *****************/
    private bool IsRidePlatForm;
    public Slider StageGague;
    public GameObject StartPoint;
    /// <summary>
    /// StartPoint and EndPoint are used for progress only when StartPointList is empty, measured
    /// along z alone.
    /// </summary>
    public GameObject EndPoint;
    public GameObject DoorPoint;
    public Text NowProgressText;
    public Vector3 LastJumpPos;
    public GameObject[] DieDisplay;
    private int DieDisplayCount;
    public GameObject Cube;
    private bool IsOnBoat;
    public bool IsFly;
    private bool IsGameClear;
    /// <summary>
    /// The progress fraction written by displayProgress; it can fall below 0 or rise above 1, and
    /// calculateCheckPointDistance subtracts it.
    /// </summary>
    public float Stageper;
    /// <summary>
    /// A percent that only rises, and only while progress is past 10 percent.
    /// </summary>
    public float PreviousBest;
    public Text BestScoreText;
    public GameObject BestScoreSet;
    /// <summary>
    /// Latches after the first new-record popup so it shows once per run; Awake resets it.
    /// </summary>
    public bool IsNewRecord;
    public GameObject CoinEffect;
    private float v, h;
    private Vector3 j;
    private float dist;
    private bool IsOnIce;
    private bool isOnObject = false;
    public GameObject JointTarget;
    public bool IsJoint;
    /// <summary>
    /// Set by fixPlayer and reset to 0 by awakePlayer.
    /// </summary>
    public int SaveCollisionNumber;
    public GameObject CharacterSkin;
    public GameObject CameraPoint;
    /// <summary>
    /// Captured in Awake from child 3 so CameraPointRewind can restore it.
    /// </summary>
    public Vector3 CameraPointPos;

    public GameObject PlayerShadow;
    /// <summary>
    /// 심화 
    /// </summary>
    public List<GameObject> StartPointList;
    public List<GameObject> EndPointList;
    /// <summary>
    /// Picks the formula in calculateTotalDistanceWithSection; only 0, 1 and 2 are handled, and any
    /// other value yields 0.
    /// </summary>
    public int Section;
    private Vector3 SuperJumpForce = new Vector3(0, 13, 0);
    private bool IsSuperJump = false;
    private bool IsFrameKeep;
    private int NowFrameKeeper;
    private int MaxKeepingFrame = 5;
    /// <summary>
    /// While true, awakePlayer only shows the revive countdown and leaves the run state untouched.
    /// </summary>
    private bool IsPopupReviveSet = false;
    /// <summary>
    /// Taken in Start from the first child of child 2, which is also the shadow object.
    /// </summary>
    private ParticleSystem jumpEffect;
    public bool IsJellyDoubleJump = false;
    private bool IsAir;
    public GameObject JellyObject;
    public bool IsSwimJump = false;
    public GameObject SwimObject;
    public GameObject SwimBox;
    /// <summary>
    /// Stays -1 unless Start finds entries in StartPointList, in which case it becomes the sum of
    /// the segment lengths.
    /// </summary>
    public float TotalStgDistance = -1f;
    public bool ChargeGround;
    private bool CanJump = true;
    public bool IsHeliCopter = false;
    public GameObject HeliCopterObject;
    /// <summary>
    /// Reset to 0 by awakePlayer.
    /// </summary>
    public int GimBobJump;

    void Awake()
    {
        // StartBox and other collision checks identify the player by this tag, so it is forced
        // here.
        if (tag != "Player")
        {
            tag = "Player";
            Debug.LogWarning("PlayerMove script assigned to object without the tag 'Player', tag has been assigned automatically", transform);
        }

        //get and assign component variables
        characterMotor = GetComponent<CharacterMotor>();
        rigid = GetComponent<Rigidbody>();

        //get floor checks
        floorCheckers = new Transform[floorChecks.childCount];
        for (int i = 0; i < floorCheckers.Length; i++) {
            floorCheckers[i] = floorChecks.GetChild(i);
        }

        // Loads the prefab "CharSet/<index>" for the chosen character and parents it to this
        // transform as its last child, so the indices of the existing children stay as they were.
        GameObject SkinTemp = Instantiate(Resources.Load("CharSet/" + InsCommon.Ins.aSelectedCharacterIndex.ToString()) as GameObject, transform);

        // Same offset, rotation and scale as CharacterSkinRewind uses; the two must match.
        SkinTemp.transform.localPosition = new Vector3(0f, -0.465f, 0f);
        SkinTemp.transform.localRotation = Quaternion.identity;
        SkinTemp.transform.localScale = new Vector3(1.55f, 1.55f, 1.55f);

        animator = SkinTemp.GetComponent<Animator>();
        // Exactly one animator layer gets weight 1: character 0 uses layer 2 and character n uses
        // layer n + 6, so character 3 uses layer 9.
        if (InsCommon.Ins.aSelectedCharacterIndex != 0)
        {
            animatorAllo(InsCommon.Ins.aSelectedCharacterIndex + 6);
        }
        else
        {
            animatorAllo(2);
        }

        // Replaces the first clip of four shared audio items with per-character files; for
        // character 3 the path is "CharSound/A_3/A3_1" through "_4". Every later Play of those
        // names uses the new clips.
        AudioController.GetAudioItem("JumpUp").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_1") as AudioClip;
        AudioController.GetAudioItem("Die").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_2") as  AudioClip;
        AudioController.GetAudioItem("NewRecord").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_3") as AudioClip;
        AudioController.GetAudioItem("Clear").subItems[0].Clip = Resources.Load("CharSound/A_" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "/A" + InsCommon.Ins.aSelectedCharacterIndex.ToString() + "_4") as AudioClip;

        IsNewRecord = false;

        CharacterSkin = SkinTemp;
        // Relies on child order: child 3 is the camera point and child 2 the shadow.
        CameraPointPos = transform.GetChild(3).transform.localPosition;
        PlayerShadow = transform.GetChild(2).gameObject;

        // Needs an active "BestScoreAni" object in the scene; the text is that object's grandchild
        // at child 0, then child 1.
        BestScoreSet = GameObject.Find("BestScoreAni").gameObject;
        BestScoreText = GameObject.Find("BestScoreAni").transform.GetChild(0).GetChild(1).GetComponent<Text>();
    }

    #region CharacterAnimationAssignment
    /// <summary>
    /// Sets every layer to 0 except the one whose index equals CharNum; if CharNum is at or above
    /// layerCount, every layer ends at 0.
    /// </summary>
    private void animatorAllo(int CharNum)
    {
        for(int i = 0; i < animator.layerCount; i++)
        {
            if(CharNum == i)
            {
                animator.SetLayerWeight(i, 1);
            }
            else
            {
                animator.SetLayerWeight(i, 0);
            }
        }
    }
    #endregion

    public void Start()
    {
        // Must run before any Jump call, because Jump plays this effect without a null check.
        jumpEffect = gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();

        readyPlayer();

        // Each term is the straight 3D distance between a start and its end. Segments of 30 and 40
        // give TotalStgDistance 70.
        if (StartPointList.Count > 0)
        {
            TotalStgDistance = 0f;
            for(int i = 0; i < StartPointList.Count; i++)
            {
                float distanceX = Mathf.Pow(Mathf.Abs(StartPointList[i].transform.position.x - EndPointList[i].transform.position.x), 2);
                float distanceY = Mathf.Pow(Mathf.Abs(StartPointList[i].transform.position.y - EndPointList[i].transform.position.y), 2);
                float distanceZ = Mathf.Pow(Mathf.Abs(StartPointList[i].transform.position.z - EndPointList[i].transform.position.z), 2);

                float totalDistance = Mathf.Pow(distanceX + distanceY + distanceZ, 0.5f);

                TotalStgDistance += totalDistance;
            }
        }

        // Runs every half second until IsGameClear is set.
        StartCoroutine("displayProgress");

        InsNonGameData.Ins.aisMiniGameMode1 = true;
        Tapjoy.TrackEvent("MiniGameMode1_Start", 0);
    }

    /// <summary>
    /// Puts the skin back under the player with the local transform from Awake.
    /// </summary>
    public void CharacterSkinRewind()
    {
        CharacterSkin.transform.parent = gameObject.transform;
        CharacterSkin.transform.localPosition = new Vector3(0f, -0.465f, 0f);
        CharacterSkin.transform.localRotation = Quaternion.identity;
        CharacterSkin.transform.localScale = new Vector3(1.55f, 1.55f, 1.55f);
    }

    /// <summary>
    /// Reparents the camera point and restores the local position saved in Awake.
    /// </summary>
    public void CameraPointRewind()
    {
        CameraPoint.transform.parent = gameObject.transform;
        CameraPoint.transform.transform.localPosition = CameraPointPos;
    }

    public void disableShadow()
    {
        PlayerShadow.SetActive(false);
    }
    public void enableShadow()
    {
        PlayerShadow.SetActive(true);
    }

    /// <summary>
    /// Freezes the run: accel 0 stops MoveTo from pushing, startRun 0 mutes landing effects, and
    /// IsJoint makes the next Jump unparent the player and call awakePlayer.
    /// </summary>
    public void fixPlayer(int input)
    {
        startRun = 0f;
        SaveCollisionNumber = input;
        accel = 0f;
        IsJoint = true;

        setIsOnObject(true);
    }

    /// <summary>
    /// Unlike fixPlayer, this keeps a small push of 0.5 and leaves landing effects on.
    /// </summary>
    public void fixPlayer2()
    {
        startRun = 1f;
        accel = 0.5f;
        IsJoint = true;
    }

    public void enterClif()
    {
        accel = 0f;
    }

    /// <summary>
    /// Same as fixPlayer without marking a joint, so a jump does not call awakePlayer.
    /// </summary>
    public void sleepPlayer()
    {
        accel = 0f;
        startRun = 0f;
        setIsOnObject(true);
    }

    /// <summary>
    /// Needs a Health component on this object.
    /// </summary>
    public void directDie()
    {
        GetComponent<Health>().Death();
    }

    public void readyPlayer()
    {
        mainCam.GetComponent<CameraFollow>().rewindCamera();
        mainCam.GetComponent<CameraFollow>().enabled = true;
    }

    /// <summary>
    /// Moves to Health.RevivePoint and zeroes the velocity, so fall speed from before death does
    /// not carry over.
    /// </summary>
    public void readyRevivePlayer()
    {
        transform.position = GetComponent<Health>().RevivePoint.transform.position;
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        mainCam.GetComponent<CameraFollow>().rewindCamera();
        mainCam.GetComponent<CameraFollow>().enabled = true;
    }

    /// <summary>
    /// Has two modes. While a revive popup is pending, it only reveals the countdown object, and
    /// only if one exists. Otherwise it restores the full running state.
    /// </summary>
    public void awakePlayer()
    {
        if(IsPopupReviveSet)
        {
            if (GameObject.Find("AfterReviveCount") != null)
            {
                GameObject.Find("AfterReviveCount").transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            // Restores the running state; accel 260 here replaces any inspector value for the rest
            // of the run.
            SaveCollisionNumber = 0;
            startRun = 1f;
            accel = 260f;
            IsJoint = false;

            setIsOnObject(false);
            enableShadow();
            InsDonDestroy.Ins.aIsInGamePlaying = true;
            GimBobJump = 0;
            ChargeGround = true;
            IsJellyDoubleJump = false;
            IsAir = false;

            // SwimBox is optional; levels without one skip the rewind.
            if(SwimBox != null)
            {
                SwimBox.GetComponent<AutoDownSwimBox>().rewind();
            }
        }
        
    }

    public void stopRun()
    {
    }

    /// <summary>
    /// Once set, displayProgress writes "100" and ends.
    /// </summary>
    public void startRunToGlass()
    {
        IsGameClear = true;
    }

    /// <summary>
    /// Runs on both focus gain and loss. A manager best score above the stored one is stored,
    /// reported to the leaderboard as a long and saved.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (GameObject.Find("ManagerSet").GetComponent<MiniGameManager>().BestScore > InsNonGameData.Ins.aMiniGameMode1Score)
        {
            InsNonGameData.Ins.aMiniGameMode1Score = GameObject.Find("ManagerSet").GetComponent<MiniGameManager>().BestScore;
            Social.ReportScore((long)InsNonGameData.Ins.aMiniGameMode1Score, "LEADERBOARD_ID_PLACEHOLDER", null);
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
    }

    void Update()
    {

        // JumpCalculations sees grounded from the previous frame, since grounded is refreshed at
        // the end of Update and in FixedUpdate.
        JumpCalculations();

        // Ground or air values are chosen from the same grounded flag and consumed in FixedUpdate.
        curAccel = (grounded) ? accel : airAccel;
        curDecel = (grounded) ? decel : airDecel;
        curRotateSpeed = (grounded) ? rotateSpeed : airRotateSpeed;
        screenMovementSpace = Quaternion.Euler(0, mainCam.eulerAngles.y, 0);

        screenMovementForward = screenMovementSpace * Vector3.forward;
        screenMovementRight = screenMovementSpace * Vector3.right;

        h = CrossPlatformInputManager.GetAxisRaw("Horizontal");

        // Escape works as a small state machine. While playing, it toggles the pause panel, time
        // scale and music. When not playing, it closes an open pause panel, or starts the mini
        // game from the start screen, or goes home from the fail screen. Every branch that acts
        // returns, so grounded is not refreshed that frame.
        if (Input.GetKeyDown("escape"))
        {
            if(InsDonDestroy.Ins.aIsInGamePlaying == true)
            {
                if(GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.activeSelf == false) //Pause
                {
                    Time.timeScale = 0f;
                    GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(true);
                    AudioController.PauseMusic(0f);
                    return;
                }
                else //Already Pause 
                {
                    Time.timeScale = 1f;
                    GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(false);
                    AudioController.UnpauseMusic(0f);
                    return;
                }
            }
            else 
            {
                if(GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.activeSelf == true)
                {
                    Time.timeScale = 1f;
                    GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(false);
                    AudioController.UnpauseMusic(0f);
                    return;
                }
                else
                {
                    if (GameObject.Find("ManagerSet").GetComponent<MiniGameManager>().startSet.activeSelf)
                    {
                        GameObject.Find("ManagerSet").GetComponent<MiniGameManager>().startMiniGame();
                        return;
                    }
                    else
                    {
                        if(GameObject.Find("InGameUIFailSet").transform.GetChild(0).gameObject.activeSelf)
                        {
                            goHomeForMiniGameMode1();
                            return;
                        }
                    }
                }
            }
        }

        // Rays are recast every frame so the next JumpCalculations and FixedUpdate use fresh
        // contact.
        grounded = IsGrounded();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while the game is paused with timeScale 0 the loop does
    /// not advance.
    /// </summary>
    IEnumerator displayProgress()
    {
        while (true)
        {
            if (IsGameClear)
            {
                NowProgressText.text = "100";
                break;
            }
            else
            {
                if(StartPointList.Count > 0)
                {
                    Stageper = calculateTotalDistanceWithSection();
                }
                else
                {
                    // Fraction of the z span covered. With start z 0, end z 100 and player z 25,
                    // it is 1 - 75/100 = 0.25, shown as "25"; behind the start it goes negative.
                    Stageper = 1 - (((EndPoint.transform.position.z) - (transform.position.z)) / ((EndPoint.transform.position.z) - (StartPoint.transform.position.z)));
                    
                }

                // Values above 100 are not written, so the text keeps its last shown value.
                if ((Stageper * 100) <= 100f)
                {
                    NowProgressText.text = (Stageper * 100).ToString("N0");
                }
            }


            // Progress at or below 10 percent never counts as a record.
            if ((PreviousBest < (Stageper * 100)) && Stageper > 0.1)
            {
                if ((Stageper * 100) <= 100f)
                {
                    PreviousBest = (Stageper * 100);
                }

                // The popup fires once per run, never at 100 and never in challenge mode; it
                // copies the current progress text.
                if (!IsNewRecord && PreviousBest < 100f && !InsNonGameData.Ins.aIsChallengeMode)
                {
                    BestScoreSet.transform.GetChild(0).gameObject.SetActive(true);
                    BestScoreText.text = NowProgressText.text + "%";
                    BestScoreSet.GetComponent<Animator>().SetTrigger("Alarm");
                    AudioController.Play("NewRecord");
                    IsNewRecord = true;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// The formulas treat segments 0 and 2 as running along z and segment 1 along x, adding the
    /// full length of each passed segment. With TotalStgDistance 100, a first segment of 30 in z
    /// and the player 10 in x past StartPointList[1], section 1 gives (10 + 30) / 100 = 0.4.
    /// </summary>
    public float calculateTotalDistanceWithSection()
    {
        float DeterminedValue = 0;

        if (Section == 0)
        {
            DeterminedValue = Mathf.Abs(StartPointList[0].transform.position.z - transform.position.z) / TotalStgDistance;
        }

        if (Section == 1)
        {
            DeterminedValue = (Mathf.Abs((StartPointList[1].transform.position.x) - (transform.position.x))
                + Mathf.Abs((EndPointList[0].transform.position.z) - (StartPointList[0].transform.position.z))) / TotalStgDistance;
        }

        if (Section == 2)
        {
            DeterminedValue = (Mathf.Abs((StartPointList[2].transform.position.z) - (transform.position.z))
                + Mathf.Abs((EndPointList[0].transform.position.z) - (StartPointList[0].transform.position.z))
                + Mathf.Abs((EndPointList[1].transform.position.x) - (StartPointList[1].transform.position.x))) / TotalStgDistance;
        }

        return DeterminedValue;
    }

    /// <summary>
    /// Returns how many percentage points a checkpoint lies ahead of current progress. Level 0 maps
    /// indices 0–3 to the first segment and 4–6 to the second; other levels map 0 and 1. Any other
    /// index returns 0. Example: a checkpoint 50 in z from the start, TotalStgDistance 100 and
    /// Stageper 0.2 give (0.5 - 0.2) * 100 = 30.
    /// </summary>
    public float calculateCheckPointDistance(GameObject CheckPointPos, int index)
    {
        float per = 0;
        if (gameObject.GetComponent<Health>().aLevelIndex == 0)
        {
            if (index == 0)
            {
                per = ((Mathf.Abs((StartPointList[0].transform.position.z) - (CheckPointPos.transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 1)
            {
                per = ((Mathf.Abs((StartPointList[0].transform.position.z) - (CheckPointPos.transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 2)
            {
                per = ((Mathf.Abs((StartPointList[0].transform.position.z) - (CheckPointPos.transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 3)
            {
                per = ((Mathf.Abs((StartPointList[0].transform.position.z) - (CheckPointPos.transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 4)
            {
                per = ((Mathf.Abs((CheckPointPos.transform.position.x) - (StartPointList[1].transform.position.x))
                + Mathf.Abs((EndPointList[0].transform.position.z) - (StartPointList[0].transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 5)
            {
                per = ((Mathf.Abs((CheckPointPos.transform.position.x) - (StartPointList[1].transform.position.x))
                + Mathf.Abs((EndPointList[0].transform.position.z) - (StartPointList[0].transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 6)
            {
                per = ((Mathf.Abs((CheckPointPos.transform.position.x) - (StartPointList[1].transform.position.x))
                + Mathf.Abs((EndPointList[0].transform.position.z) - (StartPointList[0].transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
        }
        else
        {
            if (index == 0)
            {
                per = ((Mathf.Abs((StartPointList[0].transform.position.z) - (CheckPointPos.transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
            if (index == 1)
            {
                per = ((Mathf.Abs((CheckPointPos.transform.position.x) - (StartPointList[1].transform.position.x))
                + Mathf.Abs((EndPointList[0].transform.position.z) - (StartPointList[0].transform.position.z))) / TotalStgDistance - Stageper) * 100;
            }
        }

        return per;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Touching a moving platform counts as grounded at once; the next IsGrounded call
        // overwrites it.
        if (collision.transform.tag == "MovingPlatform")
        {
            grounded = true;
        }
    }

    //called every physics frame
    void FixedUpdate()
    {
        
        grounded = IsGrounded();
        
        //get direction from input
        float v = CrossPlatformInputManager.GetAxisRaw("MiniGame");
        // Only the z axis is driven, from the "MiniGame" axis; this local v hides the field of the
        // same name.
        direction = new Vector3(0, 0, v);
        

        //get direction to move player in
        moveDirection = transform.position + direction;

        //move character and rotate in direction of movement if there is any
        
        characterMotor.MoveTo(moveDirection, curAccel, 0.7f, true);
        // Rotation happens only with input, at five times the current rotate speed.
        if (rotateSpeed != 0 && direction.magnitude != 0) {
            characterMotor.RotateToDirection(moveDirection, curRotateSpeed * 5f, true);
            
        }
        // ManageSpeed applies the chosen deceleration and caps speed at maxSpeed.
        characterMotor.ManageSpeed(curDecel, maxSpeed, true);

        //if there is a body animator then send it data
        if (animator) {
            //feed data to body animator
            animator.SetFloat("DistanceToTarget", characterMotor.DistanceToTarget);
            // The animator gets the grounded state, vertical speed and the isOnObject flag set by
            // fixPlayer, sleepPlayer and awakePlayer.
            animator.SetBool("Grounded", grounded);
            animator.SetFloat("YVelocity", GetComponent<Rigidbody>().velocity.y);
            animator.SetBool("IsOnObject", isOnObject);
        }
        
    }

    //check if player is grounded
    bool IsGrounded() {
        // Each ray reaches half the collider height plus 0.4, so an extent of 0.5 gives 0.9. The
        // first checker whose hit decides wins. A hit on an object named like the player returns
        // false at once, triggers and hits without a Collider are passed over, and a solid hit
        // records slope and returns true.
        dist = GetComponent<Collider>().bounds.extents.y;
        foreach (Transform t in floorCheckers)
        {
            RaycastHit hit;

            if (Physics.Raycast(t.position, -Vector3.up, out hit, dist + 0.4f)&&( hit.transform.GetComponent<Collider>()!= null))
            {
                
                if (hit.transform.name== transform.name)
                {
                    return false;
                }
                if (!hit.transform.GetComponent<Collider>().isTrigger)
                {
                    slope = Vector3.Angle(hit.normal, Vector3.up);
                   
                    return true;
                }
            }
        }

        // With no ground hit, moving-platform speed is cleared.
        movingObjSpeed = Vector3.zero;
        return false;
    }

    //calculate all jump actions (on ground, on wall, on low distance from ground)
    void JumpCalculations() {


        // Counts up while grounded and resets to 0 in the air.
        groundedCount = ((grounded) ? ++groundedCount : 0);


        //landing action
        if (groundedCount == 1 && startRun > 0 && Time.timeScale > 0)
        {
            // Fires only on the first grounded frame, while running and not paused.
            SpawnManager.Ins.spawnLandingEffect(transform.position);
            ChargeGround = true;
            AudioController.Play("Land");
        }
        //which is jump key?
        if (CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            //jump only if cooldown time has passed, otherwise queue
            onJump = (groundedCount < jumpDelay) ? Mathf.Min(2, ++onJump) : 0;
            // Since groundedCount is a whole frame count and jumpDelay is 0.1, an airborne press
            // (count 0) only raises onJump to 1 or 2 with no jump; any press after at least one
            // grounded frame resets onJump to 0 and jumps.
            if (onJump == 0)
            {
                Jump(jumpForce);
            }
        }
    }

    public void setIsOnObject(bool input)
    {
        isOnObject = input;
    }
    public void setIsOnIce(bool input)
    {
        IsOnIce = input;
    }

    public bool getIsOnIce()
    {
        return IsOnIce;
    }

    /// <summary>
    /// These accessors return the values as of the latest Update or FixedUpdate.
    /// </summary>
    public Vector3 aMoveDirection()
    {
        return moveDirection;
    }

    public float aCurrAccel()
    {
        return curAccel;
    }

    public float aRotateSpeed()
    {
        return rotateSpeed;
    }

    public Vector3 aDirection()
    {
        return direction;
    }

    public float aCurrDeccel()
    {
        return curDecel;
    }

    public float aCurrRotateSpeed()
    {
        return curRotateSpeed;
    }
    public float aMaxSpeed()
    {
        return maxSpeed;
    }

    public Vector3 aMovingObjSpeed()
    {
        return movingObjSpeed;
    }

    public bool aIsGrounded()
    {
        return grounded;
    }


    /// <summary>
    /// When IsJoint is set, it detaches from the parent and calls awakePlayer, which does nothing
    /// to movement while a revive popup is pending. Vertical speed is zeroed before the impulse, so
    /// the jump height does not depend on fall speed: with mass 1 and jumpForce (0, 13, 0), an
    /// upright player leaves at 13 units per second.
    /// </summary>
    public void Jump(Vector3 jumpVelocity)
    {
        jumpEffect.Play();
        if (IsJoint)
        {
            transform.parent = null;
            awakePlayer();
        }

        // Marks the start of the air phase for the jelly double jump.
        if(IsJellyDoubleJump)
        {
            IsAir = true;
        }

        AudioController.Play("JumpUp");
        rigid.velocity = new Vector3(rigid.velocity.x, 0f, rigid.velocity.z);
        rigid.AddRelativeForce(jumpVelocity, ForceMode.Impulse);
        airPressTime = 0;
    }


    /// <summary>
    /// These properties wrap private flags and values with no checks.
    /// </summary>
    public bool aIsSuperJump
    {
        get{
            return IsSuperJump;
        }
        set
        {
            IsSuperJump = value;
        }
    }

    public Vector3 aSuperJumpForce
    {
        get
        {
            return SuperJumpForce;
        }
        set
        {
            SuperJumpForce = value;
        }
    }

    public bool aCanJump
    {
        get
        {
            return CanJump;
        }
        set
        {
            CanJump = value;
        }
    }

    public bool aIsPopupReviveSet
    {
        get
        {
            return IsPopupReviveSet;
        }
        set
        {
            IsPopupReviveSet = value;
        }
    }

    /// <summary>
    /// Restores time scale because it is reached from the paused and fail screens, saves when the
    /// save object exists, then loads scene 1 via startLoadingScreen(0).
    /// </summary>
    public void goHomeForMiniGameMode1()
    {
        Time.timeScale = 1f;

        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
        startLoadingScreen(0);
    }

    public void startLoadingScreen(int _Scene)
    {
        // Needs a "LoadingSet" object; its first child is the panel whose children 4 and 5 are tip
        // texts.
        GameObject LoadingSet = GameObject.Find("LoadingSet").gameObject;

        if (GameObject.Find("TipManager") != null)
        {
            GameObject.Find("TipManager").GetComponent<TipManager>().setRandomTip();
            string temp = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = temp;
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = temp;

        }

        // Korean and English both use KoreanFont; any other system language uses NormalFont.
        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean &&
            InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
        {
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            LoadingSet.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }

        // Same score promotion as OnApplicationFocus, but saveAll is called here without checking
        // the save object.
        if (GameObject.Find("ManagerSet").GetComponent<MiniGameManager>().BestScore > InsNonGameData.Ins.aMiniGameMode1Score)
        {
            InsNonGameData.Ins.aMiniGameMode1Score = GameObject.Find("ManagerSet").GetComponent<MiniGameManager>().BestScore;
            Social.ReportScore((long)InsNonGameData.Ins.aMiniGameMode1Score, "LEADERBOARD_ID_PLACEHOLDER", null);
            SaveAndLoadData.InsSaveLoad.saveAll();
        }

        // Shows the loading panel first, then starts the load.
        LoadingSet.transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine("AsynchronousLoad", _Scene);
    }

    private IEnumerator AsynchronousLoad(int _Scene)
    {
        // Waits one frame so the loading panel is drawn before loading begins.
        yield return null;

        AsyncOperation ao;
        // The build index is _Scene + 1, so _Scene 0 loads scene 1.
        ao = SceneManager.LoadSceneAsync(_Scene + 1);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // Unity holds async progress at 0.9 while activation is off, so dividing by 0.9 maps
            // it to 0..1.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            // At 0.9 it allows activation and also issues a direct LoadScene for the same index.
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
                SceneManager.LoadScene(_Scene + 1);
            }
            yield return null;
        }
    }
}

/// <summary>
/// When a Player-tagged body hits it, it finds the object named "Player" and sets DistanceToTarget
/// to 0.6 on the Animator of that object's child 4.
/// </summary>
public class StartBox : MonoBehaviour
{

    void Start()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Player")
        {
            GameObject.Find("Player").transform.GetChild(4).gameObject.GetComponent<Animator>().SetFloat("DistanceToTarget", 0.6f);
        }
    }
}
