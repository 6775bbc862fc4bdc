/*
 * Keeps per-FreeToyType progress counts and a draw count in a JSON-backed record. The record is
 * loaded in the constructor and written back by SaveData. Setting DrawCount also switches two
 * track points on while draws remain and off when none are left.
 */
using UnityEngine;
using Newtonsoft.Json;

public class PlayerFreeToyData : IJsonData<PlayerFreeToyData>
{
    public FreeToyDataParam freeToyData;

    public PlayerFreeToyData()
    {
        string json = InitData("PlayerFreeToyData", true, false);
        freeToyData = JsonConvert.DeserializeObject<FreeToyDataParam>(json);
    }

    public int GetToyProgressCount(FreeToyType freeToyType)
    {
        int progress = 0;
        // TryGetValue leaves progress at 0 for a type with no entry.
        freeToyData.toyProgressDic.TryGetValue(freeToyType, out progress);
        return progress;
    }

    public void AddToyProgressCount(FreeToyType freeToyType, int count)
    {
        // The first add for a type creates its entry with count as the starting value.
        if (freeToyData.toyProgressDic.ContainsKey(freeToyType))
            freeToyData.toyProgressDic[freeToyType] += count;
        else freeToyData.toyProgressDic.Add(freeToyType, count);
    }
    public void ReduceToyPregressCount(FreeToyType freeToyType, int count)
    {
        // Does nothing when the type has no entry or holds less than count; 3 held and 5 requested
        // stays at 3.
        if (freeToyData.toyProgressDic.ContainsKey(freeToyType))
        {
            int haveCount = freeToyData.toyProgressDic[freeToyType];
            if (haveCount >= count) freeToyData.toyProgressDic[freeToyType] -= count;
        }
    }

    /// <summary>
    /// 自由玩具抽取次数
    /// </summary>
    public int DrawCount
    {
        get { return freeToyData.drawCount; }
        set
        {
            freeToyData.drawCount = value;
            // Both track points show only while drawCount is above zero; setting it to 0 turns
            // both off.
            SingletonMonoBehaviour<TrackPointMgr>.Instance.SetTrackPoint(TrackPointType.MainFreeToy, freeToyData.drawCount > 0);
            SingletonMonoBehaviour<TrackPointMgr>.Instance.SetTrackPoint(TrackPointType.ScorePanelFreeToy, freeToyData.drawCount > 0);
        }
    }
    /// <summary>
    /// 幸运转盘累积金额，仅仅用于热云统计
    /// </summary>
    public int WheelPlay_Accumulate
    {
        get { return freeToyData.wheelPlay_Accumulate; }
        set { freeToyData.wheelPlay_Accumulate = value; }
    }

    //保存自由玩具数据
    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(freeToyData));
    }
}
