using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The parts of a run met later on: the sky city and back, a turn door, an attack wave.</summary>
public class LaterRunPartsTests : GameHarness
{
    static GameData Data => SingletonBase<GameData>.Instance;
    static PlayerData Save => SingletonBase<PlayerData>.Instance;
    static PlayerController Player => PlayerController.Instance;
    static SceneType Gate => MonoSingletonBase<SpaceController>.Instance.curSceneType;

    /// <summary>The scene of the sections laid ahead of the player.</summary>
    static string[] ScenesAhead() => Object.FindObjectsOfType<Section>().Where(s => s.transform.position.z > Player.transform.position.z)
        .Select(s => SingletonBase<SectionData>.Instance.GetStartSceneType(s.id)).Distinct().ToArray();

    [Fact]
    public void TheSkyCityGateLeadsBackToTheCity()
    {
        StartRun();
        Drive(() => Data.EnterTransferGate == 1);
        Assert.Equal(SceneType.SkyCity, Gate);
        Assert.Equal(new[] { "SkyCity" }, ScenesAhead());
        Drive(() => Data.CurRunSceneType == SceneType.SkyCity, 10);

        // The sky section's speed pad speeds up, the pad before its gate slows down again, and the
        // gate leads back to the city, where the run goes on.
        Drive(() => Data.EnterTransferGate == 2);
        Assert.Equal(SceneType.City, Gate);
        Assert.Equal(PlayerMoveData.Instance.GetCurLevelSpeed(), Player.playerMoveController.moveSpeed);
        Assert.Equal(new[] { "City" }, ScenesAhead());
        float z = Player.transform.position.z;
        Drive(() => Player.transform.position.z > z + 300 || Player.IsDeadState());
        Assert.False(Player.IsDeadState());
        Assert.Equal(SceneType.City, Data.CurRunSceneType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATurnDoorInTheFifthCityLeadsToAnotherCity()
    {
        // A save in the fifth city (single lane), the sky city once visited: its second section
        // (row 30) holds a turn door to one of the other cities.
        StartRun(() => { Save.CurCityIndex = Save.MaxCityIndex = 4; Save.SkyCount = Save.SkyGameCount = 1; });
        Drive(() => Data.EnterTransferGate == 1);
        SceneType target = Gate;
        Assert.Contains(target, new[] { SceneType.City2, SceneType.City3, SceneType.City4 });
        Assert.Equal(1, Save.DoorCount);
        Assert.Equal(new[] { target.ToString() }, ScenesAhead());
        float z = Player.transform.position.z;
        Drive(() => Player.transform.position.z > z + 300 || Player.IsDeadState());
        Assert.False(Player.IsDeadState());
        Assert.Equal(target, Data.CurRunSceneType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheWaveFromAHitMonsterKnocksOutTheNextOne()
    {
        StartRun();
        // The third section (row 3, item group 4) holds two monsters in the centre lane, 12 apart:
        // the player runs into the first, and its attack wave reaches the second ahead of the player.
        MonsterObs first = null;
        Drive(() => (first = Object.FindObjectsOfType<MonsterObs>().Where(m => m.gameObject.activeInHierarchy && m.transform.position.z > Player.transform.position.z)
            .OrderBy(m => m.transform.position.z).FirstOrDefault()) != null);
        float secondZ = first.transform.position.z + 12;
        Drive(() => Data.HitMonster == 1);
        for (int i = 0; i < 30 && Data.HitMonster == 1; i++) Engine.Step();
        Assert.Equal(2, Data.HitMonster);
        Assert.True(Player.transform.position.z < secondZ - 2, "hit at " + Player.transform.position.z);
        Assert.Empty(Engine.Exceptions);
    }
}
