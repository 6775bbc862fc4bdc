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

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
