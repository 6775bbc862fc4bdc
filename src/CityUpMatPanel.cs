/*
 * Offers the player a rewarded video that grants Energy or Crystal, with a daily cap on how many
 * such videos count. The caller sets the resource with InitData before Show. Show then plays a
 * native ad and fills the panel through Refresh, which also clears the day's counters when the day
 * has changed. OnAdClick plays the video and, on success, grants the reward, counts the watch and
 * redraws this panel and CityPage. Closing, a failed video or Resume passes false to callBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CityUpMatPanel : BasePanel
{
    public static CityUpMatPanel Instance;

    public TextMeshProUGUI tipsTxt;

    public TextMeshProUGUI titleTxt;

    public Image iconImg;

    /// <summary>
    /// Receives false when the panel closes through OnCloseClick, then is cleared so it fires once;
    /// nothing in this panel passes true.
    /// </summary>
    public Action<bool> callBack;

    public GameObject adGo;
    public GameObject noAdGo;

    public Image shadowImg;

    /// <summary>
    /// Set by InitData; Refresh and OnAdClick only handle Energy and Crystal, so any other value
    /// leaves the texts and amounts unset.
    /// </summary>
    PropType propType;

    /// <summary>
    /// Keeps the show statistic to at most one send per Show, even though Refresh runs again after
    /// each rewarded video.
    /// </summary>
    bool firstShow = true;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        if (callBack != null)
        {
            callBack.Invoke(false);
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
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.TipsPanelEnd);
    }
    public override void Show()
    {
        base.Show();
        // Reset before Refresh so each new opening can send the show statistic again.
        firstShow = true;
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.TipsPanelStart);
        Refresh();
    }
    void Refresh()
    {
        var lastLoginTime = SingletonBase<PlayerData>.Instance.playerData.adInfo.lastLoginTime;
        // Resets all three daily counters when the calendar day differs from lastLoginTime, and
        // moves that stamp to today.
        if (DateTime.Now.Year != lastLoginTime.Year ||
            (DateTime.Now.Year == lastLoginTime.Year &&
            DateTime.Now.Month != lastLoginTime.Month) ||
            (DateTime.Now.Month == lastLoginTime.Month &&
            DateTime.Now.Day != lastLoginTime.Day))
        {
            SingletonBase<PlayerData>.Instance.playerData.adInfo.lastLoginTime = DateTime.Now;
            SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetJewel = 0;
            SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetEnergy = 0;
            SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetCrystal = 0;
        }
        int getTimes = 0;
        // Both resources share this one cap, while the count compared with it is per resource and
        // is chosen in the switch below.
        int maxTimes = BuildSetting.Instance.adGetResLimit;
        int addMat = 0;
        switch (propType)
        {
            case PropType.Energy:
                // Uses the same MaxCityIndex lookup as OnAdClick, so the amount shown here matches
                // the amount granted.
                addMat = BuildSetting.Instance.adGetEnergyCouns[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                tipsTxt.text = "能量币x" + addMat;
                iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-ybd3");
                getTimes = SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetEnergy;
                // The statistic is only sent while a video is still available; at the cap,
                // firstShow stays set.
                if(firstShow&& getTimes< maxTimes)
                {
                    MonoSingletonBase<AdManager>.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_NoEnoughEnergy_Show);
                    firstShow = false;
                }
                iconImg.transform.localScale = Vector3.one;
                break;
            case PropType.Crystal:
                addMat = BuildSetting.Instance.adGetCrystalCounts[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                tipsTxt.text = "星石x" + addMat;
                iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-jzhbd2");
                getTimes = SingletonBase<PlayerData>.Instance.playerData.adInfo.VideoGetCrystal;
                if (firstShow && getTimes < maxTimes)
                {
                    MonoSingletonBase<AdManager>.Instance.AdShowStatistics(CollectInfoEvent.EventType.AD_NoEnoughCrystal_Show);
                    firstShow = false;
                }
                iconImg.transform.localScale = Vector3.one;
                break;
        }
        // Exactly one of the two objects is active: the ad offer below the cap, the no-ad state at
        // or above it. For any other propType getTimes stays 0, so the offer shows whenever
        // maxTimes is above 0.
        adGo.SetActive(getTimes < maxTimes);
        noAdGo.SetActive(getTimes >= maxTimes);
        titleTxt.text = "是否观看广告获得" + SingletonBase<PropTypeData>.Instance.GetName((int)propType) + "?";
        // SetNativeSize must run first so that the width and height read next belong to the new
        // sprite.
        iconImg.SetNativeSize();
        // Shadow width scales with icon width against a base of 260: a 130-wide icon gives 0.5 and
        // halves the shadow's native width, while the shadow's height is kept.
        float imgBiLi = iconImg.rectTransform.rect.width / 260f;
        float height = ((RectTransform)iconImg.rectTransform).rect.height * 0.3f;
        shadowImg.SetNativeSize();
        shadowImg.rectTransform.sizeDelta = new Vector2(((RectTransform)shadowImg.rectTransform).sizeDelta.x * imgBiLi, ((RectTransform)shadowImg.rectTransform).sizeDelta.y);
        // The shadow sits at the icon's x, 0.3 × 1.15 = 0.345 of the icon height lower; a 200-high
        // icon puts it 69 units down.
        shadowImg.rectTransform.localPosition = new Vector2(((RectTransform)iconImg.rectTransform).localPosition.x, ((RectTransform)iconImg.rectTransform).localPosition.y - height * 1.15f);
    }
    public void OnAdClick()
    {
        // This default is kept for any propType other than Crystal.
        ADSpot adSpot = ADSpot.VideoCityGetEnergy;
        int addMatNum = 0;
        switch (propType)
        {
            case PropType.Energy:
                addMatNum = BuildSetting.Instance.adGetEnergyCouns[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughEnergy_Click, new string[] { "click", SingletonBase<PlayerData>.Instance.GetCityTotalLevel().ToString() });
                adSpot = ADSpot.VideoCityGetEnergy;
                break;
            case PropType.Crystal:
                addMatNum = BuildSetting.Instance.adGetCrystalCounts[SingletonBase<PlayerData>.Instance.MaxCityIndex];
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughCrystal_Click, new string[] { "click", SingletonBase<PlayerData>.Instance.GetCityTotalLevel().ToString() });
                adSpot = ADSpot.VideoCityGetCrystal;
                break;
        }
        // When the spot is not enabled, the click does nothing and the panel stays open.
        if (MonoSingletonBase<AdManager>.Instance.IsEnable(adSpot))
        {
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, adSpot, (isSuccess) =>
            {
                if (isSuccess)
                {
                    // With isOpenFreeToy on, closing the reward panel opens GetRollChangePanel;
                    // otherwise RewardPanel's OnClose is left as it was.
                    if (BuildSetting.Instance.isOpenFreeToy)
                        RewardPanel.Instance.OnClose = () =>
                          {
                              UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                          };
                    RewardPanel.Instance.InitData((int)propType, addMatNum);
                    UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                    // Grants addMatNum, which was computed before the video started.
                    SingletonBase<PlayerData>.Instance.AddPropNum(propType, addMatNum);
                    SingletonBase<PlayerData>.Instance.AddResAdTimes(propType, 1);
                    // Refresh runs after the count goes up, so reaching the cap switches the panel
                    // to the no-ad state while it stays open.
                    Refresh();
                    CityPage.Instance.Refresh();
                }
                else
                {
                    // A video that reports failure closes the panel and passes false to callBack.
                    OnCloseClick();
                }
            });
        }
    }
    public override void Resume()
    {
        base.Resume();
        // Returning to this panel closes it, which sends false to any pending callBack.
        OnCloseClick();
    }
}
