/*
 * Drives the equipment, role and city screens through their click handlers, mostly on launches
 * whose saved tutorial flags are cleared. After each step it checks the values saved in PlayerData
 * and PlayerEquipData and the panels that UIManager reports. Two tests also check what the next
 * run picks up. Each click is followed by Engine.RunFor, which advances the clock so that panels
 * open, play and close before the next step. Items on screen are found among live components by
 * their shown name or active state, and every test ends by requiring that the engine recorded no
 * exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Planes and wings, roles, city buildings.</summary>
public class EquipmentTests : GameHarness
{
    /// <summary>
    /// These are properties rather than cached fields because Restart clears the SingletonBase
    /// instances. Each read therefore gets the instance of the current launch.
    /// </summary>
    PlayerData data => SingletonBase<PlayerData>.Instance;
    PlayerEquipData equip => SingletonBase<PlayerEquipData>.Instance;

    /// <summary>A launch on a save where the tutorial is done (and a furthest city given).</summary>
    void LaunchWithGuideDone(int maxCityIndex = 0)
    {
        LaunchToHome();
        PlayerGuideData guide = SingletonBase<PlayerGuideData>.Instance;
        guide.IsFirstEnterGame = guide.IsUnlockTreasure = guide.IsOpenTreasure = guide.IsCityPageUpgrade = false;
        guide.IsMainPageStart = guide.IsTaskPageGet = guide.IsRolePageChange = guide.IsRoleUpgrade = guide.IsEquipUpgrade = false;
        guide.SaveData();
        data.MaxCityIndex = maxCityIndex;
        data.SaveData();
        // Quitting and restarting on the same data folder makes the second launch read the saved
        // guide flags and city index from disk, as a new process would.
        Engine.Quit();
        Restart();
        LaunchToHome();
    }

    /// <summary>
    /// First throws when nothing matches, so a missing item fails the test right here.
    /// </summary>
    static T Live<T>(System.Func<T, bool> match) where T : Component => Object.FindObjectsOfType<T>().First(match);

    /// <summary>
    /// Unlike the harness's StartRun, this keeps the current launch and its in-memory save, and
    /// leaves the flight offer unanswered. It only requires that the game UI panel opened.
    /// </summary>
    void StartRun()
    {
        BottomPage.Instance.MainPageOnClick();
        Engine.RunFor(1f);
        MainPage.Instance.StartOnClick();
        Engine.RunFor(2f);
        Assert.Contains(PanelType.GameUIPanel, UIManager.Instance.OpenPanels);
    }

    [Fact]
    public void ClipsCombineUpgradesCostGemsAndTheSelectionReachesTheRun()
    {
        LaunchWithGuideDone();
        data.AddPropNum(PropType.Plane_Clip_1_1, 1);
        data.AddPropNum(PropType.Plane_Clip_1_2, 1);
        BottomPage.Instance.EquipPageOnClick();
        Engine.RunFor(2f);
        PlaneItem plane = Live<PlaneItem>(p => p.nameText.text == EquipPlaneData.Instance.GetName(1));
        // With two of the three clips owned, the plane still shows as locked.
        Assert.True(plane.btnLock.activeSelf);
        Assert.False(plane.btnGet.activeSelf);

        // The last clip makes the plane claimable; claiming it gives level 0.
        data.AddPropNum(PropType.Plane_Clip_1_3, 1);
        // The item switches to claimable as soon as the prop is added, with no frames run in
        // between.
        Assert.True(plane.btnGet.activeSelf);
        plane.GetOnClick();
        Assert.Equal(PanelType.EquipInfoPanel, UIManager.Instance.CurPanelType);
        // A claimed plane starts at level 0. An unowned one reports -1, as the next test shows.
        Assert.Equal(0, equip.GetPlaneLevel(1));
        Engine.RunFor(3f);
        EquipInfoPanel.Instance.ContinueOnClick();
        Engine.RunFor(1f);
        Assert.True(plane.btnUpgrade.activeSelf);

        // An upgrade costs cost * (level + 1) gems; too few gems opens the tips panel instead.
        int cost = EquipPlaneData.Instance.GetCost(1);
        // Worked example: starting with cost + 1 gems, the first upgrade from level 0 takes cost ×
        // 1 and leaves 1 gem. The next upgrade costs cost × 2, which is more than 1 for any cost
        // of at least 1, so the second click opens the tips panel and leaves the level and gems
        // unchanged.
        data.SetPropNum(PropType.Jewel, cost + 1);
        plane.UpgradeOnClick();
        EquipUpgradePanel upgrade = EquipUpgradePanel.Instance;
        Assert.Equal(cost.ToString(), upgrade.upCostTxt.text);
        upgrade.UpgradeOnClick();
        Assert.Equal(1, equip.GetPlaneLevel(1));
        Assert.Equal(1, data.GetPropNum(PropType.Jewel));
        Assert.Equal((cost * 2).ToString(), upgrade.upCostTxt.text);
        Engine.RunFor(2f);
        upgrade.UpgradeOnClick();
        Assert.Equal(PanelType.TipsPanel, UIManager.Instance.CurPanelType);
        Assert.Equal(1, equip.GetPlaneLevel(1));
        Assert.Equal(1, data.GetPropNum(PropType.Jewel));
        TipsPanel.Instance.OnCloseClick();
        Engine.RunFor(1f);
        upgrade.CloseOnClick();
        Engine.RunFor(1f);
        // Selecting an owned plane sets PlaneId, the equipped plane. An unowned plane only sets
        // SelectPlaneId.
        plane.SelectOnClick();
        Assert.Equal(1, equip.PlaneId);

        data.AddPropNum(PropType.Wing_Clip_1_1, 1);
        data.AddPropNum(PropType.Wing_Clip_1_2, 1);
        data.AddPropNum(PropType.Wing_Clip_1_3, 1);
        EquipPage.Instance.WingOnClick();
        Engine.RunFor(1f);
        WingItem wing = Live<WingItem>(w => w.nameText.text == EquipWingData.Instance.GetName(1));
        // With all three wing clips added at once, the wing can be claimed directly.
        wing.GetOnClick();
        Engine.RunFor(3f);
        EquipInfoPanel.Instance.ContinueOnClick();
        Engine.RunFor(1f);
        wing.SelectOnClick();
        Assert.Equal(1, equip.WingId);

        // At the run start the plane (level 1) and wing (level 0) lengthen their power-ups, the
        // linked pair raises the multiplier, and the player wears the wing.
        StartRun();
        GameData game = SingletonBase<GameData>.Instance;
        EquipPlaneData planes = EquipPlaneData.Instance;
        // The plane, at level 1, adds its base value plus one GetPropUp step. The wing, at level 0
        // on the next line, adds only its base value.
        Assert.Equal(BuildSetting.Instance.magnetTime + planes.GetPropValue(1) + planes.GetPropUp(1), game.magnetTime);
        Assert.Equal(BuildSetting.Instance.doubleCoinTime + EquipWingData.Instance.GetPropValue(1), game.doubleCoinTime);
        Assert.Equal(data.ScoreMultiple + planes.GetLinkEffectValue(1), game.ScoreMultiple);
        CharacterInstance player = CharacterShowManager.Instance.GetCharacter();
        // The chosen character's model is parented under the player for the run, and the plane
        // model is switched to its in-game show type.
        Assert.Same(PlayerController.Instance.transform, player.modelTran.parent);
        Assert.True(player.tranControl.wing1.gameObject.activeSelf);
        Assert.Equal(EquipPlaneModel.ShowType.Game, EquipmentMgr.Instance.planeModelTransform.GetComponent<EquipPlaneModel>().showType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClipPropsGoToTheirPlaneOrWingAndSelectionNeedsOwnership()
    {
        LaunchToHome();
        int energy = data.GetPropNum(PropType.Energy);
        data.AddPropNum(PropType.Plane_Clip_3_2, 1);
        // The same clip given twice is listed only once. The second copy is not turned into Energy
        // either, as the check below shows.
        data.AddPropNum(PropType.Plane_Clip_3_2, 1);
        data.AddPropNum(PropType.Wing_Clip_2_3, 1);
        Assert.Equal(new[] { 2 }, equip.GetPlaneClipList(3));
        Assert.Equal(new[] { 3 }, equip.GetWingClipList(2));
        Assert.Empty(equip.GetPlaneClipList(2));
        Assert.Empty(equip.GetWingClipList(3));
        // Clips alone don't give ownership: plane 3 still reports level -1.
        Assert.Equal(-1, equip.GetPlaneLevel(3));
        Assert.Equal(energy, data.GetPropNum(PropType.Energy));

        // A plane not owned is shown as selected but not equipped; a second tap clears the choice.
        BottomPage.Instance.EquipPageOnClick();
        Engine.RunFor(2f);
        PlaneItem plane = Live<PlaneItem>(p => p.nameText.text == EquipPlaneData.Instance.GetName(3));
        plane.SelectOnClick();
        Assert.Equal(3, equip.SelectPlaneId);
        Assert.Equal(0, equip.PlaneId);
        Assert.True(plane.selectImage.activeSelf);
        plane.SelectOnClick();
        Assert.Equal(0, equip.SelectPlaneId);
        Assert.False(plane.selectImage.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARoleIsChosenAndAwakeningCostsCapsules()
    {
        // Setting the furthest city index to 2 makes role 2 selectable, while role 4 stays locked
        // in the next test.
        LaunchWithGuideDone(2);
        BottomPage.Instance.RolePageOnClick();
        Engine.RunFor(2f);
        RolePage page = RolePage.Instance;
        page.Role2OnClick();
        Engine.RunFor(3f);
        Assert.True(page.btnSelect.activeSelf);
        page.SelectOnClick();
        Assert.Equal(2, data.CurRoleId);
        Engine.RunFor(1f);
        // Choosing a role sends the home panel back to the main page.
        Assert.Equal(HomePageType.MainPage, HomePanel.Instance.GetCurHomePageType());

        BottomPage.Instance.RolePageOnClick();
        Engine.RunFor(2f);
        data.SetPropNum(PropType.Capsule, 2);
        page.UpgradeOnClick();
        RoleUpgradePanel panel = RoleUpgradePanel.Instance;
        Assert.True(panel.btnUpgrade.gameObject.activeSelf);
        panel.OnUpgradeClick();
        Assert.Equal(1, data.RoleEffectLevel);
        // The capsules drop by the cost of level 1, and both labels show the new level and the
        // total bonus.
        Assert.Equal(2 - RoleEffectData.Instance.GetCostCount(1), data.GetPropNum(PropType.Capsule));
        Assert.Equal(RoleEffectData.Instance.GetTotalValue(1) + "%", panel.curAddValue.text);
        Assert.Equal("等级：1", page.levelText.text);
        Engine.RunFor(2f);
        panel.OnCloseClick();
        Engine.RunFor(1f);

        StartRun();
        CharacterInstance player = CharacterShowManager.Instance.GetCharacter();
        // The run's character is the selected role, parented under the player and active.
        Assert.Equal(2, player.modelId);
        Assert.Same(PlayerController.Instance.transform, player.modelTran.parent);
        Assert.True(player.modelTran.gameObject.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LockedRolesAndAwakeningsAreRefusedUpToTheLastLevel()
    {
        LaunchWithGuideDone(2);
        BottomPage.Instance.RolePageOnClick();
        Engine.RunFor(2f);
        RolePage page = RolePage.Instance;
        // Role 4 needs the fourth city.
        page.Role4OnClick();
        Engine.RunFor(3f);
        Assert.True(page.btnLock.activeSelf);
        Assert.False(page.btnSelect.activeSelf);

        // Too few capsules: nothing is taken.
        data.SetPropNum(PropType.Capsule, 0);
        page.UpgradeOnClick();
        RoleUpgradePanel panel = RoleUpgradePanel.Instance;
        Assert.True(panel.btnLock.gameObject.activeSelf);
        // The click with no capsules leaves the level at 0.
        panel.OnUpgradeClick();
        Assert.Equal(0, data.RoleEffectLevel);

        // The sixth awakening needs the fourth city, however many capsules there are.
        data.RoleEffectLevel = 5;
        data.SetPropNum(PropType.Capsule, 100);
        // The level and capsules were set directly on the data, so Refresh rebuilds the buttons
        // before they are checked.
        panel.Refresh();
        Assert.True(panel.btnLock.gameObject.activeSelf);
        Assert.False(panel.btnUpgrade.gameObject.activeSelf);

        // The last awakening fills the row.
        data.MaxCityIndex = 4;
        // The city requirement is lifted and the level is set one below the table's row count, so
        // a single upgrade reaches the top.
        data.RoleEffectLevel = RoleEffectData.Instance.GetIDList().Count - 1;
        panel.Refresh();
        panel.OnUpgradeClick();
        Engine.RunFor(2f);
        Assert.True(panel.IsLevelMax());
        Assert.True(panel.btnFull.activeSelf);
        Assert.False(panel.btnUpgrade.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuildingsLevelUpForTheirCostAndTheNextCityUnlocks()
    {
        LaunchWithGuideDone();
        // These amounts are large enough for every upgrade in the first city, and the loop relies
        // on that.
        data.SetPropNum(PropType.Energy, 2000);
        data.SetPropNum(PropType.Crystal, 100);
        BottomPage.Instance.CityPageOnClick();
        Engine.RunFor(2f);
        int buildings = CityUpgradeData.Instance.GetBuildingCount(0);
        int levels = CityUpgradeData.Instance.GetTotalLevel(0);
        for (int i = 1; i <= levels; i++)
        {
            // Each step upgrades whichever active building item is found first, reading its cost
            // from the label.
            BuildingItem item = Live<BuildingItem>(b => b.gameObject.activeInHierarchy);
            int cost = int.Parse(item.countText.text);
            // A building may cost Energy or Crystal, so the drop in their sum equals the cost in
            // either case.
            int paid = data.GetPropNum(PropType.Energy) + data.GetPropNum(PropType.Crystal);
            item.PropOnClick();
            Assert.Equal(cost, paid - data.GetPropNum(PropType.Energy) - data.GetPropNum(PropType.Crystal));
            Assert.Equal(i, data.GetCityTotalLevel());
            // Worked example: the multiplier is one more than the city's total level, so after the
            // third upgrade it is 4.
            Assert.Equal(1 + i, data.ScoreMultiple);
            // Eight seconds let the upgrade play out and any reward panel open. That panel is
            // closed before the next upgrade.
            Engine.RunFor(8f);
            Assert.Equal("x" + data.ScoreMultiple, CityPage.Instance.scoreMultipleText.text);
            if (UIManager.Instance.CurPanelType == PanelType.RewardPanel)
            {
                RewardPanel.Instance.CloseOnClick();
                Engine.RunFor(1f);
            }
        }
        // Every building is at its top level: the second city unlocks, its buildings show and the
        // new role is announced; closing that panel hands out the role's gifts.
        Assert.Equal(1, data.MaxCityIndex);
        Engine.RunFor(3f);
        // The second city shows as many active building items as the first city had buildings.
        Assert.Equal(buildings, Object.FindObjectsOfType<BuildingItem>().Count(b => b.gameObject.activeInHierarchy));
        Assert.Equal(BuildingData.Instance.GetCostCount(Util.GetBuildingId(1, 0, 0)).ToString(), Live<BuildingItem>(b => b.gameObject.activeInHierarchy).countText.text);
        Assert.Equal(PanelType.NewRolePanel, UIManager.Instance.CurPanelType);
        Object.FindObjectOfType<NewRolePanel>().OnCloseClick();
        Engine.RunFor(1f);
        // Closing the new-role panel hands out clip 1 of plane 3 and of wing 2.
        Assert.Contains(1, equip.GetPlaneClipList(3));
        Assert.Contains(1, equip.GetWingClipList(2));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShortOfMaterialsAnAdGrantsThemOrPaysTheUpgrade()
    {
        LaunchWithGuideDone();
        data.SetPropNum(PropType.Energy, 0);
        BottomPage.Instance.CityPageOnClick();
        Engine.RunFor(2f);
        BuildingItem item = Live<BuildingItem>(b => b.gameObject.activeInHierarchy);
        // With no Energy, the building item offers the video button.
        Assert.True(item.btnVideo.activeSelf);
        item.PropOnClick();
        // A plain click with too little Energy opens the materials panel and leaves the level
        // unchanged.
        Assert.Equal(PanelType.CityUpMatPanel, UIManager.Instance.CurPanelType);
        Assert.Equal(0, data.GetCityTotalLevel());
        CityUpMatPanel.Instance.OnAdClick();
        Engine.RunFor(1f);
        // The ad grants the first amount in adGetEnergyCouns and opens a reward panel, which is
        // closed next.
        Assert.Equal(BuildSetting.Instance.adGetEnergyCouns[0], data.GetPropNum(PropType.Energy));
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);
        CityUpMatPanel.Instance.OnCloseClick();
        Engine.RunFor(1f);

        // A watched video pays the upgrade, once the panel it leads to is closed.
        data.SetPropNum(PropType.Energy, 0);
        // Energy is emptied again so that the video upgrade can be seen to cost nothing.
        item.VideoOnClick();
        Engine.RunFor(1f);
        Assert.Equal(PanelType.GetRollChangePanel, UIManager.Instance.CurPanelType);
        GetRollChangePanel.Instance.OnCloseClick();
        // The level is raised as soon as the panel closes, with no frames run, and Energy stays at
        // 0.
        Assert.Equal(1, data.GetCityTotalLevel());
        Assert.Equal(0, data.GetPropNum(PropType.Energy));
        Engine.RunFor(8f);
        Assert.Empty(Engine.Exceptions);
    }
}
