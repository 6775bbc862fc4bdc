/*
 * Singleton holding per-run game state: power-up durations copied from build settings, status
 * flags, and counters that feed daily tasks, tasks and achievements. The setters for energy,
 * score, score multiple, kills and free reborns raise events so listeners can refresh. Several
 * counters report one step to the daily task manager whenever they are set to a nonzero value.
 * Init must run before those counters are set, because it caches the manager they call. At run end
 * CheckRoleAddition can boost counters by the role's percentage, then CheckTask reports them and
 * zeroes them through ResetTaskData.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameData : SingletonBase<GameData> {

    public event Action<int> EnergyChangeEvent;

    public event Action<float> ScoreChangeEvent;

    public event Action<int> ScoreMultipleChangeEvent;

    public event Action<int> HitMonsterChangeEvent;

    public event Action<int> FreeRebornChangeEvent;

    public float magnetTime;
    /// <summary>
    /// Each total field keeps the full duration next to the running value; SetPropTime sets both to
    /// the same build setting.
    /// </summary>
    public float totalMagnetTime;
    public float protectShieldTime;
    public float totalProtextShieldTime;
    public float aircraftTime;
    public float totalAircraftTime;
    public float doubleCoinTime;
    public float totalDoubleCoinTime;
    /// <summary>
    /// These defaults of 10 only last until SetPropTime copies the build settings.
    /// </summary>
    public float doubleScoreTime = 10;
    public float totalDoubleScoreTime = 10;

    public float adTurnTableCD = 60;
    /// <summary>
    /// curAdTurnTableCD is reset to 0 by StartGame and reduced in every OnUpdate with no lower
    /// bound, so during a run it is 0 or negative.
    /// </summary>
    public float curAdTurnTableCD;

    public int rebornTimes;

    public int treasureCount;

    //无敌宝箱场景类型
    TreasureType skyTreasureType = TreasureType.EquipBox;
    /// <summary>
    /// GateProp reads this when it reports entering the sky city.
    /// </summary>
    public TreasureType SkyTreasureType
    {
        get
        {
            return skyTreasureType;
        }
        set
        {
            skyTreasureType = value;
        }
    }
    /// <summary>
    /// This static field is assigned only in Init. The SlidCrash, EnterTransferGate, ColletTreasure
    /// and UseReborn setters call it on nonzero values, so they need Init to have run.
    /// </summary>
    private static DailyTaskCheckManager dailyMgr;

    public void Init()
    {
        SetPropTime();
        dailyMgr = SingletonBase<DailyTaskCheckManager>.Instance;
    }

    private void SetPropTime()
    {
        magnetTime = BuildSetting.Instance.magnetTime;
        totalMagnetTime = BuildSetting.Instance.magnetTime;
        protectShieldTime = BuildSetting.Instance.protectShieldTime;
        totalProtextShieldTime = BuildSetting.Instance.protectShieldTime;
        aircraftTime = BuildSetting.Instance.aircraftTime;
        totalAircraftTime = BuildSetting.Instance.aircraftTime;
        doubleCoinTime = BuildSetting.Instance.doubleCoinTime;
        totalDoubleCoinTime = BuildSetting.Instance.doubleCoinTime;

        doubleScoreTime = BuildSetting.Instance.doubleScoreTime;
        totalDoubleScoreTime = BuildSetting.Instance.doubleScoreTime;
    }

    /// <summary>
    /// 开始游戏时执行
    /// </summary>
    public void StartGame()
    {
        // Going through the property raises ScoreMultipleChangeEvent with the player's stored
        // multiple.
        ScoreMultiple = SingletonBase<PlayerData>.Instance.ScoreMultiple;

        // The city index is cast straight to SceneType, so index n becomes the enum member with
        // value n.
        CurRunSceneType = (SceneType)SingletonBase<PlayerData>.Instance.CurCityIndex;

        MonoSingletonBase<EquipmentMgr>.Instance.SetEquipPlaneEffect();
        MonoSingletonBase<EquipmentMgr>.Instance.SetEquipWingEffect();
        MonoSingletonBase<EquipmentMgr>.Instance.SetEquipLinkEffect();

        // Restarting the cooldown at 0 at the start of each run.
        this.curAdTurnTableCD = 0;
        // Raises FreeRebornChangeEvent with 0.
        FreeRebornCount = 0;
    }

    /// <summary>
    /// 开始游戏前重置数据
    /// </summary>
    public void Reset()
    {
        // Reset clears only the score; the other counters are cleared by ResetTaskData.
        ScoreCount = 0;
    }

    public void OnUpdate(float deltaTime)
    {
        // OnUpdate decrements the cooldown without checking IsPause.
        this.curAdTurnTableCD -= deltaTime;
    }

    SceneType curRunSceneType;
    public SceneType CurRunSceneType
    {
        get
        {
            return curRunSceneType;
        }
        set
        {
            curRunSceneType = value;
        }
    }

    int freeRebornCount;
    public int FreeRebornCount
    {
        get
        {
            return freeRebornCount;
        }
        set
        {
            freeRebornCount = value;

            // The event is raised only when something has subscribed; the value is stored either
            // way.
            if (FreeRebornChangeEvent != null)
            {
                FreeRebornChangeEvent(freeRebornCount);
            }
        }
    }

    bool isEnter;
    //开场走出时场景
    public bool IsEnter
    {
        get
        {
            return isEnter;
        }
        set
        {
            isEnter = value;
        }
    }

    bool isDead;
    public bool IsDead
    {
        get
        {
            return isDead;
        }
        set
        {
            isDead = value;
        }
    }

    bool isPause;
    //暂停
    public bool IsPause
    {
        get
        {
            return isPause;
        }
        set
        {
            isPause = value;
        }
    }

    bool isRunning;
    public bool IsRunning {
        get {
            return isRunning;
        }
        set {
            isRunning = value;
        }
    }

    bool isMagnet;
    //磁铁
    public bool IsMagnet
    {
        get
        {
            return isMagnet;
        }
        set
        {
            isMagnet = value;
        }
    }

    bool isDoubleCoin;
    //双倍金币
    public bool IsDoubleCoin
    {
        get
        {
            return isDoubleCoin;
        }
        set
        {
            isDoubleCoin = value;
        }
    }

    bool isDoubleScore;
    //双倍分数
    public bool IsDoubleScore
    {
        get
        {
            return isDoubleScore;
        }
        set
        {
            isDoubleScore = value;
        }
    }

    bool isProtectShield;
    //保护罩
    public bool IsProtectShield
    {
        get
        {
            return isProtectShield;
        }
        set
        {
            isProtectShield = value;
        }
    }

    bool isAircraft;
    //飞机
    public bool IsAircraft
    {
        get
        {
            return isAircraft;
        }
        set
        {
            isAircraft = value;
        }
    }

    #region 任务数据

    //个数
    int energyCount;
    public int EnergyCount {
        get {
            return energyCount;
        }
        set {
            energyCount = value;
            if (EnergyChangeEvent != null) {
                EnergyChangeEvent(energyCount);
            }
        }
    }

    //分数
    float scoreCount;
    public float ScoreCount {
        get {
            return scoreCount;
        }
        set {
            scoreCount = value;
            if (ScoreChangeEvent != null) {
                ScoreChangeEvent(scoreCount);
            }
        }
    }

    //得分倍数
    int scoreMultiple = 1;
    public int ScoreMultiple {
        get {
            return scoreMultiple;
        }
        set {
            scoreMultiple = value;
            if (ScoreMultipleChangeEvent != null) {
                ScoreMultipleChangeEvent(scoreMultiple);
            }
        }
    }

    //跑动距离
    float runDistance;
    public float RunDistance {
        get {
            return runDistance;
        }
        set {
            runDistance = value;
        }
    }

    //撞死怪物次数
    int hitMonster;
    public int HitMonster {
        get {
            return hitMonster;
        }
        set {
            hitMonster = value;
            if (HitMonsterChangeEvent != null) {
                HitMonsterChangeEvent(hitMonster);
            }
        }
    }

    //穿过多少个检查点
    int goThroughCheckPoint;
    public int GoThroughCheckPoint {
        get {
            return goThroughCheckPoint;
        }
        set {
            goThroughCheckPoint = value;
        }
    }

    //滑铲无碰撞通过
    int slidCrash;
    public int SlidCrash {
        get {
            return slidCrash;
        }
        set {
            slidCrash = value;
            // Any nonzero assignment reports exactly one step, whatever the value: raising 3 to 4
            // reports 1. ResetTaskData's assignment of 0 reports nothing.
            if (value != 0)
            {
                dailyMgr.Check(DailyTaskType.SlidCrash, 1);
            }
        }
    }

    //进入传送门
    int enterTransferGate;
    public int EnterTransferGate {
        get {
            return enterTransferGate;
        }
        set {
            enterTransferGate = value;
            if (value != 0)
            {
                dailyMgr.Check(DailyTaskType.EnterTransferGate, 1);
            }
        }
    }

    //收集宝箱
    int colletTreasure;
    public int ColletTreasure {
        get {
            return colletTreasure;
        }
        set {
            colletTreasure = value;

            if (value != 0)
            {
                dailyMgr.Check(DailyTaskType.ColletTreasure, 1);
            }
        }
    }

    int useReborn;
    public int UseReborn {
        get {
            return useReborn;
        }
        set {
            useReborn = value;
            if (value != 0)
            {
                dailyMgr.Check(DailyTaskType.UseReborn, 1);
            }
        }
    }

    //跳躍障礙物次數
    int skipRoadblocks;
    public int SkipRoadblocks {
        get {
            return skipRoadblocks;
        }
        set {
            skipRoadblocks = value;
        }
    }

    int slideThroughObstacle;
    public int SlideThroughObstacle
    {
        get
        {
            return slideThroughObstacle;
        }
        set
        {
            slideThroughObstacle = value;
        }
    }

    public void CheckTask() {
        // This local shadows the static dailyMgr with a fresh lookup.
        DailyTaskCheckManager dailyMgr = SingletonBase<DailyTaskCheckManager>.Instance;
        dailyMgr.Check(DailyTaskType.NewHighRecord, Mathf.RoundToInt(ScoreCount));

        TaskCheckManager taskMgr = SingletonBase<TaskCheckManager>.Instance;

        //进行{0}次跑酷
        taskMgr.Check(TaskType.RunCount, 1);

        //避开{0}次障碍物
        taskMgr.Check(TaskType.SkipRoadblocks, SkipRoadblocks);

        //单局收集{0}积分
        taskMgr.Check(TaskType.SingleColletScore, Mathf.RoundToInt(ScoreCount));

        //收集{0}个金币
        taskMgr.Check(TaskType.CollectCoin, EnergyCount);

        //踩死{0}只怪兽
        taskMgr.Check(TaskType.HitMonsterCount, HitMonster);

        //在{0}号城市单局收集{1}积分
        taskMgr.Check(TaskType.SceneColletScore, Mathf.RoundToInt(ScoreCount));

        //穿过{0}簇万象门
        taskMgr.Check(TaskType.EnterTransferGate, EnterTransferGate);

        AchievementCheckManager achievementMgr = SingletonBase<AchievementCheckManager>.Instance;
        achievementMgr.Check(AchievementType.RunCount, 1);

        achievementMgr.Check(AchievementType.JumpCount, SkipRoadblocks);

        achievementMgr.Check(AchievementType.SlideCount, SlideThroughObstacle);

        achievementMgr.Check(AchievementType.KillCount, HitMonster);

        // The reset comes after every report. Any role bonus must therefore be applied before this
        // call to be counted.
        this.ResetTaskData();
    }

    public void CheckRoleAddition() {
        string[] effectArr = SingletonBase<ModelData>.Instance.GetRoleEffectArr(SingletonBase<PlayerData>.Instance.CurRoleId);
        int value = SingletonBase<RoleEffectData>.Instance.GetTotalValue(SingletonBase<PlayerData>.Instance.RoleEffectLevel);
        // Enum.Parse throws if an effect name is not a RoleEffectType member.
        for (int i = 0; i < effectArr.Length; i++)
        {
            RoleEffectType curRoleEffectType = (RoleEffectType)System.Enum.Parse(typeof(RoleEffectType), effectArr[i]);
            switch (curRoleEffectType)
            {
                case RoleEffectType.AddEnergy:
                    //摧毀怪物獲得的捐款加成
                    EnergyCount += (int)(EnergyCount * value * 0.01f);
                    break;
                case RoleEffectType.AddKill:
                    //摧毀怪物獲得的分數加成
                    HitMonster += (int)(HitMonster * value * 0.01f);
                    break;
                case RoleEffectType.AddScore:
                    //躲避獲得的分數加成
                    ScoreCount += (int)(ScoreCount * value * 0.01f);
                    break;
                default:
                    break;
            }
        }
    }

    public void CheckMainLineTask()
    {
        TaskCheckManager taskMgr = SingletonBase<TaskCheckManager>.Instance;
        //单局收集{0}积分
        taskMgr.Check(TaskType.SingleColletScore, Mathf.RoundToInt(ScoreCount));
    }

    //重置单次游戏任务数据
    public void ResetTaskData() {
        // Each assignment goes through its property, so listeners get 0 events.
        // GoThroughCheckPoint is cleared here although CheckTask does not report it.
        EnergyCount = 0;
        HitMonster = 0;
        GoThroughCheckPoint = 0;
        SlidCrash = 0;
        EnterTransferGate = 0;
        ColletTreasure = 0;
        UseReborn = 0;
        ScoreCount = 0;
        SkipRoadblocks = 0;
        SlideThroughObstacle = 0;
    }
    #endregion 任务数据
}
