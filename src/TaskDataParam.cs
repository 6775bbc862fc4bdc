/*
 * Saved task progress: count of completed tasks and current task id, starting at 1.
 */
using Newtonsoft.Json;

public class TaskDataParam
{
    public int taskCount; // 已完成的任务个数
    public int taskId = 1; //当前任务id

    public TaskDataParam()
    {
    }
}
