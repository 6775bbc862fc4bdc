/*
 * ScriptableObject loaded from Resources at Config/CashTurnTableSetting on the first Instance
 * access, holding the wheel's slots with their probabilities in slot order and the prizes' display
 * data. Lookups by prop type return the first prize entry that matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 现金转盘配置
/// </summary>
[CreateAssetMenu(fileName = "CashTurnTableSetting", menuName = "PlayerData/Create CashTurnTableSetting", order = 1)]
public class CashTurnTableSetting : ScriptableObject
{
    private static CashTurnTableSetting _instance;

    public static CashTurnTableSetting Instance
    {
        get
        {
            // If the asset is missing, Instance stays null and each access tries the load again.
            if (_instance == null)
            {
                _instance = Resources.Load<CashTurnTableSetting>("Config/CashTurnTableSetting");
            }

            return _instance;
        }
    }

    [Header("转盘格子 - PropType道具 | Pb概率，按格子顺序")]
    public List<CashRewardLottery> cashRewardLottery = new List<CashRewardLottery>();

    [Header("奖品 - PropType道具 | Name名称 | Count集满数量 | IconName图标 | TitleName标题")]
    public List<CashReward> cashRewards = new List<CashReward>();

    /// <summary>
    /// 奖品的显示信息；null when the prop type has none.
    /// </summary>
    public CashReward GetCurLoopCashReward(PropType propType)
    {
        for (int i = 0; i < cashRewards.Count; i++)
        {
            if (cashRewards[i].propType == propType)
            {
                return cashRewards[i];
            }
        }

        return null;
    }

    public List<CashReward> GetCurLoopCashRewardList()
    {
        return cashRewards;
    }

    /// <summary>
    /// 集满所需数量
    /// </summary>
    public int GetCashRewardMaxCount(PropType propType)
    {
        // A prop type with no prize entry gets null from the lookup, so this throws
        // NullReferenceException.
        return GetCurLoopCashReward(propType).count;
    }
}
