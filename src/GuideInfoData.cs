/// <summary>
/// 新手引导步骤名称表，上报用。Row id is GuidePanel.GuideStepCount.
/// </summary>
public class GuideInfoData : ConfigTable<GuideInfoData, GuideInfoData.Row>
{
    public class Row : ConfigRow
    {
        public string info;
    }

    public string GetGuideInfo(int id)
    {
        return Row(id).info;
    }
}
