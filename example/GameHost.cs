using System;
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
    };

    /// <summary>Loads StartScene; GameScene is built when the game loads it.</summary>
    public static void Launch()
    {
        Engine.SceneBuilders["GameScene"] = BuildGameScene;
        new GameObject("StartScene").AddComponent<StartScene>();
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
