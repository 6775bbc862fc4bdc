/*
 * Picks the turntable slot for a spin and hands out single-spin rewards. OnStartTurn lowers each
 * slot's configured weight according to how full that reward's progress already is. It then draws
 * an index and reports the entry with a wheel angle. GetAward picks a multiplier from the spins
 * used and shows CashReward1Panel. That panel's callback adds progress and spawns a pop-up through
 * PopReward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class CashTurnTableMgr : MonoSingletonBase<CashTurnTableMgr>
{

    public override void Init()
    {
    }
    /// <summary>
    /// 开始抽奖
    /// </summary>
    public void OnStartTurn(Action<CashRewardLottery, float> turnCallBack)
    {
        List<float> propWeights = CashTurnTableSetting.Instance.cashRewardLottery.Select(x => x.pb).ToList();
        // The weights are scaled on the list returned by Util.DeepCloneObject, not on
        // cashRewardLottery itself, and the drawn entry is taken from that list.
        List<CashRewardLottery> list = Util.DeepCloneObject<List<CashRewardLottery>>(CashTurnTableSetting.Instance.cashRewardLottery);
        for (int i = 0; i < list.Count; i++)
        {
            var progrss = GetCashRewardProgress(list[i].propType);
            // From 0.8667 up the slot gets zero weight. From 0.6 it keeps two thirds and from 0.4
            // one third, e.g. pb 30 at progress 0.7 becomes 20. Below 0.4 it is unchanged.
            if (progrss >= 0.8667f)
            {
                list[i].pb = 0;
            }
            else if (progrss >= 0.6f)
            {
                list[i].pb = list[i].pb * 2 / 3;
            }
            else  if(progrss >= 0.4f)
            {
                list[i].pb = list[i].pb * 1 / 3;
            }
        }
        propWeights = list.Select(x => x.pb).ToList();
        // The index follows the order of cashRewardLottery, which is also the slot order used for
        // the angle below.
        int index = ProbabilityMgr.GetRand(propWeights);
        CashRewardLottery propType = list[index];

        // Each slot spans 60 degrees and the angle counts back from 360, e.g. index 2 gives 360 -
        // 120 = 240, and index 0 gives 360.
        int angle = index * 60;
        angle = 360 - angle;
        turnCallBack?.Invoke(propType, angle);
    }
    /// <summary>
    /// 福袋进度
    /// </summary>
    /// <param name="propType"></param>
    /// <returns></returns>
    private float GetCashRewardProgress(PropType propType)
    {
        var cur = SingletonBase<PlayerCashTurnTableData>.Instance.GetRewardProgressCount(propType);
        var max = CashTurnTableSetting.Instance.GetCashRewardMaxCount(propType);
        // Float division of collected count by the maximum, e.g. 27 of 30 gives 0.9, enough to
        // zero that slot's weight; 26 of 30 (0.8666…) falls just short and only drops to two
        // thirds.
        return cur * 1f / max;
    }

    /// <summary>
    /// 获取奖励（单次抽奖）
    /// </summary>
    /// <param name="award"></param>
    public void GetAward(CashRewardLottery award)
    {
        var curCount = SingletonBase<PlayerCashTurnTableData>.Instance.UselotteryCount;
        var rewardCount = 1;
        var mulTims = 1;
        // UselotteryCount values 3, 6 and 9 keep a multiplier of 1, values below 3 give 3, and
        // every other value gives 2.
        switch ((curCount))
        {
            case 3:
            case 6:
            case 9:
                break;
            default:
                if (curCount < 2)
                {
                    mulTims = 3;
                }
                else if (curCount <= 2)
                {
                    mulTims = 3;
                }
                else if (curCount == 5 || curCount == 8)
                {
                    mulTims = 2;
                }
                else
                {
                    mulTims = 2;
                }
                break;
        }
        CashReward cashReward = CashTurnTableSetting.Instance.GetCurLoopCashReward(award.propType);
        // On ad success the reward is rewardCount times the multiplier, otherwise just
        // rewardCount. The same amount goes to progress and to the pop-up, and the panel is shown
        // only after its callback is set.
        CashReward1Panel.Instance.InitData(cashReward.iconName, mulTims, (adSuccess) =>
        {
            if (adSuccess)
            {
                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(award.propType, rewardCount * mulTims);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(award.propType, rewardCount * mulTims,0);
            }
            else
            {

                SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(award.propType, rewardCount);
                MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(award.propType, rewardCount,0);
            }
        });
        UIManager.Instance.ShowPanel(PanelType.CashReward1Panel);
    }

    public void PopReward(PropType propType, int count, float delay=0)
    {
        // The item is parented to the UIManager and moved to the last sibling so it draws on top
        // of its siblings.
        GameObject prefab = ResourcesManager.Instance.LoadUIItem("CashRewardPopItem");
        prefab.transform.SetParent(UIManager.Instance.transform);
        prefab.transform.SetAsLastSibling();
        CashRewardPopItem rewardPopItem = prefab.GetComponent<CashRewardPopItem>();
        rewardPopItem.InitData(propType, count, delay);
    }
}
