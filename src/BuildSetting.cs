/*
 * Holds build switches and tuning values in a ScriptableObject asset, loaded on first access
 * through a static accessor. AdManager reads adEnable, adDefaultEnable and IsShowAdIcon from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSetting : ScriptableObject
{
    /// <summary>
    /// Cached asset, null until Instance is first read.
    /// </summary>
    static BuildSetting _instance;

    [Header("测试模式 加货币、解锁装备")]
    public bool TestMode;

    [Header("游戏的语言")]
    public LanguageType languageType;

    [Header("内购")]
    public bool payEnable;

    /// <summary>
    /// These initializers only set the starting value of a newly created asset; the values saved in
    /// the asset itself take precedence when it loads.
    /// </summary>
    [Header("是否显示广告")]
    public bool adEnable = true;

    [Header("是否显示广告图标")]
    public bool IsShowAdIcon = true;

    [Header("广告默认通过开关，评测用")]
    public bool adDefaultEnable;

    [Header("*显示出版单位、著作权人")]
    public bool showCompanyInfo;

    [Header("显示Toast")]
    public bool isUnityShowToast;

    [Header("是否打开检查点转盘")]
    public bool isOpenTurnTable;

    [Header("是否打开免费玩具")]
    public bool isOpenFreeToy;

    [Header("是否打开IOS推送")]
    public bool isOpenPushNotificationIOS = true;

    [Header("是否打开免费广告礼物")]
    public bool isOpenFreeAdvertise = true;

    [Header("是否打开红包")]
    public bool isOpenRedPack = true;

    [Header("是否打开变现喵转盘")]
    public bool isOpenCashTurnTable;

    [Header("资源不足-每天看广告获得资源次数限制")]
    public int adGetResLimit = 3;

    [Header("每天看广告获得宝箱限制")]
    public int adGetTreasureLimit = 3;

    [Header("资源不足-每天看广告获得能量币数量")]
    public List<int> adGetEnergyCouns;

    [Header("资源不足-每天看广告获得奥特宝石数量")]
    public List<int> adGetJewelCounts;

    [Header("资源不足-每天看广告获得星石数量")]
    public List<int> adGetCrystalCounts;

    [Header("道具时间-磁铁")]
    public float magnetTime = 10f;

    [Header("道具时间-护盾")]
    public float protectShieldTime = 10f;

    [Header("道具时间-飞行")]
    public float aircraftTime = 10f;

    [Header("道具时间-双倍能量币")]
    public float doubleCoinTime = 10f;

    [Header("道具时间-双倍积分")]
    public float doubleScoreTime = 10f;

    public static BuildSetting Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed asset as null, so it gets
            // reloaded. If there is no asset at Resources/Config/BuildSetting, Resources.Load
            // returns null and callers that dereference Instance throw NullReferenceException.
            if (_instance == null)
            {
                _instance = Resources.Load<BuildSetting>("Config/BuildSetting");
            }
            return _instance;
        }
    }
}
