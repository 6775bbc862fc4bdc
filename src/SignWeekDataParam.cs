/*
 * Tracks weekly sign-in progress: the last signed day id, a streak count, a today flag and the
 * last sign time. Checks measure time since lastSignTime in fractional days, so "more than one
 * day" means over 24 hours, not a new calendar date. WeekReset returns the day id to NoSign and
 * clears the time and the today flag.
 */
using System;
using Newtonsoft.Json;

public class SignWeekDataParam
{
    public int lastSignDayId; //上一次签到id
    public int signCount; //连续签到天数 
    public bool isSignToday; //今天是否签到
    public DateTime lastSignTime; //记录上一次的签到时间，本次登录时间减去签到时间，如果大于1就把isToday 设置
    public int weekId = 1; // 周ID

    public SignWeekDataParam()
    {
        lastSignTime = DateTime.MinValue;
    }

    /// <summary>
    /// 返回上一次签到时间到现在的天数
    /// </summary>
    /// <returns></returns>
    public double GetOffsetDays()
    {
        // When lastSignTime is MinValue the result is very large, so a new or reset record passes
        // every "> 1" check.
        return (DateTime.Now - lastSignTime).TotalDays;
    }

    /// <summary>
    /// 检查今天是否签到
    /// </summary>
    public void CheckSignToday()
    {
        if (lastSignTime == DateTime.MinValue
            || lastSignDayId == (int)SignEnum.NoSign)
        {
            return;
        }

        // For example, a sign at 20:00 checked at 19:00 the next day is about 0.96 days, so the
        // flag stays set.
        if (GetOffsetDays() > 1)
        {
            isSignToday = false;
        }
    }

    /// <summary>
    /// 当前是否可以签到 
    /// 1.有间隔天数
    /// 2.今天还没有签到
    /// 3.下一天重置数据
    /// </summary>
    /// <returns></returns>
    public bool CanSign(int dayId)
    {
        // Only the day right after the last signed one qualifies; for example, with lastSignDayId
        // 3, only dayId 4 can sign.
        if (GetOffsetDays() > 1 && isSignToday == false && dayId == lastSignDayId + 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 当前是否可以签到 
    /// 1.有间隔天数
    /// 2.今天还没有签到
    /// 3.下一天重置数据
    /// </summary>
    /// <returns></returns>
    public bool CanSign()
    {
        if (GetOffsetDays() > 1 && isSignToday == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 历史数据相关查看
    /// </summary>
    /// <param name="dayId"></param>
    /// <returns></returns>
    public bool HasSign(int dayId)
    {
        // Every day id up to and including the last signed one counts as signed.
        if (dayId <= lastSignDayId)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 一周签到结束数据恢复
    /// </summary>
    public void WeekReset()
    {
        lastSignDayId =(int)SignEnum.NoSign;
        isSignToday = false;
        lastSignTime = DateTime.MinValue;
    }
}
