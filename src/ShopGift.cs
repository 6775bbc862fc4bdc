using System;

/// <summary>
/// 商店礼包。buyLimit 0 means no limit.
/// </summary>
[Serializable]
public class ShopGift : GiftBase
{
    public string name;
    public string tips;
    public string iconName;
    public int buyLimit;
}
