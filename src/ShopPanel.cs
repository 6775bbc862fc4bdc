/*
 * Builds the shop screen: a month-card block plus a row of gift cards, each filled from
 * ShopSettingData and the player's PlayerShopData. ShopPanel subscribes to ShopMgr.onRefresh in
 * Init, and both that event and Show redraw the month card and every gift card. ShopItem holds one
 * gift's config and hands it back to ShopMgr.BuyGift when clicked. The month-card button either
 * buys the card or claims its award, depending on whether the card is active.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// One gift card. SetData must run before OnBuyClick, because the click sends the config stored
/// there.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public TMPro.TextMeshProUGUI titleTxt;
    public TMPro.TextMeshProUGUI nameTxt;
    public TMPro.TextMeshProUGUI tipsTxt;
    public TMPro.TextMeshProUGUI buyTxt;
    public TMPro.TextMeshProUGUI oriPriceTxt;
    public List<RewardItem> rewardItems; 
    public Button buyBtn;
    public GameObject buyLimitGo;
    public Image giftImg;
    private ShopGift shopSettingStruct;
    private ShopGiftData shopGiftData;
    public void SetData(ShopGift shopSettingStruct)
    {
        this.shopSettingStruct = shopSettingStruct;
        shopGiftData = SingletonBase<PlayerShopData>.Instance.GetGiftDate(shopSettingStruct.id);
        titleTxt.text = shopSettingStruct.name;
        nameTxt.text = shopSettingStruct.name;
        tipsTxt.text = shopSettingStruct.tips;
        buyTxt.text = shopSettingStruct.price + "元";
        giftImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,shopSettingStruct.iconName);
        giftImg.SetNativeSize();
        // The original-price label is optional on a card, so it is filled only when it is
        // assigned.
        if (oriPriceTxt != null)
        {
            oriPriceTxt.text = shopSettingStruct.oriPrice;
        }

        // Only a buy limit of 0 changes these objects. It hides the limit marker and shows the buy
        // button. Any other limit leaves both as they were.
        if (shopSettingStruct.buyLimit == 0)
        {
            buyLimitGo.SetActive(false);
            buyBtn.gameObject.SetActive(true);
        }

        var rewardCount = shopSettingStruct.shopAwards.Count;
        // Reward slots are filled in order, and any unused slots are hidden. For example, 2 awards
        // and 4 slots fill slots 0 and 1 and hide slots 2 and 3. Awards beyond the slot count are
        // not shown.
        for (int i = 0; i < rewardItems.Count; i++)
        {
            if (i < rewardCount)
            {
                rewardItems[i].Init((int)shopSettingStruct.shopAwards[i].propType, shopSettingStruct.shopAwards[i].count, PanelType.ShopPanel);
                rewardItems[i].gameObject.SetActive(true);
            }
            else
            {
                rewardItems[i].gameObject.SetActive(false);
            }
        }
    }
    //购买按钮在Inspector绑定
    public void OnBuyClick()
    {
        MonoSingletonBase<ShopMgr>.Instance.BuyGift(shopSettingStruct);
    }
}


public class ShopPanel : BasePanel
{
    private ShopSettingData shopSettingData;
    private PlayerShopData playerShopData;
    public ShowUIModel showUIModel;
    public TMPro.TextMeshProUGUI tipsTxt;
    public CanvasGroup tipsCG;
    public RawImage modelImg;
    public TMPro.TextMeshProUGUI monthCardPrice;
    public TMPro.TextMeshProUGUI monthCardOriPrice;
    public TMPro.TextMeshProUGUI monthCardleftTime;
    public GameObject leftTimeGo;
    public GameObject oriPriceGo;
    private UITweenData oriPriceTweenData;
    public Button buyBtn;
    public List<ShopItem> shopItems;

    public override void Init()
    {
        base.Init();
        shopSettingData = ShopSettingData.Instance;
        playerShopData = SingletonBase<PlayerShopData>.Instance;
        oriPriceTweenData = new UITweenData(oriPriceGo.transform);
        // The subscription lets purchases and claims handled by ShopMgr redraw this panel without
        // reopening it.
        MonoSingletonBase<ShopMgr>.Instance.onRefresh += Instance_OnRefresh;
    }

    private void Instance_OnRefresh()
    {
        RefreshMonthCard();
        RefreshGifts();
    }
    /// <summary>
    /// 刷新月卡数据
    /// </summary>
    private void RefreshMonthCard()
    {
        var monthCardDate = playerShopData.playerShopDataParam.monthCardDate;
        // While the card is active, the button label becomes the claim text, and the button is
        // shown only if today's award can still be claimed.
        if (playerShopData.IsMonthCardActive())
        {
            monthCardPrice.text = "领取";
            // TimeSpan.Days drops the partial day. For example, 2 days and 20 hours left shows as
            // 2.
            monthCardleftTime.text = $"剩余时间：{(monthCardDate.endDate - DateTime.Now).Days}天";
            leftTimeGo.SetActive(true);
            oriPriceGo.SetActive(false);
            buyBtn.gameObject.SetActive(playerShopData.CanGetMonthCardAward());
        }
        else
        {
            monthCardPrice.text = shopSettingData.monthCard.price + "元";
            monthCardOriPrice.text = shopSettingData.monthCard.oriPrice;
            leftTimeGo.SetActive(false);
            // Before buying, the original price pops in. It starts invisible at 3x scale, then
            // after a 1 s delay it shrinks to 1 over 0.4 s and fades in over 0.55 s.
            var cg = oriPriceGo.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            oriPriceGo.transform.localScale = Vector2.one * 3;
            oriPriceGo.transform.DOScale(1, 0.4f).SetEase(Ease.InOutCirc).SetDelay(1.0f);
            cg.DOFade(1, 0.55f).SetDelay(1.0f);
            buyBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 刷新购买礼包
    /// </summary>
    private void RefreshGifts()
    {
        var shopSettingStructs = shopSettingData.shopSettingStructs;
        // Items are matched to config entries by index, so shopItems must hold at least as many
        // cards as shopSettingStructs.
        for (int i = 0; i < shopSettingStructs.Count; i++)
        {
            shopItems[i].SetData(shopSettingStructs[i]);
        }
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Shop);
        // The tip bubble starts hidden at zero scale. After 0.5 s it fades in over 0.2 s,
        // overshoots to 1.15 over 0.35 s, and settles to 1 over 0.12 s. The OutQuad ease is set on
        // the sequence itself.
        tipsCG.alpha = 0f;
        tipsCG.transform.localScale = Vector2.zero;
        tipsCG.DOFade(1, 0.2f).SetDelay(0.5f);
        var seq = DOTween.Sequence();
        seq.Append(tipsCG.transform.DOScale(Vector2.one * 1.15f, 0.35f)).SetEase(Ease.OutQuad);
        seq.Append(tipsCG.transform.DOScale(Vector2.one, 0.12f));
        seq.SetDelay(0.5f);

        RefreshMonthCard();
        RefreshGifts();

        // A model id below 1 means no showcase model, so both the 3D model and the RawImage that
        // displays it are hidden.
        if (shopSettingData.modelId < 1)
        {
            showUIModel.gameObject.SetActive(false);
            modelImg.gameObject.SetActive(false);
        }
        else
        {
            modelImg.gameObject.SetActive(true);
            showUIModel.gameObject.SetActive(true);
            showUIModel.LoadModel(shopSettingData.modelId, PanelType.ShopPanel);
        }
        //禁用/启用 content文字提示
        if (!string.IsNullOrEmpty(shopSettingData.tipsTxt))
        {
            tipsTxt.text = shopSettingData.tipsTxt;
            tipsTxt.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            tipsTxt.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 月卡购买按钮
    /// </summary>
    public void OnMonthCardGifBuy()
    {
        // This check must match RefreshMonthCard, which shows the claim label under the same
        // condition.
        if (playerShopData.IsMonthCardActive())//此时是已拥有月卡，显示“领取”
        {
            MonoSingletonBase<ShopMgr>.Instance.GetMonthCardAward();
        }
        else
        {
            MonoSingletonBase<ShopMgr>.Instance.BuyMonthCard();
        }
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }
}
