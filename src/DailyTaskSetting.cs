/*
 * ScriptableObject holding daily task definitions and reward boxes, loaded lazily from Resources
 * at "Config/DailyTaskSetting". Task lookups take 1-based ids that index the task list directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "DailyTaskSetting", menuName = "Create DailyTaskSetting", order = 1)]
public class DailyTaskSetting : ScriptableObject
{
    private static DailyTaskSetting _instance;
    public static DailyTaskSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<DailyTaskSetting>("Config/DailyTaskSetting");
            }
            return _instance;
        }
    }

    [Header("Desc任务描述 | DailyTaskType任务类型 | DailyTaskLevel任务难度 | targetCount目标数量")]
    public List<DailyTaskSettingData> DailyTaskSettingDatas;

    [Header("cityId城市 | awardId奖励id | PropType任务类型 | propCount任务数量")]
    public List<DailyTaskReward> dailyTaskRewards;

    public DailyTaskType GetTaskType(int id)
    {
        // The id is 1-based: id 1 reads element 0, so id must lie between 1 and the list count.
        return DailyTaskSettingDatas[id - 1].DailyTaskType;
    }

    public DailyTaskLevel GetTaskLevel(int id)
    {
        return DailyTaskSettingDatas[id - 1].DailyTaskLevel;
    }

    public string GetDesc(int id)
    {
        return DailyTaskSettingDatas[id - 1].Desc;
    }

    /// <summary>
    /// 获取需求量
    /// </summary>
    public int GetTargetCount(int id)
    {
        // The target is either a single number or a "min|max" range. For "5|10", Random.Range(5,
        // 11) returns 5 to 10 inclusive. Equal bounds return that value, and a string without a
        // second value is parsed as a plain integer.
        string targetCounstr = DailyTaskSettingDatas[id - 1].targetCount;
        int[] data = ConvertTool.StringToAnyTypeArray<int>(targetCounstr, '|');
        if (data.Length < 2)
        {
            return int.Parse(targetCounstr);
        }
        if (data[0] == data[1])
        {
            
            return data[0];
        }
   
        return UnityEngine.Random.Range(data[0], data[1] + 1);
    }
    /// <summary>
    /// 获得宝箱
    /// </summary>
    public List<DailyTaskBox> GetDailyTaskReward(int cityId, int awardId)
    {
        // Only the first entry matching both cityId and awardId is used; when nothing matches, an
        // empty list is returned, never null.
        List<DailyTaskReward> dailyTaskBoxes = dailyTaskRewards.Where(x => x.cityId == cityId && x.awardId == awardId).ToList();
        if (dailyTaskBoxes == null || dailyTaskBoxes.Count<1)
        {
            return new List<DailyTaskBox>();
        }
        return dailyTaskBoxes[0].dailyTaskBoxes;
    }

}
