/// <summary>
/// 路段组表。Row id is the sectionId (SectionData's itemId); a group is the roads and the items
/// one section lays out, found in RoadGroupData and ItemGroupData.
/// </summary>
public class GroupData : ConfigTable<GroupData, GroupData.Row>
{
    public class Row : ConfigRow
    {
        public int roadGroupId;
        public int itemGroupId;
    }

    public int GetRoadGroupId(int sectionId)
    {
        return Row(sectionId).roadGroupId;
    }

    public int GetItemGroupId(int sectionId)
    {
        return Row(sectionId).itemGroupId;
    }
}
