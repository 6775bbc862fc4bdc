/*
 * Drives the character's Animator by turning gameplay calls into parameter writes: each public
 * method sets a trigger, bool or blend float that the controller's transitions read. Several
 * methods also clear the IsStartRun, IsDead and IsFallDown bools so a flag left over from an
 * earlier call does not hold the character in an old state. Init must run before most calls,
 * because it fetches the PlayerController singleton that the turn methods read and hands this
 * object to every AnimatorStateCallBack behaviour on the controller. Show stores a pending
 * callback and the chosen blend until EnterShowStateCallBack fires them once. AnimatorNameDefine
 * holds the full state paths that those behaviours match against.
 */
using DG.Tweening;
using UnityEngine;

public class AnimatorManager : MonoBehaviour
{
    [HideInInspector]
    /// <summary>人物控制脚本</summary>
    public PlayerController playerController;
    [HideInInspector]
    /// <summary>人物动画组件</summary>
    public Animator anim;
    AnimatorStateInfo animState;
    CharacterController character;
    /// <summary>人物移动速度</summary>
    Vector3 moveDelta = Vector3.zero;
    /// <summary>
    /// Show flips this with bitwise complement, so it alternates between 1 and -2 and picks one of
    /// two show blends in turn.
    /// </summary>
    int loopIndex = 1;

    #region MyRegion

    public bool testMode;

    /// <summary>
    /// While this object is active the Animator keeps updating even off screen; OnDisable switches
    /// to full culling so the Animator stops when its renderers are not visible.
    /// </summary>
    private void OnEnable()
    {
        anim = GetComponentInChildren<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    private void OnDisable()
    {
        anim = GetComponentInChildren<Animator>();
        anim.cullingMode = AnimatorCullingMode.CullCompletely;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(bool initAnimCallBack = true)
    {
        // Cached here because TurnLeft and TurnRight read isAttack from it, so they rely on Init
        // having run first.
        playerController = PlayerController.Instance;
        anim = GetComponentInChildren<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        // State behaviours live on the controller asset, so they cannot find this manager
        // themselves; passing false skips the hookup and leaves their animatorController field as
        // it was.
        if (initAnimCallBack)
        {
            AnimatorStateCallBack[] animatorStateCallBacks = anim.GetBehaviours<AnimatorStateCallBack>();
            for (int i = 0; i < animatorStateCallBacks.Length; ++i)
            {
                animatorStateCallBacks[i].animatorController = this;
            }
        }
    }

    /// <summary>
    /// Write-only, so ground state exists only in the animator's IsGround bool; Jump and PreFly
    /// clear it, EndJump sets it.
    /// </summary>
    public bool IsGround
    {
        set
        {
            anim.SetBool("IsGround", value);
        }
    }


    #endregion
    /// <summary>
    /// Clears the bools that Run, Dead and FallDown set before firing the idle trigger.
    /// </summary>
    public void Idle()
    {
        anim.SetBool("IsStartRun", false);
        anim.SetBool("IsDead", false);
        anim.SetBool("IsFallDown", false);
        anim.SetTrigger("idleTrigger");
    }

    /// <summary>
    /// 开始奔跑，IsStartRun设为True的时候会触发奔跑动作的过渡
    /// </summary>
    public void Run()
    {
        anim.SetBool("IsStartRun", true);
        anim.SetBool("IsDead", false);
        anim.SetBool("IsFallDown", false);
    }

    public void TurnLeft()
    {
        // While the player is attacking the turn is ignored; FlyLeft and FlyRight have no such
        // guard.
        if (playerController.isAttack)
        {
            return;
        }

        anim.SetTrigger("TurnLeftTrigger");
    }

    public void TurnRight()
    {
        if (playerController.isAttack)
        {
            return;
        }

        anim.SetTrigger("TurnRightTrigger");
    }

    /// <summary>
    /// 飞行状态转身
    /// </summary>
    public void FlyLeft()
    {
        anim.SetTrigger("FlyTurnLeftTrigger");
    }

    /// <summary>
    /// 飞行状态转身
    /// </summary>
    public void FlyRight()
    {
        anim.SetTrigger("FlyTurnRightTrigger");
    }

    /// <summary>
    /// DeadBlend selects the death variant; IsFallDown is cleared so a fall started earlier does
    /// not compete with the death transition, and Reborn later clears IsDead.
    /// </summary>
    public void Dead(float deadBlend = 0f)
    {
        anim.SetBool("IsDead", true);
        anim.SetBool("IsFallDown", false);
        anim.SetFloat("DeadBlend", deadBlend);
    }

    /// <summary>
    /// 播放开局入场动画
    /// </summary>
    public void Show(int showIndex = 1, EnterShowCallBackHandler callback = null)
    {
        anim.SetTrigger("ShowTrigger");
        // Index 3 means alternate: each call flips loopIndex from 1 to -2 and back, so the first
        // such call plays blend 1, the next blend 0, then 1 again; any other index is written as
        // the blend directly.
        if (showIndex == 3)
        {
            loopIndex = ~loopIndex;
            if (loopIndex == 1)
            {
                anim.SetFloat("ShowBlend", 0f);
                showindexTemp = 0;
            }
            else
            {
                anim.SetFloat("ShowBlend", 1f);
                showindexTemp = 1;
            }
        }
        else
        {
            anim.SetFloat("ShowBlend", showIndex);
            showindexTemp = showIndex;
        }

        // A null callback leaves an earlier pending one in place, and assignment replaces rather
        // than adds, so only the last callback given is kept.
        if (callback != null)
            EnterShowCallBack = callback;
    }

    public delegate void EnterShowCallBackHandler(int showIndex);
    private event EnterShowCallBackHandler EnterShowCallBack;
    /// <summary>
    /// Blend value chosen by the last Show call, passed to the callback when the show state is
    /// entered.
    /// </summary>
    int showindexTemp;
    /// <summary>
    /// Invokes the pending callback once with showindexTemp and clears it, so further calls do
    /// nothing until Show supplies a new one.
    /// </summary>
    public void EnterShowStateCallBack()
    {
        if (EnterShowCallBack != null)
        {
            EnterShowCallBack.Invoke(showindexTemp);
            EnterShowCallBack = null;
        }
    }

    public void EndJump()
    {
        IsGround = true;
    }

    /// <summary>
    /// 滚动，滚动有两种，一种左滚一种右滚
    /// </summary>
    public void Roll(int index = -1)
    {
        // A negative index picks 0 or 1 at random, because the integer overload of Random.Range
        // excludes its upper bound.
        anim.SetFloat("RollBlend", index >= 0 ? index : Random.Range(0, 2));
        anim.SetTrigger("RollTrigger");
    }

    /// <summary>
    /// 跳跃，跳跃有三种，未指定时随机选一种
    /// </summary>
    public void Jump(int isRandom = -1)
    {
        // A negative value picks 0, 1 or 2. Pending attack and stop triggers are then reset so
        // they cannot fire right after takeoff, and the move state is set to Jump at once rather
        // than waiting for the state callback.
        if (isRandom < 0)
            anim.SetFloat("JumpBlend", Random.Range(0, 3));
        else
            anim.SetFloat("JumpBlend", isRandom);
        anim.SetTrigger("JumpTrigger");
        anim.ResetTrigger("AttackTrigger");
        anim.ResetTrigger("StopTrigger");
        anim.SetBool("IsFallDown", false);
        IsGround = false;
        PlayerController.Instance.playerMoveController.playerState = PlayerMoveController.PlayerMoveState.Jump;
    }

    /// <summary>
    /// 变身
    /// </summary>
    public void Change()
    {
        anim.SetTrigger("ChangeTrigger");
    }

    /// <summary>
    /// 从空中落下
    /// </summary>
    public void FallDown()
    {
        // Stays set until Run, Idle, Jump, Dead, Win or PreFly clears it.
        anim.SetBool("IsFallDown", true);
    }

    /// <summary>
    /// 人物下落后碰撞停止动画
    /// </summary>
    public void Stop()
    {
        anim.SetTrigger("StopTrigger");
    }

    #region 结算动画

    /// <summary>
    /// 快速下滑球之前动画
    /// </summary>
    public void QuickRoll()
    {
        anim.SetTrigger("QuickRoll");
    }

    /// <summary>
    /// 胜利
    /// </summary>
    public void Win()
    {
        anim.SetTrigger("WinTrigger");
        anim.SetBool("IsDead", false);
        anim.SetBool("IsStartRun", false);
        anim.SetBool("IsFallDown", false);
    }

    /// <summary>
    /// 飞行逻辑
    /// </summary>
    public void PreFly()
    {
        // Clears the fall flag and ground flag so the controller can leave the ground states for
        // the pre-fly state.
        anim.SetBool("IsFallDown", false);
        anim.SetTrigger("PreFlyTrigger");
        IsGround = false;
    }

    public void Fly()
    {
        anim.SetTrigger("FlyTrigger");
    }

    /// <summary>
    /// 飞行最后时刻，无论在空中还是在地面
    /// </summary>
    public void LastFly()
    {
        anim.SetTrigger("LastFlyTrigger");
    }

    /// <summary>
    /// 墙壁碰撞人物飞行起来，最后回到地面
    /// </summary>
    public void LastFlyToGround()
    {
        anim.SetTrigger("LastFlyToGroundTrigger");
    }

    /// <summary>
    /// 人物在空中从高处转换到低处
    /// </summary>
    public void HighToLow()
    {
        // Stays true until HighToLowOnGround clears it.
        anim.SetBool("IsHighToLow", true);
    }

    #endregion

    #region For道具碰撞

    public void GetProp()
    {
        anim.SetTrigger("GetPropTrigger");
    }

    public void Hurt()
    {
        anim.SetTrigger("HurtTrigger");
    }

    public void HurtInJump()
    {
        anim.SetTrigger("hurtInJumpTrigger");
    }

    public void HighToLowOnGround()
    {
        anim.SetBool("IsHighToLow", false);
    }

    #endregion

    #region 升级

    public void PreUpgrade()
    {
        anim.SetTrigger("PreUpgradeTrigger");
    }

    public void Upgrade()
    {
        anim.SetTrigger("UpgradeTrigger");
    }

    public void EndUpgrade()
    {
        anim.SetTrigger("EndUpgradeTrigger");
    }

    #endregion

    //皮肤选择界面站起时摇晃动作
    public void Select()
    {
        anim.SetTrigger("selectTrigger");
    }

    public void DeadWall()
    {
        anim.SetTrigger("deadWallTrigger");
    }

    public void uiShop()
    {
        anim.SetTrigger("uiShopTrigger");
    }

    public void uiTask()
    {
        anim.SetTrigger("uiTaskTrigger");
    }

    public void Attack(int attackBlend)
    {
        // A coin flip adds 2, so passing 0 gives blend 0 or 2 and passing 1 gives 1 or 3.
        if (Random.Range(0, 2) > 0)
            attackBlend += 2;
        anim.SetFloat("AttackBlend", attackBlend);
        anim.SetTrigger("AttackTrigger");
    }

    public void Replace()
    {
        anim.SetTrigger("ReplaceTrigger");
    }

    public void Turn()
    {
        anim.SetTrigger("TurnTrigger");
    }

    public void Enter()
    {
        anim.SetTrigger("EnterTrigger");
    }

    public void Reborn()
    {
        // IsDead is left set by Dead, so it is cleared here along with firing the reborn trigger.
        anim.SetBool("IsDead", false);
        anim.SetTrigger("RebornTrigger");
    }

    public void uiReborn()
    {
        anim.SetTrigger("uiRebornTrigger");
    }

    public void FlyShow()
    {
        anim.SetTrigger("FlyShowTrigger");
    }

    /// <summary>
    /// Scales playback of every state: 0 freezes the animator and 1 is normal speed.
    /// </summary>
    public void SetSpeed(float speed)
    {
        anim.speed = speed;
    }
}

/// <summary>
/// Full paths (layer, optional sub-state machine, state) that AnimatorStateInfo.IsName is compared
/// with; each must match the controller's names exactly or the matching branch in
/// AnimatorStateCallBack never runs.
/// </summary>
public class AnimatorNameDefine
{
    public static readonly string IdleState = "BaseLayer.idle";
    public static readonly string RunState = "BaseLayer.run";
    public static readonly string ShowState = "BaseLayer.show";
    public static readonly string RollState = "BaseLayer.roll";
    public static readonly string QuickRollState = "BaseLayer.quickRoll";
    public static readonly string FlyState = "BaseLayer.fly.fly";
    public static readonly string PreFlyState = "BaseLayer.fly.preFly";
    public static readonly string LastFlyState = "BaseLayer.fly.lastFly";
    public static readonly string JumpState = "BaseLayer.jump";
    public static readonly string JumpDownState = "BaseLayer.jumpDown";
    public static readonly string JumpLandState = "BaseLayer.jumpLand";
    public static readonly string DeadState = "BaseLayer.dead";
    public static readonly string FallDownState = "BaseLayer.fallDown";
    public static readonly string UpgradeToIdle = "BaseLayer.upgrade.upgradeToIdle";
    public static readonly string PropUpgrade = "BaseLayer.propUpgrade";
}
