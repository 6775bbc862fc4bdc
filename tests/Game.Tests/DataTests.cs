/*
 * Finds every settings and table class in the game assembly by reflection and checks that each one
 * loads. Settings classes are ScriptableObject types with a public static Instance. Table classes
 * are concrete subclasses of ConfigTable<,>. Each group's count must equal the number of files in
 * its resource folder (Config, or the .json files in Data). Each setting must have a non-null
 * Instance, and each table is initialized and must report at least one row. The engine must also
 * record no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Every shipped table and settings asset loads through its own class, so a malformed file fails here.</summary>
public class DataTests : GameHarness
{
    [Fact]
    public void EveryTableAndSettingsAssetLoads()
    {
        Type[] types = typeof(GameScene).Assembly.GetTypes();
        Type[] settings = types.Where(t => typeof(ScriptableObject).IsAssignableFrom(t)
            && t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static) != null).ToArray();
        Assert.Equal(Directory.GetFiles(Path.Combine(Engine.ResourcesPath, "Config")).Length, settings.Length);
        foreach (Type type in settings)
            Assert.True(type.GetProperty("Instance").GetValue(null) != null, type.Name);

        Type[] tables = types.Where(t => !t.IsAbstract && t.BaseType is { IsGenericType: true } b
            && b.GetGenericTypeDefinition() == typeof(ConfigTable<,>)).ToArray();
        Assert.Equal(Directory.GetFiles(Path.Combine(Engine.ResourcesPath, "Data"), "*.json").Length, tables.Length);
        foreach (Type type in tables)
        {
            // The table's direct base is the closed ConfigTable<,> type, so Instance is looked up
            // on the base one step above it.
            object table = type.BaseType.BaseType.GetProperty("Instance").GetValue(null);
            type.GetMethod("JustInit").Invoke(table, null);
            Assert.True((int)type.GetMethod("GetDataRow").Invoke(table, null) > 0, type.Name);
        }
        Assert.Empty(Engine.Exceptions);
    }
}
