/*
 * Runs the bottom navigation bar. Clicks call SetPageIndex to restyle every tab, then ask
 * HomePanel to show the matching page. Init must run first: it sets Instance, numbers the tabs and
 * starts polling CheckRedDot every 0.3 s. The bar also drives the city red dot from building
 * upgrade costs. It shows a task tip popup that grows in and auto-hides after 5 s. The isShowTips
 * flag links ShowTaskTip, PlayTaskTip, HideTaskTip and CheckUpCity.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BottomPage : BasePage {
    public static BottomPage Instance;
    public List<BottomItem> itemList = new List<BottomItem>();
    /// <summary>
    /// Init sets this to 2 directly without calling SetState on the tabs. SetPageIndex returns
    /// early when the requested page already equals it.
    /// </summary>
    private int pageIndex = -1;
    public int PageIndex { get { return pageIndex; } }
    private RectTransform rectTran;
    public GameObject cityRedDot;

    private TrackPoint trackPoint;

    public GameObject taskTipGo;
    public UITweenData taskTipsGoData;
    public GameObject normalTipGo;
    public Image rewardIcon;
    public TextMeshProUGUI rewardDesc;
    public TextMeshProUGUI rewardCount;
    public Slider taskSlider;
    public GameObject getTipGo;
    public TextMeshProUGUI getRewardDesc;
    public TextMeshProUGUI getRewardCount;
    public GameObject doneIcon;
    public UITweenData doneIconData;
    public GameObject saoguangEff;

    /// <summary>
    /// True from PlayTaskTip until HideTaskTip. While set, ShowTaskTip and PlayTaskTip do nothing,
    /// and CheckUpCity hides the city dot.
    /// </summary>
    private bool isShowTips;


    private void Start() {
        CheckUpCity();
        CheckRedDot();
    }
    private void Awake() {
        // Registers the three tab red dots with TrackPointMgr and keeps only the city one for
        // CheckRedDot. Each child path must exist, or Find returns null and the .gameObject access
        // throws.
        SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("BtnTask/taskRedDot").gameObject,
            TrackPointType.BottomTask, TrackPointType.None);
        trackPoint = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("BtnCity/cityRedDot").gameObject,
            TrackPointType.BottomCity, TrackPointType.None);
        SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("BtnEquip/equipRedDot").gameObject,
            TrackPointType.BottomEquip, TrackPointType.None);
    }

    public override void Init() {
        Instance = this;
        saoguangEff.SetActive(false);
        doneIconData = new UITweenData(doneIcon.transform);
        taskTipsGoData = new UITweenData(taskTipGo.transform);
        // The tip starts at zero scale, which keeps it invisible until PlayTaskTip grows it.
        taskTipsGoData.transform.localScale = Vector2.zero;
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].Init(i);
        }
        pageIndex = 2;
        rectTran = GetComponent<RectTransform>();
        // InvokeRepeating finds the method by name, so renaming CheckRedDot silently stops the
        // polling.
        InvokeRepeating("CheckRedDot", 0, 0.3f);
    }

    private void SetPageIndex(HomePageType pageType) {
        int _pageIndex = (int)pageType;
        if (pageIndex == _pageIndex) {
            return;
        }
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].SetState(_pageIndex);
        }
        pageIndex = _pageIndex;
        // The tabs just changed size in SetState, so the layout is rebuilt to reposition them.
        LayoutRebuilder.MarkLayoutForRebuild(rectTran);
        // Leaving the main page cancels the pending 5 s auto-hide and hides the tip at once.
        if (pageIndex != (int)HomePageType.MainPage) {
            CancelInvoke("HideTaskTip");
            HideTaskTip();
        }
    }
    private void OnEnable() {
        if (pageIndex == (int)HomePageType.MainPage) {
            ShowTaskTip();
        }
    }

    #region hand
    /// <summary>
    /// Keeps the city dot off while the guide hand is visible, while another page is open, or
    /// during any guide step. Otherwise it re-evaluates the dot through CheckUpCity.
    /// </summary>
    private void CheckHand() {
        if (HandPanel.Instance.GetHandState()) {
            cityRedDot.SetActive(false);
            return;
        }
        if (pageIndex != (int)HomePageType.MainPage) {
            if (cityRedDot.activeInHierarchy) { cityRedDot.SetActive(false); }
            return;
        }
        if (GuidePanel.Instance.CurGuideStep != GuideStep.Null) {
            if (cityRedDot.activeInHierarchy) { cityRedDot.SetActive(false); }
            return;
        } else {
            if (!cityRedDot.activeInHierarchy) { CheckUpCity(); }
        }
    }
    #endregion

    /// <summary>
    /// Walks the buildings of the highest unlocked city and shows the tracked dot at the first
    /// upgrade the player can afford. Each unaffordable building before that hides it. The dot
    /// stays hidden on the city page, when the guide forbids it, or once MaxCityIndex + 1 reaches
    /// 4. For example, MaxCityIndex 3 gives 4, which is not below 4, so the dot is hidden.
    /// </summary>
    public void CheckRedDot() {
        int cityIndex = PlayerData.Instance.MaxCityIndex;
        if (GuidePanel.Instance.CanShowUpCityTips() && pageIndex != (int)HomePageType.CityPage && (PlayerData.Instance.MaxCityIndex + 1) < 4) {
            int buildingCount = CityUpgradeData.Instance.GetBuildingCount(cityIndex);
            for (int i = 0; i < buildingCount; i++) {
                int level = PlayerData.Instance.GetBuildingLevel(cityIndex, i);
                int buildingId = Util.GetBuildingId(cityIndex, i, level);
                PropType propType;
                try {
                    propType = (PropType)BuildingData.Instance.GetCostType(buildingId);
                } catch (Exception) {
                    continue;
                }
                int propCount = BuildingData.Instance.GetCostCount(buildingId);
                if (PlayerData.Instance.HasProp(propType, propCount)) {
                    trackPoint.Show(true);
                    break;
                } else {
                    trackPoint.redDot.SetActive(false);
                }
            }
        } else {
            trackPoint.redDot.SetActive(false);
        }
    }
    /// <summary>
    /// Drives the cityRedDot object rather than the tracked dot. The loop can only turn it on,
    /// never off, and the tip being shown counts as a reason to hide it.
    /// </summary>
    public void CheckUpCity() {
        int cityIndex = PlayerData.Instance.MaxCityIndex;
        if (GuidePanel.Instance.CanShowUpCityTips() && pageIndex != (int)HomePageType.CityPage && !isShowTips) {
            int buildingCount = CityUpgradeData.Instance.GetBuildingCount(cityIndex);
            for (int i = 0; i < buildingCount; i++) {
                int level = PlayerData.Instance.GetBuildingLevel(cityIndex, i);
                int buildingId = Util.GetBuildingId(cityIndex, i, level);
                PropType propType;
                try {
                    propType = (PropType)BuildingData.Instance.GetCostType(buildingId);
                } catch (Exception) {
                    continue;
                }
                int propCount = BuildingData.Instance.GetCostCount(buildingId);
                if (PlayerData.Instance.HasProp(propType, propCount)) {
                    // Only the first city lights the dot. For cityIndex 1 or higher this passes
                    // false to an object already known to be inactive.
                    if (!cityRedDot.activeInHierarchy) { cityRedDot.SetActive(cityIndex < 1); }
                    break;
                }
            }
        } else {
            if (cityRedDot.activeSelf) { cityRedDot.SetActive(false); }
        }
    }

    #region  //点击
    public void TaskPageOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPageIndex(HomePageType.TaskPage);
        TaskPage.Instance.PageChangeRefresh();
        HomePanel.Instance.ShowPage(HomePageType.TaskPage);
        MainLinePage.Instance.SetData();
    }
    public void ShowCityPage(bool isShowMaxCity = false) {
        // The controller is told which city to show before the page switch displays it.
        CityController.Instance.ShowMaxCity(isShowMaxCity);
        SetPageIndex(HomePageType.CityPage);
        HomePanel.Instance.ShowPage(HomePageType.CityPage);
        cityRedDot.SetActive(false);
    }
    public void CityPageOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowCityPage(true);
        CheckRedDot();
    }
    public void ShowMainPage() {
        SetPageIndex(HomePageType.MainPage);
        HomePanel.Instance.ShowPage(HomePageType.MainPage);
        ShowTaskTip();
    }
    /// <summary>
    /// Fills the task tip for the current task and pops it in. It does nothing if the task page
    /// reward flag is set, a tip is already showing, or every task is finished. Both the
    /// in-progress and ready-to-claim text sets are filled, and only the one matching the progress
    /// is activated.
    /// </summary>
    public void ShowTaskTip() {
        if (PlayerGuideData.Instance.IsTaskPageGet || isShowTips || PlayerTaskData.Instance.FinishAll()) {
            return;
        }

        int curTaskId = PlayerTaskData.Instance.TaskId;
        int rewardCount = TaskData.Instance.GetRewardCount(curTaskId);
        this.rewardCount.text = string.Format("x{0}", rewardCount.ToString());
        getRewardCount.text = string.Format("x{0}", rewardCount.ToString());

        int targetCount = TaskData.Instance.GetTargetCount(curTaskId);
        int curCount = PlayerTaskData.Instance.TaskCount;
        // Progress fraction, e.g. 3 of 10 gives 0.3.
        taskSlider.value = curCount * 1.0f / targetCount;
        // The description marks the target with the letter N, which is replaced by the target
        // count, e.g. "Kill N" becomes "Kill 10".
        rewardDesc.text = TaskData.Instance.GetDesc(curTaskId).Replace("N", targetCount.ToString());
        getRewardDesc.text = TaskData.Instance.GetDesc(curTaskId).Replace("N", targetCount.ToString());
        normalTipGo.SetActive(curCount < targetCount);
        getTipGo.SetActive(curCount >= targetCount);

        int rewardType = TaskData.Instance.GetRewardType(curTaskId);
        string iconName = PropTypeData.Instance.GetIconName(rewardType);
        rewardIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        doneIconData.transform.localScale = Vector2.zero;
        saoguangEff.SetActive(false);
        // A finished task waits 0.65 s, grows the done icon to 1.15 times its original scale over
        // 0.21 s, and settles back in 0.1 s. Only then does the sweep effect turn on.
        if (curCount >= targetCount) {
            Sequence seq = DOTween.Sequence();
            seq.Append(doneIconData.transform.DOScale(doneIconData.GetOriScale() * 1.15f, 0.21f));
            seq.Append(doneIconData.transform.DOScale(doneIconData.GetOriScale(), 0.1f));
            seq.SetDelay(0.65f).OnComplete(() => {
                saoguangEff.SetActive(true);
            });
        }

        float delay = 0;
        taskTipsGoData.transform.localScale = Vector2.zero;
        PlayTaskTip(delay);
        // The tip pops in immediately and hides 5 s later. SetPageIndex and OnTaskTipClick cancel
        // this scheduled call.
        delay += 5;
        Invoke("HideTaskTip", delay);
    }
    public void PlayTaskTip(float delay) {
        // Sets the flag, then overshoots to 1.25 times the original scale and settles back, 0.3 s
        // in total.
        if (isShowTips) { return; }
        isShowTips = true;
        Sequence seq = DOTween.Sequence();
        seq.Append(taskTipsGoData.transform.DOScale(taskTipsGoData.oriLocalScale * 1.25f, 0.15f));
        seq.Append(taskTipsGoData.transform.DOScale(taskTipsGoData.oriLocalScale, 0.15f));
        seq.SetDelay(delay);
    }
    public void HideTaskTip() {
        if (!isShowTips) {
            return;
        }
        // Clearing the flag first makes repeated calls no-ops. The tip overshoots, then shrinks to
        // zero.
        isShowTips = false;
        saoguangEff.SetActive(false);
        Sequence seq = DOTween.Sequence();
        seq.Append(taskTipsGoData.transform.DOScale(taskTipsGoData.oriLocalScale * 1.25f, 0.15f));
        seq.Append(taskTipsGoData.transform.DOScale(Vector2.zero, 0.15f));
    }
    public void OnTaskTipClick() {
        // Cancelling stops the pending timer from hiding a tip that a later ShowTaskTip reopens
        // within the 5 s window.
        CancelInvoke("HideTaskTip");
        HideTaskTip();
    }
    public void MainPageOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowMainPage();
    }
    public void RolePageOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPageIndex(HomePageType.RolePage);
        HomePanel.Instance.ShowPage(HomePageType.RolePage);
    }
    public void EquipPageOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPageIndex(HomePageType.EquipPage);
        HomePanel.Instance.ShowPage(HomePageType.EquipPage);
    }

    private void zk() {
        saoguangEff.SetActive(true);
    }

    #endregion
}
