/*
 * Picks three daily tasks per calendar day and routes gameplay progress to whichever one is
 * currently active. Init sorts every configured task id into taskDict by its level, then calls
 * CheckNewDay. On a change of date, CheckNewDay clears the player's task index and refresh count
 * and draws a fresh set through CreateTask. Slots 0 and 1 draw from levels A and B, slot 2 from C
 * and D, and RefreshTask rerolls the active slot from the same pool. The chosen tasks and counters
 * are all held in PlayerDailyTaskData, and taskDict must be filled before any draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyTaskCheckManager : SingletonBase<DailyTaskCheckManager>
{
    /// <summary>
    /// Task ids grouped by level. Filled in Init and only read afterwards, because every draw
    /// copies ids out of it into a new list.
    /// </summary>
    public Dictionary<DailyTaskLevel, List<int>> taskDict = new Dictionary<DailyTaskLevel, List<int>>();

    public DailyTaskCheckManager() { }

    public void Init()
    {
        // Seeds an empty list for levels 0 to 3 so every lookup below finds its key.
        // Dictionary.Add throws on an existing key, so Init must run only once.
        for (int i = 0; i < 4; i++)
        {
            DailyTaskLevel level = (DailyTaskLevel)i;
            taskDict.Add(level, new List<int>());
        }

        List<DailyTaskSettingData> list = DailyTaskSetting.Instance.DailyTaskSettingDatas;
        for (int i = 0; i < list.Count; i++)
        {
            // A setting whose level is not one of those four keys makes the indexer throw.
            taskDict[list[i].DailyTaskLevel].Add(list[i].id);
        }

        CheckNewDay();
    }

    public void CheckNewDay()
    {
        DateTime createDate = SingletonBase<PlayerDailyTaskData>.Instance.CreateTime;
        // Only the calendar date is compared, so any change of day, forward or backward, triggers
        // a new set. CreateTask then stamps CreateTime with now, so later calls on the same day do
        // nothing.
        if (DateTime.Now.Year != createDate.Year || DateTime.Now.Month != createDate.Month || DateTime.Now.Day != createDate.Day)
        {
            SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex = 0;
            SingletonBase<PlayerDailyTaskData>.Instance.RefreshCount = 0;
            CreateTask();
        }
    }

    /// <summary>
    /// 检查任务进度
    /// </summary>
    /// <param name="count">NewHighRecord分数</param>
    public void Check(DailyTaskType taskType, int count)
    {
        // TaskIndex reaches 3 once all three tasks are claimed. The clamp keeps the lookup within
        // slots 0 to 2, so at 3 progress still goes to the third slot.
        int index = Mathf.Clamp(SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex, 0, 2);
        int taskId = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskId(index);
        DailyTaskType type = DailyTaskSetting.Instance.GetTaskType(taskId);
        // Progress counts only when the event type matches the active task. Events that match one
        // of the other two slots are dropped.
        if (type == taskType)
        {
            // A high-record task stores the reported score as its count, replacing the old value.
            // Every other type adds the amount to the running count.
            if (taskType == DailyTaskType.NewHighRecord)
                SingletonBase<PlayerDailyTaskData>.Instance.SetTaskCountId(taskId, count);
            else
                SingletonBase<PlayerDailyTaskData>.Instance.AddTaskCountId(taskId, count);
        }
    }

    private int GetRandomTask(List<int> taskList)
    {
        // The int overload excludes the upper bound, so index lies in 0 to Count-1. An empty list
        // makes the indexer throw.
        int index = UnityEngine.Random.Range(0, taskList.Count);
        return taskList[index];
    }

    private int GetRandomTaskByIndex(int index)
    {
        List<int> taskList = new List<int>();
        // Slots 0 and 1 use the A+B pool, and slot 2 or any higher index uses the C+D pool.
        // Building a fresh list on each call leaves taskDict untouched.
        if (index < 2)
        {
            taskList.AddRange(taskDict[DailyTaskLevel.A]);
            taskList.AddRange(taskDict[DailyTaskLevel.B]);
        }
        else
        {
            taskList.AddRange(taskDict[DailyTaskLevel.C]);
            taskList.AddRange(taskDict[DailyTaskLevel.D]);
        }
        return GetRandomTask(taskList);
    }

    private void CreateTask()
    {
        DailyTaskInfo taskInfo_1 = new DailyTaskInfo();
        taskInfo_1.taskId = GetRandomTaskByIndex(0);
        DailyTaskType type_1 = DailyTaskSetting.Instance.GetTaskType(taskInfo_1.taskId);
        taskInfo_1.targetCount = DailyTaskSetting.Instance.GetTargetCount(taskInfo_1.taskId);
        CheckTargetCitry(type_1, ref taskInfo_1);

        DailyTaskInfo taskInfo_2 = new DailyTaskInfo();
        taskInfo_2.taskId = GetRandomTaskByIndex(1);
        DailyTaskType type_2 = DailyTaskSetting.Instance.GetTaskType(taskInfo_2.taskId);
        taskInfo_2.targetCount = DailyTaskSetting.Instance.GetTargetCount(taskInfo_2.taskId);
        // Redraws until the second task's type differs from the first. The loop can only end if
        // the A+B pool holds at least two task types.
        while (type_1 == type_2)
        {
            taskInfo_2.taskId = GetRandomTaskByIndex(1);
            type_2 = DailyTaskSetting.Instance.GetTaskType(taskInfo_2.taskId);
            taskInfo_2.targetCount = DailyTaskSetting.Instance.GetTargetCount(taskInfo_2.taskId);
        }
        CheckTargetCitry(type_2, ref taskInfo_2);

        DailyTaskInfo taskInfo_3 = new DailyTaskInfo();
        // The third task is drawn once, with no check of its type against the first two.
        taskInfo_3.taskId = GetRandomTaskByIndex(2);
        taskInfo_3.targetCount = DailyTaskSetting.Instance.GetTargetCount(taskInfo_3.taskId);
        DailyTaskType type_3 = DailyTaskSetting.Instance.GetTaskType(taskInfo_3.taskId);
        CheckTargetCitry(type_3, ref taskInfo_3);

        // Clears the list, then appends in slot order so that list position equals the slot index
        // GetTaskId reads. CreateTime is set last.
        SingletonBase<PlayerDailyTaskData>.Instance.ClearTaskList();
        SingletonBase<PlayerDailyTaskData>.Instance.AddTaskInfo(taskInfo_1);
        SingletonBase<PlayerDailyTaskData>.Instance.AddTaskInfo(taskInfo_2);
        SingletonBase<PlayerDailyTaskData>.Instance.AddTaskInfo(taskInfo_3);
        SingletonBase<PlayerDailyTaskData>.Instance.CreateTime = DateTime.Now;
    }

    private void CheckTargetCitry(DailyTaskType taskType, ref DailyTaskInfo taskInfo)
    {
        if (taskType != DailyTaskType.NewHighRecord)
            return;
        // The int Range excludes its max, hence the +1: with MaxCityIndex 3 the scene is 0 to 3.
        // The write goes through ref, so it lands in the caller's variable.
        taskInfo.sceneIndex = UnityEngine.Random.Range(0, SingletonBase<PlayerData>.Instance.MaxCityIndex + 1);
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void RefreshTask()
    {
        int index = Mathf.Clamp(SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex, 0, 2);
        int taskId = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskId(index);
        DailyTaskType type = DailyTaskSetting.Instance.GetTaskType(taskId);

        DailyTaskInfo taskInfo = new DailyTaskInfo();
        // Rerolls the active slot from the pool it was first drawn from. It keeps drawing until
        // the new type differs from the current one, which needs the same two-types condition as
        // CreateTask.
        taskInfo.taskId = GetRandomTaskByIndex(index);
        DailyTaskType type_1 = DailyTaskSetting.Instance.GetTaskType(taskInfo.taskId);
        taskInfo.targetCount = DailyTaskSetting.Instance.GetTargetCount(taskInfo.taskId);
        while (type == type_1)
        {
            taskInfo.taskId = GetRandomTaskByIndex(index);
            type_1 = DailyTaskSetting.Instance.GetTaskType(taskInfo.taskId);
            taskInfo.targetCount = DailyTaskSetting.Instance.GetTargetCount(taskInfo.taskId);
        }
        CheckTargetCitry(type_1, ref taskInfo);

        // Replaces only that slot; the other two tasks and TaskIndex stay as they are.
        SingletonBase<PlayerDailyTaskData>.Instance.SetTaskInfo(index, taskInfo);
    }
}
