using System;

/// <summary>
/// 道具数量：one of nums is picked at random.
/// </summary>
[Serializable]
public class TreasureAwardCount
{
    public PropType propType;
    public int[] nums;
}
