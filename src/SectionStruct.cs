/// <summary>
/// Plain data record for one section row: ids, spawn weight, start and end scenes, speed, and
/// feature flags.
/// </summary>
public class SectionStruct
{
    public int id; //这个表示section表里的id，从1开始
    public int sectionId;  //为了让数据具有持续性和唯一性，生成一组id，方便解析
    public int priority;   //生成随机数的权重
    public SceneType startSceneType;
    public SceneType endSceneType;
    public SpeedType speedType;
    public bool hasTurnDoor;
    public bool hasCheckPoint;
    public bool isFlySection;
}
