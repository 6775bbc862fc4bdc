/// <summary>
/// 检查点奖励掉落表。Each row is an item id, its drop rate (the rates add up to 1) and the count it
/// gives when picked up.
/// </summary>
public class RewardData : ConfigTable<RewardData, RewardData.Row>
{
    public class Row : ConfigRow
    {
        public int itemId;
        public float itemRate;
        public int itemCount;
    }

    /// <summary>
    /// The row id of an item id; -1 when no row drops that item.
    /// </summary>
    public int GetIndex(int itemId)
    {
        foreach (Row row in Rows.Values)
        {
            if (row.itemId == itemId)
            {
                return row.id;
            }
        }
        return -1;
    }

    public int GetItemCount(int id)
    {
        return Row(id).itemCount;
    }

    public int GetItemId(int id)
    {
        return Row(id).itemId;
    }

    public float GetItemRate(int id)
    {
        return Row(id).itemRate;
    }
}
