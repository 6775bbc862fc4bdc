using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a fresh process would: a new data folder (or the one given, for a
/// second launch), no live objects, no SingletonBase instances, then StartScene into GameScene.
/// </summary>
public abstract class GameHarness : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameHarness()
    {
        Engine.LogToConsole = false;
        Restart();
    }

    /// <summary>A new launch on the same data folder, as after quitting the game.</summary>
    protected void Restart()
    {
        Engine.DataPath = dataPath;
        Engine.Reset();
        foreach (Type type in typeof(GameScene).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonBase<>) && !t.ContainsGenericParameters)
                    t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }
        // Static state that a new process starts without: event handlers, the once-a-launch offline check.
        typeof(EventManager).GetField("eventDic", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Collections.Generic.Dictionary<string, Action>());
        typeof(OfflineRewardMgr).GetField("isShow", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }

    /// <summary>Launches and runs frames until the home panel shows.</summary>
    protected void LaunchToHome()
    {
        GameHost.Launch();
        Engine.RunFor(3f);
    }

    protected static bool Open(PanelType type) => UIManager.Instance.OpenPanels.Contains(type);

    /// <summary>
    /// Launches on a save whose guide is done (as GuidePanel's clicks leave it) and whatever else
    /// the test's save holds, then taps Start.
    /// </summary>
    protected void StartRun(Action save = null)
    {
        LaunchToHome();
        PlayerGuideData guide = SingletonBase<PlayerGuideData>.Instance;
        guide.IsFirstEnterGame = guide.IsMainPageStart = guide.IsUnlockTreasure = guide.IsOpenTreasure = guide.IsCityPageUpgrade
            = guide.IsTaskPageGet = guide.IsRolePageChange = guide.IsEquipUpgrade = guide.IsRoleUpgrade = false;
        guide.SaveData();
        save?.Invoke();
        Engine.Quit();
        Restart();
        LaunchToHome();
        Engine.Seed(1);
        MainPage.Instance.StartOnClick();
        Engine.RunFor(1f);
        AnswerFlightOffer();
        Engine.RunFor(1f);
    }

    /// <summary>
    /// The flight offered at a run's start (AutoFlyPanel) is answered as a player would: closed, or
    /// taken where it is free and can't be closed.
    /// </summary>
    protected static void AnswerFlightOffer()
    {
        AutoFlyPanel offer = UnityEngine.Object.FindObjectOfType<AutoFlyPanel>();
        if (offer.BtnClose.gameObject.activeSelf) offer.OnCloseClick();
        else offer.OnFreeClick();
    }

    /// <summary>
    /// The game's robot steers until the condition holds; the checkpoint's lucky wheel is spun as
    /// a player would.
    /// </summary>
    protected static void Drive(Func<bool> done, float seconds = 60)
    {
        PlayerController player = PlayerController.Instance;
        if (player.GetComponent<RobotSetup>() == null) player.gameObject.AddComponent<RobotSetup>();
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < seconds && Engine.Exceptions.Count == 0, Engine.Exceptions.FirstOrDefault()?.ToString() ?? "waited " + seconds + "s in vain");
            if (Open(PanelType.RewardPanel)) RewardPanel.Instance.CloseOnClick();
            else if (Open(PanelType.TurnTablePanel) && TurnTablePanel.Instance.turnTable.turnBtn.interactable) TurnTablePanel.Instance.turnTable.OnTurnClick();
            Engine.RunFor(0.1f);
        }
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
