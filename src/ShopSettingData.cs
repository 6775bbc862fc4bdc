/*
 * Shop configuration asset, loaded from Resources the first time Instance is read and cached after
 * that. It supplies the gift list in slot order, the month card, the model id to show and the tips
 * text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店配置
/// </summary>
[CreateAssetMenu(fileName = "ShopSettingData", menuName = "PlayerData/Create ShopSettingData", order = 1)]
public class ShopSettingData : ScriptableObject
{
    private static ShopSettingData _instance;

    public static ShopSettingData Instance
    {
        get
        {
            if (_instance == null)
            {
                // Stays null if no asset is at Config/ShopSettingData, and each later read tries
                // to load it again.
                _instance = Resources.Load<ShopSettingData>("Config/ShopSettingData");
            }

            return _instance;
        }
    }

    [Header("礼包列表 - 按商店栏位顺序")]
    public List<ShopGift> shopSettingStructs = new List<ShopGift>();

    [Header("月卡")]
    public MonthCard monthCard;

    [Header("商店展示的角色id，小于1不展示")]
    public int modelId;

    [Header("商店提示文字，空则不显示")]
    public string tipsTxt;
}
