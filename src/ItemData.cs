/// <summary>
/// 道具/障碍物表。Row id is the item id that ItemBase.InitData takes. prefabName is the name the
/// item pool spawns; handleCode is read by RobotPlayer: "0" is an item it ignores, otherwise the
/// second character says what the item asks for ("0" blocks the lane, "3" slide under, others
/// jump).
/// </summary>
public class ItemData : ConfigTable<ItemData, ItemData.Row>
{
    public class Row : ConfigRow
    {
        public string prefabName;
        public string handleCode;
    }

    public string GetPrefabName(int id)
    {
        return Row(id).prefabName;
    }

    public string GetHandleCode(int id)
    {
        return Row(id).handleCode;
    }
}
