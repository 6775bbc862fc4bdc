using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;

/// <summary>Power-ups and gates, pause and resume, revive, and the results of a run.</summary>
public class RunRulesTests : GameHarness
{
    readonly ITestOutputHelper output;
    public RunRulesTests(ITestOutputHelper output) { this.output = output; }

    static GameData Data => SingletonBase<GameData>.Instance;
    static PlayerData Save => SingletonBase<PlayerData>.Instance;
    static PlayerController Player => PlayerController.Instance;

    /// <summary>The player runs into the item: a trigger contact from the item's own collider.</summary>
    static void Touch(ItemBase item)
    {
        string tag = item is ObstacleBase ? "ItemObs" : "ItemProp";
        Engine.SendTrigger(item.GetComponentsInChildren<Collider>().First(c => c.CompareTag(tag)), Player.gameObject);
    }

    /// <summary>The nearest live item of that kind ahead of the player, if any.</summary>
    static T Next<T>() where T : ItemBase => Object.FindObjectsOfType<T>()
        .Where(i => i.gameObject.activeInHierarchy && i.transform.position.z > Player.transform.position.z + 1).OrderBy(i => i.transform.position.z).FirstOrDefault();

    /// <summary>The nearest item of that kind ahead, running until one comes.</summary>
    static T Ahead<T>(float seconds = 20) where T : ItemBase
    {
        Until(() => Next<T>() != null, seconds);
        return Next<T>();
    }

    /// <summary>Runs frames until the condition holds (failing after the given game time).</summary>
    static void Until(Func<bool> done, float seconds = 15)
    {
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < seconds, "waited " + seconds + "s in vain");
            Engine.RunFor(0.1f);
        }
    }

    /// <summary>Hits an obstacle (unless something already did) and lets the fall land: the revive offer opens.</summary>
    static void Die()
    {
        if (!Player.IsDeadState())
            Touch(Ahead<ObstacleBase>());
        Until(() => Open(PanelType.RebornPanel), 5);
    }

    /// <summary>Whether the effect an offer describes (its slot text) is running.</summary>
    static bool Running(string desc) => desc switch
    {
        "吸附周围能量币" => Data.IsMagnet,
        "抵挡伤害1次" => Data.IsProtectShield,
        "获得双倍能量币" => Data.IsDoubleCoin,
        "获得双倍积分" => Data.IsDoubleScore,
        _ => throw new ArgumentException(desc),
    };

    void Dump()
    {
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }

    [Fact]
    public void PowerUpsCountDownOnTheHudAndEnd()
    {
        // The second game's start (the tutorial run behind) offers a free flight, which the player
        // takes: it lifts the player over the road, where the timed effects taken count down on the
        // HUD and end.
        StartRun(() => Save.GameCount = 1);
        PlayerPropControl props = Player.playerPropController;
        GameUIPanel ui = GameUIPanel.Instance;
        int multiple = Data.ScoreMultiple;
        Assert.True(Data.IsAircraft);
        Assert.False(Data.IsPause || Open(PanelType.AutoFlyPanel));
        props.StartMagnet();
        props.StartDoubleCoin(false);
        props.StartDoubleScore();
        Assert.Equal(multiple * 2, Data.ScoreMultiple);
        Engine.RunFor(3f);
        Assert.True(Data.IsAircraft && ui.aircraftGo.activeSelf && ui.magnetGo.activeSelf && ui.doubleCoinGo.activeSelf && ui.doubleScoreGo.activeSelf);
        Assert.InRange(int.Parse(ui.magnetTimeTxt.text), 1, 9);
        Assert.InRange(ui.magnetFillImg.fillAmount, 0.1f, 0.9f);
        Until(() => !Data.IsAircraft && !Data.IsMagnet && !Data.IsDoubleCoin && !Data.IsDoubleScore);
        Assert.False(ui.aircraftGo.activeSelf || ui.magnetGo.activeSelf || ui.doubleCoinGo.activeSelf || ui.doubleScoreGo.activeSelf);
        Assert.False(Data.IsAircraft || Data.IsMagnet || Data.IsDoubleCoin || Data.IsDoubleScore);
        Assert.Equal(multiple, Data.ScoreMultiple);
        Engine.RunFor(1.5f);
        Assert.Equal(PlayerMoveController.PlayerMoveState.Run, Player.playerMoveController.playerState);

        // The shield counts down, shining in its last three seconds, and absorbs one hit.
        props.StartProtectShield();
        Until(() => ui.sheildFillImg.fillAmount < 0.25f);
        Assert.True(ui.sheildGo.activeSelf);
        Touch(Ahead<ObstacleBase>());
        Assert.False(Data.IsProtectShield || ui.sheildGo.activeSelf || Player.IsDeadState());

        // A checkpoint speeds the run up and, with the build's lucky wheel switched off, offers
        // three rewards; the run waits on the choice.
        int checkPoints = Data.GoThroughCheckPoint;
        CheckPointProp checkPoint = Ahead<CheckPointProp>();
        BuildSetting.Instance.isOpenTurnTable = false;
        Touch(checkPoint);
        BuildSetting.Instance.isOpenTurnTable = true;
        Assert.Equal(checkPoints + 1, Data.GoThroughCheckPoint);
        Assert.True(Open(PanelType.ADReward3Panel) && Data.IsPause);
        ADReward3Panel.Instance.OnReward1Click(1);
        Engine.RunFor(1f);
        Assert.True(Open(PanelType.RewardPanel));
        RewardPanel.Instance.CloseOnClick();
        Engine.Step();
        Assert.False(Data.IsPause);
        Assert.True(Running(ADReward3Panel.Instance.desc1Txt.text));

        // The two-effect offer: a watched video grants both.
        UIManager.Instance.ShowPanel(PanelType.ADReward2Panel);
        Assert.True(Data.IsPause);
        ADReward2Panel.Instance.VideoGetClick();
        Engine.RunFor(1f);
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);
        if (Open(PanelType.GetRollChangePanel)) Object.FindObjectOfType<GetRollChangePanel>().OnCloseClick();
        Engine.RunFor(0.5f);
        Assert.False(Data.IsPause || Open(PanelType.ADReward2Panel) || Open(PanelType.RewardPanel));
        Assert.True(Running(ADReward2Panel.Instance.desc1Txt.text) && Running(ADReward2Panel.Instance.desc2Txt.text));

        // Closing either offer without taking anything lets the run go on.
        foreach (BasePanel offer in new BasePanel[] { ADReward3Panel.Instance, ADReward2Panel.Instance })
        {
            UIManager.Instance.ShowPanel(offer.panelType);
            Engine.RunFor(1f);
            Assert.True(Data.IsPause);
            offer.OnCloseClick();
            Engine.RunFor(1f);
            Assert.False(Data.IsPause || Open(offer.panelType));
        }

        Dump();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseStopsTheRunAndResumeGoesOn()
    {
        StartRun();
        PlayerSettingData settings = SingletonBase<PlayerSettingData>.Instance;
        GameUIPanel.Instance.PauseOnClick();
        Engine.RunFor(1f);
        float z = Player.transform.position.z, score = Data.ScoreCount;
        Engine.RunFor(2f);
        Assert.Equal(z, Player.transform.position.z);
        Assert.Equal(score, Data.ScoreCount);

        PausePanel pause = Object.FindObjectOfType<PausePanel>();
        pause.musicToggle.isOn = false;
        pause.soundToggle.isOn = false;
        Assert.False(settings.MusicState || settings.SoundState || AudioManager.Instance.IsMusicAudible);
        int sounds = AudioManager.Instance.playedSounds.Count;
        pause.ContinueOnClick();
        Assert.Equal(sounds, AudioManager.Instance.playedSounds.Count);
        Engine.RunFor(0.5f);
        Assert.False(Open(PanelType.PausePanel));
        Assert.True(Player.transform.position.z > z && Data.ScoreCount > score);

        GameUIPanel.Instance.PauseOnClick();
        Engine.RunFor(1f);
        Assert.False(pause.musicToggle.isOn || pause.soundToggle.isOn);
        Dump();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RevivePaysGemsOrHonoursTheAd()
    {
        StartRun();
        Die();
        Assert.True(Player.IsDeadState());

        // By ad: the watched video revives the run.
        Engine.RunFor(1.5f);
        GameHost.Tap("RebornPanel.OnAdRebornClick");
        Engine.RunFor(1f);
        if (Open(PanelType.GetRollChangePanel)) Object.FindObjectOfType<GetRollChangePanel>().OnCloseClick();
        Engine.RunFor(1f);
        Assert.False(Player.IsDeadState() || Data.IsDead);
        float z = Player.transform.position.z;
        Engine.RunFor(1f);
        Assert.True(Player.transform.position.z > z);

        // By gems, once the revive flight has landed: the price is paid and the paid count is kept.
        Until(() => !Data.IsAircraft);
        Save.AddPropNum(PropType.Jewel, 1000);
        int gems = Save.GetPropNum(PropType.Jewel);
        Die();
        RebornPanel reborn = Object.FindObjectOfType<RebornPanel>();
        int price = Math.Min(Save.playerData.rebornInfo.loginTime, RebornPanel.maxLoginDay);
        Until(() => reborn.costRebornBtn.gameObject.activeSelf, 4);
        Assert.Equal(price.ToString(), reborn.costBtnTxt.text);
        GameHost.Tap("RebornPanel.OnCostRebornClick");
        Engine.RunFor(1f);
        Assert.False(Player.IsDeadState() || Open(PanelType.RebornPanel));
        Assert.Equal(gems - price, Save.GetPropNum(PropType.Jewel));
        Assert.Equal(1, Save.playerData.rebornInfo.costRebornTime);
        Dump();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResultsShowAndSaveScoreRecordEnergyAndTier()
    {
        // A save whose record sits just under the silver tier, with a high multiplier from its
        // buildings and 30 monster hits carried towards the next chest (50 make one).
        StartRun(() => { Save.ScoreRecord = 1990; Save.ScoreMultiple = 50; Save.HitMonster = 30; });
        int energyBefore = Save.GetPropNum(PropType.Energy);
        Engine.RunFor(2f);
        Die();
        int score = Mathf.RoundToInt(Data.ScoreCount), energy = Data.EnergyCount;
        Until(() => Open(PanelType.ScorePanel), 10);
        Assert.False(Open(PanelType.GameUIPanel));
        output.WriteLine($"score {score} energy {energy}");
        Assert.True(score > 2000);
        Until(() => Open(PanelType.NewDanPanel), 3);
        Assert.Equal("晋升到白银段位！", NewDanPanel.Instance.titleTxt.text);
        Engine.RunFor(3f);
        ScorePanel panel = ScorePanel.Instance;
        Assert.Equal(score.ToString(), panel.scoreRecordText.text);
        Assert.Equal(energy.ToString(), panel.energyText.text);
        Assert.Equal("30/50", panel.treasureSliderTxt.text);

        Object.FindObjectOfType<CashLuckyRewardPanel>().OnCloseClick();
        panel.HomeOnClick();
        Engine.RunFor(1f);
        Assert.Equal(new[] { PanelType.HomePanel }, UIManager.Instance.OpenPanels);
        Assert.Equal(score.ToString(), MainPage.Instance.scoreRecordText.text);
        Dump();
        Assert.Empty(Engine.Exceptions);

        Engine.Quit();
        Restart();
        LaunchToHome();
        Assert.Equal(score, Save.ScoreRecord);
        Assert.Equal(energyBefore + energy, Save.GetPropNum(PropType.Energy));
        Assert.Equal(30, Save.HitMonster);
    }

    [Fact]
    public void AChestEarnedOnTheResultsLetsTheBarFillOnOnceThePopupsClose()
    {
        // 30 hits carried and 45 in this run make a chest of 50 with the rest left over; the bar
        // fills on with the rest once the new-chest and lucky-bag popups are gone.
        StartRun(() => Save.HitMonster = 30);
        Data.HitMonster = 45;
        Die();
        Until(() => Open(PanelType.NewTreasurePanel), 15);
        Assert.Equal("50/50", ScorePanel.Instance.treasureSliderTxt.text);
        Until(() => !Open(PanelType.NewTreasurePanel), 3);
        Object.FindObjectOfType<CashLuckyRewardPanel>().OnCloseClick();
        Engine.RunFor(2f);
        Assert.True(Save.HitMonster > 0);
        Assert.Equal(Save.HitMonster + "/50", ScorePanel.Instance.treasureSliderTxt.text);
        Dump();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheFirstGateLeadsToTheSkyCityWhereTheSpeedPadSpeedsUp()
    {
        StartRun();
        Drive(() => Data.EnterTransferGate == 1);
        Assert.Equal(SceneType.SkyCity, MonoSingletonBase<SpaceController>.Instance.curSceneType);
        Assert.Equal((1, 1, 0), (Save.SkyCount, Save.SkyGameCount, Save.DoorCount));
        Drive(() => Player.playerMoveController.moveSpeed == PlayerMoveData.Instance.skySpeed, 20);
        Dump();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeFromPauseEndsTheRunOnTheResults()
    {
        StartRun();
        // Home from the pause menu ends the run on the results, then the home screen alone.
        GameUIPanel.Instance.PauseOnClick();
        Engine.RunFor(0.5f);
        Object.FindObjectOfType<PausePanel>().HomeOnClick();
        Engine.RunFor(1f);
        Assert.False(Data.IsRunning);
        Assert.Equal(new[] { PanelType.ScorePanel }, UIManager.Instance.OpenPanels.Where(p => p != PanelType.CashLuckyRewardPanel));
        if (Open(PanelType.CashLuckyRewardPanel)) Object.FindObjectOfType<CashLuckyRewardPanel>().OnCloseClick();
        Engine.RunFor(5f);
        ScorePanel.Instance.HomeOnClick();
        Engine.RunFor(1f);
        Assert.Equal(new[] { PanelType.HomePanel }, UIManager.Instance.OpenPanels);
        Dump();
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PaidRevivesAreCountedPerDayUpToTheLimit()
    {
        // A save that paid for three revives today: the count is kept across launches and the gem
        // offer no longer shows.
        StartRun(() => { Save.playerData.rebornInfo.costRebornTime = 3; Save.playerData.rebornInfo.lastEnterTime = DateTime.Now; });
        Assert.Equal(3, Save.playerData.rebornInfo.costRebornTime);
        int login = Save.playerData.rebornInfo.loginTime;
        Die();
        Engine.RunFor(5f);
        Assert.False(Object.FindObjectOfType<RebornPanel>().costRebornBtn.gameObject.activeSelf);

        // On a new day the count starts again and the login days go up.
        Save.playerData.rebornInfo.lastEnterTime = DateTime.Now.AddDays(-1);
        Save.SaveData();
        Engine.Quit();
        Restart();
        LaunchToHome();
        Assert.Equal(0, Save.playerData.rebornInfo.costRebornTime);
        Assert.Equal(login + 1, Save.playerData.rebornInfo.loginTime);
        Dump();
        Assert.Empty(Engine.Exceptions);
    }
}
