/*
 * Builds and drives the running player. Awake adds any missing controller components in a fixed
 * order, Init configures them, and StartRun resets state and position. OnUpdate ticks the move,
 * prop and attack controllers and counts down the dizzy and attack timers. Trigger hits send items
 * to ItemBase.GetItem and obstacles to ObstacleBase.GetItem, except a side hit without a shield:
 * that bounces the player back dizzy, or kills them if they are already dizzy. Death runs PreDead
 * at the hit and FinalDead later; FinalDead uses a round revive, then a shop revive, else opens
 * RebornPanel, and Reborn resumes the run with a revive flight.
 */
using UnityEngine;

/// <summary>
/// 主角控制：持有主角身上的各个控制脚本，开始、更新它们，并把碰撞交给道具/障碍物处理
/// </summary>
public class PlayerController : MonoBehaviour
{
    private static PlayerController instance;
    public static PlayerController Instance
    {
        get
        {
            // The new object is a scene root, so it passes Awake's check. Awake runs inside
            // AddComponent, so instance is already set when the getter returns it.
            if (instance == null)
            {
                //场景里没有主角时动态新建，Awake里设置instance
                new GameObject("Player").AddComponent<PlayerController>();
            }
            return instance;
        }
    }

    [HideInInspector]
    public Transform selfTran;
    [HideInInspector]
    public bool isAttack;

    [HideInInspector]
    public PlayerMoveController playerMoveController;
    [HideInInspector]
    public PlayerPropControl playerPropController;
    [HideInInspector]
    public PlayerInputControllor playerInputController;
    [HideInInspector]
    public PlayerLaneController playerLaneController;
    [HideInInspector]
    public PlayerParticleControl playerParticle;

    private PlayerAttackController playerAttackController;

    //死亡（包括死亡下落中）
    private bool isDead;
    //眩晕
    private bool isDizz;
    private float dizzTime;
    private float attackTime;
    //切道时的方向与切道前的车道，切道中撞到障碍物时退回
    private bool turnIsLeft;
    private LaneType turnFromLane = LaneType.Center;
    //撞到的障碍物，决定死亡动作
    private ObstacleBase hitObstacle;

    private void Awake()
    {
        // The player is a root object of the scene, the first one awakened; a PlayerController
        // inside another object (such as a model prefab's reference) is not the player.
        if (transform.parent != null || (instance != null && instance != this))
        {
            // Only the first root PlayerController becomes instance. An object rejected here keeps
            // selfTran and every controller field unset.
            return;
        }
        instance = this;
        selfTran = transform;
        gameObject.tag = "Player";

        // Added in this order: PlayerMoveController reads the others in its Awake.
        //胶囊体底部在脚下
        AddIfMissing<CharacterController>().center = new Vector3(0, 1, 0);
        AddIfMissing<SectionCheck>();
        playerLaneController = AddIfMissing<PlayerLaneController>();
        playerInputController = AddIfMissing<PlayerInputControllor>();
        playerParticle = AddIfMissing<PlayerParticleControl>();
        playerAttackController = AddIfMissing<PlayerAttackController>();
        playerPropController = AddIfMissing<PlayerPropControl>();
        playerMoveController = AddIfMissing<PlayerMoveController>();

        //磁铁碰撞框
        if (playerPropController.magnetCheck == null)
        {
            GameObject magnet = new GameObject("MagnetCheck");
            magnet.transform.SetParent(selfTran, false);
            BoxCollider box = magnet.AddComponent<BoxCollider>();
            box.isTrigger = true;
            MagnetCheck magnetCheck = magnet.AddComponent<MagnetCheck>();
            magnetCheck.normalCenter = new Vector3(0, 1, 0);
            magnetCheck.normalSize = new Vector3(1, 2, 1);
            magnetCheck.bigCenter = new Vector3(0, 1, 5);
            magnetCheck.bigSize = new Vector3(10, 4, 12);
            magnetCheck.SetType(MagnetCheck.MType.Normal);
            playerPropController.magnetCheck = magnetCheck;
        }
    }

    private T AddIfMissing<T>() where T : Component
    {
        // Returning an existing component keeps scene-placed controllers and their inspector
        // values instead of adding a second copy.
        T component = GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    public void Init()
    {
        // The lane change speed is copied from PlayerMoveData before the move controller is
        // initialised.
        playerLaneController.changeSpeed = PlayerMoveData.Instance.changeLaneSpeed;
        playerMoveController.Init();
        playerAttackController.Init();
        playerInputController.ResetInput();
    }

    public void StartRun()
    {
        isDead = false;
        isDizz = false;
        isAttack = false;
        hitObstacle = null;

        // Every run starts at the world origin in the center lane; turnFromLane is reset too, so
        // an early TurnHit falls back to Center.
        selfTran.position = Vector3.zero;
        selfTran.rotation = Quaternion.identity;
        playerLaneController.SetCurLaneType(LaneType.Center);
        turnFromLane = LaneType.Center;

        playerInputController.isCanTouch = true;
        playerInputController.isGuidePlayerInput = false;
        playerInputController.ResetInput();

        playerMoveController.StartRun();
        playerPropController.StartRun();
        playerParticle.StartRun();
        // 装备的飞机跟随玩家
        MonoSingletonBase<EquipmentMgr>.Instance.StarRun();
    }

    public void OnUpdate(float deltaTime)
    {
        playerMoveController.OnUpdate(deltaTime);
        playerPropController.OnUpdate(deltaTime);
        playerAttackController.OnUpdate(deltaTime);

        if (isDizz)
        {
            dizzTime -= deltaTime;
            if (dizzTime <= 0)
            {
                EndDizz();
            }
        }

        if (isAttack)
        {
            // attackTime is set by Attack from PlayerMoveData.attackTime; isAttack stays true
            // until it reaches 0.
            attackTime -= deltaTime;
            if (attackTime <= 0)
            {
                isAttack = false;
            }
        }
    }

    public bool IsDeadState()
    {
        return isDead;
    }

    private AnimatorManager GetAnimManager()
    {
        return MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter().animManager;
    }

    /// <summary>
    /// 速度线
    /// </summary>
    public void ShowSpeedLine()
    {
        playerParticle.ShowParticle(PlayerParticleControl.PlayerParticleType.SpeedLine, 0, selfTran);
    }

    public void SetAnimSpeed(float speed)
    {
        GetAnimManager().SetSpeed(speed);
    }

    /// <summary>
    /// 踩怪攻击：播放攻击动作，发出向前的攻击波
    /// </summary>
    public void Attack(int attackBlend)
    {
        isAttack = true;
        attackTime = PlayerMoveData.Instance.attackTime;
        GetAnimManager().Attack(attackBlend);
        // The attack wave is created at the player's position at the moment of the attack.
        playerAttackController.Create(selfTran.position);
    }

    #region 眩晕

    private void StartDizz()
    {
        isDizz = true;
        dizzTime = PlayerMoveData.Instance.DizzTime;
        playerParticle.ShowParticle(PlayerParticleControl.PlayerParticleType.Dizziness, 0, selfTran);
        // A dizzy hit in mid-jump makes the player fall; on the ground only the hurt animation
        // plays.
        if (playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Jump)
        {
            playerMoveController.DizzFallDown();
        }
        else
        {
            GetAnimManager().Hurt();
        }
    }

    public void EndDizz()
    {
        isDizz = false;
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.Dizziness);
    }

    #endregion

    /// <summary>
    /// 切道开始时记录方向和原车道
    /// </summary>
    public void CheckDeadWhenTurn(bool isLeft, LaneType laneType)
    {
        turnIsLeft = isLeft;
        turnFromLane = laneType;
    }

    /// <summary>
    /// 切道中侧面撞到障碍物：退回原车道，短暂禁止再向该方向切道；眩晕中再撞则死亡
    /// </summary>
    private void TurnHit()
    {
        // The player moves back to the lane recorded by CheckDeadWhenTurn before the dizzy check,
        // so even a fatal second hit first returns to that lane.
        playerMoveController.TurnToLane(turnFromLane);
        playerMoveController.ForbinTurn(turnIsLeft);
        if (isDizz)
        {
            PreDead();
            return;
        }
        StartDizz();
    }

    /// <summary>
    /// 快速下滑落地；翻滚状态由动画状态机(QuickRollState)设置
    /// </summary>
    public void QuickRoll()
    {
    }

    /// <summary>
    /// 撞到障碍物，开始死亡下落，落地后FinalDead
    /// </summary>
    public void PreDead()
    {
        if (isDead)
        {
            return;
        }
        // Setting isDead first makes further calls return early, and makes OnTriggerEnter ignore
        // later contacts during the fall.
        isDead = true;
        // The dizzy state is captured before EndDizz clears isDizz; it tells SetupDelayDead
        // whether this death came from a second hit while dizzy.
        bool isDizzDead = isDizz;
        EndDizz();
        playerInputController.ResetInput();
        playerMoveController.SetupDelayDead(isDizzDead);
        GetAnimManager().Dead(GetDeadBlend());
        playerMoveController.playerState = PlayerMoveController.PlayerMoveState.Dead;
        // 装备的飞机随玩家坠毁
        MonoSingletonBase<EquipmentMgr>.Instance.StopRun();
    }

    private float GetDeadBlend()
    {
        // hitObstacle is set only while an obstacle's GetItem runs, so deaths from TurnHit always
        // choose a random animation.
        ObstacleBase.DeadAnimType deadType = hitObstacle != null ? hitObstacle.deadType : ObstacleBase.DeadAnimType.Random;
        if (deadType == ObstacleBase.DeadAnimType.Random)
        {
            // The int overload of Random.Range excludes its upper bound, so a random pick is a
            // whole number below Random's own value.
            return Random.Range(0, (int)ObstacleBase.DeadAnimType.Random);
        }
        return (int)deadType;
    }

    /// <summary>
    /// 最后一次飞行前
    /// </summary>
    public void PreLastFly()
    {
        EndDizz();
    }

    /// <summary>
    /// 死亡落地：有免费复活就直接复活，否则弹出复活面板
    /// </summary>
    public void FinalDead()
    {
        // GameData.IsDead stops a death from being counted twice; Reborn clears it again.
        if (SingletonBase<GameData>.Instance.IsDead)
        {
            return;
        }
        SingletonBase<GameData>.Instance.IsDead = true;
        SingletonBase<PlayerData>.Instance.DeadCount += 1;

        // Revives are tried in order: the round's free revive count first, then the shop's. A true
        // result from FreeReborn leads to saving the shop data and reviving.
        if (SingletonBase<GameData>.Instance.FreeRebornCount > 0)
        {
            SingletonBase<GameData>.Instance.FreeRebornCount -= 1;
            Reborn();
            return;
        }
        if (SingletonBase<PlayerShopData>.Instance.FreeReborn())
        {
            SingletonBase<PlayerShopData>.Instance.SaveData();
            Reborn();
            return;
        }
        UIManager.Instance.ShowPanel(PanelType.RebornPanel);
    }

    /// <summary>
    /// 复活：继续奔跑，以复活技能飞行越过前方障碍
    /// </summary>
    public void Reborn()
    {
        // Both the local isDead and GameData.IsDead are cleared and the game is unpaused. The
        // revive is counted in rebornTimes and in UseReborn before the revive flight starts.
        isDead = false;
        SingletonBase<GameData>.Instance.IsDead = false;
        SingletonBase<GameData>.Instance.IsPause = false;
        SingletonBase<GameData>.Instance.rebornTimes++;
        SingletonBase<GameData>.Instance.UseReborn += 1;
        playerInputController.ResetInput();
        playerMoveController.RebornRun();
        playerMoveController.StartFly(PlayerMoveController.FlyType.RebornSkillFly);
    }

    public void ShowSkyCityPS()
    {
        playerParticle.ShowParticle(PlayerParticleControl.PlayerParticleType.SkyCity, 0, selfTran);
    }

    public void HideSkyCityPS()
    {
        playerParticle.HideParticle(PlayerParticleControl.PlayerParticleType.SkyCity);
    }

    /// <summary>
    /// 道具交给GetItem，障碍物交给ObstacleBase；道路的进出由同物体上的SectionCheck处理
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        // A dead player ignores every trigger, pickups included, for the whole death fall.
        if (isDead)
        {
            return;
        }
        if (col.CompareTag("ItemProp"))
        {
            ItemBase item = col.GetComponentInParent<ItemBase>();
            if (item != null)
            {
                item.GetItem();
            }
        }
        else if (col.CompareTag("ItemObs"))
        {
            ObstacleBase obstacle = col.GetComponentInParent<ObstacleBase>();
            if (obstacle == null)
            {
                return;
            }
            // When IsLeftRightJump is true and no shield is up, the hit goes to TurnHit and the
            // obstacle's GetItem is skipped. With a shield, the obstacle handles the hit as usual.
            if (playerMoveController.IsLeftRightJump() && !SingletonBase<GameData>.Instance.IsProtectShield)
            {
                TurnHit();
                return;
            }
            // hitObstacle lets a PreDead triggered inside GetItem pick this obstacle's death
            // animation. It is cleared afterwards so later deaths do not reuse it.
            hitObstacle = obstacle;
            obstacle.GetItem();
            hitObstacle = null;
        }
    }
}
