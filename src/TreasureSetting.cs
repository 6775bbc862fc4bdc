/*
 * A ScriptableObject asset, loaded once from Resources and cached in a static field, holding chest
 * limits and a list of per-chest entries that the lookups scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class TreasureSetting :ScriptableObject
{
    private static TreasureSetting _instance;
    public static TreasureSetting Instance
    {
        get
        {
            // Resources.Load returns null when no asset exists at the path, so the load is retried
            // on later accesses until it succeeds.
            if (_instance == null)
            {
                _instance = Resources.Load<TreasureSetting>("Config/TreasureSetting");
            }
            return _instance;
        }
    }

    [Header("MaxTreasureCount宝箱数量 | AdReduceTime广告减少秒 | hitMonster打怪数量获得宝箱")]
    public int maxTreasureCount = 4;
    public int adReduceTime = 3600;
    public int hitMonster = 50;
    
    [Header("宝箱配置列表 - ItemId宝箱id | OpenNowCost立即打开花费 | BuyCost购买花费 | RemainingTime解锁时间秒")]
    public List<TreasureSettingStruct> TreasureSettingList = new List<TreasureSettingStruct>();
    [NonSerialized]
    public Dictionary<object, bool> _editorTreasureSettingListItemStates = new Dictionary<object, bool>();
    public TreasureSettingStruct GetTreasureSetting(int itemId)
    {
        // This is a linear scan: with duplicate itemIds the first entry wins, and null means no
        // match.
        foreach (var treasureSetting in TreasureSettingList)
        {
            if (treasureSetting.itemId == itemId)
            {
                return treasureSetting;
            }
        }
        return null;
    }
    public int GetTreasureRemainingTime(int itemId)
    {
        foreach (var treasureSetting in TreasureSettingList)
        {
            if (treasureSetting.itemId == itemId)
            {
                return treasureSetting.remainingTime;
            }
        }
        // A result of 0 does not tell an unknown itemId apart from an entry whose time is 0.
        return 0;
    }
}
