using System;

/// <summary>
/// 可兑换的玩具：count is the number of pieces one exchange takes.
/// </summary>
[Serializable]
public class FreeToy
{
    public FreeToyType freeToyType;
    public string name;
    public int count;
    public string bgName;
    public string iconName;
    public string titleBg;
}
