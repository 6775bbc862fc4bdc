/*
 * Holds the main task id and its progress, loaded from JSON. Setting either property stores the
 * value and then raises its change event. Listeners are called on every assignment, even when the
 * value stays the same. SaveData serializes the same object.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// 主线任务持久存储类
/// </summary>
public class PlayerTaskData : IJsonData<PlayerTaskData>
{
    public TaskDataParam taskData;

    public PlayerTaskData()
    {
        string json = InitData("PlayerTaskData", true, false);
        taskData = JsonConvert.DeserializeObject<TaskDataParam>(json);
    }

    public Action<int> TaskIdChange;
    public Action<int> TaskCountChange;

    //当前任务id
    public int TaskId
    {
        get { return taskData.taskId; }
        set
        {
            taskData.taskId = value;
            TaskIdChange?.Invoke(value);
        }
    }

    //当前任务进度
    public int TaskCount
    {
        get { return taskData.taskCount; }
        set
        {
            taskData.taskCount = value;
            TaskCountChange?.Invoke(value);
        }
    }

    /// <summary>
    /// True once the current id is past the last row of the task table.
    /// </summary>
    public bool FinishAll()
    {
        // The id is compared against the task table's GetDataRow. If that returns 10, TaskId 11
        // counts as all finished and 10 does not.
        return TaskId > SingletonBase<TaskData>.Instance.GetDataRow();
    }

    public void ClearEvent()
    {
        // Clearing both delegates removes every subscriber, so later assignments to TaskId or
        // TaskCount notify nobody until something subscribes again.
        TaskIdChange = null;
        TaskCountChange = null;
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(taskData));
    }
}
