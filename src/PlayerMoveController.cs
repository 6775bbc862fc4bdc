/*
 * Drives a lane-based runner each frame: it reads input, starts lane switches, jumps and rolls,
 * runs the vertical state machine, and moves a CharacterController forward and up or down.
 * OnUpdate is the per-frame entry point. It first handles a pending delayed death; otherwise it
 * runs input, then jump and fall, then forward movement, then the flight timer and the delayed
 * last-fly timer, and it always ends with the camera and the vertical-delta sample. Vertical
 * motion lives in jumpUpSpeed, which each state sets or integrates and MoveForward applies.
 * Sideways motion lerps from preLaneX to the lane's x using laneChangeTimePrecent. Call Awake,
 * Init and StartRun before OnUpdate, because StartRun binds the animator and transform control
 * that later calls use.
 */
using System;
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class PlayerMoveController : MonoBehaviour {
    /// <summary>
    /// Forward speed in units per second, applied along world forward; it comes from the current
    /// speed level and is overridden while flying.
    /// </summary>
    public float moveSpeed = 10;
    /// <summary>
    /// Vertical speed in units per second, positive upward; each state sets or integrates it, and
    /// MoveForward or DelayDeadUpdate applies it.
    /// </summary>
    public float jumpUpSpeed;
    /// <summary>
    /// Downward acceleration used only while airborne in Jump; it is reassigned from config on
    /// every such frame.
    /// </summary>
    float gravity = 15;
    /// <summary>
    /// Extra gravity accumulated while rising; it is reset to zero at every jump start.
    /// </summary>
    float gravityUpCal;
    /// <summary>
    /// Extra gravity accumulated while falling fast; it is reset to zero at every jump start.
    /// </summary>
    float gravityDownCal;
    /// <summary>
    /// Small constant downward speed while grounded, so the controller keeps pressing into the
    /// ground.
    /// </summary>
    float runDownSpeed = -0.1f;
    [HideInInspector]
    public PlayerLaneController playerLaneController;
    [HideInInspector]
    public PlayerInputControllor playerInputController;

    private PlayerController playerControl;

    //Particle
    private PlayerParticleControl playerParticleControl;
    /// <summary>
    /// Game-time step used for movement and integration, while the flight and delay timers use the
    /// deltaTime passed to OnUpdate.
    /// </summary>
    float DeltaTime => SingletonBase<GameTime>.Instance.DeltaTime;

    public enum PlayerMoveState
    {
        Run,
        Jump,
        Roll,
        FallDown,
        Fly,
        Dead,
        HurtFallDown
    }

    PlayerMoveState _playerState;
    public Action<PlayerMoveState> moveStateChangeEvent;
    /// <summary>
    /// The setter raises moveStateChangeEvent on every assignment, even when the value does not
    /// change.
    /// </summary>
    public PlayerMoveState playerState {
        get => _playerState;
        set {
            _playerState = value;
            if (moveStateChangeEvent != null) {
                moveStateChangeEvent(_playerState);
            }
        }
    }
    CharacterController characterController;
    AnimatorManager playerAnimatorController;
    /// <summary>
    /// Set by pressing Down mid-jump; on landing it makes the player quick-roll instead of landing
    /// normally.
    /// </summary>
    bool isQuickRoll;
    float prePosY;
    /// <summary>
    /// Vertical displacement over the last OnUpdate, which IsPlayerRayTouchDown uses to treat a
    /// stalled fall as landed.
    /// </summary>
    float posDeltaY;
    /// <summary>
    /// Buffered jump pressed while airborne; landing in Jump or FallDown consumes it, and any other
    /// input clears it.
    /// </summary>
    bool isPreJump;

    PlayerMoveData moveConfigData;

    Transform selfTran;
    /// <summary>
    /// X position where the current lane switch started, used as the start of the lerp.
    /// </summary>
    float preLaneX;
    /// <summary>
    /// Progress of the lane switch from 0 to 1, where 1 means no switch is running; with
    /// changeSpeed 5, a switch takes 0.2 seconds of game time.
    /// </summary>
    float laneChangeTimePrecent = 1;
    /// <summary>
    /// Length of the fallback ground ray cast below the player.
    /// </summary>
    float groundCheckValue = 0.3f;
    /// <summary>
    /// Y of the ground last hit below the player; compared with the current height to decide the
    /// step offset during jumps.
    /// </summary>
    public float lastGroundedY;
    public float startJumpY;
    public bool isDelayDead;

    private SpawnPool particlePool;

    PlayerTransformControl transformCon;
    /// <summary>
    /// Z position at the last distance and score sample.
    /// </summary>
    float playerLastZ;

    /// <summary>
    /// Turn blocks set by ForbinTurn and cleared after five frames.
    /// </summary>
    public bool isForbidLeft;
    public bool isForbinRight;

    //Fly
    float flyTime;
    float flyHeight = 10;
    float flyHeightSpeed = 10;
    public bool isFly;
    /// <summary>
    /// True until the flight sections have been removed near the end of a flight.
    /// </summary>
    bool isRecycle;
    public enum FlyType
    {
        NormalFly = 0,
        AdFly = 1,
        ContinueFly = 2,
        RebornSkillFly = 3,
        LastFly = 4,
        TurnDoorFly = 5,
        ADDoubleTimeFly = 6,
    }

    /// <summary>
    /// Makes the end-of-flight shine and the speed reset run once per flight.
    /// </summary>
    bool isFlyEndTips;
    Material flyMaterial;
    float flyBrightness;
    bool isAdFly;
    /// <summary>
    /// Set only by the default flight types; while the guide state holds, it lets the timer run
    /// past zero down to -1 before the flight stops.
    /// </summary>
    bool isContinusFlyEnable;
    public bool isLastFly;
    public FlyType flyType;
    bool isDelayLastFlyTime;
    /// <summary>
    /// Seconds left before the death that follows a last flight.
    /// </summary>
    float delayLastFlyTime;

    /// <summary>
    /// Caches sibling components and the move config; nothing here depends on the current
    /// character.
    /// </summary>
    void Awake() {
        selfTran = transform;
        characterController = GetComponent<CharacterController>();
        playerLaneController = GetComponent<PlayerLaneController>();
        playerInputController = GetComponent<PlayerInputControllor>();
        playerControl = GetComponent<PlayerController>();
        playerParticleControl = GetComponent<PlayerParticleControl>();
        moveConfigData = PlayerMoveData.Instance;

    }

    /// <summary>
    /// Resets per-session state and looks up the particle pool by name.
    /// </summary>
    public void Init()
    {
        lastGroundedY = 0;
        particlePool = PoolManager.Pools["ParticlePool"];
        isDelayLastFlyTime = false;
    }

    /// <summary>
    /// Binds the current character's transform control and animator, which later methods use, and
    /// restarts at speed level 0.
    /// </summary>
    public void StartRun()
    {
        CharacterInstance curCharacter = CharacterShowManager.Instance.GetCharacter();
        transformCon = curCharacter.tranControl;
        playerAnimatorController = curCharacter.animManager;

        moveConfigData.speedLevelIndex = 0;
        moveSpeed = moveConfigData.GetCurLevelSpeed();
        isDelayDead = false;

        playerState = PlayerMoveState.Run;
        laneChangeTimePrecent = 1;
        isForbidLeft = false;
        isForbinRight = false;

        playerLastZ = transform.position.z;

        startJumpY = 0;
    }

    /// <summary>
    /// Ends any flight and kills the speed tween so it can no longer write moveSpeed after the run.
    /// </summary>
    public void EndRun()
    {
        if (isFly)
        {
            StopFly();
        }
        DG.Tweening.DOTween.Kill(AddSpeedId, false);
        isPreJump = false;
    }

    /// <summary>
    /// Keeps the current speed level, unlike StartRun, and leaves playerState unchanged.
    /// </summary>
    public void RebornRun()
    {
        moveSpeed = moveConfigData.GetCurLevelSpeed();
        jumpUpSpeed = runDownSpeed;

        playerAnimatorController.Reborn();
        isDelayDead = false;
        laneChangeTimePrecent = 1;
        isForbidLeft = false;
        isForbinRight = false;
        startJumpY = 0;
    }

    public void ResetToShow()
    {
        playerAnimatorController.Idle();
    }

    /// <summary>
    /// Input is handled first so that any velocity it sets is applied by this frame's movement. The
    /// camera and the vertical delta still update during a delayed death, so posDeltaY follows the
    /// death fall.
    /// </summary>
    public void OnUpdate(float deltaTime) {
        DelayDeadUpdate();
        if (!isDelayDead) {
            PlayerInputType input = playerInputController.CheckInput();
            HandlePlayerAction(input);
            HandlePlayerJumpAndFall();
            MoveForward();

            UpdateFly(deltaTime);
            UpdateTime(deltaTime);
        }

        PlayerCamera.Instance.UpdateCamera();
        posDeltaY = selfTran.position.y - prePosY;
        prePosY = selfTran.position.y;
    }
    /// <summary>
    /// True while a lane switch is still in progress; Clamp01 makes a finished switch exactly 1.
    /// </summary>
    public bool IsLeftRightJump()
    {
        if (laneChangeTimePrecent < 0.9999f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Any non-Null input cancels a buffered jump; for example, Up and then Left before landing
    /// drops the jump.
    /// </summary>
    void HandlePlayerAction(PlayerInputType input)
    {
        if (input != PlayerInputType.Null)
        {
            isPreJump = false;
        }
        if (input == PlayerInputType.Left) {
            if (isForbidLeft)
            {
                Debug.Log("forbin left");
                return;
            }
            // The turn death check runs only when no switch is underway, so reversing mid-switch
            // skips it.
            if (!IsLeftRightJump())
            {
                playerControl.CheckDeadWhenTurn(true, playerLaneController.curLaneType);
            }
            LaneType laneType = playerLaneController.SetTurnLeft();
            // A switch starts only when the lane controller returns a real lane; the move sound
            // plays either way.
            if (laneType != LaneType.Null) {
                preLaneX = selfTran.position.x;
                laneChangeTimePrecent = 0;
            }
            if (laneType != LaneType.Null && IsPlayerGrounded() && !isFly)
            {
                playerAnimatorController.TurnLeft();
            }
            else if (laneType != LaneType.Null && isFly) {
                playerAnimatorController.FlyLeft();           
            }
            else if(laneType != LaneType.Null && playerState == PlayerMoveState.Jump)
            {
                selfTran.localRotation = Quaternion.Euler(0, -moveConfigData.turnAngle, 0);
            }
            AudioManager.Instance.PlaySound(SoundName.Move);
        } else if (input == PlayerInputType.Right) {
            if (isForbinRight)
            {
                Debug.Log("forbin right");
                return;
            }
            if (!IsLeftRightJump())
            {
                playerControl.CheckDeadWhenTurn(false, playerLaneController.curLaneType);
            }
            LaneType laneType = playerLaneController.SetTurnRight();
            if (laneType != LaneType.Null) {
                preLaneX = selfTran.position.x;
                laneChangeTimePrecent = 0;
            }
            if (laneType != LaneType.Null && IsPlayerGrounded() && !isFly) {
                playerAnimatorController.TurnRight();
            } else if (laneType != LaneType.Null && isFly) {
                playerAnimatorController.FlyRight();               
            }
            else if (laneType != LaneType.Null && playerState == PlayerMoveState.Jump) {
                selfTran.localRotation = Quaternion.Euler(0, moveConfigData.turnAngle, 0);
            }
            AudioManager.Instance.PlaySound(SoundName.Move);
        } else if (input == PlayerInputType.Down) {
            // Down is ignored in flight; in a jump it forces a fast descent and queues a quick
            // roll, and otherwise it rolls.
            if (isFly || PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly) {
                //do nothing when fly
            } else if (playerState == PlayerMoveState.Jump) {
                jumpUpSpeed = -moveConfigData.jumpDownSpeed;
                isQuickRoll = true;
            } else {
                playerAnimatorController.Roll(-1);
            }
            AudioManager.Instance.PlaySound(SoundName.Move);
        } else if (input == PlayerInputType.Up) {
            // A grounded Up starts a jump, resets the gravity ramps and records the ground and
            // start heights; an airborne Up in Jump or FallDown is buffered.
            if (isFly || PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly) {
                //do nothing when fly
            } else if (IsPlayerGrounded()) {
                playerAnimatorController.Jump(-1);
                jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
                gravityUpCal = 0;
                gravityDownCal = 0;
                GroundRoadLayer();
                startJumpY = selfTran.position.y;
            } else if (playerState == PlayerMoveState.Jump || playerState == PlayerMoveState.FallDown) {
                isPreJump = true;
            }
            AudioManager.Instance.PlaySound(SoundName.Move);
        }
    }
    /// <summary>
    /// Sets jumpUpSpeed for the current state; MoveForward applies it afterwards.
    /// </summary>
    void HandlePlayerJumpAndFall()
    {
        if (playerState == PlayerMoveState.Jump)
        {
            // A landing counts only while descending, so the ground contact at jump start does not
            // end the jump at once.
            bool isCurGrounded = IsPlayerGrounded() && jumpUpSpeed < 0;
            if (PlayerCamera.Instance.curCameraType == PlayerCamera.CameraType.Fly)
            {
                // Landing while the fly camera is still active switches it back to the run camera.
                if (isCurGrounded)
                {
                    var sceneType = SingletonBase<GameData>.Instance.CurRunSceneType;
                    PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
                }
            }
            var currPos = selfTran.position;
            // More than 1.8 units above the last ground, stepOffset is 0, so the controller does
            // not step up onto edges mid-air.
            if (currPos.y - lastGroundedY > 1.8f)
            {
                characterController.stepOffset = 0.0f;
            }
            else {
                characterController.stepOffset = 0.5f;
            }
            // Landing priority is quick roll, then buffered jump, then normal landing.
            if (isCurGrounded && isQuickRoll)
            {
                isQuickRoll = false;
                jumpUpSpeed = runDownSpeed;
                playerAnimatorController.QuickRoll();
                gravity = moveConfigData.gravityUp;

                playerControl.QuickRoll();
            }
            else if (isCurGrounded && isPreJump)
            {
                isPreJump = false;
                playerAnimatorController.Jump(-1);
                jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
                gravityUpCal = 0;
                gravityDownCal = 0;
                GroundRoadLayer();
                startJumpY = selfTran.position.y;
            }
            else if (isCurGrounded)
            {
                jumpUpSpeed = runDownSpeed;
                playerAnimatorController.EndJump();
                gravity = moveConfigData.gravityUp;
            }
            else
            {
                // Airborne gravity has three bands: below the threshold it is gravityDown plus a
                // growing ramp, at or below zero it is gravityHight, and while rising it is
                // gravityUp plus a growing ramp. For example, gravity 30 with a step of 0.02
                // removes 0.6 from jumpUpSpeed.
                if (jumpUpSpeed < moveConfigData.downGravityChangeSpeedThreshold)
                {
                    gravityDownCal += moveConfigData.gravityDownChange * DeltaTime;
                    gravity = moveConfigData.gravityDown + gravityDownCal;
                }
                else if (jumpUpSpeed <= 0)
                {
                    gravity = moveConfigData.gravityHight;
                }
                else
                {
                    gravityUpCal += moveConfigData.gravityUpChange * DeltaTime;
                    gravity = moveConfigData.gravityUp + gravityUpCal;
                }
                jumpUpSpeed -= gravity * DeltaTime;
            }
        }
        else if (playerState == PlayerMoveState.Run || playerState == PlayerMoveState.Roll)
        {
            // Walking off an edge switches to a fixed fall speed and the fall animation.
            if (IsPlayerGrounded())
            {
                jumpUpSpeed = runDownSpeed;
            }
            else
            {
                jumpUpSpeed = -moveConfigData.fallDownSpeed;
                playerAnimatorController.FallDown();
            }
        }
        else if (playerState == PlayerMoveState.FallDown)
        {
            if (IsPlayerGrounded() && isPreJump)
            {
                isPreJump = false;
                playerAnimatorController.Jump(-1);
                jumpUpSpeed = moveConfigData.jumpUpInitSpeed;
                gravityUpCal = 0;
                gravityDownCal = 0;
                GroundRoadLayer();
                startJumpY = selfTran.position.y;
            }
            else if (IsPlayerGrounded())
            {
                playerAnimatorController.Run();
                jumpUpSpeed = runDownSpeed;
            }
            else
            {
                jumpUpSpeed = -moveConfigData.fallDownSpeed;
            }
        }
        else if(playerState == PlayerMoveState.HurtFallDown)
        {
            if (IsPlayerGrounded())
            {
                playerAnimatorController.Hurt();
                jumpUpSpeed = runDownSpeed;
                playerState = PlayerMoveState.Run;
            }
            else
            {
                jumpUpSpeed = -moveConfigData.hurtFallDownSpeed;
            }
        }
    }
    void MoveForward()
    {

        // Every frame the controller moves along world forward at moveSpeed and vertically at
        // jumpUpSpeed.
        characterController.Move((Vector3.forward * moveSpeed + Vector3.up * jumpUpSpeed) * DeltaTime);
        // Distance and score are sampled every third frame from the z gain since the last sample,
        // so no movement is lost; a gain of 3 with ScoreMultiple 2 adds 3 distance and 6 score.
        if (Time.frameCount % 3 == 0)
        {
            float zsub = transform.position.z - playerLastZ;
            SingletonBase<GameData>.Instance.RunDistance += zsub;
            float getScore = zsub * SingletonBase<GameData>.Instance.ScoreMultiple;
            SingletonBase<GameData>.Instance.ScoreCount += getScore;

            playerLastZ = transform.position.z;
        }

        // In flight, y closes a fraction DeltaTime times flyHeightSpeed of its gap to flyHeight
        // each frame, for example 0.16 at a step of 0.016.
        if (isFly)
        {
            var tPos = selfTran.position;
            tPos.y = flyHeight;
            selfTran.position = Vector3.Lerp(selfTran.position, tPos, DeltaTime * flyHeightSpeed);
        }
        // The lane x is lerped by progress, so preLaneX 0, a target of 2 and progress 0.5 give 1;
        // the result is written straight to the transform.
        Vector3 currPos = playerLaneController.GetPlayerPosByCurLane(selfTran);
        laneChangeTimePrecent += playerLaneController.changeSpeed * DeltaTime;
        laneChangeTimePrecent = Mathf.Clamp01(laneChangeTimePrecent);
        currPos.x = Mathf.Lerp(preLaneX, currPos.x, laneChangeTimePrecent);
        selfTran.position = currPos;
        if (!IsLeftRightJump())
        {
            selfTran.localRotation = Quaternion.identity;
        }


        // Ground height is refreshed every frame while running, rolling or on a ladder.
        if (playerState == PlayerMoveState.Roll || playerState == PlayerMoveState.Run || LadderChangeSpeed.isLaddering)
        {
            GroundRoadLayer();
        }

        // Sinking below -0.1 snaps the player back to y 0.04.
        if (selfTran.position.y < -0.1f)
        {
            selfTran.position = new Vector3(selfTran.position.x, 0.04f, selfTran.position.z);
        }

    }
    /// <summary>
    /// Grounded means the controller flag is set or a short ray of groundCheckValue length hits
    /// layer 9.
    /// </summary>
    public bool IsPlayerGrounded()
    {
        LayerMask layer = (1 << 9);
        bool isGround = characterController.isGrounded || Physics.Raycast(selfTran.position, -Vector3.up, groundCheckValue, layer);
        if (isGround)
        {
            return isGround;
        }
        return isGround;
    }
    /// <summary>
    /// Casts 0.3 ahead, 0.2 down, on layers 9 and 14. It also returns true when the last vertical
    /// move was under 0.01, so a body caught on something still counts as down for the delayed
    /// death.
    /// </summary>
    public bool IsPlayerRayTouchDown()
    {
        LayerMask layer = (1 << 9) + (1 << 14);
        Vector3 rayStart = selfTran.position + selfTran.forward * 0.3f;
        bool isGround = Physics.Raycast(rayStart, -Vector3.up, 0.2f, layer);
        if (isGround)
        {
            return isGround;
        }
        if (Mathf.Abs(posDeltaY) < 0.01f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Casts up to 1.9 units down; on a miss lastGroundedY keeps its old value.
    /// </summary>
    void GroundRoadLayer()
    {
        LayerMask layer = (1 << 9);
        RaycastHit info;
        float checkVal = 1.9f;
        Ray selfRay = new Ray(selfTran.position, -Vector3.up);
        if (Physics.Raycast(selfRay, out info, checkVal, layer))
        {
            lastGroundedY = info.point.y;
        }
    }

    //  存储速度序列的Id
    const string AddSpeedId = "ChangeMoveSpeedId";

    /// <summary>
    /// Ignored while flying; otherwise it tweens moveSpeed from its current value to the level
    /// speed the config now reports, over checkPointAddSpeedTime.
    /// </summary>
    public void AddSpeedLevel()
    { 

        if (isFly)
        {
            return;
        }
        float toEndSpeed = moveConfigData.GetCurLevelSpeed();
        var tweenID = DOTween.To(
            () =>
            {
                return moveSpeed;
            },
            (float r) =>
            {
                moveSpeed = r;
            },
            toEndSpeed,
            moveConfigData.checkPointAddSpeedTime
        ).SetId(AddSpeedId);
    }
    /// <summary>
    /// Starts a lane switch to the given lane without the forbid checks, the death check or
    /// animations.
    /// </summary>
    public void TurnToLane(LaneType laneType)
    {
        preLaneX = selfTran.position.x;
        laneChangeTimePrecent = 0;
        playerLaneController.SetCurLaneType(laneType);
    }



    /// <summary>
    /// The positive speed lasts one update; HandlePlayerJumpAndFall then sets -hurtFallDownSpeed
    /// while airborne, or lands.
    /// </summary>
    public void DizzFallDown()
    {
        playerState = PlayerMoveState.HurtFallDown;
        playerAnimatorController.HurtInJump();
        jumpUpSpeed = moveConfigData.hurtFallDownSpeed;
    }

    /// <summary>
    /// Restarting the named coroutine makes each call block the turn for five frames from now.
    /// </summary>
    public void ForbinTurn(bool isLeft)
    {
        if (isLeft)
        {
            isForbidLeft = true;
            StopCoroutine("IEResetLeft");
            StartCoroutine("IEResetLeft");
        }
        else
        {
            isForbinRight = true;
            StopCoroutine("IEResetRight");
            StartCoroutine("IEResetRight");
        }
        
    }

    IEnumerator IEResetLeft()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }
        isForbidLeft = false;
    }
    IEnumerator IEResetRight()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }
        isForbinRight = false;
    }

    /// <summary>
    /// Stops forward motion and picks the fall speed for the death type; afterwards OnUpdate skips
    /// input and movement, and DelayDeadUpdate moves only vertically.
    /// </summary>
    public void SetupDelayDead(bool isDizzDead)
    {
        selfTran.rotation = Quaternion.identity;
        moveSpeed = 0;
        jumpUpSpeed = PlayerMoveData.Instance.deadFallDownSpeed;
        isDelayDead = true;
        if (isDizzDead && playerState == PlayerMoveState.Jump)
        {
            jumpUpSpeed = PlayerMoveData.Instance.dizzDeadFallDownSpeed;
        }
        else
        {
            jumpUpSpeed = PlayerMoveData.Instance.deadFallDownSpeed;
        }
        if(!isDizzDead && playerState == PlayerMoveState.Jump)
        {
            playerAnimatorController.DeadWall();
        }
    }

    /// <summary>
    /// FinalDead fires once the ray or stall check reports touchdown, and the vertical move still
    /// happens on that frame.
    /// </summary>
    void DelayDeadUpdate()
    {
        if (!isDelayDead)
        {
            return;
        }
        if (IsPlayerRayTouchDown())
        {
            playerControl.FinalDead();
        }
        characterController.Move( Vector3.up * jumpUpSpeed * DeltaTime);
    }

    /// <summary>
    /// If already flying, only the timer is reset to the base aircraftTime, whatever the type or
    /// scale.
    /// </summary>
    public void StartFly(FlyType flyTypeTemp, int timeScale = 1) {
        if (isFly)
        {
            flyTime = SingletonBase<GameData>.Instance.aircraftTime;
            return;
        }
        playerState = PlayerMoveState.Fly;
        flyType = flyTypeTemp;
        AudioManager.Instance.PlaySound(SoundName.Fly);
        // A flight section is spawned at flyHeight, 50 units ahead of the player.
        CreateSectionManager.Instance.CreateFlySection(new Vector3(0, flyHeight, selfTran.position.z + 50));
        playerAnimatorController.PreFly();
        isAdFly = false;
        isLastFly = false;
        isContinusFlyEnable = false;
        switch (flyTypeTemp)
        {
            case FlyType.AdFly:
                isAdFly = true;
                flyTime = 8f;
                playerAnimatorController.Fly();
                ScreenController.Instance.Show();
                break;
            case FlyType.ContinueFly:
                flyTime = SingletonBase<GameData>.Instance.aircraftTime;
                break;
            case FlyType.LastFly:
                flyTime = SingletonBase<GameData>.Instance.aircraftTime;
                PlayerController.Instance.PreLastFly();
                isLastFly = true;
                break;
            case FlyType.RebornSkillFly:
                flyTime = SingletonBase<GameData>.Instance.aircraftTime;
                break;
            // NormalFly, TurnDoorFly and ADDoubleTimeFly end up here; with aircraftTime 10 and
            // timeScale 2, flyTime becomes 20.
            default:
                isContinusFlyEnable = true;
                flyTime = SingletonBase<GameData>.Instance.aircraftTime;
                if (timeScale > 1) {
                    flyTime *= timeScale;
                }
                playerAnimatorController.Fly();
                ScreenController.Instance.Show();
                break;
        }
        
        isFly = true;
        SingletonBase<GameData>.Instance.IsAircraft = true;
        isRecycle = true;
        // The speed tween is killed so it cannot overwrite the flight speed.
        DOTween.Kill(AddSpeedId, false);
        if (isLastFly)
        {
            moveSpeed = moveConfigData.flySpeed * 2;
        }
        else
        {
            moveSpeed = moveConfigData.flySpeed;
        }

        jumpUpSpeed = 0;
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Fly);
        transformCon.ShowPiFeng();
        StartCoroutine("IEShowFlyParticle");
        isFlyEndTips = false;
        SkinnedMeshRenderer flyPiFeng = transformCon.piFeng.GetComponent<SkinnedMeshRenderer>();
        flyMaterial = flyPiFeng.sharedMaterial;
        // flyTime is raised to the stored total when the total is larger, and the result is stored
        // back; a total of 12 against 10 gives 12.
        if (SingletonBase<GameData>.Instance.totalAircraftTime > flyTime)
        {
            flyTime = SingletonBase<GameData>.Instance.totalAircraftTime;
        }
        SingletonBase<GameData>.Instance.totalAircraftTime = flyTime;
    }

    /// <summary>
    /// Refreshes the timer, re-enables section removal, spawns a new section and stops the shine
    /// tween.
    /// </summary>
    public void ContinueFly()
    {
        if (!isFly) {
            return;
        }
        isRecycle = true;
        flyTime = SingletonBase<GameData>.Instance.aircraftTime;
        CreateSectionManager.Instance.isEndFlyTime = false;
        CreateSectionManager.Instance.CreateFlySection(new Vector3(0, flyHeight, selfTran.position.z + 50));
        DOTween.Kill(FlyShineId, false);
    }

    /// <summary>
    /// After 1.133 seconds it shows the fly particles; AdFly and NormalFly also add their particle
    /// and hide the screen effect shown at StartFly.
    /// </summary>
    IEnumerator IEShowFlyParticle()
    {
        yield return new WaitForSeconds(1.133f);
        playerParticleControl.ShowParticle(PlayerParticleControl.PlayerParticleType.Fly, 0, selfTran);
        PlayerCamera.Instance.FlyForward();
        if (flyType == FlyType.AdFly || flyType == FlyType.NormalFly)
        {
            playerParticleControl.ShowParticle(PlayerParticleControl.PlayerParticleType.AdFly, 0, selfTran);
            ScreenController.Instance.Hide();
        }
    }
    const string FlyShineId = "FlyShine";
    /// <summary>
    /// Goes up to 0.9 in 0.2 seconds and down to 0 in 0.3 seconds, six times, for 3 seconds in all,
    /// matching the 3-second tip threshold. It writes to the shared material, so every renderer
    /// that uses it changes.
    /// </summary>
    void FlyShine()
    {
        Sequence flyShineSequence = DOTween.Sequence();
        flyShineSequence.Append(DOTween.To(() => { return flyBrightness; }, x => flyBrightness = x, 0.9f, 0.2f));
        flyShineSequence.Append(DOTween.To(() => { return flyBrightness; }, x => flyBrightness = x,0f, 0.3f));
        flyShineSequence.OnUpdate(() => {
            flyMaterial.SetFloat("_AddWhite", flyBrightness);
        });
        flyShineSequence.SetLoops(6, LoopType.Restart);
        flyShineSequence.SetId(FlyShineId);
    }
    /// <summary>
    /// Under 3 seconds it shines and drops a doubled LastFly speed back to normal. Under 150
    /// divided by flySpeed it removes the sections once; with flySpeed 30 that is under 5 seconds.
    /// Under 1 second it calls the camera back on every frame.
    /// </summary>
    void UpdateFly(float deltaTime)
    {
        if (!isFly)
        {
            return;
        }
        flyTime -= deltaTime;
        if (flyTime < 1) {
            PlayerCamera.Instance.FlyBack();
        }
        if (!isFlyEndTips && flyTime < 3f)
        {
            isFlyEndTips = true;
            moveSpeed = moveConfigData.flySpeed;
            FlyShine();
        }
        if (isRecycle && flyTime < 150f / moveConfigData.flySpeed)
        {
            CreateSectionManager.Instance.isEndFlyTime = true;
            CreateSectionManager.Instance.RemoveAllFlySection();
            isRecycle = false;
        }
        GameUIPanel.Instance.AircraftCountDown(flyTime);
        // With a continuation pending, the flight passes zero; at -1 the flag clears, so on the
        // next frame the else branch calls StopFly.
        if (PlayerGuideData.Instance.GetUIGuideBuildUpgradeState() && isContinusFlyEnable && !isAdFly) {
            if (flyTime < -1) {
                isContinusFlyEnable = false;
                Debug.Log("adContinueFly start show");
            }
        } else if (flyTime < 0) {
            StopFly();
        }
    }
    /// <summary>
    /// Restores the level speed and the base total time, and on a last flight during a run
    /// schedules a death 1.8 seconds later.
    /// </summary>
    public void StopFly()
    {
        isFlyEndTips = false;

        AudioManager.Instance.PlaySound(SoundName.FlyEnd);
        AudioManager.Instance.StopSound(SoundName.Fly);
        CreateSectionManager.Instance.isEndFlyTime = false;
        playerAnimatorController.LastFly();
        isFly = false;
        SingletonBase<GameData>.Instance.IsAircraft = false;
        moveSpeed = moveConfigData.GetCurLevelSpeed();
        if (isLastFly && SingletonBase<GameData>.Instance.IsRunning) {
            delayLastFlyTime = 1.8f;
            isDelayLastFlyTime = true;
        }
        CreateSectionManager.Instance.RemoveItemByDistance(playerControl.transform.position.z, 50f, true);
        GameUIPanel.Instance.StopAircraftCountDown();
        playerParticleControl.HideParticle(PlayerParticleControl.PlayerParticleType.Fly);
        playerParticleControl.HideParticle(PlayerParticleControl.PlayerParticleType.AdFly);
        SingletonBase<GameData>.Instance.totalAircraftTime = SingletonBase<GameData>.Instance.aircraftTime;
    }

    /// <summary>
    /// Paused frames do not advance the last-flight delay.
    /// </summary>
    void UpdateTime(float deltaTime) {
        if (SingletonBase<GameData>.Instance.IsPause) {
            return;
        }
        if (isDelayLastFlyTime) {
            delayLastFlyTime -= deltaTime;
            if (delayLastFlyTime < 0) {
                isDelayLastFlyTime = false;
                DelayLastFlyDead();
            }
        }
    }

    void DelayLastFlyDead()
    {
        PlayerController.Instance.PreDead();
    }

    void DelayHidePiFeng()
    {
        transformCon.HidePiFeng();
    }

    /// <summary>
    /// Going up multiplies the speed by the cosine of the angle in degrees, so 60 degrees halves it
    /// and repeated calls compound; going down restores the level speed, not the earlier value.
    /// </summary>
    public void LadderSpeed(bool isUp)
    {
        if (isUp)
        {
            moveSpeed *= Mathf.Cos(moveConfigData.LadderAngle / 180f * Mathf.PI);
        }
        else
        {
            moveSpeed = moveConfigData.GetCurLevelSpeed();
        }
    }
}
