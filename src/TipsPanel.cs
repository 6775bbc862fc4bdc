/*
 * Shows a prompt that offers a rewarded video for energy, crystal or jewel, with a fallback view
 * once the daily ad limit is reached. InitData sets the resource type and must come before Show,
 * because Show calls Refresh, which reads it to pick the reward amount, icon, texts and daily
 * counter. A successful video grants the reward, counts the view, opens RewardPanel with a
 * follow-up chained on its close, and refreshes this panel and CityPage. Close clicks, a failed
 * video and Resume all go through OnCloseClick, which reports false to callBack once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TipsPanel : BasePanel
{
    /// <summary>
    /// Set in Init, so it is null until a panel has been initialised.
    /// </summary>
    public static TipsPanel Instance;
    public GameObject adGo;
    public TextMeshProUGUI adTipsTxt;
    public TextMeshProUGUI adTitleTxt;
    public Image iconImg;
    public Image shadowImg;
    public GameObject noAdGo;
    public TextMeshProUGUI tipsTxt;

    /// <summary>
    /// Within this class it is only invoked with false, on close, and then cleared so it fires at
    /// most once per assignment.
    /// </summary>
    public Action<bool> callBack;

    PropType propType;

    /// <summary>
    /// Reset by each Show so the "shown" statistic is sent once per opening, even though Refresh
    /// runs again after every successful video.
    /// </summary>
    private bool firstShow = true;
    public override void Init()
    {
        base.Init();

        Instance = this;
    }
    public override void OnCloseClick()
    {
        base.OnCloseClick();

        if (null != callBack)
        {
            callBack(false);
            callBack = null;
        }
    }

    public void InitData(PropType propType)
    {
        this.propType = propType;
    }

    public override void Hide()
    {
        base.Hide();

        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.TipsPanelEnd, null);
    }
    public override void Show()
    {
        base.Show();

        firstShow = true;

        //播放广告
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.TipsPanelStart, null); //显示原生开始广告

        Refresh();
    }

    void Refresh()
    {
        DateTime loginTime = SingletonBase<PlayerData>.Instance.playerData.adInfo.lastLoginTime; //上次登录时间
        // Counters reset when the stored login date differs from today's calendar day, and the
        // stamp moves to today.
        if (System.DateTime.Now.Year != loginTime.Year || System.DateTime.Now.Month != loginTime.Month || System.DateTime.Now.Day != loginTime.Day)
        {
            //登录时间
            SingletonBase<PlayerData>.Instance.playerData.adInfo.lastLoginTime = System.DateTime.Now;
            SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetJewel = 0;
            SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetEnergy = 0;
            SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetCrystal = 0;
        }

        // Stays 0 if propType matches none of the cases below, which leaves adGo visible whenever
        // the limit is above 0.
        int videoGetTimes = 0;
        int adGetResLimit = BuildSetting.Instance.adGetResLimit; //看广告资源次数上限

        int addMatNum = 0;

        switch (propType)
        {
            case PropType.Energy:
                // The reward grows with the highest city reached: with MaxCityIndex 2 and a table
                // of {10, 20, 30}, the prompt shows x30. The index must be within the table's
                // length.
                addMatNum = BuildSetting.Instance.adGetEnergyCouns[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                adTipsTxt.text = "能量币x" + addMatNum;

                iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-ybd3");

                videoGetTimes = SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetEnergy;

                // Logged only while the player can still watch, so a Refresh at the limit sends no
                // statistic.
                if (firstShow && videoGetTimes < adGetResLimit)
                {
                    MonoSingletonBase<AdManager>.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_NoEnoughEnergy_Show);
                    firstShow = false;
                }

                // The same icon and shadow are reused for every type, so each case sets its own
                // scale; jewels use 0.8.
                iconImg.transform.localScale = Vector3.one;
                shadowImg.transform.localScale = Vector3.one;
                break;
            case PropType.Crystal:
                addMatNum = BuildSetting.Instance.adGetCrystalCounts[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                adTipsTxt.text = "星石x" + addMatNum;

                iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-jzhbd2");

                videoGetTimes = SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetCrystal;

                if (firstShow && videoGetTimes < adGetResLimit)
                {
                    MonoSingletonBase<AdManager>.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_NoEnoughCrystal_Show);
                    firstShow = false;
                }

                iconImg.transform.localScale = Vector3.one;
                shadowImg.transform.localScale = Vector3.one;
                break;
            case PropType.Jewel:
                addMatNum = BuildSetting.Instance.adGetJewelCounts[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                adTipsTxt.text = "奥特宝石x" + addMatNum;

                iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-zsd");

                videoGetTimes = SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetJewel;

                if (firstShow && videoGetTimes < adGetResLimit)
                {
                    MonoSingletonBase<AdManager>.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_NoEnoughJewel_Show);
                    firstShow = false;
                }
                iconImg.transform.localScale = Vector3.one * 0.8f;
                shadowImg.transform.localScale = Vector3.one * 0.8f;
                break;
        }

        // Exactly one of the two views is active: with a limit of 5 and 5 views today, noAdGo
        // shows.
        adGo.SetActive(videoGetTimes < adGetResLimit);
        noAdGo.SetActive(videoGetTimes >= adGetResLimit);

        adTitleTxt.text = "是否观看广告获得" + SingletonBase<PropTypeData>.Instance.GetName((int)propType) + "?";


        //阴影

        iconImg.SetNativeSize();

        // Shadow width follows the icon's native width, read after SetNativeSize: a 160-wide icon
        // gives 0.8, which turns a 100-wide shadow into 80.
        float baseVolume;
        baseVolume = (iconImg.rectTransform.rect.width) / 200;

        // The shadow sits 0.3 × 0.96 of the icon height below the icon: a 150-high icon puts it
        // 43.2 below.
        float shadowOffsetY = iconImg.rectTransform.rect.height * 0.3f;

        shadowImg.SetNativeSize();
        shadowImg.rectTransform.sizeDelta = new Vector2(baseVolume * shadowImg.rectTransform.sizeDelta.x, shadowImg.rectTransform.sizeDelta.y);
        shadowImg.rectTransform.localPosition = (Vector2)(iconImg.rectTransform.localPosition) + new Vector2(0, -shadowOffsetY * 0.96f);
    }

    /// <summary>
    /// 广告点击
    /// </summary>
    public void OnAdClick()
    {
        string playerCurLevel;
        // The total city level is sent as a string with the click event.
        int totalLevel = SingletonBase<PlayerData>.Instance.GetCityTotalLevel();
        playerCurLevel = totalLevel.ToString();

        // Defaults to the energy spot. The amount is read again at click time, so it matches what
        // Refresh displayed unless MaxCityIndex has changed in the meantime.
        ADSpot adSpot = ADSpot.VideoGetEnergy;
        int addMatNum = 0;
        switch (propType)
        {
            case PropType.Energy:
                adSpot = ADSpot.VideoGetEnergy;
                addMatNum = BuildSetting.Instance.adGetEnergyCouns[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughEnergy_Click, "click", playerCurLevel);
                break;
            case PropType.Crystal:
                adSpot = ADSpot.VideoGetCrystal;
                addMatNum = BuildSetting.Instance.adGetCrystalCounts[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughCrystal_Click, "click", playerCurLevel);
                break;
            case PropType.Jewel:
                adSpot = ADSpot.VideoGetJewel;
                addMatNum = BuildSetting.Instance.adGetJewelCounts[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughJewel_Click, "click", playerCurLevel);
                break;
        }

        // If the spot is disabled, nothing happens and the panel stays open.
        if (MonoSingletonBase<AdManager>.Instance.IsEnable(adSpot))
        {
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, adSpot, new Action<bool>((isSuccess) =>
            {

                if (isSuccess)
                {
                    // The follow-up panel is set before RewardPanel opens and runs when it closes.
                    // The free-toy flag takes precedence, and if neither flag is set, OnClose is
                    // left as it was.
                    if (BuildSetting.Instance.isOpenFreeToy)
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                        };

                    }
                    else if(BuildSetting.Instance.isOpenCashTurnTable)
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            // Counts 0 to 4 each add one and open the lucky reward panel, so five
                            // closes reach it before GoCashTurnTablePanel takes over.
                            if (SingletonBase<PlayerCashTurnTableData>.Instance.WatchAdCount < 5)
                            {
                                SingletonBase<PlayerCashTurnTableData>.Instance.WatchAdCount += 1;
                                UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
                            }
                            else
                            {
                                UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
                            }
                        };

                    }

                    RewardPanel.Instance.InitData((int)propType, addMatNum);
                    UIManager.Instance.ShowPanel(PanelType.RewardPanel);

                    //奖励
                    SingletonBase<PlayerData>.Instance.AddPropNum(propType, addMatNum);

                    //增加次数
                    SingletonBase<PlayerData>.Instance.AddResAdTimes(propType, 1);
                   
                    // Refresh runs after the view is counted, so reaching the limit switches this
                    // panel to noAdGo; it also runs the daily reset check again.
                    Refresh();
                    CityPage.Instance.Refresh();
                }
                else
                {
                    // A video that reports failure closes the panel, which sends false to
                    // callBack.
                    OnCloseClick();
                }
            }));
        }
    }

    public override void Resume()
    {
        base.Resume();
        // Any Resume closes the panel at once, so a callBack that is still set receives false.
        OnCloseClick();
    }
}
