/*
 * Sends analytics events from Unity to a Java-side event object on Android. Each send ends in a
 * call on one cached AndroidJavaObject, which comes from a Java class's static getInstance and is
 * kept in static fields shared by every method. The public helpers build the event name from an
 * EventType, sometimes adding a count suffix or gift-state and level pairs. The private SendEvent
 * packs the string parameters into one key-value text. The level and payment helpers call their
 * own Java methods directly, and exceptions raised inside these Java calls are caught and at most
 * logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectInfoEvent
{
    /// <summary>
    /// Events are sent by member name via ToString, so renaming a member changes the name that gets
    /// reported, while reordering members changes only their numeric values.
    /// </summary>
    public enum EventType
    {
        HardwarInfo,  //手机型号统计
        FirstPlayGameAndStart,//第一次进入游戏
        FirstPlayGameAndLoadAllUIPanel,//第一次进入游戏并加载了全界面UI
        UI_Loading,//加载次数
        UI_Main,//主界面进入次数
        UI_Growth,//成长界面进入次数
        UI_Building,//建筑界面进入次数
        UI_Player,//角色界面进入次数
        UI_Equip,//装备界面进入次数
        UI_Mission,//每日任务界面进入次数
        UI_Sign,//签到界面进入次数
        UI_Rank,//排行榜界面进入次数
        UI_Shop,//商城界面进入次数
        UI_Setting,//设置界面进入次数
        UI_Achievement,//成就界面进入次数
        UI_MainQuest,//任务界面进入次数

        //关卡——进行时
        Level_Start,//开始挑战
        Level_Dead,//关卡死亡
        Level_Reborn_Money,//死后复活花钱
        Level_Reborn_AD,//死后复活看广告
        Level_Reborn_ADClick,//死后复活看广告点击
        Level_End,//关卡结束
        Level_Prop,//关卡中使用道具
        Level_Check,//关卡中拾取检查点次数
        Level_CheckAdd,//关卡中检查点加次数
        Level_CheckRewardSucceed,//关卡中成功获取检查点奖励
        Level_CheckOnce,//本局游戏内统计获取检查点次数
        Level_Finish,//关卡通关成功
        Level_Gate,//关卡主动退出，场景内使用万向门回城

        Level_EnterSkyScene,//进入关卡中的太空场景（计数）
        Level_SkySceneReward,//进入太空场景后成功获得该场景宝箱奖励（计数）
        Level_CheckAutoClose,//拾取检查点过程中打开又关闭的转盘

        BuidingUpgrade_Money,//建筑升级花钱
        BuidingUpgrade_AD,//建筑升级点击看广告
        BuidingUpgrade_ADClick,//建筑升级点击
        BuidingUpgradeSkip,//直接跳转关卡为主城建筑数量相关（打点：theme，building，1-3代表跳数）
        UnlockBase,//解锁基础建筑项（打点：theme，building）
        AwakenUpgrade,//命珠更进一步Ｘ次（打点：尝试大于71，成功大于34）
        EquipUnitGet,//命珠获得碎片Ｘ次（打点theme，building，num）
        EquipCombine,//合成
        EquipUpgrade,//插入升级成功

        //宝箱获得
        Chest_Prop,//关卡道具获取宝箱
        Chest_Buy_AD,//广告获取宝箱
        Chest_Buy_ADClick,//广告获取宝箱点击
        Chest_Unlock,//花费钥匙解锁宝箱
        Chest_Open_Money,//花费金钱开启宝箱
        Chest_Open_AD,//广告开启宝箱(打点情况下)
        Chest_Open_ADClick,//广告开启宝箱点击(打点情况下)
        Chest_Open_Natural,//免费倒计时开启宝箱

        //日常任务，主线任务
        DailyQuest_GetReward,//每日任务领取奖励
        MainQuest_GetReward,//主线任务领取奖励

        //成就
        Achievement_GetReward,//成就领取奖励的次数(计数)

        //引导
        Guide,//通关

        GameEnd1,//结算1
        GameEnd2,//结算2

        //广告
        AD_Award_Show,         //奖励点弹出广告;   
        AD_StartAircraft_Show, //启动飞行点弹出广告;   
        AD_turntable_Show,     //转盘点弹出广告;   
        AD_Award_Click,        //奖励点弹出广告按钮点击;   
        AD_StartAircraft_Click,//启动飞行点弹出广告确认按钮点击;   
        AD_turntable_Click,    //转盘点弹出广告按钮点击;   
        AD_Award_Finish,       //奖励点广告观看完成;   
        AD_StartAircraft_Finish,//启动飞行点广告观看完成;   
        AD_turntable_Finish,   //转盘点广告观看完成;  
        AD_ChestIsFull_Show,    //宝箱栏已满弹出广告;
        AD_ChestIsFull_Click,   //宝箱栏已满点击广告;
        AD_ChestIsFull_Finish,  //宝箱栏已满观看广告;
        AD_ChestUnlock_Show,    //开格子解锁广告显示;
        AD_ChestUnlock_Click,   //开格子解锁广告点击;
        AD_ChestUnlock_Finish,  //开格子解锁广告观看完成;
        AD_NoEnoughEnergy_Show,       //广告2level
        AD_NoEnoughJewel_Show,         //广告2level
        AD_NoEnoughCrystal_Show,         //广告2level
        AD_NoEnoughEnergy_Click,        //广告2level
        AD_NoEnoughJewel_Click,        //广告2level
        AD_NoEnoughCrystal_Click,        //广告2level
        AD_NoEnoughEnergy_Finish,       //广告2level
        AD_NoEnoughJewel_Finish,       //广告2level
        AD_NoEnoughCrystal_Finish,       //广告2level
        AD_CityNoEnoughCrystal_Finish,       //广告2level
        AD_CityNoEnoughEnergy_Finish,  //广告2level
        Pay,//计费
        Pay_Fail,//支付失败
        Pay_Success,//支付成功

        DailySign,//每日签到领取奖励数量

        TWOtoONEpanel_Close,//二合一面板关闭数量
        TWOtoONEpanelAward,//二合一面板领取奖励
        AD_IWantAll_Show,     //'我全都要'广告显示;
        AD_IWantAll_Click,    //'我全都要'广告确认按钮点击;
        AD_IWantAll_Finish,   //'我全都要'广告观看完成;

        THREEtoONEpanelAward,//三合一面板领取奖励
        THREEtoONEpanel_Close,//三合一面板关闭数量
        AD_THREEtoONEpanel_Show,     //'领取双倍'广告显示;
        AD_THREEtoONEpanel_Click,    //'领取双倍'广告确认按钮点击;
        AD_THREEtoONEpanel_Finish,   //'领取双倍'广告观看完成;
        OfflineTime,       //离线弹窗打开次数
        AD_DoubleOfflineAward_Click,      //'双倍领取'广告确认按钮点击;
        AD_DoubleOfflineAward_Finish,     //'双倍领取'广告观看完成;

        //热云统计
        ReYun,

        //玩具
        UI_FreeToy,//免费玩具
        WheelPlay_Accumulate,  ///累计赢得豌豆
        WheelPlay_Local_Click,  //抽奖按钮点击   
        WheelPlay_Local_Finish, //抽奖次数
        Exchange_Click,//兑换按钮点击
        Exchange_Success,//兑换按钮点击成功
        Toy1Finish,//玩具1完成按钮
        Toy2Finish,//玩具2完成按钮
        Toy3Finish,//玩具3完成按钮

        //转盘
        UI_Turntable,//转盘界面
        Turntable_Click,//转盘次数
        AD_Turntable_Click,      //转盘点击看广告
        AD_Turntable_Finish,     //转盘广告看完
        TurntableBoxAward,//转盘界面宝箱领取

        UI_TurntableIntroduce,//委托人页面打开次数
        UI_TurntableRecord,//记录界面打开次数

        LuckyAward,//获得幸运奖励
        LuckyAward_Close,//获得幸运奖励关闭按钮
        LuckyDraw,//使用幸运抽奖
        LuckyDraw_Close,//使用幸运抽奖关闭按钮

        Ui_Turntable_Close,//转盘界面关闭

        //替换新广告事件
        AD_TurntableTime_Show,
        AD_TurntableTime_Click,
        AD_TurntableTime_Finish,

        AD_ManyTimeAward_Show,
        AD_ManyTimeAward_Click,
        AD_ManyTimeAward_Finish,
    }

    /// <summary>
    /// Cached Java class and its instance, shared by all methods below; they are created on first
    /// use and reused afterwards.
    /// </summary>
    static AndroidJavaClass ajc;
    static AndroidJavaObject ajo;

    //埋点专用
    public enum TrackType
    {
        event_1,
        event_2,
        event_3,
        event_4,
        event_5,
        event_6,
        event_7,
        event_8,
        event_9,
        event_10,
        event_11,
        event_12,
    }

    //友盟统计事件
    static bool Is_Umeng_Event = true;

    public static void Init()
    {
    }

    //发送带流水线的事件
    public static void SendEventWithCount(EventType eventType, string count, params string[] event_params)
    {
        // The count is appended to the name with no separator, so Level_Start with count 3 is sent
        // as Level_Start3.
        SendEvent(eventType.ToString() + count, event_params);
    }

    //发送普通事件
    public static void SendEvent(EventType eventType, params string[] event_params)
    {
        SendEvent(eventType.ToString(), event_params);
    }

    //发送礼包事件
    public static void SendGiftEvent(CollectInfoEvent.EventType eventType, GiftEventType type, params string[] event_params)
    {
        // The list holds State, a label for the type, Level, ScoreMultiple and then the caller's
        // own pairs, so the sent text begins State-<label>|Level-<multiple>.
        List<string> paramList = new List<string>();
        paramList.Add("State");
        // A type with no case adds no label. The list then pairs State with Level, and every later
        // key becomes a value.
        switch (type)
        {
            case GiftEventType.Activate:
                paramList.Add("手动弹出");
                break;
            case GiftEventType.Auto:
                paramList.Add("自动弹出");
                break;
            case GiftEventType.Show:
                paramList.Add("弹出次数");
                break;
            case GiftEventType.Click:
                paramList.Add("确认次数(购买)");
                break;
            case GiftEventType.Pay:
                paramList.Add("付费次数(计费成功)");
                break;
        }

        paramList.Add("Level");
        paramList.Add(SingletonBase<PlayerData>.Instance.ScoreMultiple.ToString());
        paramList.AddRange(event_params);
        SendEvent(eventType.ToString(), paramList.ToArray());
    }

    static void SendEvent(string eventName, params string[] event_params)
    {
        try
        {
            // The class and the instance are checked separately, so a missing instance is
            // requested again on the next send even when the class is already cached.
            if (ajc == null)
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            if (ajo == null)
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");

            //参数格式 key-value|key-value
            var paramsBuilder = new System.Text.StringBuilder();
            // Even indices write key-value pairs and odd indices write a separator, except after
            // the last element: [a,1,b,2] gives a-1|b-2, and [a,1,b] gives a-1|b- with an empty
            // value. Null or empty parameters leave the text empty.
            if (event_params != null && event_params.Length > 0)
            {
                for (int i = 0; i < event_params.Length; i++)
                {
                    if (i % 2 == 0)
                        paramsBuilder.Append(event_params[i]).Append("-").Append(i + 1 < event_params.Length ? event_params[i + 1] : string.Empty);
                    else if (i != event_params.Length - 1)
                        paramsBuilder.Append("|");
                }
            }
            else paramsBuilder.Append(string.Empty);

            // The event is sent only while Is_Umeng_Event is true and an instance exists;
            // otherwise it is dropped without any message.
            if (Is_Umeng_Event && ajo != null)
                ajo.Call("SendEvent", eventName, paramsBuilder.ToString());
        }
        catch (Exception e)
        {
            // A failure while creating the Java objects or calling SendEvent becomes only a log
            // line, and the caller carries on.
            Debug.Log(e.Message);
        }
    }

    public static void SendHardwareInfo()
    {
        // Puts device name, CPU, core count, memory, GPU, screen size, refresh rate, video memory,
        // shader level and GPU vendor into one multi-line text.
        var strHardwareInfo = "型号:" + UnityEngine.SystemInfo.deviceName
                     + "\nCPU型号：" + UnityEngine.SystemInfo.processorType
                     + "\n (" + UnityEngine.SystemInfo.processorCount + " cores核心数, " + UnityEngine.SystemInfo.systemMemorySize + "MB RAM内存)"
                     + "\n "
                     + "\n 显卡型号：" + UnityEngine.SystemInfo.graphicsDeviceName
                     + "\n " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + " @" + UnityEngine.Screen.currentResolution.refreshRate
                     + " (" + UnityEngine.SystemInfo.graphicsMemorySize + "MB VRAM显存)"
                     + "\n shaderLevel:" + UnityEngine.SystemInfo.graphicsShaderLevel
                     + "\n graphicsVendor:" + UnityEngine.SystemInfo.graphicsDeviceVendor;
        // The whole hardware text becomes the value of one info key, so it is sent as info-<text>.
        SendEvent(EventType.HardwarInfo, new string[] { "info", strHardwareInfo });

    }

    //开始关卡 level 城市ID+关卡ID（1000+index）
    public static void StartLevel(int level)
    {
        Debug.Log("开始关卡：" + level);
        try
        {
            // Unlike SendEvent, the instance is requested only when the class is being created, so
            // if ajc already exists but ajo is null, the call is skipped.
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }

            // The level is passed to the Java StartLevel method as its decimal string, so 1003
            // becomes "1003".
            if (ajo != null)
                ajo.Call("StartLevel", level.ToString());
        }
        catch
        {
            // Only a fixed message is logged, not the exception's own text.
            Debug.Log("Send Start Level Info Fail");
        }
    }

    //关卡失败 level 城市ID+关卡ID（1000+index）
    public static void FailLevel(int level)
    {
        Debug.Log("失败关卡：" + level);
        try
        {
            // Uses the same setup as StartLevel, but any exception is swallowed without a log
            // line.
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }

            if (ajo != null)
                ajo.Call("FailLevel", level.ToString());
        }
        catch
        {
        }
    }

    //完成关卡 level 城市ID+关卡ID（1000+index）
    public static void FinishLevel(int level)
    {
        Debug.Log("完成关卡：" + level);
        try
        {
            // Uses the same setup as StartLevel, and any exception is swallowed without a log
            // line.
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }

            if (ajo != null)
                ajo.Call("FinishLevel", level.ToString());
        }
        catch
        {
        }
    }

    //付费money:支付金额 coin:虚拟币数量 source:支付渠道,
    public static void PayEvent(float price, float coin, int source)
    {
        // price, coin and source are passed to the Java PayEvent method as float, float and int,
        // in that order.
        Debug.Log("PayEvent：" + price);
        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }

            if (ajo != null)
                ajo.Call("PayEvent", price, coin, source);
        }
        catch
        {
        }
    }

    //支付有关的事件money:支付金额 item：道具id, number：道具数量, price:道具单价, source:支付渠道,
    public static void PayEvent(float money, string item, int number, float price, int source)
    {
        // Calls the same Java method name as the three-argument overload, with five arguments in
        // the order money, item, number, price, source.
        Debug.Log("PayEvent：" + money + " " + item + " " + number + " " + price + " " + source);
        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }

            if (ajo != null)
                ajo.Call("PayEvent", money, item, number, price, source);
        }
        catch
        {
        }
    }
}
