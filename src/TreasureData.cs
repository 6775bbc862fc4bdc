/*
 * Loads treasure slots from JSON and, if none are stored, creates one empty slot per
 * TreasureSetting.maxTreasureCount, with indexes from 0. Each TreasureDataInfo keeps saved fields
 * alongside JsonIgnore fields such as remaining seconds and ad flags, which are not saved and
 * return to their defaults after each load.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

/// <summary>
/// 宝物数据
/// </summary>
public class PlayerTreasureData : IJsonData<PlayerTreasureData>
{
    public TreasureDataParam treasureDataParam;

    public PlayerTreasureData()
    {
        var data = InitData(nameof(PlayerTreasureData), true);
        treasureDataParam = JsonConvert.DeserializeObject<TreasureDataParam>(data);
        InitData();
    }
    private void  InitData()
    {
        var list = treasureDataParam.treasureDataParams;
        // Only an empty list is filled; a stored list shorter than the setting is kept as it is.
        if (list.Count==0)
        {
            for (int i = 0; i < TreasureSetting.Instance.maxTreasureCount; i++)
            {
                list.Add(new TreasureDataInfo(){index = i});  
            }
         
        }
    }
    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(treasureDataParam));
    }
}

public class TreasureDataParam
{
    public int accruingTime; // 计时器时间 秒
    public List<TreasureDataInfo> treasureDataParams=new List<TreasureDataInfo>();
}


public class TreasureDataInfo
{
    public int index; // 宝物索引
    public int itemId; // 宝物id
    public TreasureState state; // 宝物状态
    public DateTime remainingTime; // 已解锁 倒计时 完成时间点
    public bool natureUnlock; //已掉落待开箱
    /// <summary>
    /// 剩余时间
    /// </summary>
    [JsonIgnore]
    public float totalRemainingTime;
    [JsonIgnore] // 今日内观看广告解锁

    public bool unlockAd;
    [JsonIgnore]

    public bool buyAd;
    [JsonIgnore]

    public bool getAd;

    public void Init()
    {
        // Clears the ad flags and natureUnlock but leaves state and the completion time.
        unlockAd = false;
        buyAd = false;
        getAd = false;
        natureUnlock = false;
    }
    
    public string GetCountDownTimeStr()
    {
        // Fractional seconds are dropped; for example, 3725.9 becomes 3725, which is 1 h 2 min 5 s
        // and gives "01:02:05", while hours above 99 print more than two digits.
        int totalSeconds = (int)totalRemainingTime;
        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds % 3600) / 60;
        // Taking % 3600 and then % 60 gives the same result as % 60 alone.
        int seconds = totalSeconds % 3600 % 60 ;
        string hoursStr = hours.ToString().PadLeft(2, '0');
        string minutesStr = minutes.ToString().PadLeft(2, '0');
        string secondsStr = seconds.ToString().PadLeft(2, '0');
        return $"{hoursStr}:{minutesStr}:{secondsStr}";
    }
}
