/*
 * Runs shop purchases. BuyGift and BuyMonthCard start an in-app payment through PayBuildIOS,
 * passing this object's name and a callback method name, and the result string comes back to that
 * method. A successful gift records the purchase, grants its awards and saves. A successful month
 * card sets its end date and free revives. The daily month-card award is claimed without payment.
 * Each success ends by invoking onRefresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店：礼包和月卡通过内购(PayBuildIOS)购买，购买成功后记录购买次数、发放奖励并通知刷新
/// </summary>
public class ShopMgr : MonoSingletonBase<ShopMgr>
{
    /// <summary>
    /// 购买或领取之后刷新
    /// </summary>
    public Action onRefresh;

    /// <summary>
    /// 正在购买的礼包
    /// </summary>
    private ShopGift curShopGift;

    /// <summary>
    /// Payment must be initialised before any Buy call.
    /// </summary>
    public override void Init()
    {
        //初始化内购
        MonoSingletonBase<PayBuildIOS>.Instance.Init();
    }

    public void BuyGift(ShopGift shopGift)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Null means the gift was never bought, which counts as zero purchases in the limit check.
        ShopGiftData shopGiftData = SingletonBase<PlayerShopData>.Instance.GetGiftDate(shopGift.id);
        // buyLimit 0 不限购
        if (shopGift.buyLimit > 0 && shopGiftData != null && shopGiftData.buyTims >= shopGift.buyLimit)
        {
            // For example, buyLimit 3 with buyTims 3 is refused, and buyLimit 0 is never refused.
            MonoSingletonBase<PlatformSetting>.Instance.ShowToast("已达到购买上限");
            return;
        }
        // The callback receives only a result string, so the gift being bought is kept here until
        // the result arrives.
        curShopGift = shopGift;
        // The native side calls back by this object's name and the method name, so renaming either
        // stops the result from arriving. The pay type's number is sent as the product.
        MonoSingletonBase<PayBuildIOS>.Instance.Buy(((int)shopGift.payType).ToString(), gameObject.name, nameof(BuyGiftCallBack), shopGift.price);
    }

    /// <summary>
    /// 内购结果 (UnitySendMessage)
    /// </summary>
    private void BuyGiftCallBack(string result)
    {
        // The field is cleared before the check. A second callback for the same purchase then
        // finds null and shows the failure toast instead of granting the gift again.
        ShopGift shopGift = curShopGift;
        curShopGift = null;
        // Only the exact string "Success" counts as paid.
        if (result != "Success" || shopGift == null)
        {
            MonoSingletonBase<PlatformSetting>.Instance.ShowToast("购买失败");
            return;
        }
        // The purchase count is recorded first. AddAwards then adds the items and saves
        // PlayerData, and the shop data is saved last.
        SingletonBase<PlayerShopData>.Instance.BuyHandle(shopGift.id);
        AddAwards(shopGift.shopAwards);
        SingletonBase<PlayerShopData>.Instance.SaveData();
        if (onRefresh != null)
        {
            onRefresh();
        }
    }

    public void BuyMonthCard()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        MonthCard monthCard = ShopSettingData.Instance.monthCard;
        MonoSingletonBase<PayBuildIOS>.Instance.Buy(((int)monthCard.payType).ToString(), gameObject.name, nameof(BuyMonthCardCallBack), monthCard.price);
    }

    /// <summary>
    /// 月卡内购结果：从现在起生效monthCardDay天，送免费复活次数
    /// </summary>
    private void BuyMonthCardCallBack(string result)
    {
        if (result != "Success")
        {
            MonoSingletonBase<PlatformSetting>.Instance.ShowToast("购买失败");
            return;
        }
        MonthCard monthCard = ShopSettingData.Instance.monthCard;
        PlayerShopDataParam param = SingletonBase<PlayerShopData>.Instance.playerShopDataParam;
        if (param.monthCardDate == null)
        {
            param.monthCardDate = new MonthCardDate();
        }
        // The end date is counted from now. Buying again while a card is active replaces the
        // remaining days: a 30-day card bought mid-card ends 30 days from this purchase.
        param.monthCardDate.endDate = DateTime.Now.AddDays(monthCard.monthCardDay);
        // Free revives are set to the configured number, not added to what remains.
        param.monthCardDate.freeRebornTime = monthCard.freeRebornTimes;
        SingletonBase<PlayerShopData>.Instance.SaveData();
        if (onRefresh != null)
        {
            onRefresh();
        }
    }

    /// <summary>
    /// 领取月卡每日奖励
    /// </summary>
    public void GetMonthCardAward()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The check on PlayerShopData decides whether today's award is available. If it is not,
        // nothing is granted and no refresh happens.
        if (!SingletonBase<PlayerShopData>.Instance.CanGetMonthCardAward())
        {
            return;
        }
        SingletonBase<PlayerShopData>.Instance.GetMonthCardAward();
        AddAwards(ShopSettingData.Instance.monthCard.shopAwards);
        SingletonBase<PlayerShopData>.Instance.SaveData();
        if (onRefresh != null)
        {
            onRefresh();
        }
    }

    private void AddAwards(List<ShopAward> shopAwards)
    {
        for (int i = 0; i < shopAwards.Count; i++)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(shopAwards[i].propType, shopAwards[i].count);
        }
        // PlayerData is saved once after all awards are added, not once per award.
        SingletonBase<PlayerData>.Instance.SaveData();
    }
}
