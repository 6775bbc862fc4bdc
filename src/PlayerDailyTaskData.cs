/*
 * Keeps the daily task state in a DailyTaskDataParam, which the PlayerDailyTaskData constructor
 * builds by deserializing the string returned by InitData and which SaveData serializes back.
 * Tasks can be addressed either by list position or by taskId. The TaskIndex setter, SetTaskInfo,
 * SetTaskCount and SetTaskCountId raise TaskInfoChange after writing. Index-based methods throw on
 * an out-of-range index, while id-based lookups fall back to 0 when no task matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 每日任务持久存储类
/// </summary>
public class DailyTaskDataParam
{
    public int refreshCount;
    /// <summary>
    /// Stays at DateTime.MinValue until a creation time is assigned through CreateTime.
    /// </summary>
    public DateTime createTime = DateTime.MinValue;
    public int taskIndex;
    
    public List<DailyTaskInfo> taskList = new List<DailyTaskInfo>();
}

public class DailyTaskInfo
{
    /// <summary>
    /// A new task info defaults to taskId 1 and sceneIndex -1.
    /// </summary>
    public int taskId = 1;
    public int taskCount;
    public int targetCount;
    public int sceneIndex = -1;
}

public class PlayerDailyTaskData : IJsonData<PlayerDailyTaskData>
{
    public DailyTaskDataParam dailyTaskData;
    public PlayerDailyTaskData()
    {
        // Every member below dereferences dailyTaskData, so the string from InitData has to
        // deserialize to a non-null object.
        string data = InitData("PlayerDailyTaskData", true, false);
        dailyTaskData = JsonConvert.DeserializeObject<DailyTaskDataParam>(data);
    }

    /// <summary>
    /// 记录任务列表刷新的次数，用于选择新的任务
    /// </summary>
    public int RefreshCount
    {
        get { return dailyTaskData.refreshCount; }
        set { dailyTaskData.refreshCount = value; }
    }

    /// <summary>
    /// Receives the new TaskIndex value from that setter, the list index from SetTaskInfo and
    /// SetTaskCount, and the task id from SetTaskCountId, so the int's meaning depends on which
    /// member raised it.
    /// </summary>
    public Action<int> TaskInfoChange;

    public int TaskIndex
    {
        get { return dailyTaskData.taskIndex; }
        set 
        { 
            dailyTaskData.taskIndex = value;
            if(TaskInfoChange != null)
            {
                TaskInfoChange(value);
            }
        }
    }

    /// <summary>
    /// 任务列表时间创建时间，
    /// </summary>
    public DateTime CreateTime
    {
        get { return dailyTaskData.createTime; }
        set{ dailyTaskData.createTime = value; }
    }

    /// <summary>
    /// Only empties the list; neither this nor AddTaskInfo raises TaskInfoChange.
    /// </summary>
    public void ClearTaskList()
    {
        dailyTaskData.taskList.Clear();
    }

    public int GetTaskId(int index)
    {
        return dailyTaskData.taskList[index].taskId;
    }

    public void AddTaskInfo(DailyTaskInfo taskInfo)
    {
        dailyTaskData.taskList.Add(taskInfo);
    }

    public void SetTaskInfo(int index, DailyTaskInfo taskInfo)
    {
        dailyTaskData.taskList[index] = taskInfo;
        if (TaskInfoChange != null)
        {
            TaskInfoChange(index);
        }
    }

    public int GetTaskCount(int index)
    {
        return dailyTaskData.taskList[index].taskCount;
    }

    /// <summary>
    /// Returns the count of the first task whose id matches, or 0 if none does.
    /// </summary>
    public int GetTaskCountId(int id)
    {
        for (int i = 0; i < dailyTaskData.taskList.Count; i++)
        {
            if (dailyTaskData.taskList[i].taskId == id)
            {
                return dailyTaskData.taskList[i].taskCount;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 0, not the sceneIndex default of -1, when no task has this id.
    /// </summary>
    public int GetSceneIndexById(int id)
    {
        for(int i=0;i< dailyTaskData.taskList.Count;i++)
        {
            if (dailyTaskData.taskList[i].taskId == id)
            {
                return dailyTaskData.taskList[i].sceneIndex;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reads and then writes through the index-based methods, so TaskInfoChange fires once with the
    /// index; for example, a count of 2 plus 3 stores 5.
    /// </summary>
    public void AddTaskCount(int index,int addCount)
    {
        int count = GetTaskCount(index);
        SetTaskCount(index, count + addCount);
    }

    /// <summary>
    /// When the id is absent, GetTaskCountId gives 0 and SetTaskCountId finds nothing to update, so
    /// the call changes nothing and raises no event.
    /// </summary>
    public void AddTaskCountId(int id, int addCount)
    {
        int count = GetTaskCountId(id);
        SetTaskCountId(id, count + addCount);
    }


    /// <summary>
    /// Writes the count to every entry with this id and raises TaskInfoChange once per match.
    /// </summary>
    public void SetTaskCountId(int id,int taskCount)
    {
        for (int i = 0; i < dailyTaskData.taskList.Count; i++)
        {
            if (dailyTaskData.taskList[i].taskId == id)
            {
                dailyTaskData.taskList[i].taskCount = taskCount;
                if (TaskInfoChange != null)
                {
                    TaskInfoChange(id);
                }
            }
        }
    }

    public void SetTaskCount(int index,int taskCount)
    {
        dailyTaskData.taskList[index].taskCount = taskCount;
        if (TaskInfoChange != null)
        {
            TaskInfoChange(index);
        }
    }

    public int GetTargetCount(int index)
    {
        return dailyTaskData.taskList[index].targetCount;
    }

    /// <summary>
    /// Serializes the whole DailyTaskDataParam, task list included, and hands the JSON to the
    /// inherited SaveData overload.
    /// </summary>
    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(dailyTaskData));
    }
}
