/*
 * Holds one treasure chest's configured costs, unlock time and rewards, and answers lookups on
 * them. Per-city reward counts come from a linear search of treasureAwardCity that stops at the
 * first entry with a matching cityId. The list and prop lookups build on that search and give null
 * when nothing matches. The time helpers turn remainingTime, in seconds, into whole hours or a
 * short display string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 宝箱结构
/// </summary>
[Serializable]
public class TreasureSettingStruct
{
    //宝箱物品ID
    public int itemId;

    //宝箱名称
    public string treasureName;

    //宝箱图片
    public string treasureIcon;

    //钻石开启
    public int openNowCost;

    //钻石购买
    public int buyCost;

    //解锁时间
    public int remainingTime;

    //宝箱同类道具相同奖励
    [Header("道具概率组合 - Pb概率 | PropTypes道具组合列表")]
    public List<TreasureAward> treasureAwards;

    //宝箱除开奖组合，每个城市对不同道具都产生不同奖励
    [Header("城市道具奖励数量 - CityId城市id | PropType道具类型 | Nums道具数量")]
    public List<TreasureAwardCity> treasureAwardCity;

    #region 功能方法
    /// <summary>
    /// 获取某城市的道具奖励数量列表
    /// </summary>
    /// <param name="city"></param>
    /// <returns></returns>
    public List<TreasureAwardCount> GetAwardCountList(int city)
    {
        // TreasureAwardCity is a struct, so a miss comes back as an empty nullable rather than a
        // null reference.
        TreasureAwardCity? treasureAwardCity = GetTreasureAwardCity(city);

        if (treasureAwardCity == null)
        {
            return null;
        }

        return treasureAwardCity.Value.treasureAwards;
    }

    public List<int> GetAwardCounts(int ciryId, PropType propType)
    {
        TreasureAwardCity? treasureAwardCity = GetTreasureAwardCity(ciryId);

        if (treasureAwardCity == null)
        {
            return null;
        }       

        List<TreasureAwardCount> treasureAwards = treasureAwardCity.Value.treasureAwards;

        

        for (int i = 0; i < treasureAwards.Count; i++)
        {
            TreasureAwardCount treasureAwardCount = treasureAwards[i];

            if (treasureAwardCount.propType == propType)
            {
                // ToList hands back a new list, so callers may change it without touching the
                // configured counts; only the first entry with this propType is used.
                return treasureAwards[i].nums.ToList();
            }
        }

        return null;
    }

    /// <summary>
    /// 是否含有某城市
    /// </summary>
    /// <param name="cityId"></param>
    /// <returns></returns>
    public TreasureAwardCity? GetTreasureAwardCity(int cityId)
    {
        for (int i = 0; i < treasureAwardCity.Count; i++)
        {
            if (treasureAwardCity[i].cityId == cityId)
            {
                return treasureAwardCity[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 获取解锁几小时
    /// </summary>
    /// <returns></returns>
    public int GetUnlockHour()
    {
        // Integer division drops the remainder: 5400 seconds gives 1.
        return remainingTime / 3600;
    }

    public string GetUnlockTime()
    {
        // Below one hour, minutes are shown, so 1800 gives 30分钟 and 59 gives 0分钟; from 3600 up,
        // whole hours are shown, so 5400 gives 1小时.
        if (remainingTime < 3600)
        {
            return string.Format("{0}分钟" , (remainingTime / 60).ToString());
        }
        else
        {
            return string.Format("{0}小时", (remainingTime / 3600).ToString());
        }
    }
    #endregion
}
