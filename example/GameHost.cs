using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of the start. Unity would load StartScene and GameScene from their scene files;
/// those are not written, so this builds them: StartScene holds its StartScene component, and
/// GameScene holds the scene objects whose inspector fields and children the scene would give
/// (blank placeholders from the engine stand-in) and the GameScene start class.
/// </summary>
public static class GameHost
{
    static readonly string[] gameSceneObjects =
    {
        "LoadingPanel", "WaitForPanel", "UIManager", "SceneParticleController", "CreateSectionManager", "BgCamera",
        "BuildingManager", "CityController", "PSController", "CharacterShowManager", "HandPanel", "GuidePanel",
        "LightController", "TreasureBox",
    };

    /// <summary>The start's --robot: the player carries RobotSetup, which turns it into a test bot.</summary>
    public static bool Robot;

    /// <summary>
    /// The panel prefabs' labels that carry a key of the localisation table (LocalizationText): the
    /// home screen's start, rank, shop and settings buttons, the settings panel's title and switches.
    /// </summary>
    static readonly Dictionary<string, (string path, string key)[]> localisedLabels = new Dictionary<string, (string, string)[]>
    {
        ["HomePanel"] = new[] { ("mainPage/btnStart/Text", "start"), ("mainPage/btnRank/Text", "rank"), ("topPage/btnShop/Text", "shop"), ("topPage/btnSetting/Text", "setting") },
        ["SettingPanel"] = new[] { ("Title", "setting"), ("musicToggle/Label", "music"), ("soundToggle/Label", "sound") },
    };

    /// <summary>Loads StartScene; GameScene is built when the game loads it.</summary>
    public static void Launch()
    {
        Engine.SceneBuilders["GameScene"] = BuildGameScene;
        Engine.FrameUpdated -= OnPanelsBuilt;
        Engine.FrameUpdated += OnPanelsBuilt;
        // Entries of the panel prefabs' inspector lists: a week of sign-in days, the shop's gifts
        // and their award slots, the tiers on the rank rules.
        Engine.PlaceholderListCounts["SignWeekPanel.signWeekItems"] = 7;
        Engine.PlaceholderListCounts["ShopPanel.shopItems"] = 3;
        Engine.PlaceholderListCounts["ShopItem.rewardItems"] = 2;
        Engine.PlaceholderListCounts["RankRulePanel.itemList"] = 6;
        // Each city holds its three buildings, and each building one upgrade stage a level (max 3).
        Engine.PlaceholderListCounts["CityItem.itemList"] = 3;
        Engine.PlaceholderListCounts["PartItem.itemList"] = 3;
        // A star a level of a plane or wing (max level 5); the effects a role can hold (up to 3), the
        // awakening levels and the tier titles of the awakening panel.
        Engine.PlaceholderListCounts["PlaneItem.starList"] = 5;
        Engine.PlaceholderListCounts["WingItem.starList"] = 5;
        Engine.PlaceholderListCounts["EquipUpgradePanel.starList"] = 5;
        Engine.PlaceholderListCounts["RolePage.itemList"] = 3;
        Engine.PlaceholderListCounts["RoleUpgradePanel.awakenItems"] = 15;
        Engine.PlaceholderListCounts["RoleUpgradePanel.titleGos"] = 3;
        // The daily tasks' three chests and two award slots, the offline award's energy and gem
        // slots, the achievement box's icon for each prop type.
        Engine.PlaceholderListCounts["DailyTaskPanel.boxList"] = 3;
        Engine.PlaceholderListCounts["DailyTaskPanel.rewardList"] = 2;
        Engine.PlaceholderListCounts["OfflinePanel.rewardItems"] = 2;
        Engine.PlaceholderListCounts["AchievementPage.rewardIcons"] = 4;
        // The task page's tab objects are its two pages.
        Engine.PlaceholderLinks["TaskPage.mainLineGO"] = "mainLinePage";
        Engine.PlaceholderLinks["TaskPage.achievementGO"] = "achievementPage";
        // The reward wheels' slots (six on the lucky and cash wheels, eight on the free-toy wheel),
        // the three toys to collect, the chest bar's four slots, the cash wheel's two boxes (locked,
        // ready, opened) and the rings of lamps round the wheels and reward popups.
        Engine.PlaceholderListCounts["TurnTable.turnTableItems"] = 6;
        Engine.PlaceholderListCounts["CashTurnTable.turnTableItems"] = 6;
        Engine.PlaceholderListCounts["CashTurnTablePanel.cashTurnTableItems"] = 6;
        Engine.PlaceholderListCounts["CashTurnTablePanel.cashLotteryItems"] = 6;
        Engine.PlaceholderListCounts["CashTurnTablePanel.box1State"] = 3;
        Engine.PlaceholderListCounts["CashTurnTablePanel.box2State"] = 3;
        Engine.PlaceholderListCounts["FreeToyPanel.freeToyLotteries"] = 8;
        Engine.PlaceholderListCounts["FreeToyPanel.freeToyItems"] = 3;
        Engine.PlaceholderListCounts["TreasureBox.boxItems"] = 4;
        Engine.PlaceholderListCounts["OpenTreasurePanel.itemGoEffs"] = 2;
        Engine.PlaceholderListCounts["RewardPanel.rewardList"] = 2;
        foreach (string lamps in new[] { "CashTurnTablePanel.leftLights", "CashTurnTablePanel.rightLights", "FreeToyPanel.leftLights",
            "FreeToyPanel.rightLights", "GoCashTurnTablePanel.lights", "CashReward1Panel.lights", "CashReward2Panel.lights",
            "CashLuckyRewardPanel.lights", "GetRollChangePanel.lights" })
            Engine.PlaceholderListCounts[lamps] = 8;
        // The player model's animator controller, and the parts of the run's prefabs that physics reaches.
        Engine.AnimatorTransitions = playerAnimator;
        Engine.PrefabMade = ShapePrefab;
        // Items take the first user layer (8): the game's ground rays look at layer 9, which holds no collider here.
        LayerMask.NameToLayer("Item");
        new GameObject("StartScene").AddComponent<StartScene>();
    }

    /// <summary>
    /// The player model's animator controller (an editor asset): the states AnimatorStateCallBack
    /// reads (AnimatorNameDefine), reached by AnimatorManager's triggers and bools or after a clip.
    /// </summary>
    static readonly List<(string, string, string)> playerAnimator = new List<(string, string, string)>
    {
        ("", "IsDead", "BaseLayer.dead"),
        ("", "idleTrigger", "BaseLayer.idle"),
        ("BaseLayer.idle", "ShowTrigger", "BaseLayer.show"),
        ("BaseLayer.show", "2", "BaseLayer.idle"),
        ("BaseLayer.idle", "IsStartRun", "BaseLayer.run"),
        ("BaseLayer.show", "IsStartRun", "BaseLayer.run"),
        ("", "JumpTrigger", "BaseLayer.jump"),
        ("BaseLayer.jump", "IsGround", "BaseLayer.jumpLand"),
        ("BaseLayer.jumpDown", "IsGround", "BaseLayer.jumpLand"),
        ("BaseLayer.jumpLand", "0.2", "BaseLayer.run"),
        ("", "RollTrigger", "BaseLayer.roll"),
        ("", "QuickRoll", "BaseLayer.quickRoll"),
        ("BaseLayer.roll", "0.8", "BaseLayer.run"),
        ("BaseLayer.quickRoll", "0.8", "BaseLayer.run"),
        ("BaseLayer.run", "IsFallDown", "BaseLayer.fallDown"),
        ("BaseLayer.roll", "IsFallDown", "BaseLayer.fallDown"),
        ("BaseLayer.fallDown", "!IsFallDown", "BaseLayer.run"),
        ("", "PreFlyTrigger", "BaseLayer.fly.preFly"),
        ("BaseLayer.fly.preFly", "FlyTrigger", "BaseLayer.fly.fly"),
        ("BaseLayer.fly.preFly", "1.1", "BaseLayer.fly.fly"),
        ("", "LastFlyTrigger", "BaseLayer.fly.lastFly"),
        ("BaseLayer.fly.lastFly", "0.5", "BaseLayer.jumpDown"),
    };

    /// <summary>
    /// Panels get their localised labels. Items get a trigger box on the Item layer: props tagged
    /// ItemProp; obstacles tagged ItemObs, a low barrier to jump (with the JumpCheck box above it), a
    /// tall one to roll under (RollObstacle), a bus too high to jump. Roads get their end point and
    /// the trigger boxes at either end that SectionCheck is told of. The attack wave (AttackCheck)
    /// gets its box and a kinematic body.
    /// </summary>
    static void ShapePrefab(GameObject prefab)
    {
        if (localisedLabels.TryGetValue(prefab.name, out var labels))
        {
            foreach (var (path, key) in labels)
            {
                LocalizationText label = prefab.transform.Find(path).gameObject.AddComponent<LocalizationText>();
                label.text = label.GetComponent<UnityEngine.UI.Text>();
                label.localizationStr = key;
            }
        }
        // The guide's triggers, a prefab an input type (GuideProp_Up...), span the road up to a jump's height.
        if (prefab.name.StartsWith("GuideProp_"))
            prefab.AddComponent<GuideProp>().inputType = Enum.Parse<PlayerInputType>(prefab.name.Substring(10));
        ItemBase item = prefab.GetComponents<ItemBase>().FirstOrDefault();
        int itemLayer = LayerMask.NameToLayer("Item");
        if (item is GuideProp)
            Box(prefab, "Collider", "ItemProp", itemLayer, new Vector3(0, 2, 0), new Vector3(6, 4, 1));
        else if (item is PropBase)
            Box(prefab, "Collider", "ItemProp", itemLayer, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1));
        else if (item is RollObstacle)
            Box(prefab, "AboveBoxClider", "ItemObs", itemLayer, new Vector3(0, 1, 0), new Vector3(1.8f, 2, 0.5f));
        else if (item is MovingObs)
            Box(prefab, "FrontBoxClider", "ItemObs", itemLayer, new Vector3(0, 1.5f, 2), new Vector3(1.8f, 3, 4));
        else if (item is ObstacleBase)
        {
            Box(prefab, "FrontBoxClider", "ItemObs", itemLayer, new Vector3(0, 0.3f, 0), new Vector3(1.8f, 0.6f, 0.5f));
            Box(prefab, "JumpCheck", "Untagged", 0, new Vector3(0, 2, 0), new Vector3(1.8f, 2.6f, 0.5f)).gameObject.AddComponent<JumpCheck>();
        }
        else if (SectionSettingData.Instance.turnRoadNameArr.Contains(prefab.name))
        {
            prefab.GetComponent<RoadBase>().endPointTran.localPosition = new Vector3(0, 0, 43.8f);
            Box(prefab, "EnterRoadCollider", "EnterRoadCollider", 0, new Vector3(0, 7, 0.5f), new Vector3(6, 14, 1));
            Box(prefab, "LeaveRoadCollider", "LeaveRoadCollider", 0, new Vector3(0, 7, 43.3f), new Vector3(6, 14, 1));
        }
        else if (prefab.GetComponents<AttackCheck>().Length > 0)
        {
            // The attack wave sent ahead after a monster is hit: a lane-wide trigger box its kinematic body carries.
            BoxCollider box = prefab.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(1.8f, 2, 1);
            Rigidbody body = prefab.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
        }
    }

    static BoxCollider Box(GameObject prefab, string name, string tag, int layer, Vector3 center, Vector3 size)
    {
        GameObject child = prefab.transform.Find(name).gameObject;
        child.tag = tag;
        child.layer = layer;
        BoxCollider box = child.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        return box;
    }

    static void BuildGameScene()
    {
        foreach (string name in gameSceneObjects)
        {
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(name));
            go.name = name;
            go.SetActive(true);
        }
        new GameObject("GameScene").AddComponent<GameScene>();
    }

    /// <summary>
    /// Once GameScene has built the panels (the home panel shows), its labels take the build's
    /// language, and with --robot the player gets RobotSetup.
    /// </summary>
    static void OnPanelsBuilt()
    {
        if (Object.FindObjectOfType<HomePanel>() == null) return;
        Engine.FrameUpdated -= OnPanelsBuilt;
        foreach (LocalizationText label in UIManager.Instance.GetComponentsInChildren<LocalizationText>(true))
            label.ApplyLocalization(BuildSetting.Instance.languageType);
        if (Robot) PlayerController.Instance.gameObject.AddComponent<RobotSetup>();
    }

    /// <summary>
    /// A player's tap: calls the handler "Type.Method" on the live component of that type, as its
    /// button would.
    /// </summary>
    public static void Tap(string handler)
    {
        string[] parts = handler.Split('.');
        Type type = typeof(GameScene).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no type " + parts[0]);
        Object target = Object.FindObjectOfType(type) ?? throw new InvalidOperationException(parts[0] + " is not open");
        MethodInfo method = type.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new ArgumentException("no handler " + handler);
        method.Invoke(target, method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray());
    }
}
