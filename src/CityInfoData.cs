/// <summary>
/// 城市信息表。Row id is the city number, CityIndex + 1.
/// </summary>
public class CityInfoData : ConfigTable<CityInfoData, CityInfoData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
        public string sectionName;  //主页关卡标题
    }

    public string GetName(int id)
    {
        return Row(id).name;
    }

    public string GetSectionName(int id)
    {
        return Row(id).sectionName;
    }
}
