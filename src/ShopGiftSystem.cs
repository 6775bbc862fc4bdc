/*
 * Plain data classes for shop gifts: GiftBase holds an id, pay type, price strings and award list,
 * and MonthCard inherits all of these and adds day and free-reborn counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using TMPro;

[Serializable]
public class MonthCard : GiftBase
{
    public int monthCardDay;
    public int freeRebornTimes;
}

public class GiftBase
{
    public int id;
    public PayType payType;
    public string price;
    public string oriPrice;

    [UnityEngine.HeaderAttribute("道具列表 - PropType道具 | Count数量 | MulCityLv奖励数量乘城市等级")]

    public List<ShopAward> shopAwards;
}
