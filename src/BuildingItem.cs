/*
 * Shows one building's upgrade button in the city view. Init stores the city and building indices,
 * and SetData reads the config, the level and the cost to place the button, fill the level bar and
 * show the cost. Paying props or finishing a reward ad raises the level in PlayerData, then calls
 * SetProgress. SetProgress animates the bar, applies BuildingManager's upgrade, and re-runs Init
 * 0.5 s later. The item's red dot is registered under the bottom bar's city dot.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingItem : MonoBehaviour {
    public Image btnImage;
    public Image iconImage;
    public Image progressImage;
    public TextMeshProUGUI countText;
    public MaskProgressBar progressBar;
    public GameObject btnProp;
    public GameObject btnVideo;
    private int cityIndex;
    private int buildingIndex;
    private int buildingId;
    private PropType propType;
    private int costCount;
    private TrackPoint redDot;

    public List<GameObject> maskBg;
    private float percent;

    private void Awake() {
        redDot = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("BtnProp/buildingItemRedDot").gameObject,
            TrackPointType.BuildingItem, TrackPointType.BottomCity);
    }

    /// <summary>
    /// Sort key for affordable upgrades: the prop type times 100000 plus the cost, e.g. type 2
    /// costing 350 gives 200350. An unaffordable upgrade returns int.MaxValue so it sorts last. The
    /// key orders by type first only while the cost stays below 100000.
    /// </summary>
    public int GetUpgradeCost() {
        if (PlayerData.Instance.HasProp(propType, costCount)) {
            return (int)propType * 100000 + costCount;
        }
        return int.MaxValue;
    }

    public void Refresh() {
        SetData();
        // Also re-evaluates the bottom bar's city dot, since the prop balance may have changed.
        BottomPage.Instance.CheckRedDot();
    }
    public void Init(int cityIndex, int buildingIndex) {
        this.cityIndex = cityIndex;
        this.buildingIndex = buildingIndex;
        SetData();
    }
    private void SetData() {
        var buildingConfig = CityUpgradeData.Instance.GetBuildingConfig(cityIndex, buildingIndex);

        int level = PlayerData.Instance.GetBuildingLevel(cityIndex, buildingIndex);
        // A maxed building hides its button and returns early, so the cost fields keep their
        // previous values.
        if (level >= buildingConfig.maxLevel) {
            gameObject.SetActive(false);
            return;
        }
        transform.localPosition = buildingConfig.btnPos;

        // The bar sprite is chosen by max level, e.g. maxLevel 5 gives "bg-jzsj-5".
        string progressName = "bg-jzsj-N".Replace("N", buildingConfig.maxLevel.ToString());
        progressImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, progressName);
        int curLevel = PlayerData.Instance.GetBuildingLevel(cityIndex, buildingIndex);
        // Level 2 of 5 fills 0.4 of the bar.
        progressBar.SetProgress((curLevel * 1.0f) / buildingConfig.maxLevel);
        for (int i = 0; i < maskBg.Count; i++) {
            // Activates only mask maxLevel - 2, e.g. index 3 for maxLevel 5. An index outside the
            // list leaves every mask off.
            maskBg[i].SetActive(buildingConfig.maxLevel - 2 == i);
        }

        buildingId = Util.GetBuildingId(cityIndex, buildingIndex, level);
        propType = (PropType)BuildingData.Instance.GetCostType(buildingId);
        costCount = BuildingData.Instance.GetCostCount(buildingId);

        string iconName = PropTypeData.Instance.GetIconName((int)propType);
        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        iconImage.SetNativeSize();
        countText.text = costCount.ToString();
        // The prop button always shows, and the video button is added only when the player can't
        // afford the cost.
        if (PlayerData.Instance.HasProp(propType, costCount)) {
            btnProp.gameObject.SetActive(true);
            btnVideo.gameObject.SetActive(false);
            redDot.Show(true);
        } else {
            btnProp.gameObject.SetActive(true);
            btnVideo.gameObject.SetActive(true);
            redDot.Show(false);
        }
    }
    #region 进度条相关
    /// <summary>
    /// Called after PlayerData has already raised the level, so the bar animates from the old ratio
    /// to the new one. For example, a building now at level 3 of 5 fills from 0.4 to 0.6 over 0.3
    /// s. UI raycasting is switched off at the start of this sequence, and the effect start point
    /// is set to this button.
    /// </summary>
    private void SetProgress() {
        BuildingManager.Instance.EffStartPos = transform.position;
        UIManager.Instance.SetGraphicRaycasterState(false);
        var buildingConfig = CityUpgradeData.Instance.GetBuildingConfig(cityIndex, buildingIndex);
        int curLevel = PlayerData.Instance.GetBuildingLevel(cityIndex, buildingIndex);
        percent = (curLevel - 1) * 1.0f / buildingConfig.maxLevel;
        float newPercent = curLevel * 1.0f / buildingConfig.maxLevel;

        Sequence seq = DOTween.Sequence();
        // Tweens the percent field itself, and OnUpdate pushes each intermediate value into the
        // bar.
        seq.Append(DOTween.To(() => { return this.percent; }, curPercent => { percent = curPercent; }, newPercent, 0.3f).OnUpdate(OnUpdate));
        seq.AppendCallback(ProgressCallback);
        seq.AppendInterval(0.5f);
        seq.AppendCallback(RefreshCallback);
    }
    private void OnUpdate() {
        progressBar.SetProgress(percent);
    }
    private void ProgressCallback() {
        // Runs once the bar has finished filling.
        BuildingManager.Instance.UpgradeBuilding(cityIndex, buildingIndex);
    }
    #endregion
    /// <summary>
    /// 1-based "city_building" label for analytics, e.g. city 0 building 2 gives "1_3". It is
    /// separate from the numeric buildingId field.
    /// </summary>
    private string GetBuildingId() {
        return string.Format("{0}_{1}", cityIndex + 1, buildingIndex + 1);
    }
    private void RefreshCallback() {
        // Re-runs SetData for the new level, which hides the button if the building is now maxed.
        Init(cityIndex, buildingIndex);
    }

    #region  //点击
    public void PropOnClick() {
        HandPanel.Instance.Hide();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Props are deducted and the level raised before SetProgress, which reads the new level.
        // Without enough props, the material panel opens for the missing prop type.
        if (PlayerData.Instance.HasProp(propType, costCount)) {
            PlayerData.Instance.ReducePropNum(propType, costCount);
            PlayerData.Instance.UpgradeBuilding(cityIndex, buildingIndex);
            SetProgress();
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BuidingUpgrade_Money, new string[] { "ID", GetBuildingId() });
            CityPage.Instance.Refresh();
        } else {
            CityUpMatPanel.Instance.InitData(propType);
            UIManager.Instance.ShowPanel(PanelType.CityUpMatPanel);
        }
    }

    public void VideoOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BuidingUpgrade_ADClick, new string[] { "ID", GetBuildingId() });
        // A successful ad upgrades without deducting props. With the free toy setting, or the cash
        // turntable setting, the upgrade is deferred to a reward panel's callback. With the cash
        // turntable, the first 5 ad views raise the counter and use the lucky reward panel, and
        // later views use the turntable panel.
        AdManager.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoCityUpgrade, isSuccess => {
            if (isSuccess) {
                if (BuildSetting.Instance.isOpenFreeToy) {
                    GetRollChangePanel.Instance.InitData(() => {
                        PlayerData.Instance.UpgradeBuilding(cityIndex, buildingIndex);
                        SetProgress();
                        CityPage.Instance.Refresh();
                    }, false);
                    UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                } else if (BuildSetting.Instance.isOpenCashTurnTable) {
                    if (PlayerCashTurnTableData.Instance.WatchAdCount < 5) {
                        PlayerCashTurnTableData.Instance.WatchAdCount += 1;
                        CashLuckyRewardPanel.Instance.InitData(() => {
                            PlayerData.Instance.UpgradeBuilding(cityIndex, buildingIndex);
                            SetProgress();
                            CityPage.Instance.Refresh();
                        }, true);
                        UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
                    } else {
                        GoCashTurnTablePanel.Instance.InitData(() => {
                            PlayerData.Instance.UpgradeBuilding(cityIndex, buildingIndex);
                            SetProgress();
                            CityPage.Instance.Refresh();
                        }, true);
                        UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
                    }
                } else {
                    PlayerData.Instance.UpgradeBuilding(cityIndex, buildingIndex);
                    SetProgress();
                    CityPage.Instance.Refresh();
                }
                // Sent right after the branch chosen above, whether or not a panel callback has
                // applied the upgrade yet.
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BuidingUpgrade_AD, new string[] { "ID", GetBuildingId() });
            }
        }, false);
    }
    #endregion
}
