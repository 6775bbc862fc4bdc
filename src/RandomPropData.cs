/// <summary>
/// 随机道具掉落表，RandomProp用。Each row is an item id and its rate; the rates add up to 1.
/// </summary>
public class RandomPropData : ConfigTable<RandomPropData, RandomPropData.Row>
{
    public class Row : ConfigRow
    {
        public int itemId;
        public float itemRate;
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
