/*
 * Timeout fallback panel for the cash turntable, with an optional ad offer. InitData picks the ad
 * or no-ad layout and logs a show event. OnAdClick plays a rewarded ad and, only when the ad
 * callback reports success, adds five spins, refreshes the turntable panel and closes itself.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 超时保底 + 广告
/// </summary>
public class CashTurnTimeOutTipsPanel : BasePanel
{
    public static CashTurnTimeOutTipsPanel Instance;
    public GameObject adGo;
    public GameObject noAdGo;
    public Action<bool> callBack;
    /// <summary>
    /// Guards OnAdClick so repeated taps cannot open a second ad while one is pending.
    /// </summary>
    private bool isClick;
    public override void Init()
    {
        base.Init();
        Instance = this;
    }
    public override void Show()
    {
        base.Show();   
    }
    public void InitData(bool hasAd)
    {
        adGo.SetActive(hasAd);
        noAdGo.SetActive(!hasAd);
        if (hasAd)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_TurntableTime_Show, new String[] { "state", "show"} );
        }
    }
    public void OnAdClick()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_TurntableTime_Click, new String[] { "state", "click" });
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RedGift, ADSpot.VideoGetFiveChange, active =>
        {
                // Cleared before checking the result, so a skipped or failed ad lets the player
                // tap again.
                isClick = false;
                if (!active)
                {
                    return;
                }
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_TurntableTime_Finish, new String[] { "state", "finish" });
            //转盘转动次数+5次
            SingletonBase<PlayerCashTurnTableData>.Instance.LotteryTotalCount += 5;
            CashTurnTablePanel.Instance.Refresh();
            base.OnCloseClick();
        }, false);
       
    }
}
