/// <summary>
/// 道具名称图标表。Row id is the PropType number.
/// </summary>
public class PropTypeData : ConfigTable<PropTypeData, PropTypeData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
        public string iconName;
    }

    public string GetName(int id)
    {
        return Row(id).name;
    }

    public string GetIconName(int id)
    {
        return Row(id).iconName;
    }
}
