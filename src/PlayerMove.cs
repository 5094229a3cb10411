/*
 * Drives a runner-style player: Update turns a forward run value (startRun) plus horizontal input
 * into a world-space target point, and FixedUpdate refreshes the ground state and hands that
 * target to CharacterMotor for acceleration, rotation and speed capping. Jumps are read in Update
 * from the ground flag of the latest physics step and are gated by a per-landing token
 * (ChargeGround) plus special modes such as super, jelly, swim and fly jumps. Other scripts pause,
 * hold or release the player by changing accel, startRun and IsJoint, and awakePlayer restores the
 * running state. A coroutine started in Start samples stage progress every half second of scaled
 * time, updating the percent text, the 5% milestone flags and a one-time new-best alert. Escape
 * and focus loss pause the game or close the first open dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Awake fetches both required components, so they must exist on the same object.
/// </summary>
[RequireComponent(typeof(CharacterMotor),typeof(Rigidbody))]
public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// When true, direction is world right times h only, ignoring the camera and the forward run
    /// value.
    /// </summary>
    public bool sidescroller = false;
    public Transform mainCam;
    /// <summary>
    /// Parent whose children are the ray origins for IsGrounded; Awake builds one with a single
    /// child at the player's origin if none is assigned.
    /// </summary>
    public Transform floorChecks;
    public Animator animator;

    /// <summary>
    /// Update picks accel or airAccel each frame from grounded. fixPlayer, fixPlayer2, enterClif,
    /// sleepPlayer and awakePlayer overwrite accel (0, 0.5, 0, 0, 260), so the inspector value only
    /// holds until one of them runs.
    /// </summary>
    public float accel = 70;
    public float airAccel = 18;
    public float decel = 7.6f;
    public float airDecel = 1.1f;
    /// <summary>
    /// FixedUpdate multiplies the chosen rotate speed by 5. It tests this grounded value for zero,
    /// so 0 here also disables air rotation.
    /// </summary>
    [Range(0, 5)]
    public float rotateSpeed = 0.7f;
    [Range(0, 5)]
    public float airRotateSpeed = 0.4f;
    /// <summary>
    /// Speed cap passed to ManageSpeed, raised by the magnitude of movingObjSpeed.
    /// </summary>
    public float maxSpeed = 9f;
    public float slopeLimit = 40f;
    public float slideAmount = 35;
    public float movingPlatformFriction = 7.7f;

    /// <summary>
    /// Applied in Jump as a relative impulse after vertical velocity is zeroed.
    /// </summary>
    public Vector3 jumpForce = new Vector3(0, 13, 0);
    public Vector3 secondJumpForce = new Vector3(0, 13, 0);
    public Vector3 thirdJumpForce = new Vector3(0, 13, 0);

    [HideInInspector]
    public int onEnemyBounce;
    /// <summary>
    /// In-air counter. It is 0 whenever a jump is pressed on the ground and 1 or 2 in the air; see
    /// JumpCalculations.
    /// </summary>
    int onJump;
    /// <summary>
    /// Written in FixedUpdate and read in Update, so Update always sees the result of the most
    /// recent physics step.
    /// </summary>
    bool grounded;

    Transform[] floorCheckers;
    Quaternion screenMovementSpace;
    float airPressTime;
    /// <summary>
    /// Consecutive Update frames spent grounded; reset to 0 in the air, so a value of exactly 1
    /// marks the landing frame.
    /// </summary>
    float groundedCount;

    float curAccel;
    float curDecel;
    float curRotateSpeed;
    private float slope;

    public float jumpDelay = 0.1f;
    public float jumpLeniancy = 0.17f;

    Vector3 direction;
    Vector3 moveDirection;
    Vector3 screenMovementForward;
    Vector3 screenMovementRight;
    Vector3 movingObjSpeed;
    CharacterMotor characterMotor;
    private Rigidbody rigid;

    /// <summary>
    /// The constructor reassigns this, so it refers to the most recently constructed PlayerMove.
    /// </summary>
    public static PlayerMove Ins = new PlayerMove();

    public bool IsJumpKey = false;

    public int BoostCount = 0;
    public int MaxBoostCount = 9;

    public float DefaultAutoSpeed;
    private float NowAutoSpeed;

    /// <summary>
    /// Copied into v every Update as the forward input: 1 runs along the camera's forward axis, 0
    /// stands still. It also gates the landing effect.
    /// </summary>
    private float startRun;
    public GameObject StopScreen;

    private bool IsRidePlatForm = false;

    public Slider StageGague;
    /// <summary>
    /// Used only when StartPointList is empty, where progress is measured along z alone.
    /// </summary>
    public GameObject StartPoint;
    public GameObject EndPoint;
    /// <summary>
    /// Once IsGameClear is set, Update steers straight at this point.
    /// </summary>
    public GameObject DoorPoint;

    /// <summary>
    /// Paired by index with EndPointList, so EndPointList needs at least as many entries. Each pair
    /// is one leg of the course.
    /// </summary>
    public List<GameObject> StartPointList = new List<GameObject>();
    public List<GameObject> EndPointList = new List<GameObject>();

    /// <summary>
    /// Sum of the leg lengths, computed in Start. It stays -1 when StartPointList is empty.
    /// </summary>
    public float TotalStgDistance = -1;
    /// <summary>
    /// Selects the leg formula in calculateTotalDistanceWithSection; any value other than 0, 1 or 2
    /// yields 0 progress.
    /// </summary>
    public int Section = 0;

    public Text NowProgressText;

    public Vector3 LastJumpPos = new Vector3(0, 0, 0);

    public GameObject[] DieDisplay;
    int DieDisplayCount = 0;

    public GameObject Cube;

    private bool IsOnBoat = false;

    /// <summary>
    /// One-shot: the next ground jump uses SuperJumpForce, then both fields reset, the force back
    /// to (0, 13, 0).
    /// </summary>
    private bool IsSuperJump = false;
    private Vector3 SuperJumpForce = new Vector3(0, 13, 0);

    /// <summary>
    /// While true, every Jump press adds a half-height impulse regardless of grounded, ChargeGround
    /// or CanJump.
    /// </summary>
    public bool IsFly = false;


    /// <summary>
    /// Makes Update steer at DoorPoint and makes displayProgress write 100 and stop.
    /// </summary>
    private bool IsGameClear = false;

    private bool IsFrameKeep = false;
    private int MaxKeepingFrame = 5;
    private int NowFrameKeeper = 0;

    /// <summary>
    /// Progress as a fraction; it can exceed 1 past the end. PreviousBest below is in percent.
    /// </summary>
    public float Stageper = 0;
    public float PreviousBest = 0;

    public Text BestScoreText;
    public GameObject BestScoreSet;
    /// <summary>
    /// Keeps the best-score alert to one showing per run; Awake clears it.
    /// </summary>
    public bool IsNewRecord;

    public GameObject CoinEffect;

    /// <summary>
    /// When true, awakePlayer shows the revive countdown instead of restoring movement.
    /// </summary>
    private bool IsPopupReviveSet;

    private ParticleSystem jumpEffect;
    private float v;
    private float h;
    private Vector3 j;
    private float dist;
    /// <summary>
    /// Blocks only the ground-jump path. The fly and jelly branches are checked earlier, so they
    /// still fire.
    /// </summary>
    private bool CanJump = true;
    /// <summary>
    /// When Jump runs with this set, IsAir is raised. The next in-air press then spends it on
    /// JellyObject, which must be assigned by then, and clears the reference.
    /// </summary>
    public bool IsJellyDoubleJump = false;
    private bool IsAir = false;
    public GameObject JellyObject;

    /// <summary>
    /// On a ground jump, SwimObject is released if this is set. SwimObject is cleared and SwimBox's
    /// collider disabled on every normal ground jump.
    /// </summary>
    public bool IsSwimJump = false;
    public GameObject SwimObject;
    public GameObject SwimBox;

    /// <summary>
    /// Jump token. A ground, super or GimBob jump spends it; it is restored on the landing frame
    /// and by awakePlayer.
    /// </summary>
    public bool ChargeGround = false;

    /// <summary>
    /// Index of the next 5% milestone, starting at 1: milestone k is reached at 5k% and stored at
    /// index k - 1.
    /// </summary>
    private int NextPercentMultipleValue = 1;

    public PlayerMove()
    {
        Ins = this;
    }

    public int aNextPercentMultipleValue
    {
        get { return NextPercentMultipleValue; }
        set { NextPercentMultipleValue = value; }
    }

    private bool IsOnIce = false; // 얼음에 미끄러지는 중일때 true
    /// <summary>
    /// Only forwarded to the animator's IsOnObject parameter.
    /// </summary>
    private bool isOnObject = false;

    public GameObject JointTarget;
    /// <summary>
    /// While set, the next Jump unparents the player and calls awakePlayer. SaveCollisionNumber is
    /// stored by fixPlayer and cleared by awakePlayer.
    /// </summary>
    public bool IsJoint = false;
    public int SaveCollisionNumber;

    public bool IsHeliCopter = false;
    public GameObject HeliCopterObject;

    public GameObject CharacterSkin;
    public GameObject CameraPoint;
    /// <summary>
    /// Local position of child 3, captured in Awake so CameraPointRewind can restore it.
    /// </summary>
    public Vector3 CameraPointPos;
    public GameObject PlayerShadow;

    /// <summary>
    /// While above 0, allows one in-air jump. ChargeGround is checked first, so this jump fires
    /// only if the player left the ground without a normal jump since the last landing or
    /// awakePlayer.
    /// </summary>
    public int GimBobJump = 0;

    /// <summary>
    /// Escape closes the first active one of these, in order 1 to 3, and skips the rest of Update
    /// for that frame.
    /// </summary>
    public GameObject PopupObject1;
    public GameObject PopupObject2;
    public GameObject PopupObject3;

    void Awake()
    {
        // Set up the references.
        if (!floorChecks)
        {
            // Ensures IsGrounded has at least one ray origin.
            floorChecks = new GameObject().transform;
            floorChecks.name = "FloorChecks";
            floorChecks.parent = transform;
            floorChecks.position = transform.position;

            GameObject check = new GameObject();
            check.name = "Check1";
            check.transform.parent = floorChecks;
            check.transform.position = transform.position;

            Debug.LogWarning("No 'floorChecks' assigned to PlayerMove script,  a single floorcheck has been created", floorChecks);
        }
        if (tag != "Player")
        {
            tag = "Player";
            Debug.LogWarning("PlayerMove script assigned to object without the tag 'Player', tag has been assigned automatically", transform);
        }
        characterMotor = GetComponent<CharacterMotor>();
        rigid = GetComponent<Rigidbody>();
        // Snapshot of the children at Awake time; children added later are never raycast from.
        floorCheckers = new Transform[floorChecks.childCount];
        for (int i = 0; i < floorCheckers.Length; i++)
        {
            floorCheckers[i] = floorChecks.GetChild(i);
        }
        // Loads the prefab at "CharSet/" plus the selected index and parents it under the player.
        GameObject setChar = Instantiate(Resources.Load("CharSet/" + InsCommon.Ins.aSelectedCharacterIndex.ToString()) as GameObject, transform);
        // CharacterSkinRewind reapplies these same offset, rotation and scale values, so the two
        // must stay in step.
        setChar.transform.localPosition = new Vector3(0.0f, -0.465f, 0.0f);
        setChar.transform.localRotation = Quaternion.identity;
        setChar.transform.localScale = new Vector3(1.55f, 1.55f, 1.55f);

        this.animator = setChar.GetComponent<Animator>();
        // Index 0 uses animator layer 2, any other index uses index + 6; for example, index 3
        // selects layer 9.
        if (InsCommon.Ins.aSelectedCharacterIndex != 0)
            animatorAllo(InsCommon.Ins.aSelectedCharacterIndex + 6);
        else
            animatorAllo(2);

        IsNewRecord = false;

        CharacterSkin = setChar;

        // Depends on child order: child 3 is the camera point, and child 2 is the shadow, whose
        // first child Start uses as the jump particle.
        CameraPointPos = transform.GetChild(3).transform.localPosition;
        PlayerShadow = transform.GetChild(2).gameObject;

        // GameObject.Find only returns active objects, so these UI objects must be active when
        // Awake runs.
        BestScoreSet = GameObject.Find("BestScoreAni").gameObject;
        BestScoreText = GameObject.Find("BestScoreAni").transform.GetChild(0).GetChild(1).GetComponent<Text>();
        NowProgressText = GameObject.Find("NowProgressText").GetComponent<Text>();
    }

    private void animatorAllo(int CharNum)
    {
        // Only the layer equal to CharNum gets weight 1. If CharNum is not below layerCount, every
        // layer ends at weight 0.
        for (int i=0; i < animator.layerCount; i++)
        {
            if (CharNum == i)
                animator.SetLayerWeight(i, 1);
            else
                animator.SetLayerWeight(i, 0);
        }
    }

    public void Start()
    {
        // The same child 2 object that disableShadow deactivates.
        jumpEffect = gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();

        readyPlayer();


        // Sums the straight-line length of each start/end pair. For example, start (0,0,0) and end
        // (3,0,4) give sqrt(9+0+16) = 5.
        if (StartPointList.Count > 0)
        {
            TotalStgDistance = 0;
            for (int i = 0; i < StartPointList.Count; i++)
            {
                float distanceX, distanceY, distanceZ;

                distanceX = Mathf.Pow(Mathf.Abs(StartPointList[i].transform.position.x - EndPointList[i].transform.position.x), 2);
                distanceY = Mathf.Pow(Mathf.Abs(StartPointList[i].transform.position.y - EndPointList[i].transform.position.y), 2);
                distanceZ = Mathf.Pow(Mathf.Abs(StartPointList[i].transform.position.z - EndPointList[i].transform.position.z), 2);

                float totalDistance = Mathf.Pow((distanceX + distanceY + distanceZ), 0.5f);
                TotalStgDistance += totalDistance;
            }
        }

        // The saved value is a fraction, so it is scaled to percent to match the comparisons in
        // displayProgress.
        PreviousBest = InsNonGameData.Ins.getIntergrationStagePercent(InsCommon.Ins.aSelectedStageIndex) * 100;


        StartCoroutine("displayProgress");
    }

    public void CharacterSkinRewind()
    {
        // Re-parents and resets the model with the same values Awake used.
        CharacterSkin.transform.parent = gameObject.transform;
        CharacterSkin.transform.localPosition = new Vector3(0.0f, -0.465f, 0.0f);
        CharacterSkin.transform.localRotation = Quaternion.identity;
        CharacterSkin.transform.localScale = new Vector3(1.55f, 1.55f, 1.55f);
    }

    public void CameraPointRewind()
    {
        // CameraPoint is not set in Awake and must be assigned before this is called.
        CameraPoint.transform.parent = this.gameObject.transform;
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

    public void fixPlayer(int input)
    {
        // Stops forward running and acceleration and holds the player until the next Jump releases
        // it through IsJoint.
        startRun = 0;
        SaveCollisionNumber = input;
        accel = 0;
        IsJoint = true;
        setIsOnObject(true);
    }

    public void fixPlayer2()
    {
        // Keeps the forward run but crawls at accel 0.5. Unlike fixPlayer, it leaves isOnObject
        // alone.
        startRun = 1;
        accel = 0.5f;
        IsJoint = true;
    }

    public void enterClif()
    {
        // startRun is untouched, so the target still lies ahead, but the motor gets zero
        // acceleration.
        accel = 0;
    }

    public void sleepPlayer()
    {
        accel = 0;
        startRun = 0;
        setIsOnObject(true);
    }

    public void directDie()
    {
        GetComponent<Health>().Death();
    }

    public void readyPlayer()
    {
        mainCam.GetComponent<CameraFollow>().rewindCamera();
        mainCam.GetComponent<CameraFollow>().enabled = true;
    }

    public void readyRevivePlayer()
    {
        // Teleports to the revive point and zeroes velocity so the player doesn't keep its fall
        // speed.
        transform.position = GetComponent<Health>().RevivePoint.transform.position;
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        mainCam.GetComponent<CameraFollow>().rewindCamera();
        mainCam.GetComponent<CameraFollow>().enabled = true;
    }

    public void awakePlayer()
    {
        if (!IsPopupReviveSet)
        {
            SaveCollisionNumber = 0;
            startRun = 1;
            // Running speed is restored with accel 260, not the inspector value.
            accel = 260;
            IsJoint = false;
            setIsOnObject(false);
            enableShadow();
            InsDonDestroy.Ins.aIsInGamePlaying = true;
            GimBobJump = 0;
            ChargeGround = true;
            IsJellyDoubleJump = false;
            IsAir = false;
            if(SwimBox != null)
                SwimBox.GetComponent<AutoDownSwimBox>().rewind();

            // Releases the Jump button so a press still held from before doesn't count in the next
            // frame.
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonUp("Jump");
        }
        else
        {
            // In the revive-popup case only the countdown child is shown; movement stays frozen.
            if (GameObject.Find("AfterReviveCount") != null)
                GameObject.Find("AfterReviveCount").transform.GetChild(0).gameObject.SetActive(true);

        }
    }

    public void stopRun()
    {
    }

    public void startRunToGlass()
    {
        IsGameClear = true;
    }

    /// <summary>
    /// The focus argument is not read, so the game pauses on both gaining and losing focus, unless
    /// one of the four listed screens is showing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (GameObject.Find("LoadingSet") != null && GameObject.Find("LoadingSet").transform.GetChild(0).gameObject.activeSelf)
            return;
        if (GameObject.Find("InGameUIFailSet") != null && GameObject.Find("InGameUIFailSet").transform.GetChild(0).gameObject.activeSelf)
            return;
        if (GameObject.Find("InGameUIWinSet") != null && GameObject.Find("InGameUIWinSet").transform.GetChild(0).gameObject.activeSelf)
            return;
        if (GameObject.Find("ReChargeHeartSet") != null && GameObject.Find("ReChargeHeartSet").transform.GetChild(0).gameObject.activeSelf)
            return;

        // A zero timeScale also halts displayProgress, because WaitForSeconds runs on scaled time.
        Time.timeScale = 0;
        GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(true);
        AudioController.PauseMusic();
    }


    void Update()
    {
        // Runs before the accel choice, using the grounded value from the last FixedUpdate.
        JumpCalculations();

        curAccel = grounded ? accel : airAccel;
        curDecel = grounded ? decel : airDecel;
        curRotateSpeed = grounded ? rotateSpeed : airRotateSpeed;

        // Yaw only, so camera pitch never tilts the movement plane.
        screenMovementSpace = Quaternion.Euler(0, mainCam.eulerAngles.y, 0);
        screenMovementForward = screenMovementSpace * Vector3.forward;
        screenMovementRight = screenMovementSpace * Vector3.right;

        h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal");

        if (Input.GetKeyDown("escape"))
        {
            if (PopupObject1 != null)
            {
                if (PopupObject1.activeSelf)
                {
                    GameObject.Find("ManagerSet").GetComponent<UIManager>().closeSet(PopupObject1);
                    return;
                }
            }
            if (PopupObject2 != null)
            {
                if (PopupObject2.activeSelf)
                {
                    GameObject.Find("ManagerSet").GetComponent<UIManager>().closeSet(PopupObject2);
                    return;
                }
            }
            if (PopupObject3 != null)
            {
                if (PopupObject3.activeSelf)
                {
                    GameObject.Find("ManagerSet").GetComponent<UIManager>().closeSet(PopupObject3);
                    return;
                }
            }
            // During play, Escape toggles the pause screen, timeScale and music together.
            if(InsDonDestroy.Ins.aIsInGamePlaying == true)
            {
                if (!GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.activeSelf)
                {
                    Time.timeScale = 0;
                    GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(true);
                    AudioController.PauseMusic();
                }
                else
                {
                    Time.timeScale = 1;
                    GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(false);
                    AudioController.UnpauseMusic();
                }
            }
            else
            {
                if (GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.activeSelf)
                {
                    Time.timeScale = 1;
                    GameObject.Find("InGameUIPauseSet").transform.GetChild(0).gameObject.SetActive(false);
                    AudioController.UnpauseMusic();
                }
                else
                {
                    // Outside play, Escape closes or exits the first open dialog in this fixed
                    // order. Result screens such as win, fail and checkpoint leave the stage
                    // through exitGameForStage.
                    if (GetComponent<Health>().ReadyGoSet.transform.GetChild(3).transform.GetChild(0).gameObject.activeSelf)
                    {
                        GetComponent<Health>().ReadyGoSet.transform.GetChild(3).transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GetComponent<Health>().ReadyGoSet.activeSelf)
                    {
                        GetComponent<Health>().closeReadySet();
                    }
                    else if (GameObject.Find("InGameReview") != null && GameObject.Find("InGameReview").transform.GetChild(0).gameObject.activeSelf)
                    {
                        if (GameObject.Find("InGameReview").transform.GetChild(0).gameObject.activeSelf)
                        {
                            GameObject.Find("InGameReview").transform.GetChild(0).gameObject.SetActive(false);
                        }
                    }
                    else if (GameObject.Find("ReChargeHeartSet").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("ReChargeHeartSet").transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GameObject.Find("GetFlyMessage").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("GetFlyMessage").transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GameObject.Find("NotEnoughKey").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("NotEnoughKey").transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GameObject.Find("NextStageOpenNotice").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("NextStageOpenNotice").transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GameObject.Find("NotExistNextStg").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("NotExistNextStg").transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("RapidRechargeNotice").transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else if (GameObject.Find("ChallengeDie").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("ChallengeDie").GetComponent<UISetControl>().exitGameForStage();
                    }
                    else if (GameObject.Find("ChallengeLastClear").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("ChallengeLastClear").GetComponent<UISetControl>().exitGameForStage();
                    }
                    else if (GameObject.Find("InGameUIWinSet").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("InGameUIWinSet").GetComponent<UISetControl>().exitGameForStage();
                    }
                    else if (GameObject.Find("RankModeUIClearSet").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("RankModeUIClearSet").GetComponent<UISetControl>().exitGameForStage();
                    }
                    else if (GameObject.Find("InGameUICheckPointSet").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("InGameUICheckPointSet").GetComponent<UISetControl>().exitGameForStage();
                    }
                    else if (GameObject.Find("InGameUIFailSet").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("InGameUIFailSet").GetComponent<UISetControl>().exitGameForStage();
                    }
                    else if (GameObject.Find("RanKModeUIFailSet").transform.GetChild(0).gameObject.activeSelf)
                    {
                        GameObject.Find("RanKModeUIFailSet").GetComponent<UISetControl>().exitGameForStage();
                    }
                }
            }
        }

        v = startRun;
        // For example, with camera yaw 90, v 1 and h 0, screenMovementForward is world +x, so
        // direction is (1,0,0).
        if (!sidescroller)
            direction = screenMovementForward * v + screenMovementRight * h;
        else
            direction = Vector3.right * h;

        if(IsGameClear)
        {
            // Not normalized. Since moveDirection adds the position back, the target point becomes
            // exactly the door's position.
            direction = DoorPoint.transform.position - transform.position;
        }

        // A world-space target point for CharacterMotor.MoveTo, not a direction.
        moveDirection = transform.position + direction;
    }

    IEnumerator displayProgress()
    {
        while (true)
        {
            if(IsGameClear)
            {
                NowProgressText.text = "100";
                Stageper = 1;
                yield break;
            }

            if (StartPointList.Count > 0)
                Stageper = calculateTotalDistanceWithSection();
            else
                Stageper = 1.0f - (EndPoint.transform.position.z - transform.position.z) / (EndPoint.transform.position.z - StartPoint.transform.position.z);

            if (Stageper * 100 <= 100)
                NowProgressText.text = (Stageper * 100).ToString("N0");

            // At most one milestone is recorded per 0.5 s tick. A jump from 3% to 12% sets the 5%
            // and 10% flags on two consecutive ticks.
            if (Stageper * 100 >= 5 * NextPercentMultipleValue)
            {
                InsDonDestroy.Ins.aDidIPassStagePointTemp[NextPercentMultipleValue - 1] = true;
                NextPercentMultipleValue++;
            }

            // New bests count only above 10%. The alert fires once per run and is suppressed once
            // the best has reached 100.
            if (PreviousBest < Stageper * 100 && Stageper > 0.1)
            {
                // Past the end (above 100%) the best is not raised.
                if(Stageper * 100 <= 100)
                    PreviousBest = Stageper * 100;
                if (!IsNewRecord && PreviousBest < 100)
                {
                    BestScoreSet.transform.GetChild(0).gameObject.SetActive(true);
                    // Reuses the already rounded progress text, so the alert matches the on-screen
                    // number.
                    BestScoreText.text = NowProgressText.text + "%";
                    BestScoreSet.GetComponent<Animator>().SetTrigger("Alarm");
                    AudioController.Play("NewRecord");
                    IsNewRecord = true;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public float calculateTotalDistanceWithSection()
    {
        // Each leg counts its finished predecessors by one axis: leg 0 by z, leg 1 by x. For
        // example, with leg 0 being 100 long on z, leg 1 being 50 long on x, and the player 20
        // into leg 1, section 1 gives (20 + 100) / 150 = 0.8. The sum reaches 1 only when each leg
        // runs straight along its axis.
        float tempStagePer = 0;

        //시작포인트 -> 0번째 도착지점 구간
        if (Section == 0)
        {
            tempStagePer = Mathf.Abs(StartPointList[0].transform.position.z - this.transform.position.z) / TotalStgDistance;
        }

        //0->1 구간
        if (Section == 1)
        {
            tempStagePer = (Mathf.Abs(StartPointList[1].transform.position.x - this.transform.position.x) + Mathf.Abs(EndPointList[0].transform.position.z - StartPointList[0].transform.position.z)) / TotalStgDistance;
        }

        //1->2 구간
        if (Section == 2)
        {

            tempStagePer = (Mathf.Abs(StartPointList[2].transform.position.z - this.transform.position.z)
                + Mathf.Abs(EndPointList[0].transform.position.z - StartPointList[0].transform.position.z)
                + Mathf.Abs(EndPointList[1].transform.position.x - StartPointList[1].transform.position.x))
                / TotalStgDistance;
        }

        return tempStagePer;
    }

    public float calculateCheckPointDistance(GameObject CheckPointPos, int index)
    {
        // Returns percentage points between the checkpoint and current progress. For example, a
        // checkpoint 60 along z with a total of 150 and Stageper 0.2 gives (0.4 - 0.2) * 100 = 20.
        // Indices without a case return 0.
        float tempStagePer = 0;

        // Level 0 places checkpoints 0 to 3 on leg 0 and 4 to 6 on leg 1; other levels use index 0
        // for leg 0 and index 1 for leg 1.
        if (gameObject.GetComponent<Health>().aLevelIndex == 0)
        {
            if (index == 0)
                tempStagePer = ((Mathf.Abs(StartPointList[0].transform.position.z - CheckPointPos.transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 1)
                tempStagePer = ((Mathf.Abs(StartPointList[0].transform.position.z - CheckPointPos.transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 2)
                tempStagePer = ((Mathf.Abs(StartPointList[0].transform.position.z - CheckPointPos.transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 3)
                tempStagePer = ((Mathf.Abs(StartPointList[0].transform.position.z - CheckPointPos.transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 4)
                tempStagePer = ((Mathf.Abs(CheckPointPos.transform.position.x - StartPointList[1].transform.position.x) + Mathf.Abs(EndPointList[0].transform.position.z - StartPointList[0].transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 5)
                tempStagePer = ((Mathf.Abs(CheckPointPos.transform.position.x - StartPointList[1].transform.position.x) + Mathf.Abs(EndPointList[0].transform.position.z - StartPointList[0].transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 6)
                tempStagePer = ((Mathf.Abs(CheckPointPos.transform.position.x - StartPointList[1].transform.position.x) + Mathf.Abs(EndPointList[0].transform.position.z - StartPointList[0].transform.position.z)) / TotalStgDistance - Stageper) * 100;
        }
        else
        {
            if (index == 0)
                tempStagePer = ((Mathf.Abs(StartPointList[0].transform.position.z - CheckPointPos.transform.position.z)) / TotalStgDistance - Stageper) * 100;
            if (index == 1)
                tempStagePer = ((Mathf.Abs(CheckPointPos.transform.position.x - StartPointList[1].transform.position.x) + Mathf.Abs(EndPointList[0].transform.position.z - StartPointList[0].transform.position.z)) / TotalStgDistance - Stageper) * 100;
        }

        return tempStagePer;
    }

    void FixedUpdate()
    {
        grounded = IsGrounded();
        characterMotor.MoveTo(moveDirection, curAccel, 0.7f, true);
        // Tests the grounded rotateSpeed but rotates at curRotateSpeed * 5, and only when there is
        // input or a run direction.
        if (rotateSpeed != 0 && direction.magnitude != 0)
        {
            characterMotor.RotateToDirection(moveDirection, curRotateSpeed * 5, true);
        }
        characterMotor.ManageSpeed(curDecel, maxSpeed + movingObjSpeed.magnitude, true);

        if (animator)
        {
            // Feeds the animator from motor and physics state every physics step.
            animator.SetFloat("DistanceToTarget", characterMotor.DistanceToTarget);
            animator.SetBool("Grounded", grounded);
            animator.SetFloat("YVelocity", GetComponent<Rigidbody>().velocity.y);
            animator.SetBool("IsOnObject", isOnObject);
        }
    }

    bool IsGrounded()
    {
        // Half the collider's height. Rays reach 0.2 beyond it; for example, a half height of 0.5
        // gives rays 0.7 long.
        dist = GetComponent<Collider>().bounds.extents.y;

        foreach (Transform point in floorCheckers)
        {
            RaycastHit hit;

            if (Physics.Raycast(point.position, Vector3.down, out hit, dist + 0.2f))
            {
                if (hit.transform.GetComponent<Collider>() == null)
                    continue;
                // A hit on an object with the player's own name ends the whole check as not
                // grounded; the remaining points are not tested.
                if (hit.transform.name == transform.name)
                    return false;
                // Trigger colliders are ignored. The first solid hit records the surface angle,
                // for example 0 for flat ground.
                if (!hit.transform.GetComponent<Collider>().isTrigger)
                {
                    slope = Vector3.Angle(hit.normal, Vector3.up);
                    return true;
                }
            }
        }


        // Reset only on the not-grounded path.
        movingObjSpeed = Vector3.zero;
        return false;
    }

    void JumpCalculations()
    {
        // A dead player gets no landing effect and no jumps.
        if (GetComponent<Health>().IsDead)
            return;

        groundedCount = grounded ? groundedCount + 1 : 0;
        // The landing effect, sound and token refill happen only on the first grounded frame, only
        // while running, and only when not paused.
        if (groundedCount == 1 && startRun > 0 && Time.timeScale > 0)
        {
            SpawnManager.Ins.spawnLandingEffect(transform.position);
            ChargeGround = true;
            AudioController.Play("Land");
        }

        // This branch does not return, so the jelly and ground-jump branches below are still
        // evaluated in the same frame.
        if (IsFly && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            j = new Vector3(jumpForce.x, jumpForce.y / 2, jumpForce.z);
            this.Jump(j);
        }

        // Spends the jelly air jump granted in Jump and releases the jelly object.
        if (!grounded && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump") && IsAir == true)
        {
            IsJellyDoubleJump = false;
            IsAir = false;
            Jump(jumpForce);
            JellyObject.GetComponent<DoTweenJellyTrigger>().awayJelly();
            JellyObject = null;
        }

        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            if (!CanJump)
                return;

            if (!ChargeGround)
                return;

            // jumpDelay is 0.1 against an integer frame count, so this is true only when
            // groundedCount is 0. For example, grounded for 3 frames gives onJump 0 and a normal
            // jump; in the air, the counter climbs to 1 and then holds at 2.
            onJump = groundedCount < jumpDelay ? Mathf.Min(2, onJump + 1) : 0;

            if (onJump == 0)
            {
                if (IsSuperJump == false)
                {
                    ChargeGround = false;

                    if (IsSwimJump && SwimObject != null)
                    {
                        SwimObject.GetComponent<DoTweenSwimTrigger>().awaySwim();
                    }
                    // Cleared on every normal ground jump, swim mode or not.
                    SwimObject = null;
                    if (SwimBox != null)
                        SwimBox.GetComponent<BoxCollider>().enabled = false;

                    Jump(jumpForce);
                }
                else
                {
                    ChargeGround = false;
                    Jump(SuperJumpForce);
                    IsSuperJump = false;
                    SuperJumpForce = new Vector3(0, 13, 0);
                }

            }
            else
            {
                // In the air, only a pending GimBobJump produces a jump, and it spends both it and
                // the token.
                if (GimBobJump > 0)
                {
                    Jump(jumpForce);
                    ChargeGround = false;
                    GimBobJump = 0;
                }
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
    /// Read-only views of the per-frame movement state computed in Update and FixedUpdate.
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

    public bool aIsSuperJump
    {
        get { return IsSuperJump; }
        set { IsSuperJump = value; }
    }

    public Vector3 aSuperJumpForce
    {
        get { return SuperJumpForce; }
        set { SuperJumpForce = value; }
    }


    public bool aIsGrounded()
    {
        return grounded;
    }

    public bool aCanJump
    {
        get { return CanJump; }
        set { CanJump = value; }
    }

    public void Jump(Vector3 jumpVelocity)
    {
        if (GetComponent<Health>().IsDead)
            return;
        jumpEffect.Play();
        // Releases a held player: unparents it and restores running through awakePlayer before the
        // impulse.
        if (IsJoint)
        {
            transform.parent = null;
            awakePlayer();
        }

        // Grants the one in-air jelly jump that JumpCalculations checks for.
        if (IsJellyDoubleJump == true)
            IsAir = true;

        AudioController.Play("JumpUp");
        // Zeroing vertical velocity first makes jump height independent of fall speed.
        rigid.velocity = new Vector3(rigid.velocity.x, 0, rigid.velocity.z);
        // The force is in the player's local space, so any x or z component follows its facing.
        rigid.AddRelativeForce(jumpVelocity, ForceMode.Impulse);
        airPressTime = 0;
    }


    public bool aIsPopupReviveSet
    {
        // Read by awakePlayer to choose between restoring movement and showing the revive
        // countdown.
        get { return IsPopupReviveSet; }
        set { IsPopupReviveSet = value; }
    }

    public bool aIsGameClear
    {
        // Setting this redirects movement to DoorPoint and ends the progress coroutine on its next
        // tick.
        get { return IsGameClear; }
        set { IsGameClear = value; }
    }
}
