/*
 * Runs the weekly sign-in on PlayerSignWeekData. CheckAll refreshes today's state. When the
 * current week's days are used up and signing is allowed, it moves to the next configured week or
 * back to week 1. OnSign runs that check first, then takes the next day's reward, saves, and
 * passes the reward to onSignCallBack.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 周签到：每天签一次，按顺序领当天奖励；七天签满后的下一天进入下一周(没有配置的周回到第一周)
/// </summary>
public class SignWeekMgr : MonoSingletonBase<SignWeekMgr>
{
    /// <summary>
    /// 签到成功，带当天的奖励
    /// </summary>
    public Action<SignWeekSettingStruct?> onSignCallBack;

    public override void Init()
    {
        CheckAll();
    }

    /// <summary>
    /// 检查今天是否签到、这一周是否结束
    /// </summary>
    public void CheckAll()
    {
        PlayerSignWeekData playerSignWeekData = SingletonBase<PlayerSignWeekData>.Instance;
        SignWeekDataParam param = playerSignWeekData.signWeekDataParam;
        param.CheckSignToday();
        List<SignWeekSettingStruct> weekSettings = SignWeekSetting.Instance.GetSignWeekSettings(param.weekId);
        // A week with no config counts as ended. For example, with 7 days configured,
        // lastSignDayId 7 means the week has ended.
        bool isWeekEnd = weekSettings == null || param.lastSignDayId >= weekSettings.Count;
        // Because CanSign is required, the move to the next week waits until signing is allowed
        // again rather than happening right after the last day is signed.
        if (isWeekEnd && param.CanSign())
        {
            param.WeekReset();
            param.weekId += 1;
            // For example, if weeks 1 and 2 are configured, week 3 is missing after week 2, so the
            // cycle returns to week 1.
            if (SignWeekSetting.Instance.GetSignWeekSettings(param.weekId) == null)
            {
                param.weekId = 1;
            }
            playerSignWeekData.SaveData();
        }
    }

    /// <summary>
    /// 签到
    /// </summary>
    public void OnSign()
    {
        // Running the check first means a sign-in after a full week starts the new week before the
        // day is taken.
        CheckAll();
        PlayerSignWeekData playerSignWeekData = SingletonBase<PlayerSignWeekData>.Instance;
        SignWeekDataParam param = playerSignWeekData.signWeekDataParam;
        List<SignWeekSettingStruct> weekSettings = SignWeekSetting.Instance.GetSignWeekSettings(param.weekId);
        // Days count from 1. For example, lastSignDayId 2 gives day 3, whose reward is at index 2.
        int dayId = param.lastSignDayId + 1;
        // Returns with no callback when signing is not allowed, the week is unknown, or every day
        // of the week is used.
        if (!param.CanSign() || weekSettings == null || dayId > weekSettings.Count)
        {
            return;
        }
        param.lastSignDayId = dayId;
        param.signCount += 1;
        param.isSignToday = true;
        param.lastSignTime = DateTime.Now;
        playerSignWeekData.SaveData();
        if (onSignCallBack != null)
        {
            onSignCallBack(weekSettings[dayId - 1]);
        }
    }
}
