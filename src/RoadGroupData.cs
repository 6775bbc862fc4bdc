/// <summary>
/// 道路组表。A row lists the road prefabs (RoadPool) a section lays end to end from its start, each
/// road 43.8 long, and beside each road the environment that ItemOtherInfo puts on it.
/// </summary>
public class RoadGroupData : ConfigTable<RoadGroupData, RoadGroupData.Row>
{
    public class Row : ConfigRow
    {
        public string[] roads;
        public string[] environments;
    }

    public string[] GetRoadNames(int id)
    {
        return Row(id).roads;
    }

    public string[] GetEnvironmentNames(int id)
    {
        return Row(id).environments;
    }
}
