/*
 * Displays one treasure slot as a Unity UI widget with five panels: get, unlock, lock, countdown
 * and buy. The slot's state chooses which panel is active, while its item id chooses which effect
 * set plays and which icon appears. SetData stores the slot's TreasureDataInfo and looks up its
 * settings, and Refresh then rebuilds the visuals from both. TreasureMgr's refresh event and the
 * collect callback each run SetData followed by Refresh. While the slot counts down, LateUpdate
 * recomputes the remaining seconds every frame from the clock.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BoxItem : MonoBehaviour
{
    /// <summary>
    /// Assigned only through SetData. Refresh, IsEmpty and the event handler read it without a null
    /// check, so SetData has to run before any of them.
    /// </summary>
    TreasureDataInfo treasureDataInfo;
    /// <summary>
    /// Settings found by the slot's itemId. They supply the icon name, countdown length, open-now
    /// cost and unlock-time text used by Refresh and LateUpdate.
    /// </summary>
    TreasureSettingStruct settingStruct;
    public Image bgImg;
    [Header("领奖")]
    public GameObject getGo;
    public Image get_treasureImg;

    [Header("解锁")]
    public GameObject unLockGo;
    public GameObject unLockBtn;
    public GameObject adUnlockBtn;
    public Image unLock_treasureImg;
    public TMPro.TextMeshProUGUI unLockTimeTxt;
    public BoxAnim unLockAnim;

    [Header("尚未解锁")]
    public GameObject lockGo;
    public Image lock_treasureImg;
    public TMPro.TextMeshProUGUI lockTimeTxt;

    [Header("倒计时")]
    public GameObject remaningTimeGo;
    public TMPro.TextMeshProUGUI TimeTxt;
    public GameObject adOpenBtn;
    public GameObject buyOpenBtn;
    public Image remainingTime_treasureImg;
    public TMPro.TextMeshProUGUI openCostTxt;
    public GameObject costBg;
    public BoxAnim remaningTimeAnim;

    [Header("购买")]
    public GameObject buyGo;
    public GameObject adBuyBtn;
    public GameObject buyBtn;
    public Image buy_treasureImg;
    public BoxAnim buyAnim;

    /// <summary>
    /// Effect objects for item ids 1, 2 and 3 in turn. Refresh switches on only the list whose
    /// number matches itemId and parents it under the icon of the visible panel.
    /// </summary>
    public List<GameObject> box1Effs = new List<GameObject>();
    public List<GameObject> box2Effs = new List<GameObject>();
    public List<GameObject> box3Effs = new List<GameObject>();

    /// <summary>
    /// Filled in Awake by GetComponentsInChildren without includeInactive, so it holds only
    /// TweenBoxItem components on objects active at that moment.
    /// </summary>
    List<TweenBoxItem> tweenBoxItems = new List<TweenBoxItem>();

    private void Awake()
    {
        // The handler is added in Awake and removed in OnDestroy, so the manager keeps
        // a reference to this slot only while the slot exists.
        MonoSingletonBase<TreasureMgr>.Instance.refreshTreasureDataInfo += Instance_RefreshTreasureDataInfo;
        tweenBoxItems = base.gameObject.GetComponentsInChildren<TweenBoxItem>().ToList();
        // Replaces whatever unLockAnim held before with the BoxAnim found on unLockGo, so PlayAnim
        // uses that component for the unlock state.
        unLockAnim = unLockGo.GetComponent<BoxAnim>();
    }
    private void Start()
    {

    }

    private void OnDestroy()
    {
        MonoSingletonBase<TreasureMgr>.Instance.refreshTreasureDataInfo -= Instance_RefreshTreasureDataInfo;
    }

    /// <summary>
    /// Plays every TweenBoxItem collected in Awake, in child order.
    /// </summary>
    public void PlayerTween()
    {
        for (int i = 0; i < tweenBoxItems.Count; i++)
        {
            tweenBoxItems[i].Play();
        }
    }

    /// <summary>
    /// The event fires for every slot, so the index comparison limits the update to this one. It
    /// reads this slot's own data, which must already be set.
    /// </summary>
    private void Instance_RefreshTreasureDataInfo(TreasureDataInfo treasureDataInfo)
    {
        if (treasureDataInfo.index == this.treasureDataInfo.index)
        {
            SetData(treasureDataInfo);
            Refresh();
        }
    }
    public void LateUpdate()
    {
        // The null check lets LateUpdate run safely before SetData has been called.
        if (treasureDataInfo != null && treasureDataInfo.state == TreasureState.RemianingTime)
        {
            // Subtracts the seconds elapsed since the stored DateTime from the configured
            // countdown length. For example, a 3600-second box stamped 600 seconds ago gives 3000.
            // Nothing here limits the result, so once the time has passed it drops below zero.
            treasureDataInfo.totalRemainingTime =
                settingStruct.remainingTime - (float)(DateTime.Now - treasureDataInfo.remainingTime).TotalSeconds;
            TimeTxt.text = treasureDataInfo.GetCountDownTimeStr();
        }
    }
    /// <summary>
    /// True only for the None state. Every other state, including Lock, counts as occupied.
    /// </summary>
    public bool IsEmpty()
    {
        return treasureDataInfo.state == TreasureState.None;
    }
    /// <summary>
    /// Calls SetActive only when the requested state differs from activeSelf.
    /// </summary>
    private void SetActive(GameObject obj, bool active)
    {
        if (obj.activeSelf != active)
        {
            obj.SetActive(active);
        }
    }
    /// <summary>
    /// Loads data and settings only and changes no visuals. Callers follow it with Refresh.
    /// </summary>
    public void SetData(TreasureDataInfo treasureDataInfo)
    {
        this.treasureDataInfo = treasureDataInfo;
        settingStruct = TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId);
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects, so an effect that is currently off finds no
    /// particle systems and is simply switched on by the else branch. An active effect being turned
    /// off has each of its systems stopped before the object is hidden.
    /// </summary>
    private void SetEffActive(GameObject obj, bool active)
    {
        ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
        if (particleSystems != null && particleSystems.Length > 0)
        {
            if (active)
            {
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    obj.gameObject.SetActive(true);
                    particleSystems[i].GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    particleSystems[i].GetComponent<ParticleSystem>().Stop();
                    obj.SetActive(false);
                }
            }
        }
        else
        {
            obj.SetActive(active);
        }
    }

    /// <summary>
    /// Moves each effect under the icon image of the current state's panel. Lock, None and any
    /// other state leave the effects' parents as they are.
    /// </summary>
    private void HandleEffParentNode(List<GameObject> effs)
    {
        switch (treasureDataInfo.state)
        {
            case TreasureState.UnLock:
                for (int i = 0; i < effs.Count; i++)
                {
                    effs[i].transform.SetParent(unLock_treasureImg.transform);
                }
                break;
            case TreasureState.Buy:
                for (int i = 0; i < effs.Count; i++)
                {
                    effs[i].transform.SetParent(buy_treasureImg.transform);
                }
                break;
            case TreasureState.RemianingTime:
                for (int i = 0; i < effs.Count; i++)
                {
                    effs[i].transform.SetParent(remainingTime_treasureImg.transform);
                }
                break;
            case TreasureState.Get:
                for (int i = 0; i < effs.Count; i++)
                {
                    effs[i].transform.SetParent(get_treasureImg.transform);
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the visuals each time the slot becomes active, which depends on SetData having run
    /// beforehand.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Works in two passes. The first chooses the effect set by itemId, and the second chooses the
    /// panel by state. An itemId other than 1, 2 or 3 leaves all effect objects untouched.
    /// </summary>
    public void Refresh()
    {
        switch (treasureDataInfo.itemId)
        {
            // For item 1, the Get, RemianingTime, UnLock and Buy states turn on the box1 effects
            // and turn off the other two sets. Lock, None and any other state turn all three sets
            // off.
            case 1:

                switch (treasureDataInfo.state)
                {
                    case TreasureState.Get:
                    case TreasureState.RemianingTime:
                    case TreasureState.UnLock:
                    case TreasureState.Buy:
                        foreach (var item in box1Effs)
                        {
                            SetEffActive(item, true);
                        }
                        foreach (var item in box2Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box3Effs)
                        {
                            SetEffActive(item, false);
                        }
                        break;
                    default:
                        foreach (var item in box1Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box2Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box3Effs)
                        {
                            SetEffActive(item, false);
                        }
                        break;
                }
                // Reparenting runs after activation whatever the state, but HandleEffParentNode
                // moves nothing for Lock or None.
                HandleEffParentNode(box1Effs);
                break;
            // Follows the same rule as item 1, with box2Effs as the only set allowed to show.
            case 2:

                switch (treasureDataInfo.state)
                {
                    case TreasureState.Get:
                    case TreasureState.RemianingTime:
                    case TreasureState.UnLock:
                    case TreasureState.Buy:
                        foreach (var item in box1Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box2Effs)
                        {
                            SetEffActive(item, true);
                        }
                        foreach (var item in box3Effs)
                        {
                            SetEffActive(item, false);
                        }
                        break;
                    default:
                        foreach (var item in box1Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box2Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box3Effs)
                        {
                            SetEffActive(item, false);
                        }
                        break;
                }
                HandleEffParentNode(box2Effs);

                break;
            // Follows the same rule as item 1, with box3Effs as the only set allowed to show.
            case 3:

                switch (treasureDataInfo.state)
                {
                    case TreasureState.Get:
                    case TreasureState.RemianingTime:
                    case TreasureState.UnLock:
                    case TreasureState.Buy:
                        foreach (var item in box1Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box2Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box3Effs)
                        {
                            SetEffActive(item, true);
                        }
                        break;
                    default:
                        foreach (var item in box1Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box2Effs)
                        {
                            SetEffActive(item, false);
                        }
                        foreach (var item in box3Effs)
                        {
                            SetEffActive(item, false);
                        }
                        break;
                }
                HandleEffParentNode(box3Effs);
                break;
        }

        // Each known state except None leaves exactly one of the five panels active, and None
        // hides all five. Any state not listed keeps the panels as they were.
        switch (treasureDataInfo.state)
        {
            case TreasureState.None:
                SetActive(getGo, false);
                SetActive(unLockGo, false);
                SetActive(lockGo, false);
                SetActive(remaningTimeGo, false);
                SetActive(buyGo, false);
                break;
            case TreasureState.Buy:
                // The buyAd flag decides which button is shown: the ad button when it is true, the
                // paid button when it is false.
                buyBtn.gameObject.SetActive(!treasureDataInfo.buyAd);
                adBuyBtn.gameObject.SetActive(treasureDataInfo.buyAd);
                SetActive(getGo, false);
                SetActive(unLockGo, false);
                SetActive(lockGo, false);
                SetActive(remaningTimeGo, false);
                SetActive(buyGo, true);
                // SetNativeSize runs after the sprite is assigned so the image matches the new
                // sprite's pixel size. Each panel repeats this pattern.
                buy_treasureImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, settingStruct.treasureIcon);
                buy_treasureImg.SetNativeSize();
                break;
            case TreasureState.Get:
                SetActive(getGo, true);
                SetActive(unLockGo, false);
                SetActive(lockGo, false);
                SetActive(remaningTimeGo, false);
                SetActive(buyGo, false);
                get_treasureImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, settingStruct.treasureIcon);
                get_treasureImg.SetNativeSize();
                break;
            case TreasureState.RemianingTime:
                SetActive(getGo, false);
                SetActive(unLockGo, false);
                SetActive(lockGo, false);
                SetActive(remaningTimeGo, true);
                SetActive(buyGo, false);
                // When getAd is true, the ad button is shown and the paid open button and its cost
                // background are hidden. When it is false, the reverse holds.
                adOpenBtn.SetActive(treasureDataInfo.getAd);
                buyOpenBtn.SetActive(!treasureDataInfo.getAd);
                
                costBg.SetActive(!treasureDataInfo.getAd);
                // The cost text is written in either case, even when getAd hides its background.
                openCostTxt.text = settingStruct.openNowCost.ToString();
                remainingTime_treasureImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, settingStruct.treasureIcon);
                remainingTime_treasureImg.SetNativeSize();
                break;
            case TreasureState.Lock:
                SetActive(getGo, false);
                SetActive(unLockGo, false);
                SetActive(lockGo, true);
                SetActive(remaningTimeGo, false);
                SetActive(buyGo, false);
                lock_treasureImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, settingStruct.treasureIcon);
                lock_treasureImg.SetNativeSize();
                // The locked panel shows the unlock-time text from the settings, the same text the
                // unlock panel uses.
                lockTimeTxt.text = settingStruct.GetUnlockTime();
                break;
            case TreasureState.UnLock:
                unLockTimeTxt.text = settingStruct.GetUnlockTime();
                SetActive(getGo, false);
                SetActive(unLockGo, true);
                SetActive(lockGo, false);
                SetActive(remaningTimeGo, false);
                SetActive(buyGo, false);

                // The unlockAd flag chooses between the plain unlock button and the ad unlock
                // button, so only one of them is visible.
                SetActive(unLockBtn, !treasureDataInfo.unlockAd);
                SetActive(adUnlockBtn, treasureDataInfo.unlockAd);
                unLock_treasureImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, settingStruct.treasureIcon);
                unLock_treasureImg.SetNativeSize();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Picks the animation from the state of the info passed in, not from the stored data. Only
    /// UnLock and RemianingTime play anything, each with its own BoxAnim.
    /// </summary>
    public void PlayAnim(TreasureDataInfo info)
    {
        switch (info.state)
        {
            case TreasureState.UnLock:
                unLockAnim.Play(info);
                break;
            case TreasureState.RemianingTime:
                remaningTimeAnim.Play(info);
                break;
            case TreasureState.Buy:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets this slot as TreasureMgr's selection before the treasure panel is shown.
    /// </summary>
    public void OnTreasureClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        MonoSingletonBase<TreasureMgr>.Instance.SetSelectedTreasure(treasureDataInfo);
        UIManager.Instance.ShowPanel(PanelType.TreasurePanel);
    }

    /// <summary>
    /// Sets the selection and then asks TreasureMgr to grant the award. The callback reads the
    /// field again when it runs, reloading the settings for its current itemId before redrawing.
    /// </summary>
    public void OnGetClick()
    {
        MonoSingletonBase<TreasureMgr>.Instance.SetSelectedTreasure(treasureDataInfo);
        MonoSingletonBase<TreasureMgr>.Instance.OnGetAwardClick(treasureDataInfo, () =>
        {
            SetData(treasureDataInfo);
            Refresh();
        });
    }
}
