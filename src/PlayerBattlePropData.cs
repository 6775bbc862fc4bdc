/*
 * Plain data classes with public fields for city progress, prop amounts, a monster hit counter,
 * and ad counters and timestamps; none has logic beyond field defaults.
 */
using System;
using System.Collections.Generic;

public class CityInfo
{
    public int CurCityIndex;
    public int MaxCityIndex;
    public int CurCityUpgradeCount;
    public List<CityData> CityList = new List<CityData>();
}

public class CityData
{
    public int totalLevel;
    public List<int> buildingList = new List<int>();
}

public class PropInfo
{
    public int Crystal;
    public int Jewel;
    /// <summary>
    /// A new instance starts with 100 energy, while the other prop counts start at zero.
    /// </summary>
    public int Energy = 100;
    public int Capsule;
}

public class MonsterInfo
{
    public int HitMonster;
}

public class ADInfo
{
    public int VideoGetEnergy;
    public int VideoGetCrystal;
    public int VideoGetJewel;
    public int VideoTreasureBuy;
    public int VideoGetAchievementAward;
    public int AD_IWantAll_Show;
    public int AD_THREEtoONEpanel_Show;
    /// <summary>
    /// Starts at DateTime.MinValue until a login time is assigned.
    /// </summary>
    public DateTime lastLoginTime = DateTime.MinValue;
    //记录上次看完插屏广告时间，用于限制广告频率规则
    public DateTime lastSceneVideoADTime=DateTime.MinValue;
}
