/*
 * Serializable daily task definitions and per-city reward lists, each reward holding boxes that
 * pair a prop type with a count.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class DailyTaskSettingData
{
    [Header("-----------------------")] public int id;
    public string Desc;
    public DailyTaskType DailyTaskType;
    public DailyTaskLevel DailyTaskLevel;
    /// <summary>
    /// The target count is stored as text, not a number.
    /// </summary>
    public string targetCount;
}

[System.Serializable]
public class DailyTaskReward
{
    public int cityId;
    public int awardId;
    public List<DailyTaskBox> dailyTaskBoxes;
}

[System.Serializable]
public class DailyTaskBox
{
    // 道具类型
    public PropType PropType;

    // 道具数量
    public int propCount;
}
