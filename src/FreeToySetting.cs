using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 带走小玩意配置
/// </summary>
[CreateAssetMenu(fileName = "FreeToySetting", menuName = "PlayerData/Create FreeToySetting", order = 1)]
public class FreeToySetting : ScriptableObject
{
    private static FreeToySetting _instance;

    public static FreeToySetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<FreeToySetting>("Config/FreeToySetting");
            }

            return _instance;
        }
    }

    [Header("玩具列表 - 按兑换栏顺序")]
    public List<FreeToy> freeToys = new List<FreeToy>();

    [Header("转盘格子 - 按格子顺序，共8格")]
    public List<FreeToyLottery> freeToyLotteries = new List<FreeToyLottery>();

    /// <summary>
    /// null when no toy has the type.
    /// </summary>
    public FreeToy GetFreeToy(FreeToyType freeToyType)
    {
        for (int i = 0; i < freeToys.Count; i++)
        {
            if (freeToys[i].freeToyType == freeToyType)
            {
                return freeToys[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Copies of the wheel slots, so the caller may change their weights and types.
    /// </summary>
    public void GetFreeToyLottery(out List<FreeToyLottery> lotteries)
    {
        lotteries = new List<FreeToyLottery>();
        for (int i = 0; i < freeToyLotteries.Count; i++)
        {
            FreeToyLottery lottery = new FreeToyLottery();
            lottery.freeToyType = freeToyLotteries[i].freeToyType;
            lottery.pb = freeToyLotteries[i].pb;
            lottery.count = freeToyLotteries[i].count;
            lottery.icon = freeToyLotteries[i].icon;
            lotteries.Add(lottery);
        }
    }

    /// <summary>
    /// 兑换所需碎片数；0 for a type with no toy, such as an empty slot.
    /// </summary>
    public int GetFreeToyMaxCount(FreeToyType freeToyType)
    {
        FreeToy freeToy = GetFreeToy(freeToyType);
        return freeToy == null ? 0 : freeToy.count;
    }
}
