using System;

/// <summary>
/// 礼包里的一种道具
/// </summary>
[Serializable]
public class ShopAward
{
    public PropType propType;
    public int count;
}
