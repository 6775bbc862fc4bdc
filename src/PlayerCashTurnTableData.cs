using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 现金转盘持久存储类. The spin, popup and box counters are per day (DailyCleanData); the prize
/// progress and its records are per weekly activity (WeekCleanData). CashTurnTablePanel decides
/// when each reset is due from CleanDay and CleanWeek.
/// </summary>
public class PlayerCashTurnTableData : IJsonData<PlayerCashTurnTableData>
{
    public CashTurnTableParam cashTurnTableData;

    public PlayerCashTurnTableData()
    {
        string json = InitData("PlayerCashTurnTableData", true, false);
        cashTurnTableData = JsonConvert.DeserializeObject<CashTurnTableParam>(json);
    }

    //上一次每日清理的时刻
    public DateTime CleanDay
    {
        get { return cashTurnTableData.cleanDay; }
    }

    //本周活动开始的时刻
    public DateTime CleanWeek
    {
        get { return cashTurnTableData.cleanWeek; }
        set { cashTurnTableData.cleanWeek = value; }
    }

    /// <summary>
    /// New day: the day's spins, box flags and popup counts start again, and CleanDay becomes now.
    /// </summary>
    public void DailyCleanData()
    {
        cashTurnTableData.cleanDay = DateTime.Now;
        cashTurnTableData.watchAdCount = 0;
        cashTurnTableData.gameEndCount = 0;
        cashTurnTableData.lotteryTotalCount = 0;
        cashTurnTableData.uselotteryCount = 0;
        cashTurnTableData.isOpenBox1 = false;
        cashTurnTableData.isOpenBox2 = false;
    }

    /// <summary>
    /// New weekly activity: prize progress and the records start again. The caller moves
    /// CleanWeek on.
    /// </summary>
    public void WeekCleanData()
    {
        cashTurnTableData.rewardProgressDic.Clear();
        cashTurnTableData.rewardRecords.Clear();
    }

    //轮盘已用抽取次数
    public int UselotteryCount
    {
        get { return cashTurnTableData.uselotteryCount; }
        set { cashTurnTableData.uselotteryCount = value; }
    }

    //轮盘总抽取次数
    public int LotteryTotalCount
    {
        get { return cashTurnTableData.lotteryTotalCount; }
        set { cashTurnTableData.lotteryTotalCount = value; }
    }

    public int Ui_Turntable_CloseCount
    {
        get { return cashTurnTableData.ui_Turntable_CloseCount; }
        set { cashTurnTableData.ui_Turntable_CloseCount = value; }
    }

    //是否打开免费宝箱
    public bool IsOpenBox1
    {
        get { return cashTurnTableData.isOpenBox1; }
        set { cashTurnTableData.isOpenBox1 = value; }
    }

    //是否打开看广告宝箱
    public bool IsOpenBox2
    {
        get { return cashTurnTableData.isOpenBox2; }
        set { cashTurnTableData.isOpenBox2 = value; }
    }

    public int AdLuckyDraw
    {
        get { return cashTurnTableData.adLuckyDraw; }
        set { cashTurnTableData.adLuckyDraw = value; }
    }

    public int AdLuckyAward
    {
        get { return cashTurnTableData.adLuckyAward; }
        set { cashTurnTableData.adLuckyAward = value; }
    }

    //广告次数
    public int WatchAdCount
    {
        get { return cashTurnTableData.watchAdCount; }
        set { cashTurnTableData.watchAdCount = value; }
    }

    //游戏结束次数
    public int GameEndCount
    {
        get { return cashTurnTableData.gameEndCount; }
        set { cashTurnTableData.gameEndCount = value; }
    }

    /// <summary>
    /// A prize with no entry reads as 0.
    /// </summary>
    public int GetRewardProgressCount(PropType propType)
    {
        int count;
        cashTurnTableData.rewardProgressDic.TryGetValue(propType, out count);
        return count;
    }

    /// <summary>
    /// Adds to the prize's progress and keeps a record of the win with the time it was made.
    /// </summary>
    public void AddRewardProgressCount(PropType propType, int count)
    {
        cashTurnTableData.rewardProgressDic[propType] = GetRewardProgressCount(propType) + count;
        cashTurnTableData.rewardRecords.Add(new RewardRecord { propType = propType, count = count, time = DateTime.Now });
    }

    public List<RewardRecord> GetRewardRecords()
    {
        return cashTurnTableData.rewardRecords;
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(cashTurnTableData));
    }
}
