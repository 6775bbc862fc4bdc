using System;
using System.Collections.Generic;

/// <summary>
/// 商店持久存储数据: purchases per gift id and the month card.
/// </summary>
public class PlayerShopDataParam
{
    public Dictionary<int, ShopGiftData> dataDic = new Dictionary<int, ShopGiftData>();
    public MonthCardDate monthCardDate = new MonthCardDate();
}

/// <summary>
/// 月卡: a default endDate means no card was bought.
/// </summary>
public class MonthCardDate
{
    public DateTime endDate;
    public DateTime lastGetAwardTime;
    public int freeRebornTime;
}
