/*
 * Holds per-city reward amounts for normal props and for rare props, stored as an asset and loaded
 * lazily from Resources. Each lookup first finds the first city entry with a matching cityId, then
 * the first entry for the requested prop type, and returns its amounts as a new list. A lookup
 * returns null when either the city or the prop type is not found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "ADReward3Config", menuName = "PlayerData/Create ADReward3Config", order = 1)]
public class ADReward3Config : ScriptableObject
{ 
    static ADReward3Config _instance;
    public static ADReward3Config Instance
    {
        get
        {
            if (_instance == null)
            {
                // If no asset is found at this path, _instance stays null and the next access
                // tries the load again.
                _instance = Resources.Load<ADReward3Config>("Config/ADReward3Config");
            }

            return _instance;
        }
    }
    
    [Header("三选一道具奖励数量 - CityId城市id | PropType道具类型 | Nums道具数量")]
    public List<ADReward3Prop> ADReward3Props;
    
    [Header("三选一稀有道具奖励数量 - CityId城市id | PropType道具类型 | Nums道具数量")]
    public List<ADRareReward3Prop> ADRareReward3Props;


    #region 稀有道具
    
    /// <summary>
    /// 获得某个道具数量,在当前城市
    /// </summary>
    /// <returns></returns>
    public List<int> GetRareAwardCounts(int ciryId,PropType propType)
    {
        // The city entry is a nullable struct, so a missing city comes back as null; a found entry
        // is read through Value.
        ADRareReward3Prop? adRewardProp = GetRareAwardCity(ciryId);
        if (adRewardProp == null)
        {
            return null;
        }

        List<ADRareReward3PropCount> propItems = adRewardProp.Value.ADRareReward3PropCounts;
        for (int i = 0; i < propItems.Count; i++)
        {
            var item = propItems[i];
            if (item.propType == propType)
            {
                // ToList returns a fresh copy, so callers can change the result without touching
                // the asset's data.
                return propItems[i].nums.ToList();
            }
        }
        return null;
    }
    
    
    /// <summary>
    /// 某个城市下的所有道具
    /// </summary>
    /// <param name="cityId"></param>
    /// <returns></returns>
    public ADRareReward3Prop? GetRareAwardCity(int cityId)
    {
        // The first match wins, so a duplicate cityId later in the list is never reached.
        for (int i = 0; i < ADRareReward3Props.Count; i++)
        {
            if (ADRareReward3Props[i].cityId == cityId)
            {
                return ADRareReward3Props[i];
            }
        }
        return null;
    }
    #endregion
    #region 普通道具 
    
    /// <summary>
    /// 获得某个道具数量,在当前城市
    /// </summary>
    /// <returns></returns>
    public List<int> GetAwardCounts(int ciryId,PropType propType)
    {
        ADReward3Prop? adRewardProp = GetAwardCity(ciryId);
        if (adRewardProp == null)
        {
            return null;
        }

        List<ADReward3PropCount> propItems = adRewardProp.Value.ADReward3PropCounts;
        for (int i = 0; i < propItems.Count; i++)
        {
            var item = propItems[i];
            if (item.propType == propType)
            {
                return propItems[i].nums.ToList();
            }
        }
        return null;
    }
    
    
    /// <summary>
    /// 某个城市下的所有道具
    /// </summary>
    /// <param name="cityId"></param>
    /// <returns></returns>
    public ADReward3Prop? GetAwardCity(int cityId)
    {
        for (int i = 0; i < ADReward3Props.Count; i++)
        {
            if (ADReward3Props[i].cityId == cityId)
            {
                return ADReward3Props[i];
            }
        }
        return null;
    }
    #endregion
}
