/*
 * Keeps PlayerTaskData.TaskCount in step with the current main-line task. Callers report progress
 * through Check with a task type and an amount. Only a type that matches the current task's type,
 * parsed from the TaskData table, changes the count, either by adding the amount or by recomputing
 * it from player, city or equipment state. CheckCurTask runs Check for the current type with an
 * amount of 0, which refreshes the recomputed types and leaves the additive ones unchanged.
 */
using UnityEngine;

public class TaskCheckManager:SingletonBase<TaskCheckManager>
{
    /// <summary>
    /// Ids beyond the row count from GetDataRow are skipped. Any exception, such as Enum.Parse
    /// rejecting a name that is not a TaskType member, is discarded and the call simply ends.
    /// </summary>
    public void CheckCurTask()
    {
        try
        {
            if (SingletonBase<PlayerTaskData>.Instance.TaskId > SingletonBase<TaskData>.Instance.GetDataRow())    // 防止吃到 第二天的任务。
            {
                return;
            }

            TaskType taskType = (TaskType)System.Enum.Parse(typeof(TaskType), SingletonBase<TaskData>.Instance.GetTaskType(SingletonBase<PlayerTaskData>.Instance.TaskId));
            SingletonBase<TaskCheckManager>.Instance.Check(taskType);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Counts as complete once all tasks are finished; otherwise it compares the count with the
    /// table's target for the current id.
    /// </summary>
    public bool CheckTaskFinish()
    {
        if (SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            return true;
        }
        int taskId = SingletonBase<PlayerTaskData>.Instance.TaskId;
        int curCount = SingletonBase<PlayerTaskData>.Instance.TaskCount;
        int targetCount = SingletonBase<TaskData>.Instance.GetTargetCount(taskId);
        return curCount>=targetCount;
    }
    /// <summary>
    /// Uses the same id bound as CheckCurTask, but parse errors here are not caught and reach the
    /// caller.
    /// </summary>
    public void Check(TaskType taskType,int count=0)
    {
        //  主线判定
        if (SingletonBase<PlayerTaskData>.Instance.TaskId > SingletonBase<TaskData>.Instance.GetDataRow())    // 防止吃到 第二天的任务。
        {
            return;
        }

        var taskID = SingletonBase<PlayerTaskData>.Instance.TaskId;
        var logicID = SingletonBase<TaskData>.Instance.GetLogicId(taskID);
        TaskType curTask = (TaskType)System.Enum.Parse(typeof(TaskType), SingletonBase<TaskData>.Instance.GetTaskType(SingletonBase<PlayerTaskData>.Instance.TaskId));

        // Progress reported for any other task type is ignored, so only the task in progress
        // advances.
        if (taskType == curTask)
        {
            switch (taskType)
            {
                // Keeps the best single result seen: 120 after a stored 90 becomes the new count,
                // and a later 60 leaves it at 120.
                case TaskType.SingleColletScore:
                    // 这边是历史最大的值
                        if (count > SingletonBase<PlayerTaskData>.Instance.TaskCount)
                            SingletonBase<PlayerTaskData>.Instance.TaskCount = count;
                    break;
                case TaskType.CityUpgrade:    // 解锁到指定罐子 以后 升级一个罐子
                    // The count is set, not added: it becomes the totalLevel of the city that
                    // logicID[0] indexes in CityList.
                    SingletonBase<PlayerTaskData>.Instance.TaskCount = SingletonBase<PlayerData>.Instance.playerData.cityInfo.CityList[logicID[0]].totalLevel;
                    break;
                case TaskType.CityMaxUpgrade:    // 解锁到指定罐子 以后 升级一个罐子
                    // Counts 1 once MaxCityIndex + 1 reaches logicID[0]: with logicID[0] at 3, a
                    // MaxCityIndex of 2 gives 1 and a MaxCityIndex of 1 gives 0.
                    if (SingletonBase<PlayerData>.Instance.MaxCityIndex + 1 >= logicID[0])
                        SingletonBase<PlayerTaskData>.Instance.TaskCount = 1;
                    else
                        SingletonBase<PlayerTaskData>.Instance.TaskCount = 0;
                    break;
                case TaskType.EquipUpgrade:            // 装备总等级
                    SingletonBase<PlayerTaskData>.Instance.TaskCount = SingletonBase<PlayerEquipData>.Instance.GetTotalEquipLevel();
                    break;
                case TaskType.CollectPlane:            // 全部飞机
                    // Only ever sets the count to 1; while the plane is still locked, the existing
                    // count is kept.
                    if (SingletonBase<PlayerEquipData>.Instance.UnLockPlane(logicID[0]))
                        SingletonBase<PlayerTaskData>.Instance.TaskCount = 1;
                    break;
                case TaskType.CollectWing:            // 全部机翼
                    if (SingletonBase<PlayerEquipData>.Instance.UnLockWing(logicID[0]))
                        SingletonBase<PlayerTaskData>.Instance.TaskCount = 1;
                    break;
                case TaskType.SceneColletScore:        //  卡在某一关 盘中得分
                    // Adds the amount only while the current city's 1-based number equals
                    // logicID[0].
                    if (SingletonBase<PlayerData>.Instance.CurCityIndex + 1 == logicID[0])
                        SingletonBase<PlayerTaskData>.Instance.TaskCount += count;
                    break;
                case TaskType.CollectPlaneAndWing:    // 是否收集某 飞机 机翼
                    // Recounted from zero, with one point each for plane logicID[0] and wing
                    // logicID[1], so the result is 0 to 2.
                    SingletonBase<PlayerTaskData>.Instance.TaskCount = 0;
                    
                    if (SingletonBase<PlayerEquipData>.Instance.UnLockPlane(logicID[0]))
                        SingletonBase<PlayerTaskData>.Instance.TaskCount += 1;

                    if (SingletonBase<PlayerEquipData>.Instance.UnLockWing(logicID[1]))
                        SingletonBase<PlayerTaskData>.Instance.TaskCount += 1;
                    break;
                case TaskType.PlaneAndWingUpgrade:    //装备飞机和机翼合计等级达到
                    // Each total level is clamped to 0..3, so the count tops out at 6: a plane
                    // level of 5 and a wing level of 2 give 3 + 2 = 5.
                    SingletonBase<PlayerTaskData>.Instance.TaskCount = 0;
                    SingletonBase<PlayerTaskData>.Instance.TaskCount +=  Mathf.Clamp(SingletonBase<PlayerEquipData>.Instance.GetTotalPlaneLevel(),0,3);
                    SingletonBase<PlayerTaskData>.Instance.TaskCount +=  Mathf.Clamp(SingletonBase<PlayerEquipData>.Instance.GetTotalWingLevel(),0,3);
                    break;
                case TaskType.RoleUpgrade:
                    SingletonBase<PlayerTaskData>.Instance.TaskCount = SingletonBase<PlayerData>.Instance.RoleEffectLevel;
                    break;
                default:
                    // The remaining types are additive, so a call with the default count of 0
                    // leaves them unchanged.
                    SingletonBase<PlayerTaskData>.Instance.TaskCount += count;
                    break;
            }
        }
    }

}
