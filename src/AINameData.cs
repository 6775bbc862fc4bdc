/// <summary>
/// 机器人昵称表，用于跑马灯。
/// </summary>
public class AINameData : ConfigTable<AINameData, AINameData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
    }

    public string GetRandomNickName()
    {
        // Ids run 1..GetDataRow(); the int Range excludes its upper bound.
        return Row(UnityEngine.Random.Range(1, GetDataRow() + 1)).name;
    }
}
