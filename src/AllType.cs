using UnityEngine;
using System.Collections.Generic;

public enum  EditItemType
{
    Prop = 0,
    Scene1 = 1,
    Scene2 = 2,
    Scene3 = 3,
    Scene4 = 4,
    Scene5 = 5,
}

public enum MusicName
{
    UIBackground = 0,
    GameBackground1 = 1,
    GameBackground2 = 2,
    GameBackground3 = 3,
    GameBackground4 = 4,
    GameBackground5 = 5,
}

/// <summary>
/// Numbering starts at 1, so default(FireType) names no member.
/// </summary>
public enum FireType
{
    yanhuo_01 = 1,
    yanhuo_02 = 2,
}

public enum DailyTaskLevel
{
    A = 0, 
    B = 1, 
    C = 2, 
    D = 3,
}

/// <summary>
/// Numbering starts at 1, so default(DailyTaskType) is 0 and names no task. Values are set by hand,
/// so a new task type needs a number not already used.
/// </summary>
public enum DailyTaskType
{
    //收集任务
    CollectCoin = 1,       //收集X个金币
    CollectMagnet = 2,         //收集X个磁铁              
    CollectSheild = 3,        //收集X个护盾             
    CollectCoinByMagnet = 4,      //收集X个金币通过磁铁吸附              
    ColletCoinByFly = 5,     //收集X个金币通过飞行        

    SlideThroughObstacle = 6,        //滑铲通过障碍物飞行X米              
    UpperSlope = 7,      //通过上下坡度飞行X米                
    SlidCrash = 8,     //使用滑铲技能撞击障碍物飞行X米         

    EnterTransferGate = 9,      //累计通过X次传送门               
    GoThroughCheckPoint = 10,        //累计通过X次检查点 

    SkipCar = 11,        //累计跳过X次车                     
    SkipBox = 12,        //累计跳过X次箱子                  
    SkipRoadblocks = 13,     //累计跳过X个路障    

    ColletScore = 14,        //累积获得X分数           

    ContinueNoCollision = 15,        //连续X米无碰撞              
    ContinueNoColletCoin = 16,        //连续X米未收集金币         
    ContinueNoSkipBox = 17,        //连续X米不跳过箱子         
    ContinueNoGoThroughSlideRoadblocks = 18,        //连续X米不上下坡通过滑铲跳跳停靠石或部坑且不上下坡通过滑铲跳跳停靠石或部坑                           
    ContinueStayLeftMid = 19,        //连续X米停留在左侧或者中间   
    ContinueStayRightMid = 20,        //连续X米停留在右侧或者中间   
    ColletTreasure = 21,     //累计收集X个宝藏  
    UseReborn = 22,      //累计使用复活X次  
    SingleRunTime = 23,      //单次飞行计时X秒 


    SingleColletScore= 24,     //一次飞行中收集积分超过X 
    SingleNoUsePropColletEnergy = 25,      //一次飞行中不使用道具收集基础能源超过X个 
    SingleNoUsePropColletScore = 26,       //一次飞行中不使用道具积分超过X分 

    // 升级任务
    CityUpgrade = 27,      //基地升级X级                  
    EquipUpgrade = 28,       // 装备升级X级                   
    RoleUpgrade = 29,        //角色升级X级

    //开宝箱任务 开宝箱X个 开启1张兑换券
    OpenTreasure1 = 30,
    OpenTreasure2 = 31,

    NewHighRecord = 32,     //刷新最高分

    AdsCount = 33,        //累计X次观看视频广告
}

public enum EquipPageType
{
    Plane = 0,
    Wing = 1,
}

public enum PlayerInputType
{
    /// <summary>
    /// Null is 0, so a default PlayerInputType stands for no input.
    /// </summary>
    Null = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4,
    Click = 5,
    Slow = 6
}

public enum FreeToyType
{
    None = 0,
    /// <summary>
    /// CardA, CardB and Model carry the same numbers (33, 34, 35) as the PropType members of the
    /// same names. A cast between the two enums keeps the item only while both are kept in step.
    /// </summary>
    CardA = 33,
    CardB = 34,
    Model = 35,
}
public enum LaneType
{
    /// <summary>
    /// Left, Center and Right run 0 to 2 in left-to-right order. Null is 3, outside that range, and
    /// is not the default value, which is Left.
    /// </summary>
    Left = 0,
    Center = 1,
    Right = 2,
    Null =3,
}

/// <summary>
/// No member has the value 0, so a PropType field left at its default holds a value with no name. A
/// new ADReward3PropCount is one example.
/// </summary>
public enum PropType
{
    Energy = 1,
    Crystal = 2,
    Jewel = 3,
    Capsule = 4,

    /// <summary>
    /// Clip numbers follow their two indexes: Plane_Clip_a_b is 5 + 3*(a-1) + (b-1), so
    /// Plane_Clip_3_2 is 12. Wing clips use the same spacing from 17, so Wing_Clip_2_3 is 22. New
    /// clips have to keep this spacing for the pattern to hold.
    /// </summary>
    Plane_Clip_1_1=5,
    Plane_Clip_1_2 = 6,
    Plane_Clip_1_3 = 7,

    Plane_Clip_2_1 = 8,
    Plane_Clip_2_2 = 9,
    Plane_Clip_2_3 = 10,

    Plane_Clip_3_1 = 11,
    Plane_Clip_3_2 = 12,
    Plane_Clip_3_3 = 13,

    Plane_Clip_4_1 = 14,
    Plane_Clip_4_2 = 15,
    Plane_Clip_4_3 = 16,

    Wing_Clip_1_1 = 17,
    Wing_Clip_1_2 = 18,
    Wing_Clip_1_3 = 19,

    Wing_Clip_2_1 = 20,
    Wing_Clip_2_2 = 21,
    Wing_Clip_2_3 = 22,

    Wing_Clip_3_1 = 23,
    Wing_Clip_3_2 = 24,
    Wing_Clip_3_3 = 25,

    Magnet = 26,
    Shield = 27,
    Aircraft = 28,
    DoubleEnergy = 29,
    DoubleScore = 30,

    Equip_Clip = 31,
    FreeReborn = 32,
    CardA = 33,
    CardB = 34,
    Model = 35,

    //现金道具
    CashReawrd1=36, //一枚红包 用于翻牌
    CashReawrd2=37, //五枚红包 用于翻牌
    CashReawrd3=38, //十枚红包 用于翻牌
    CashReawrd4=39, //后台配置
    CashReawrd5=40, //后台配置
    CashReawrd6=41, //现金转盘次数
}

[System.Serializable]
public struct ADReward3Prop   //记录对应城市 需要创建的道具结构体
{
    public int cityId; //城市
    public List<ADReward3PropCount> ADReward3PropCounts;//该城市广告按钮奖励获得的道具结构体
}
[System.Serializable]
public struct ADReward3PropCount  //记录每关需要创建的道具和数量结构体
{
    /// <summary>
    /// Unity stores an enum field by its number. Renumbering PropType changes what assets and
    /// prefabs that are already saved read back here.
    /// </summary>
    public PropType propType;//道具类型
    public int[] nums;//对应数量
}

[System.Serializable]
public struct ADRareReward3Prop   //记录对应城市 需要创建的道具结构体
{
    public int cityId; //城市
    public List<ADRareReward3PropCount> ADRareReward3PropCounts;//该城市广告按钮奖励获得的道具结构体
}

[System.Serializable]
public struct ADRareReward3PropCount  //记录每关需要创建的道具和数量结构体
{
    /// <summary>
    /// Stored by number, like ADReward3PropCount.propType.
    /// </summary>
    public PropType propType;//道具类型
    public int[] nums;//对应数量
}

/// <summary>
/// The Header attribute only labels the list in the Unity Inspector. It has no effect on stored
/// data.
/// </summary>
[System.Serializable]
public struct SignWeekSettingStructList
{
    public int week;
    [Header("签到-天列表")]
    public List<SignWeekSettingStruct> signWeekSettingStructs;
}

/// <summary>
/// Null is 0 and is the default. The steps are numbered 1 to 33 with no gaps.
/// </summary>
public enum GuideStep
{
    //新手引导
    Null=0,  //无
    FirstEnterStartGame=1,//第一次进入游戏界面，第一次强制操作
    GameUpOperation=2,//飞行界面，往上飞一次
    GameDownOperation=3,//飞行界面，往下飞一次    
    GameLeftOperation=4,//飞行界面，往左飞一次
    GameRightOperation=5,//飞行界面，往右飞一次
    GameStartOperation=6,//飞行界面，快速开始一次
    HitMonsterTip=7,//飞行界面，碰撞后提示
    GameSlowOperation=8,//飞行界面，超过慢速时长提示
    FirstEnterScorePanel=9,//第一次游戏结算界面
    EnterTreasure=10,//进入宝箱界面
    UnlockTreasure=11,//解锁宝箱
    OpenTreasure=12,//开启宝箱
    EnterCityPage=13,//进入基地界面
    CityPageUpgrade=14,//升级基地
    CityUpgradeFinish=15,//完成升级弹出框后
    EnterMainPage=16,//进入主界面
    MainPageStart=17,//点击开始按钮
    SecondEnterScorePanel=18,//第二次游戏结算界面
    EnterTaskPage=19,//进入任务界面
    TaskPageGet=20,//任务界面领取月卡
    EnterEquipPage=21,//进入装备界面
    EquipTips=22,//装备界面提示
    EquipItem=23,//升级装备
    EnterRolePage=24,//进入角色界面
    ChangeRole=25,//切换角色
    ChangeRoleSelect=26,//切换角色后选择该角色
    RoleUpRewardTip=27,//神奇功力提示
    RoleUpEnterRolePage=28,//角色提升进入角色界面

    EnterRoleUpPanel=29,//进入角色界面等级后面的right按钮
    
    RoleUp=30,//升级角色
    RoleLevelTip=31,//角色等级升高提示
    RoleUpBack=32,//角色界面返回主界面
    RoleUpTip=33,//主界面飞机等级上升提示
}

/// <summary>
/// 场景页面类型
/// </summary>
public enum HomePageType
{
    /// <summary>
    /// Numbered by order from TaskPage at 0, which is also the default value.
    /// </summary>
    TaskPage,
    CityPage,
    MainPage,
    RolePage,
    EquipPage
}

/// <summary>
/// Numbered by order from MainPageLeft at 0. Inserting a member shifts every later one.
/// </summary>
public enum HandShowType
{
    MainPageLeft,//手引导显示在主界面_左_左3切换
    MainPageRight,//手引导显示在主界面_右_左3切换
    MainPageStart,//手引导显示在主界面_开始飞行
    MainPageTask,//手引导显示在主界面_任务进度
    MainPageTreasure,//手引导显示在主界面_宝箱进度
    CityPageUpgrade,//手引导显示在城市界面_升级
    EquipPagePlaneCombie,//手引导显示在装备界面_飞机合成
    EquipPageWingCombie,//手引导显示在装备界面_机翼合成
    EquipPagePlaneUpgrade,//手引导显示在装备界面_飞机升级
    EquipPageWingUpgrade,//手引导显示在装备界面_机翼升级
    RolePageUpgrade,//手引导显示在角色界面_角色升级
    ADReward2Panel,//手引导显示在二倍面板_分享
    ADReward3Panel,//手引导显示在三倍面板_广告
    MainLinePageGetBtn,//手引导显示在主线任务ui内领取按钮
    MainLinePageGoBtn //手引导显示在主线任务ui内领取前往按钮
}
public enum PayVersionItemType
{
    /// <summary>
    /// 礼包版
    /// </summary>
    LiBaoBai, 
    /// <summary>
    /// 精品版
    /// </summary>
    LiBaoHei,
    /// <summary>
    /// 苹果审核版
    /// </summary>
    ShenHe
}

/// <summary>
/// Numbered by order from RunCount at 0. HistoryScore and MaxScore share a description but are
/// separate members with different numbers.
/// </summary>
public enum AchievementType
{
    /// <summary>
    /// 运行次数
    /// </summary>
    RunCount,
    /// <summary>
    /// 历史最高分
    /// </summary>
    HistoryScore,
    /// <summary>
    /// 跳跃次数
    /// </summary>
    JumpCount,
    /// <summary>
    /// 滑铲次数
    /// </summary>
    SlideCount,
    /// <summary>
    /// 杀敌次数
    /// </summary>
    KillCount,
    /// <summary>
    /// 闯关次数
    /// </summary>
    EnterCount,
    /// <summary>
    /// 获得装备次数
    /// </summary>
    EquipGetCount,
    /// <summary>
    /// 装备升级次数
    /// </summary>
    EquipUpgradeCount,
    /// <summary>
    /// 基地升级次数
    /// </summary>
    CityUpgradeCount,
    /// <summary>
    /// 苏醒度
    /// </summary>
    WakeUpCount,
    /// <summary>
    /// 历史最高分
    /// </summary>
    MaxScore,

    /// <summary>
    /// 开普通宝箱次数
    /// </summary>
    CommonBoxCount,
    /// <summary>
    /// 开装备宝箱次数
    /// </summary>
    EquipBoxCount,
    /// <summary>
    /// 开角色宝箱次数
    /// </summary>
    RoleBoxCount,

    /// <summary>
    /// 开普通宝箱数目
    /// </summary>
    OpenCommonCount,
    /// <summary>
    /// 开装备宝箱数目
    /// </summary>
    OpenEquipCount,
    /// <summary>
    /// 开角色宝箱数目
    /// </summary>
    OpenRoleCount,

    /// <summary>
    /// 任务中开宝箱的次数
    /// </summary>
    UseCount,
    /// <summary>
    /// 天空乐园
    /// </summary>
    EnterSkyCount,


    /// <summary>
    /// 观看广告次数
    /// </summary>
    AdsCount
}

/// <summary>
/// 面板枚举
/// </summary>
public enum PanelType
{
    /// <summary>
    /// Members take their numbers from their order, starting with HomePanel at 0. So
    /// default(PanelType) is HomePanel, not None. Inserting a panel shifts the number of every
    /// panel after it, None included.
    /// </summary>
    HomePanel,//主页面UIBaseMainLandScape
    GameUIPanel,//游戏界面UI
    SettingPanel,//设置面板
    ShopPanel,//商店面板
    PausePanel,//暂停面板
    RankPanel,//排行榜面板
    NickNamePanel,//昵称对话框
    RankRulePanel,//排行榜规则对话框
    ScorePanel,//分数结算面板
    DailyTaskPanel,//每日任务面板
    OfflinePanel,//离线收益面板
    EquipInfoPanel,//装备信息面板
    EquipUpgradePanel,//装备升级面板
    RewardPanel,//礼物面板
    TreasurePanel,//宝箱信息面板
    RoleUpgradePanel,//角色升级面板
    RebornPanel,//复活面板
    SignWeekPanel,//签到面板
    TipsPanel,//提示面板
    TurnTablePanel,//转盘面板
    OpenTreasurePanel,//开宝箱面板
    NewRolePanel,//解锁面板
    AutoFlyPanel, //自动飞行面板

    CityUpMatPanel,//城市升级显示所消耗的材料
    NewTreasurePanel,//宝箱弹框
    ADReward2Panel,//广告点击双倍获得
    ADReward3Panel,//广告获得道具
    MaxTreasurePanel,//史诗宝箱领取弹窗


    NewDanPanel,//新的段位

    FreeToyPanel,//随机带走小玩意(已从带走小玩意玩法中拿出，作为通用模块)
    GetRollChangePanel,//获得ROLL次数弹出框(已从带走小玩意玩法中拿出，作为通用模块)
    FreeToyEmptyTipsPanel,//带走小玩意玩法中，推荐场景弹窗
    FreeToyTipsPanel,//带走小玩意玩法中，正常弹窗
    //现金转盘玩法
    CashLuckyRewardPanel,//现金翻牌重复弹框
    CashTurnTablePanel,//现金装盘弹框 再转下
    GoCashTurnTablePanel,//现金抽奖弹框，再去抽奖
    CashTurnTimeOutTipsPanel,//现金抽奖次数,'距离下次获得抽奖机会还剩 22:00:00'
    CashTurnTipsPanel,//现金抽奖次数提示 抽奖次数不足 请前往现金金币
    CashReward1Panel,//金额红包弹框
    CashReward2Panel,//金段红包弹框
    CashTurnTableRecordPanel,//提现记录弹框
    GuidePanel, //新手引导面板
    None,
}

public enum FadeTween
{
    Both,
    FadeIn,
    FadeOut
}

/// <summary>
/// UIPanel的显示层级类型
/// </summary>
public enum PanelLayerType
{
    //不改变层级
    None,

    //普通界面
    UI,
    //模态对话框界面
    Dialog
}


/// <summary>
/// Numbers follow declaration order with no explicit values. A spot added in the middle renumbers
/// every spot after it. Most spots come in Start/End pairs; the later ones stand alone.
/// </summary>
public enum ADSpot
{


    ScorePanelStart,      //结算界面_双倍_广告_开始
    ScorePanelEnd,       //结算界面_双倍_广告_结束
    TreasurePanelStart,      //宝箱界面_双倍_广告_开始
    TreasurePanelEnd,        //宝箱界面_双倍_广告_结束
    RebornPanelStart,       //复活界面_双倍_广告_开始
    RebornPanelEnd,      //复活界面_双倍_广告_结束
    TurnTableStart,      //转盘界面_双倍_广告_开始
    TurnTableEnd,        //转盘界面_双倍_广告_结束
    AutoFlyPanelStart,       //自动飞行界面_双倍_广告_开始
    AutoFlyPanelEnd,     //自动飞行界面_双倍_广告_结束
    TipsPanelStart,      //提示界面_双倍_广告_开始
    TipsPanelEnd,        //提示界面_双倍_广告_结束
    PausePanelStart,     //暂停界面_双倍_广告_开始
    PausePanelEnd,       //暂停界面_双倍_广告_结束
    EquipUpgradePanelStart,      //装备升级界面_双倍_广告_开始
    EquipUpgradePanelEnd,        //装备升级界面_双倍_广告_结束
    OfflinePanelStart,       //离线领取界面_双倍_广告_开始
    OfflinePanelEnd,        //离线领取界面_双倍_广告_结束
    SettingPanelStart,       //设置界面_分享_广告_开始
    SettingPanelEnd,     //设置界面_分享_广告_结束
    AchievementPage,         //每日成就页面_分享_广告
    SignWeekPanel,           //周签到界面_双倍_广告

    GameUIPanelStart,        //游戏界面_宝箱奖励_金币_广告_开始
    GameUIPanelEnd,      //游戏界面_宝箱奖励_金币_广告_结束
    OpenTreasurePanelEnd,     //开宝箱界面_加速_广告_结束
    ADReward2PanelStart,      //获得2倍领取弹窗_分享_广告_开始
    ADReward2PanelEnd,        //获得2倍领取弹窗_分享_广告_结束
    ADReward3PanelStart,      //获得3倍广告奖励弹窗_广告_开始
    ADReward3PanelEnd,        //获得3倍广告奖励弹窗_广告_结束
    MaxTreasurePanelStart,    //史诗宝箱弹窗领取_广告_开始
    MaxTreasurePanelEnd,      //史诗宝箱弹窗领取_广告_结束
    VideoSkill, // 视频皮肤
    VideoGetJewel, // 视频宝石
    VideoGetCrystal, // 视频晶核
    VideoGetEnergy, // 视频能量
    VideoCityGetEnergy,   //视频城市获得资源能源
    VideoCityGetCrystal, // 视频城市材料晶核
    VideoTreasureBuy, // 视频宝箱购买
    VideoTreasureOpen, // 视频宝箱开启
    VideoTreasureUnLock, // 视频宝箱解锁
    VideoCityUpgrade, // 视频城市升级
    VideoReborn, // 视频重生
    VideoTurnTable, // 视频转盘
    VideoPacket, // 视频路线礼包
    VideoOffline, // 视频离线收益1.5
    VideoMaxTreasure,//视频史诗宝箱
    VideoGetFiveChange,//获取ROLL次数（带走小玩意玩法内用）
    VideoCashLottery,//现金抽奖
    VideoCashLotteryDouble, //现金抽奖提现次数*2
    VideoCashLotteryTriple, //现金抽奖翻倍类型道具的次数*3
    
    //新文案BUG修复版之前的广告触发点！！！new！！！！➰➰➰
    IWantAll,//全收
    DoubleTime,//双倍时长
    DoubleCoin,//双倍币值
    RareReward,//稀有奖励

    //新文案BUG修复版独有的广告触发点！！！new！！！！➰➰➰
    FreeToy//随机带走小玩意
}

/// <summary>
/// 广告类型
/// </summary>
public enum ADType
{

    /// <summary>
    /// 激励视频广告
    /// </summary>
    RewardVideoAD,

    /// <summary>
    /// 插屏广告
    /// </summary>
    SceneVideoAD,

    /// <summary>
    /// 交叉推送广告  小猫插屏广告，小游戏互跳场需要添加代码
    /// </summary>
    CPAD,

    /// <summary>
    /// 红包广告
    /// </summary>
    RedGift,

    /// <summary>
    /// 原生广告开始
    /// </summary>
    NativeStartAD,
    /// <summary>
    /// 原生广告结束
    /// </summary>
    NativeEndAD,

    /// <summary>
    /// 横幅广告开始
    /// </summary>
    BannerStartAD,
    /// <summary>
    /// 横幅广告结束
    /// </summary>
    BannerEndAD,
}

/// <summary>
/// Values 1 to 4 are given twice, once for the gift names and once for the purchase names, so
/// MonthCardGift equals NewPlayerGift and Gift3 equals ThreeHundredTwentyFiveKey. A switch cannot
/// hold two names of one value as separate cases, and ToString on such a value may return either
/// name, so only the number tells these apart.
/// </summary>
public enum PayType
{
    /// <summary>
    /// 月卡
    /// </summary>
    MonthCardGift = 1,
    /// <summary>
    /// 豪华大礼包
    /// </summary>
    Gift1 = 2,
    /// <summary>
    /// 米拉大师包
    /// </summary>
    Gift2 = 3,
    /// <summary>
    /// 米拉专家礼包
    /// </summary>
    Gift3 = 4
    //---内购---
    , NewPlayerGift = 1
    , EighteenKey = 2
    , OneHundredTwentyFiveKey = 3
    , ThreeHundredTwentyFiveKey = 4
    , SevenHundredKey = 5
    , EightyCrystal = 6
    , OneHundredSixtyCrystal = 7
    , TwoHundredFortyCrystal = 8
    /// <summary>
    /// 限时礼包
    /// </summary>
    , LimitedTimeGift = 9
    /// <summary>
    /// 发展礼包
    /// </summary>
    , UpgradeGift = 10
    /// <summary>
    /// 畅想礼包
    /// </summary>
    , ChangXiangGift=11
}

/// <summary>
/// 游戏结算地图提示语类型
/// </summary>
public enum PopTipsType
{
    /// <summary>
    /// 最高分
    /// </summary>
    HighScore,

    /// <summary>
    /// 最大速度
    /// </summary>
    Speed,

    /// <summary>
    /// 宝箱
    /// </summary>
    Treasure,

    /// <summary>
    /// 任务
    /// </summary>
    Task,

    /// <summary>
    /// 开始
    /// </summary>
    Start
}

/// <summary>
/// 设备质量等级
/// </summary>
public enum DeviceQualityLevel
{
    /// <summary>
    /// 无效值
    /// </summary>
    Null,
    /// <summary>
    /// 低端机
    /// </summary>
    Low,
    /// <summary>
    /// 中端机
    /// </summary>
    Middle,
    /// <summary>
    /// 高端机
    /// </summary>
    High
}

/// <summary>
/// 裁切枚举
/// </summary>
public enum FingerDirection
{
    Horizontal,
    Vertical,
}

/// <summary>
/// City to City5 are 0 to 4, the same numbers as PlayerData.CurCityIndex, which is cast to this
/// type. Section rows name members by their text (Enum.Parse), and SectionSettingData indexes its
/// arrays by the number, so keep the order and the spelling.
/// </summary>
public enum SceneType
{
    City = 0,
    City2 = 1,
    City3 = 2,
    City4 = 3,
    City5 = 4,
    SkyCity = 5,
    Ocean = 6,
    Null = 7,
    Normal = 8,
}

/// <summary>
/// Consecutive from One: the section builder steps to the next speed with +1 up to Four.
/// </summary>
public enum SpeedType
{
    One = 0,
    Two = 1,
    Three = 2,
    Four = 3,
}

/// <summary>
/// Silver, Gold and XR are the chest item ids of TreasureSetting (1 to 3). The sky city's boxes are
/// chests of the same ids: EquipBox is the Gold (equipment) chest and RoleEffectBox the XR (role)
/// chest.
/// </summary>
public enum TreasureType
{
    Silver = 1,
    Gold = 2,
    XR = 3,
    EquipBox = Gold,
    RoleEffectBox = XR,
}

public enum TreasureState
{
    None = 0,
    Lock = 1,
    UnLock = 2,
    RemianingTime = 3,
    Buy = 4,
    Get = 5,
}

/// <summary>
/// 小红点节点类型. None is the default and means "no parent".
/// </summary>
public enum TrackPointType
{
    None,
    AchRedDot,
    AchievementTap,
    BottomTask,
    BottomCity,
    BottomEquip,
    BuildingItem,
    DailyTaskGetBtn,
    DailyTaskRedDot,
    MainLineTap,
    EquipWingItem,
    EquipWingPageTap,
    EquipPlaneItem,
    EquipPlanePageTap,
    SignRedDot,
    MainFreeToy,
    ScorePanelFreeToy,
}

/// <summary>
/// 主线任务类型. The task table names these members by their text (Enum.Parse), so keep the
/// spelling.
/// </summary>
public enum TaskType
{
    SingleColletScore,
    CityUpgrade,
    CityMaxUpgrade,
    EquipUpgrade,
    CollectPlane,
    CollectWing,
    SceneColletScore,
    CollectPlaneAndWing,
    PlaneAndWingUpgrade,
    RoleUpgrade,
    CollectCoin,
    RunCount,
    SkipRoadblocks,
    HitMonsterCount,
    EnterSecretArea,
    EnterSkyCount,
    EnterTransferGate,
    ColletTreasure,
    OpenTreasure,
    FinishAllDailyTask,
}

public enum TaskPageType
{
    MainLine,
    Achievement,
}

public enum SoundName
{
    ButtonClick,
    StartGame,
    HitMonster,
    NewRole,
    OpenTreasureGetProp,
    AttackWave,
    Move,
    Fly,
    FlyEnd,
    ShieldExplore,
    Flash,
    Fire,
    SceneDestroy,
    BuildUpgrade,
    GetEnergy,
    GetCheckPointProp,
    GetProp,
    Fight,
    Trailing,
    RoleAppear,
    Bus,
    SpeedUp,
    CountDown,
    TurntableAppear,
    Reward,
    RoleSelect,
    WinMusic,
}

public enum AtlasType
{
    UIAtlas,
}

/// <summary>
/// The role table names these members by their text (Enum.Parse), so keep the spelling.
/// </summary>
public enum RoleEffectType
{
    AddEnergy,
    AddKill,
    AddScore,
}

/// <summary>
/// The number is the turntable's id in TurnTableSetting.
/// </summary>
public enum TurnTableType
{
    CheckpointTurnTable = 1,
    ADTurnTable = 2,
}

public enum GiftEventType
{
    Activate,
    Auto,
    Show,
    Click,
    Pay,
}

/// <summary>
/// Sign-in days are 1 to 7, so NoSign (0) stands for no day signed yet.
/// </summary>
public enum SignEnum
{
    NoSign = 0,
}

/// <summary>
/// 游戏的语言 (BuildSetting.languageType); Chinese is the default.
/// </summary>
public enum LanguageType
{
    Chinese = 0,
    English = 1,
}

/// <summary>
/// Only a field type (MonsterConfig.actionType); no code reads a member.
/// </summary>
public enum ActionType
{
}

/// <summary>
/// Only a field type (RoadBase.roadType); no code reads a member.
/// </summary>
public enum RoadType
{
}
