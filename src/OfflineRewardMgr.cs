/*
 * Decides once per session whether to show the offline reward panel: Init polls CheckOfflineReward
 * every 0.3 seconds, starting at once, and each poll either waits or settles the question by
 * setting isShow and cancelling the poll. No panel is shown when the quit time is unset or in the
 * future, when the player was away one minute or less, or when the dan index is below 2. Otherwise
 * the poll waits until no guide step is active, then shows the panel.
 */
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using System;

public class OfflineRewardMgr : MonoSingletonBase<OfflineRewardMgr>
{
    /// <summary>
    /// Static, so the settled result is shared by every instance and survives this component being
    /// recreated.
    /// </summary>
    static bool isShow;
    public override void Init()
    {
        InvokeRepeating("CheckOfflineReward", 0, 0.3f);
    }

    private void CheckOfflineReward()
    {
        if(isShow)
        {
            return;
        }

        DateTime lastTime = SingletonBase<PlayerData>.Instance.LastQuitTime;
        if (lastTime == DateTime.MinValue|| DateTime.Now < lastTime)//目前解决网络加载失败导致的退出时间最小
        {
            isShow = true;
            CancelInvoke("CheckOfflineReward");
            return;
        }

        //离线太短不算
        if ((DateTime.Now - SingletonBase<PlayerData>.Instance.LastQuitTime).TotalMinutes <= 1)
        {
            isShow = true;
            CancelInvoke("CheckOfflineReward");
            return;
        }

        //白银以下（不包含白银），到达青铜就不再计算离线奖励
        int danType = SingletonBase<DanData>.Instance.GetDanIndex(SingletonBase<PlayerData>.Instance.ScoreRecord);
        // The index is computed from the best score; indexes 0 and 1 end the check with no panel.
        if (danType < 2)
        {
            isShow = true;
            CancelInvoke("CheckOfflineReward");
            return;
        }

        // Returns without cancelling, so polling continues until the guide step becomes
        // GuideStep.Null.
        if (MonoSingletonBase<GuidePanel>.Instance.CurGuideStep != GuideStep.Null)
            return;

        isShow = true;
        UIManager.Instance.ShowPanel(PanelType.OfflinePanel);
       CancelInvoke("CheckOfflineReward");
    }

    public static void DebugObject(object obj)
    {
    }

    void OnApplicationPause(bool isPause)
    {
        try
        {
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    void OnApplicationQuit()
    {
        try
        {
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
}
