/// <summary>
/// 这个用来表达决定生成路段的关键数据
/// </summary>
public class SectionType
{
    /// <summary>
    /// Fields only; every value starts at its type default.
    /// </summary>
    public SpeedType speedType;
    public bool hasCheckPoint;
    public int sectionIndex;
}
