using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// When Newtonsoft.Json fills this object, fields missing from the JSON keep these initializers.
/// The counters set to 1 stay at 1, and cleanDay takes the time the object was built.
/// </summary>
public class CashTurnTableParam
{
    /// <summary>
    /// 广告次数
    /// </summary>
    public int watchAdCount;
    /// <summary>
    /// 游戏结束次数
    /// </summary>
    public int gameEndCount;
    /// <summary>
    /// 轮盘总抽取次数
    /// </summary>
    public int lotteryTotalCount;
    /// <summary>
    /// 轮盘已用抽取次数
    /// </summary>
    public int uselotteryCount;
    /// <summary>
    /// 是否打开免费宝箱
    /// </summary>
    public bool isOpenBox1;
    /// <summary>
    /// 是否打开看广告宝箱
    /// </summary>
    public bool isOpenBox2;
    /// <summary>
    /// 轮盘弹窗收到关闭次数
    /// </summary>
    public int ui_Turntable_CloseCount = 1;
    /// <summary>
    /// 奖励时间记录
    /// </summary>
    public int loopTime = 1;
    /// <summary>
    /// 转盘奖励弹窗长按转满记录
    /// </summary>
    public int adLuckyAward = 1;
    /// <summary>
    /// 转盘抽奖长按转满记录
    /// </summary>
    public int adLuckyDraw = 1;
    /// <summary>
    /// 清理上一次历史记录的时刻
    /// </summary>
    public DateTime cleanWeek= new DateTime(2020,9,20);
    /// <summary>
    /// 清理上一次历史记录的时刻
    /// </summary>
    public DateTime cleanDay= DateTime.Now;
    
    /// <summary>
    /// Starts empty, and a PropType has no entry until one is written.
    /// </summary>
    public Dictionary<PropType, int> rewardProgressDic = new Dictionary<PropType, int>();
    
    
    /// <summary>
    /// Starts empty rather than null, so new records can be added without a check.
    /// </summary>
    public List<RewardRecord> rewardRecords = new List<RewardRecord>();
}
