using System.Collections.Generic;

/// <summary>
/// 主线任务表。Row ids run 1..n in the order the tasks are given. "N" in desc stands for the
/// target count; logicId holds the city, plane or wing number some task types check.
/// </summary>
public class TaskData : ConfigTable<TaskData, TaskData.Row>
{
    public class Row : ConfigRow
    {
        public string taskType;  //TaskType的名字
        public int targetCount;
        public PropType rewardType;
        public int rewardCount;
        public string desc;
        public List<int> logicId;
    }

    public string GetTaskType(int id)
    {
        return Row(id).taskType;
    }

    public int GetTargetCount(int id)
    {
        return Row(id).targetCount;
    }

    public int GetRewardCount(int id)
    {
        return Row(id).rewardCount;
    }

    public int GetRewardType(int id)
    {
        return (int)Row(id).rewardType;
    }

    public string GetDesc(int id)
    {
        return Row(id).desc;
    }

    public List<int> GetLogicId(int id)
    {
        return Row(id).logicId;
    }
}
