/*
 * Drives the cash turntable screen: daily and weekly resets of player data, the spin buttons, two
 * milestone boxes, chasing edge lights and an entry animation. Init runs the resets. Show calls
 * Refresh and then PlayShowAnim. Refresh binds the current loop's rewards to wheel and pool items
 * by position and picks the spin button from the spins used. It also restarts the light loops and
 * updates the boxes and progress bar. TurnClick spins either directly or, when 2, 5 or 8 spins are
 * used, after a rewarded ad. Box clicks draw two fragment types through RandomGetDebrisId. The
 * CashReward2Panel callback then grants them, marks the box opened and calls Refresh again.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CashTurnTablePanel : BasePanel
{
    public static CashTurnTablePanel Instance;
    public CashTurnTable cashTurnTable;
    /// <summary>
    /// Refresh binds this list and cashLotteryItems by index to the current loop's reward list.
    /// </summary>
    public List<CashTurnTableItem> cashTurnTableItems;
    //奖励池
    public List<CashLotteryItem> cashLotteryItems;
    public TextMeshProUGUI leftTimeTxt; //剩余时间
    /// <summary>
    /// Refresh leaves exactly one of turnBtnFree, turnBtnAD and turnBtnNo active.
    /// </summary>
    public GameObject turnBtnFree;  //抽取按钮
    public GameObject turnBtnAD;
    public GameObject turnBtnNo;
    public TextMeshProUGUI actTimetxt; //活动时间
    public LoopTxtCommon loopTxtCommon;
    public GameObject titleGo;
    private UITweenData titleGoData;
    public GameObject contentGo;
    private UITweenData contentGoData;
    public GameObject drawBtn;
    private UITweenData drawBtnData;
    public Image extProgressImg;
    public GameObject tips1;
    private UITweenData tips1Data;
    public Image box1;
    public Image box2;
    /// <summary>
    /// Each light object needs at least three children, since ShowLight toggles child 0, 1 or 2.
    /// </summary>
    public List<GameObject> leftLights;
    public List<GameObject> rightLights;
    /// <summary>
    /// RefreshBox needs at least three entries in box1State and box2State. State 0 shows before the
    /// box unlocks, state 1 when it can be opened (with its UIButtomTween enabled), and state 2
    /// once it is opened.
    /// </summary>
    public List<Image> box1State;
    public List<Image> box2State;

    /// <summary>
    /// Set by InitData and run at most once, by the next Hide.
    /// </summary>
    private Action callBack;
    /// <summary>
    /// Blocks a second open of the same box while its CashReward2Panel is waiting for a result.
    /// </summary>
    private bool click1 = false;
    private bool click2 = false;
    

    /// <summary>
    /// Runs an endless loop that lights child lightIndex of one entry for interval seconds, turns
    /// it off and moves to the next entry, wrapping to 0 past the end. The captured startIndex is
    /// the running position shared by both callbacks. Killing by id first keeps each Refresh from
    /// stacking another loop on the same lights.
    /// </summary>
    private void ShowLight(string id, int startIndex, List<GameObject> lights, int lightIndex, float interval)
    {
        DOTween.Kill(id);
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            if (startIndex >= lights.Count)
            {
                startIndex = 0;
            }
            lights[startIndex].transform.GetChild(lightIndex).gameObject.SetActive(true);

        });
        seq.AppendInterval(interval);
        seq.AppendCallback(() =>
        {
            lights[startIndex].transform.GetChild(lightIndex).gameObject.SetActive(false);
            startIndex++;
        });
        // The id is what lets DOTween.Kill find and stop this loop on the next call.
        seq.SetLoops(Int32.MaxValue).SetId(id);
    }

    private void PlayShowAnim()
    {
        float delay = 0;

        // Squash and stretch: the content starts at 0.96 x 0.83 and waits 0.145 s. It then goes to
        // 1.08, 0.96 and 1.03 of the original height before settling on the original scale, about
        // 0.73 s in all.
        contentGoData.transform.localScale = new Vector2(0.96f, 0.83f);
        Vector2 contentDataEndVal2 = new Vector2(contentGoData.GetOriScale().x * 1, contentGoData.GetOriScale().y * 1.08f);
        Vector2 contentDataEndVal = new Vector2(contentGoData.GetOriScale().x * 1, contentGoData.GetOriScale().y * 0.96f);
        Vector2 contentDataEndVal3 = new Vector2(contentGoData.GetOriScale().x * 1, contentGoData.GetOriScale().y * 1.03f);
        DOTween.Sequence()
            .AppendInterval(0.145f)
            .Append(contentGoData.transform.DOScale(contentDataEndVal2, 0.16f))
            .Append(contentGoData.transform.DOScale(contentDataEndVal, 0.17f).SetEase(Ease.OutSine))
            .Append(contentGoData.transform.DOScale(contentDataEndVal3, 0.13f))
            .Append(contentGoData.transform.DOScale(contentGoData.GetOriScale(), 0.12f).SetEase(Ease.OutSine));
        delay += 0.15f;
        titleGoData.transform.localScale = Vector2.zero;
        titleGoData.transform.DOScale(titleGoData.GetOriScale(), 0.38f).SetEase(Ease.OutBack).SetDelay(delay);
        //奖池
        float interval = delay;
        // All pool items are hidden first so none shows early. Each then starts 0.055 s after the
        // previous one, from 0.15 s, e.g. the fourth at 0.315 s.
        for (int i = 0; i < cashLotteryItems.Count; i++)
        {
            cashLotteryItems[i].HideItem();
        }
        for (int i = 0; i < cashLotteryItems.Count; i++)
        {
            cashLotteryItems[i].ShowAnim(interval);
            interval += 0.055f;
        }
    }

    public override void Init()
    {
        base.Init();
        Instance = this;
        var tamrp = SingletonBase<PlayerCashTurnTableData>.Instance.CleanDay;
        var tamrpWeek = SingletonBase<PlayerCashTurnTableData>.Instance.CleanWeek;
        // Read after the data, whose first load stamps CleanDay with the current time.
        var now = System.DateTime.Now;
        // Resets run only when the clock is past CleanDay, and the daily reset also needs a
        // different calendar date.
        if (now > tamrp)
        {
            if (now.Date != tamrp.Date)
            {
                //时间是隔天
                SingletonBase<PlayerCashTurnTableData>.Instance.DailyCleanData();
            }

            TimeSpan ts = now- tamrpWeek;
            if (ts.Days >= 7)
            {
                // Steps CleanWeek forward in 7-day jumps until it is less than 7 days behind, so
                // several missed weeks give one WeekCleanData call. E.g. 17 days behind advances
                // twice, to 3 days behind.
                while ((now- SingletonBase<PlayerCashTurnTableData>.Instance.CleanWeek).Days >= 7)
                {
                    SingletonBase<PlayerCashTurnTableData>.Instance.CleanWeek = SingletonBase<PlayerCashTurnTableData>.Instance.CleanWeek.AddDays(7);
                }
                SingletonBase<PlayerCashTurnTableData>.Instance.WeekCleanData();
            }
        }
        titleGoData = new UITweenData(titleGo.transform);
        contentGoData = new UITweenData(contentGo.transform);
    }

    public void InitData(Action callBack)
    {
        this.callBack = callBack;
    }
    public override void Show()
    {
        base.Show();
        Refresh();
        PlayShowAnim();
    }
    public void Refresh()
    {
        // Items are bound by index, so the list needs at least as many entries as each item list.
        var list = CashTurnTableSetting.Instance.GetCurLoopCashRewardList();
        for (int go = 0; go < cashTurnTableItems.Count; go++)
        {
            cashTurnTableItems[go].InitData(list[go]);
        }
        for (int go = 0; go < cashLotteryItems.Count; go++)
        {
            cashLotteryItems[go].InitData(list[go]);
        }
        var curCount = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount;
        // Remaining spins are the total allowance minus spins used, e.g. 12 total and 4 used shows
        // 8.
        var leftTime = SingletonBase<PlayerCashTurnTableData>.Instance.LotteryTotalCount - curCount;
        leftTimeTxt.text = string.Format("剩余{0}次", leftTime);
        // No spin is possible when more than 11 are used or none remain. Otherwise used counts 2,
        // 5 and 8 show the ad button and the rest the free one, the same split TurnClick uses.
        if (curCount > 11 || leftTime <= 0)
        {
            turnBtnFree.SetActive(false);
            turnBtnAD.SetActive(false);
            turnBtnNo.SetActive(true);
        }
        else
        {
            switch (curCount)
            {
                case 2:
                case 5:
                case 8:
                    turnBtnFree.SetActive(false);
                    turnBtnAD.SetActive(true);
                    turnBtnNo.SetActive(false);
                    break;
                default:
                    turnBtnFree.SetActive(true);
                    turnBtnAD.SetActive(false);
                    turnBtnNo.SetActive(false);
                    break;
            }
        }
        // The activity window shown runs from CleanWeek to seven days later.
        actTimetxt.text = string.Format("活动时间：{0:yyyy年MM月dd日}~{1:MM月dd日}",
            SingletonBase<PlayerCashTurnTableData>.Instance.CleanWeek, SingletonBase<PlayerCashTurnTableData>.Instance.CleanWeek.AddDays(7));
        //光效
        ShowLight("FreeToyPanel_left_lightSeq1", 2, leftLights, 0, 0.12f);
        // With the call above and the one below, the three loops per side start at entries 2, 1
        // and 0 on children 0, 1 and 2, so the lit children sit one entry apart as they move.
        ShowLight("FreeToyPanel_left_lightSeq2", 1, leftLights, 1, 0.12f);
        ShowLight("FreeToyPanel_left_lightSeq3", 0, leftLights, 2, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq1", 2, rightLights, 0, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq2", 1, rightLights, 1, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq3", 0, rightLights, 2, 0.12f);
        // After the boxes, the progress bar fills one tenth per spin used, e.g. 5 used gives 0.5.
        RefreshBox();
        //进度条
        extProgressImg.fillAmount = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount * 1f / 10;
    }

    private void RefreshBox()
    {
        var count = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount;
        // Every state is hidden, and state 1's tween turned off, before one state is turned on, so
        // no earlier state lingers.
        for (int bs = 0; bs < box1State.Count; bs++)
        {
            box1State[bs].gameObject.SetActive(false);
            if (bs == 1)
            {
                box1State[bs].GetComponent<UIButtomTween>().enabled = false;
            }
        }
        // An opened box wins over an unlocked one: state 2 if IsOpenBox1 is set, else state 1 from
        // 5 spins used, else state 0.
        if (SingletonBase<PlayerCashTurnTableData>.Instance.IsOpenBox1)
        {
            box1State[2].gameObject.SetActive(true);
        }
        else if (count >= 5)
        {
            box1State[1].gameObject.SetActive(true);
            box1State[1].GetComponent<UIButtomTween>().enabled = true;
        }
        else
        {
            box1State[0].gameObject.SetActive(true);
        }
        for (int bs = 0; bs < box2State.Count; bs++)
        {
            box2State[bs].gameObject.SetActive(false);
            if (bs == 1)
            {
                box2State[bs].GetComponent<UIButtomTween>().enabled = false;
            }
        }
        // Box 2 follows the same order with a threshold of 10 spins.
        if (SingletonBase<PlayerCashTurnTableData>.Instance.IsOpenBox2)
        {
            box2State[2].gameObject.SetActive(true);
        }
        else if (count >= 10)
        {
            box2State[1].gameObject.SetActive(true);
            box2State[1].GetComponent<UIButtomTween>().enabled = true;
        }
        else
        {
            box2State[0].gameObject.SetActive(true);
        }
    }
    public override void Hide()
    {
        base.Hide();
        // The callback is cleared after running so a later Hide does not fire it again.
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
    }
    public override void Resume()
    {
        base.Resume();
    }
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        // The event reports the close count before this close is added.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Turntable_Close, new string[] { "count", SingletonBase<PlayerCashTurnTableData>.Instance.Ui_Turntable_CloseCount.ToString() });
        SingletonBase<PlayerCashTurnTableData>.Instance.Ui_Turntable_CloseCount += 1;
    }
    #region 按钮事件
    //抽取
    public void TurnClick()
    {
        var curCount = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount;
        var leftTime = SingletonBase<PlayerCashTurnTableData>.Instance.LotteryTotalCount - curCount;
        // The click event carries the 1-based number of the spin being tried, e.g. 3 when 2 are
        // used.
        if (curCount < 11)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Turntable_Click, new string[] { "Count", (curCount + 1).ToString() });
        }
        // When blocked, the tips panel gets false if the used count is the cause and true if only
        // the allowance is used up.
        if (curCount > 11 || leftTime <= 0)
        {
            //抽取已完成
            if (curCount >= 11)
            {
                UIManager.Instance.ShowPanel(PanelType.CashTurnTimeOutTipsPanel);
                CashTurnTimeOutTipsPanel.Instance.InitData(false);
            }
            else if (leftTime <= 0)
            {
                UIManager.Instance.ShowPanel(PanelType.CashTurnTimeOutTipsPanel);
                CashTurnTimeOutTipsPanel.Instance.InitData(true);
            }
        }
        else
        {
            switch (curCount)
            {
                case 2:
                case 5:
                case 8:
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Turntable_Click, new string[] { "state", "Click" });
                    // Raycasting is switched off before the ad or spin so further taps are
                    // ignored, and a failed ad switches it back on here.
                    UIManager.Instance.SetGraphicRaycasterState(false);
                    MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RedGift, ADSpot.VideoCashLottery, (result) =>
                    {

                        if (!result)
                        {
                            UIManager.Instance.SetGraphicRaycasterState(true);
                            return;
                        }
                        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Turntable_Finish, new string[] { "state", "Finish" });
                        cashTurnTable.OnTurnClick();

                    }, false);
                    break;
                default:
                    UIManager.Instance.SetGraphicRaycasterState(false);
                    cashTurnTable.OnTurnClick();
                    break;
            }
        }
    }

    /// <summary>
    /// Same result handling as the ad callback in TurnClick: a failed ad restores input, and a
    /// completed one logs the event and spins.
    /// </summary>
    private void PublicTurn(bool result)
    {

        if (!result)
        {
            UIManager.Instance.SetGraphicRaycasterState(true);
            return;
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Turntable_Finish, new string[] { "state", "Finish" });
        cashTurnTable.OnTurnClick();
    }
    //介绍
    public void OnIntroduceClick()
    {
        UIManager.Instance.ShowPanel(PanelType.CashTurnTipsPanel);
    }
    //记录
    public void OnRecordClick()
    {
        UIManager.Instance.ShowPanel(PanelType.CashTurnTableRecordPanel);
    }

    /// <summary>
    /// 开宝箱
    /// </summary>
    public void OnBox1Click()
    {
        // click1 stays set until CashReward2Panel reports back, so repeated taps cannot start a
        // second open.
        if (click1) {
            return;
        }
        var curCount = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount;
        // Needs 5 spins used and the box not yet opened.
        if (curCount < 5 || SingletonBase<PlayerCashTurnTableData>.Instance.IsOpenBox1)
        {
            return;
        }
        click1 = true;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TurntableBoxAward, new string[] { "state", "宝箱1" }); ;
        // The two types are drawn independently and can be the same.
        PropType rewardType1 = RandomGetDebrisId();
        PropType rewardType2 = RandomGetDebrisId();
        CashReward cashReward1 = CashTurnTableSetting.Instance.GetCurLoopCashReward(rewardType1);
        CashReward cashReward2 = CashTurnTableSetting.Instance.GetCurLoopCashReward(rewardType2);
        // An ad success grants 2 of each type, otherwise 1, and the second pop-up starts 0.6 s
        // after the first. The box is marked opened either way, and Refresh then shows its opened
        // state.
        CashReward2Panel.Instance.InitData(cashReward1.iconName, cashReward2.iconName, 2, (isAdSuccess) => {
            click1 = false;
            if (isAdSuccess)
            {
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward1.propType, 2);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward1.propType, 2);
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward2.propType, 2);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward2.propType, 2, 0.6f);
            }
            else
            {
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward1.propType, 1);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward1.propType, 1);
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward2.propType, 1);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward2.propType, 1, 0.6f);
            }
            SingletonBase<PlayerCashTurnTableData>.Instance.IsOpenBox1 = true;
            Refresh();
        });
        UIManager.Instance.ShowPanel(PanelType.CashReward2Panel);
    }
    //开宝箱
    public void OnBox2Click()
    {
        if (click2) {
            return;
        }
        var curCount = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount;
        // Same flow as OnBox1Click, with a 10-spin threshold, click2 and IsOpenBox2.
        if (curCount < 10 || SingletonBase<PlayerCashTurnTableData>.Instance.IsOpenBox2)
        {
            return;
        }
        click2 = true;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TurntableBoxAward, new string[] { "state", "宝箱2" }); ;
        PropType rewardType1 = RandomGetDebrisId();
        PropType rewardType2 = RandomGetDebrisId();
        CashReward cashReward1 = CashTurnTableSetting.Instance.GetCurLoopCashReward(rewardType1);
        CashReward cashReward2 = CashTurnTableSetting.Instance.GetCurLoopCashReward(rewardType2);
        CashReward2Panel.Instance.InitData(cashReward1.iconName, cashReward2.iconName, 2, (isAdSuccess) => {
            click2 = false;
            if (isAdSuccess)
            {
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward1.propType, 2);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward1.propType, 2);
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward2.propType, 2);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward2.propType, 2, 0.6f);
            }
            else
            {
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward1.propType, 1);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward1.propType, 1);
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(cashReward2.propType, 1);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward2.propType, 1, 0.6f);
            }
            SingletonBase<PlayerCashTurnTableData>.Instance.IsOpenBox2 = true;
            Refresh();
        });
        UIManager.Instance.ShowPanel(PanelType.CashReward2Panel);
    }

    /// <summary>
    /// 随机获取一个碎片id
    /// </summary>
    private PropType RandomGetDebrisId()
    {
        // Random.Range with int arguments excludes the upper bound, so types 36 to 41 are drawn.
        int rewardType = UnityEngine.Random.Range(36, 42);
        bool anyUnder52 = false;
        for (int t = 36; t < 42; t++)
        {
            if (SingletonBase<PlayerCashTurnTableData>.Instance.GetRewardProgressCount((PropType)t) < 52)
            {
                anyUnder52 = true;
            }
        }
        // When any type has progress under 52, redraws until it lands on one.
        while (anyUnder52 && SingletonBase<PlayerCashTurnTableData>.Instance.GetRewardProgressCount((PropType)rewardType) >= 52)
        {
            // E.g. with only type 40 still under 52, every other type is rejected, which takes six
            // draws on average.
            rewardType = UnityEngine.Random.Range(36, 42);
        };
        // If all six types are at 52 or more, the first draw stands.
        return (PropType)rewardType;
    }
    #endregion
}
