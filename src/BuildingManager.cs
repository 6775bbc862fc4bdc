/*
 * Drives the building-upgrade cutscene on the city view and the rewards that follow it.
 * UpgradeBuilding stores the city and building indices and builds a DOTween sequence: hide the UI,
 * show the character, move the camera in, play the upgrade pose, then hand the building change to
 * the matching CityItem. EndUpgradeBuilding builds the reverse sequence and then checks city
 * progress and clip rewards. Both sequences read the stored indices and take the building level
 * from PlayerData minus one, so the level must already be raised when they run.
 * SkipUpgradeBuilding kills whichever sequence is held in the sequence field.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingManager : MonoSingletonBase<BuildingManager> {
    /// <summary>
    /// Zero-based city index of the building being upgraded. UpgradeBuilding sets it, and every
    /// later step reads it, as do GetBuildingId, CheckCityIndex and CheckNewRole.
    /// </summary>
    private int cityIndex;
    private int buildingIndex;
    /// <summary>
    /// Filled in Init from children named city1 to city5. When no child is missing, entry i is
    /// city(i+1) and can be indexed by the zero-based city index. A missing child is skipped, which
    /// shifts the later entries down.
    /// </summary>
    List<CityItem> cityList = new List<CityItem>();
    /// <summary>
    /// Holds the sequence last built by UpgradeBuilding or EndUpgradeBuilding, so a new call
    /// replaces the reference to the old one.
    /// </summary>
    private Sequence sequence;

    Vector2 effStartPos;
    /// <summary>
    /// 主页加载的时候出现城市升级的特效位置用这个点来找
    /// </summary>
    public Vector2 EffStartPos {
        set { effStartPos = value; }
        get { return effStartPos; }
    }

    public override void Init() {
        Transform trs;
        CityItem item;
        // i runs from 1 to 5 to match the child names, and each CityItem is given the zero-based
        // index i - 1.
        for (int i = 1; i < 6; i++) {
            trs = transform.Find("city" + i);
            if(trs != null) {
                item = trs.GetComponent<CityItem>();
                item.Init(i - 1);
                cityList.Add(item);
            }
        }

        // Must run after the list is filled, because CreateMonster indexes cityList.
        CreateMonster();
    }

    #region Upgrade
    public void UpgradeBuilding(int cityIndex, int buildingIndex) {
        this.cityIndex = cityIndex;
        this.buildingIndex = buildingIndex;
        // Timeline: HideUI at 0s, PreUpgrade at 0.5s with the particle 0.17s later, HideRole and
        // PushCamera at 1.833s, Upgrade at 2.333s, then HideRole and the CityItem upgrade at 3.3s.
        sequence = DOTween.Sequence();
        sequence.AppendCallback(HideUI);
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() => {
            // Invoke delays the particle 0.17s after this callback without holding up the
            // sequence, so PreUpgrade still runs at 0.5s.
            Invoke("ShowParticle", 0.17f);
        });
        sequence.AppendCallback(PreUpgrade);
        sequence.AppendInterval(1.333f);
        sequence.AppendCallback(HideRole);
        sequence.AppendCallback(PushCamera);
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(Upgrade);
        sequence.AppendInterval(0.967f);
        sequence.AppendCallback(HideRole);
        sequence.AppendCallback(UpgradeBuilding);
    }

    public void SkipUpgradeBuilding() {
        if (sequence != null) {
            // Kill(false) stops the sequence without running its remaining callbacks. The lines
            // below therefore hide the character and apply the building change directly.
            sequence.Kill(false);
        }
        AudioManager.Instance.StopSound(SoundName.Fight);
        HideRole();
        int lv = SingletonBase<PlayerData>.Instance.GetBuildingLevel(cityIndex, buildingIndex);
        // Passes level minus one, the same argument as the private UpgradeBuilding, so the skipped
        // and the played paths end in the same building state.
        cityList[cityIndex].SkipUpgradeBuilding(buildingIndex, lv - 1);
    }

    public string GetBuildingId() {
        // Turns the zero-based indices into one-based text, e.g. city 0, building 2 gives "1_3".
        return string.Format("{0}_{1}", cityIndex + 1, buildingIndex + 1);
    }

    /// <summary>
    /// 升级成功后算出上一个城市里有哪些东西需要刷新state，针对保塔
    /// </summary>
    public void CheckCityIndex() {
        // Only acts when the upgraded city is no longer PlayerData's MaxCityIndex.
        if(cityIndex!= SingletonBase<PlayerData>.Instance.MaxCityIndex) {
            cityList[cityIndex].FixGround();
        }
    }

    /// <summary>
    /// 检测升级成功后是不是要创建新角色
    /// </summary>
    public void CheckNewRole() {
        // With MaxCityIndex up to 3, raycasts are disabled and CityMoveToNext runs after 2s. At
        // exactly 4, CityMoveEndCallBack is invoked after 1.5s. In both cases upCity is set, so
        // that CityMoveEndCallBack will open NewRolePanel.
        if(cityIndex != SingletonBase<PlayerData>.Instance.MaxCityIndex) {
            CityPage.Instance.PlayYanHuaEff();
            if(SingletonBase<PlayerData>.Instance.MaxCityIndex <= 3) {
                UIManager.Instance.SetGraphicRaycasterState(false);
                Invoke("CityMoveToNext",2);
                upCity = true;
            }
            else if (SingletonBase<PlayerData>.Instance.MaxCityIndex == 4){
                upCity = true;
                Invoke("CityMoveEndCallBack", 1.5f);
            }
            // CreateMonster reads the updated MaxCityIndex and returns at once when it is above 3.
            CreateMonster();
        }
    }

    public void CityMoveToNext() {
        MonoSingletonBase<CityController>.Instance.MoveToNext(true);
    }

    /// <summary>
    /// Guard so CityMoveEndCallBack only opens NewRolePanel and re-enables raycasts after
    /// CheckNewRole has set it. The callback clears it again, so the panel opens once per set.
    /// </summary>
    bool upCity;

    public void CityMoveEndCallBack() {
        if (upCity) {
            upCity = false;
            UIManager.Instance.ShowPanel(PanelType.NewRolePanel);
            UIManager.Instance.SetGraphicRaycasterState(true);
        }
    }

    public void EndUpgradeBuilding() {
        // Timeline: PullCamera at 0s, EndUpgrade and the particle at 0.5s, HideRole at 1.2s, and
        // at 1.5s ShowUpEff, ScoreMultipleTween, ShowUI, CheckNewRole and CheckEquipClip in that
        // order. Because CheckNewRole runs after ShowUI, its raycast disable overrides ShowUI's
        // enable.
        sequence = DOTween.Sequence();
        sequence.AppendCallback(PullCamera);
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(EndUpgrade);
        sequence.AppendCallback(() => {
            Invoke("ShowParticle", 0.0f);
        });
        sequence.AppendInterval(0.7f);
        sequence.AppendCallback(HideRole);
        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(ShowUpEff);
        sequence.AppendCallback(ScoreMultipleTween);
        sequence.AppendCallback(ShowUI);
        sequence.AppendCallback(CheckNewRole);
        sequence.AppendCallback(CheckEquipClip);
    }

    void CheckEquipClip() {
        // Only total city levels 3, 6 and 13 grant clips; any other total falls through with no
        // reward. Only the level-3 reward sets OnClose to start the equip-page guide.
        switch (SingletonBase<PlayerData>.Instance.GetCityTotalLevel()) {
            case 3:
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Plane_Clip_1_1, 1);
                RewardPanel.Instance.InitData(5, 1);
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "基地升级赠送");
                RewardPanel.Instance.OnClose = ()=> {
                    MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.EnterEquipPage);
                };
                break;
            case 6:
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Plane_Clip_2_1, 1);
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Wing_Clip_1_1, 1);
                RewardPanel.Instance.InitData(new int[2] { 8, 17 }, new int[2] { 1, 1 });
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "基地升级赠送");
                break;
            case 13:
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Plane_Clip_4_1, 1);
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Wing_Clip_3_1, 1);
                RewardPanel.Instance.InitData(new int[2] { 14, 23 }, new int[2] { 1, 1 });
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "基地升级赠送");
                break;
        }
    }

    void ShowUpEff() {
        CityPage.Instance.ShowUpEff(EffStartPos);
    }

    void ScoreMultipleTween() {
        AudioManager.Instance.PlaySound(SoundName.Trailing);
        CityPage.Instance.ScoreMultipleTween();
    }

    void UpgradeBuilding() {
        // Level minus one indexes the building's visual stage, e.g. a building now at level 2
        // passes 1.
        int lv = SingletonBase<PlayerData>.Instance.GetBuildingLevel(cityIndex, buildingIndex);
        cityList[cityIndex].UpgradeBuilding(buildingIndex, lv - 1);
    }



    void HideUI() {
        HomePanel.Instance.HideTopBottom();
        CityPage.Instance.ScaleHide();
    }

    void ShowUI() {
        // Raycasts are re-enabled here only for the guide case; otherwise the PushCamera callback
        // has already enabled them.
        if (SingletonBase<PlayerGuideData>.Instance.IsCityPageUpgrade) {
            MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.CityUpgradeFinish);
            UIManager.Instance.SetGraphicRaycasterState(true);
        }

        HomePanel.Instance.ShowTopBottom();

            CityPage.Instance.ScaleShow();
    }


    IEnumerator IEEnterMainPage() {
        yield return new WaitForSeconds(0.5f);
        MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.EnterMainPage);
    }

    void PushCamera() {
        // Same level-minus-one lookup as Upgrade, so the camera and the character use the same
        // UpgradePosConfig entry.
        int lv = SingletonBase<PlayerData>.Instance.GetBuildingLevel(cityIndex, buildingIndex) - 1;
        UpgradePosConfig config = BuildingUpgradeData.Instance.GetUpgradePosConfig(cityIndex, buildingIndex, lv);
        Vector3 endPos = config.cameraFocusPoint;
        // Raycasts and the skip button come back only once the 0.3s linear camera move completes.
        MonoSingletonBase<CityCamera>.Instance.transform.DOMove(endPos, 0.3f).SetEase(Ease.Linear).OnComplete(()=>{
            UIManager.Instance.SetGraphicRaycasterState(true);
            CityPage.Instance.ShowBtnSkip();
        });
    }

    void PullCamera() {
        // Sends the camera back to the fixed view at (0, 50, 50) and removes the skip button
        // before the end sequence goes on.
        MonoSingletonBase<CityCamera>.Instance.transform.DOMove(new Vector3(0, 50, 50), 0.3f).SetEase(Ease.Linear);
        CityPage.Instance.HideBtnSkip();
    }

    /// <summary>
    /// Deactivates only the model object; later steps reactivate it before posing it.
    /// </summary>
    void HideRole() {
        CharacterInstance ci = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter();
        ci.modelTran.gameObject.SetActive(false);
    }

    void PreUpgrade() {
        AudioManager.Instance.PlaySound(SoundName.RoleAppear);
        CharacterInstance ci = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter();
        ci.modelTran.gameObject.SetActive(true);
        // Places the character at the city pose from PlayerPosData, with a uniform scale of
        // configure.scale on all axes.
        ShowCharacterConfigure configure = PlayerPosData.Instance.cityConfig;
        ci.modelTran.position = configure.pos;
        ci.modelTran.eulerAngles = configure.rotation;
        ci.modelTran.localScale = configure.scale * Vector3.one;
        ci.animManager.PreUpgrade();
    }

    public void ShowParticle() {
        CharacterInstance ci = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter();
        Transform modelTran = ci.modelTran;
        // Plays in world space 1.6 units above the model's position. ShowHitMonsterParticle
        // instead attaches its particle to the model at a local offset of 0.8.
        SceneParticleController.Instance.PlayParticle("tx_city_characterShow_01", modelTran.position + new Vector3(0f, 1.6f, 0f), 1);
    }

    public void ShowHitMonsterParticle() {
        CharacterInstance ci = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter();
        Transform modelTran = ci.modelTran;
        SceneParticleController.Instance.PlayParticleLocalPos("tx_city_characterShow_01_vacuum",new Vector3(0, 0.8f,0), 1, modelTran);
    }

    void Upgrade() {
        CharacterInstance ci = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter();
        // Wing 0 and the curve materials are used during the upgrade pose. EndUpgrade swaps back
        // to the equipped WingId and the normal materials.
        ci.tranControl.ShowWing(0, true);
        ci.tranControl.SetMaterial(ci.materialControl.bodyCurveMaterial, ci.materialControl.hujiaCurveMaterial, ci.materialControl.pifengCurveMaterial);
        ci.modelTran.gameObject.SetActive(true);
        int lv = SingletonBase<PlayerData>.Instance.GetBuildingLevel(cityIndex, buildingIndex) - 1;
        UpgradePosConfig config = BuildingUpgradeData.Instance.GetUpgradePosConfig(cityIndex, buildingIndex, lv);
        ci.modelTran.position = config.rolePoint;
        ci.modelTran.eulerAngles = config.roleDirection;
        // During the upgrade the scale is fixed at 3, not taken from the config.
        ci.modelTran.localScale = 3 * Vector3.one;
        ci.animManager.Upgrade();
        ShowHitMonsterParticle();
    }

    void EndUpgrade() {
        AudioManager.Instance.PlaySound(SoundName.RoleAppear);
        CharacterInstance ci = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter();
        ci.tranControl.ShowWing(SingletonBase<PlayerEquipData>.Instance.WingId, true);
        ci.tranControl.SetMaterial(ci.materialControl.bodyMaterial, ci.materialControl.hujiaMaterial, ci.materialControl.pifengMaterial);
        ci.modelTran.gameObject.SetActive(true);
        ShowCharacterConfigure configure = PlayerPosData.Instance.cityConfig;
        ci.modelTran.position = configure.pos;
        ci.modelTran.eulerAngles = configure.rotation;
        ci.modelTran.localScale = configure.scale * Vector3.one;
        ci.animManager.EndUpgrade();
    }
    #endregion




    private void CreateMonster() {
        // City indices above 3 get no monsters, which also keeps the cityList index below 4.
        if (SingletonBase<PlayerData>.Instance.MaxCityIndex > 3) {
            return;
        }
        Vector3 trueP = transform.position;
        // The manager is moved to the world origin while the CityItem creates monsters, and its
        // real position is restored right after.
        transform.position = Vector3.zero;
        cityList[SingletonBase<PlayerData>.Instance.MaxCityIndex - 0].CreateMonster();
        transform.position = trueP;
    }

    /// <summary>
    /// Unlike CreateMonster there is no index guard, so MaxCityIndex must be a valid cityList index
    /// when this is called.
    /// </summary>
    public void RefreshMonster() {
        Vector3 trueP = transform.position;
        transform.position = Vector3.zero;
        cityList[SingletonBase<PlayerData>.Instance.MaxCityIndex - 0].RefreshMonster();
        transform.position = trueP;
    }

    /// <summary>
    /// Space starts the upgrade for city 0, building 0; P and E run the start and end poses
    /// directly.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            UpgradeBuilding(0, 0);
        }

        if (Input.GetKeyDown(KeyCode.P)) {
            PreUpgrade();
        }
        if (Input.GetKeyDown(KeyCode.E)) {
            EndUpgrade();
        }
    }
}
