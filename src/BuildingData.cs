/// <summary>
/// 建筑升级花费表。Row id is Util.GetBuildingId(city, building, level), e.g. 123 for city 0,
/// building 2, level 2; a building at its max level has no row.
/// </summary>
public class BuildingData : ConfigTable<BuildingData, BuildingData.Row>
{
    public class Row : ConfigRow
    {
        public PropType costType;
        public int costCount;
    }

    public int GetCostType(int buildingId)
    {
        return (int)Row(buildingId).costType;
    }

    public int GetCostCount(int buildingId)
    {
        return Row(buildingId).costCount;
    }
}
