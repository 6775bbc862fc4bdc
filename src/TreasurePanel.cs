/*
 * Shows the treasure chest currently selected in TreasureMgr and switches which sub-panel is
 * visible (locked, unlockable, counting down, buy, collect) according to that chest's state. Show
 * hides the hand panel, requests a start native ad, calls Refresh and may then start a guide step,
 * while Hide requests an end native ad. Refresh stores the chest data and its setting struct in
 * fields that LateUpdate and every click handler reuse, so Refresh must run before any of them.
 * The click handlers pass the stored chest to TreasureMgr and, in its callback, either refresh the
 * panel or close it and play the box animation.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TreasurePanel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so it refers to the most recently initialized panel.
    /// </summary>
    public static TreasurePanel Instance;

    #region UI
    /// <summary>
    /// Stays null until the first Refresh; LateUpdate checks for null before using it.
    /// </summary>
    private TreasureDataInfo treasureDataInfo;
    private TreasureSettingStruct treasureSettingStruct;

    /// <summary>
    /// Refresh activates at most one of these three roots, for itemId 1, 2 or 3; any other id
    /// leaves all three hidden.
    /// </summary>
    public GameObject normalGo;//普通宝箱
    public GameObject equipGo;//装备宝箱
    public GameObject roleGo;//角色宝箱

    public Image treasureImg;


    [Header("可解锁")]
    public GameObject unLockGo;
    public GameObject unLockBtn;
    public GameObject adUnLockBtn;
    public TMPro.TextMeshProUGUI unLockTimeTxt;

    [Header("未解锁")]
    public GameObject lockGo;

    [Header("解锁倒计时")]
    public GameObject remainingTimeGo;
    public TMPro.TextMeshProUGUI remainingTimeTxt;
    public TMPro.TextMeshProUGUI buyOpenCostTxt;
    public GameObject buyOpenBtn;
    public GameObject adOpenBtn;

    [Header("购买")]
    public GameObject buyGo;
    public GameObject adBuyBtn;
    public GameObject buyBtn;
    public TMPro.TextMeshProUGUI buyUnLockTimeTxt;
    public TMPro.TextMeshProUGUI buyBtnPrice;

    [Header("领奖")]
    public GameObject getGo;
    public TMPro.TextMeshProUGUI getTimeTxt;

    /// <summary>
    /// May be left unassigned in the inspector; Refresh checks it for null.
    /// </summary>
    public GameObject btnEff;//按钮发光

    #endregion

    public override void Init()
    {
        base.Init();
        Instance = this;
    }


    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.TreasurePanelEnd);
    }
    public override void Show()
    {
        base.Show();

        MonoSingletonBase<HandPanel>.Instance.Hide();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.TreasurePanelStart);
        Refresh();

       

        // When both guide flags are set, the unlock step wins and the open step is not shown.
        if (PlayerGuideData.Instance.IsUnlockTreasure)
        {
            GuidePanel.Instance.Show(GuideStep.UnlockTreasure);
        }
        else if (PlayerGuideData.Instance.IsOpenTreasure)
        {
            GuidePanel.Instance.Show(GuideStep.OpenTreasure);
        }
    }



    /*只设置数量信息，不设置按钮点击事件，因为移除宝箱后的宝箱会顶上来。使用宝箱本来的按钮事件*/
    public void Refresh()
    {
        // The selected chest is dereferenced straight away, so TreasureMgr must have a selection
        // whenever the panel refreshes.
        treasureDataInfo = TreasureMgr.Instance.GetSelectedTreasure();
        treasureSettingStruct = TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId);

        // The glow is on for every state except Lock.
        if (btnEff != null) btnEff.SetActive(!(treasureDataInfo.state == TreasureState.Lock));

        normalGo.SetActive(treasureDataInfo.itemId == 1);
        equipGo.SetActive(treasureDataInfo.itemId == 2);
        roleGo.SetActive(treasureDataInfo.itemId == 3);

        // Each state activates exactly one of the five roots, and None hides them all; the UnLock
        // case below can override this.
        unLockGo.SetActive(treasureDataInfo.state == TreasureState.UnLock);
        lockGo.SetActive(treasureDataInfo.state == TreasureState.Lock);
        remainingTimeGo.SetActive(treasureDataInfo.state == TreasureState.RemianingTime);
        buyGo.SetActive(treasureDataInfo.state == TreasureState.Buy);
        getGo.SetActive(treasureDataInfo.state == TreasureState.Get);

        treasureImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, treasureSettingStruct.treasureIcon);
        // Resizes the image to the new sprite, since the chest types use icons of different sizes.
        treasureImg.SetNativeSize();
        switch (treasureDataInfo.state)
        {
            case TreasureState.None:
                break;
            case TreasureState.Buy:
                adBuyBtn.SetActive(treasureDataInfo.buyAd);
                buyBtn.SetActive(!treasureDataInfo.buyAd);
                buyUnLockTimeTxt.text = Util.TimeFormatString(treasureSettingStruct.remainingTime);
                buyBtnPrice.text = TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).buyCost.ToString();
                break;
            case TreasureState.Get:
                // A chest ready to collect has no time left, so fixed zeros are shown instead of a
                // countdown.
                getTimeTxt.text = "00:00:00";
                break;
            case TreasureState.RemianingTime:
                // The getAd flag chooses between the ad button and the paid open-now button, so
                // exactly one of them is shown.
                adOpenBtn.SetActive(treasureDataInfo.getAd);
                buyOpenBtn.SetActive(!treasureDataInfo.getAd);
                buyOpenCostTxt.text = treasureSettingStruct.openNowCost.ToString();
                break;
            case TreasureState.Lock:
                break;
            case TreasureState.UnLock:
                // Compares the chests already counting down with the simultaneous-open limit; for
                // example, with a limit of 2 and two counting down, a chest without unlockAd shows
                // the locked root instead.
                if (TreasureMgr.Instance.GetTreasureCount(TreasureState.RemianingTime) < TreasureMgr.Instance.GetSameTimeOpenCount())
                {
                    unLockGo.SetActive(true);
                }
                else
                {
                    unLockGo.SetActive(treasureDataInfo.unlockAd);
                    lockGo.SetActive(!treasureDataInfo.unlockAd);
                }
                
                unLockBtn.SetActive(!treasureDataInfo.unlockAd);
                adUnLockBtn.SetActive(treasureDataInfo.unlockAd);
                // Sends an analytics event on each Refresh where the ad unlock button is visible.
                if(treasureDataInfo.unlockAd) CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestUnlock_Show, "show", treasureSettingStruct.treasureName);
                unLockTimeTxt.text = Util.TimeFormatString(treasureSettingStruct.remainingTime);
                break;
        }
    }
    private void LateUpdate()
    {
        if (treasureDataInfo != null && treasureDataInfo.state == TreasureState.RemianingTime)
        {
            // Remaining time is the configured duration minus the seconds elapsed since the start
            // timestamp; for example, 3600 s configured and 600 s elapsed gives 3000. It is
            // recomputed every frame and written back into the shared chest data.
            treasureDataInfo.totalRemainingTime = treasureSettingStruct.remainingTime - (float)(DateTime.Now - treasureDataInfo.remainingTime).TotalSeconds;
            remainingTimeTxt.text = treasureDataInfo.GetCountDownTimeStr();
        }
    }


    public void OnUnlockClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The callback ignores isSuccess: during the enter-treasure guide the panel stays open and
        // refreshes for the next guide step, otherwise it closes and plays the box animation.
        TreasureMgr.Instance.OnUnlockClick(treasureDataInfo, (isSuccess) =>
        {
            //解锁后播放新手指引
            if (PlayerGuideData.Instance.IsEnterTreasure)
            {
                Refresh();
            }
            else
            {
                WaitAndClose();
                TreasureBox.Instance.PlayBoxAnim(treasureDataInfo);
            }

        });
    }

    public void OnBuyClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Closes and plays the animation whether or not the purchase succeeded; on success the
        // free-toy panel takes precedence over the cash turntable.
        TreasureMgr.Instance.OnBuyClick(treasureDataInfo, (isSuccess) =>
        {
            WaitAndClose();
            TreasureBox.Instance.PlayBoxAnim(treasureDataInfo);

            if (isSuccess && BuildSetting.Instance.isOpenFreeToy)
            {
                UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
            }
            else if (isSuccess && BuildSetting.Instance.isOpenCashTurnTable)
            {
                // Deferred until the reward panel closes: while WatchAdCount is below 5 (values 0
                // to 4) it is incremented and the lucky reward panel is shown; from the fifth
                // onward the cash turntable panel is shown instead.
                RewardPanel.Instance.OnClose = () =>
                {
                    if (PlayerCashTurnTableData.Instance.WatchAdCount < 5)
                    {
                        PlayerCashTurnTableData.Instance.WatchAdCount += 1;
                        UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
                    }
                    else
                    {
                        UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
                    }
                };
            }

        });
    }

    public void OnOpenClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        TreasureMgr.Instance.OnOpenClick(treasureDataInfo, (isSuccess, directOpen) =>
        {
            // A direct open closes the panel; otherwise Refresh shows the chest's new state.
            if (directOpen)
            {
                WaitAndClose();
            }
            else
            {
                Refresh();
            }
        });
    }

    public void OnGetClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The panel is closed before the award request, but the stored chest data is still passed
        // to TreasureMgr.
        OnCloseClick();
        TreasureMgr.Instance.OnGetAwardClick(treasureDataInfo, () =>
        {
        });
    }
    public void CloseOnClick()
    {
        OnCloseClick();
    }

    /// <summary>
    /// Closes at once; there is no delay here.
    /// </summary>
    void WaitAndClose()
    {
        OnCloseClick();
    }
}
