using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 成就持久存储类. Counts and claimed tiers are kept per achievement type name.
/// </summary>
public class AchievementDataParam
{
    /// <summary>
    /// 成就等级 is a row id of the achievement level table, which starts at 1.
    /// </summary>
    public int level = 1;
    public int experience;
    public Dictionary<string, int> countDic = new Dictionary<string, int>();
    public Dictionary<string, int> levelDic = new Dictionary<string, int>();
}

/// <summary>
/// Every count or tier change of a type sends the event "Achievement_" + type, which the
/// achievement items listen to.
/// </summary>
public class PlayerAchievementData : IJsonData<PlayerAchievementData>
{
    public AchievementDataParam achievementData;

    public PlayerAchievementData()
    {
        string json = InitData("PlayerAchievementData", true, false);
        achievementData = JsonConvert.DeserializeObject<AchievementDataParam>(json);
    }

    public Action<int> LevelChange;
    public Action<int> ExperienceChange;

    public int Level
    {
        get { return achievementData.level; }
        set
        {
            achievementData.level = value;
            LevelChange?.Invoke(value);
        }
    }

    public int Experience
    {
        get { return achievementData.experience; }
        set
        {
            achievementData.experience = value;
            ExperienceChange?.Invoke(value);
        }
    }

    /// <summary>
    /// A type with no entry reads as 0.
    /// </summary>
    public int GetCount(string achievementType)
    {
        int count;
        achievementData.countDic.TryGetValue(achievementType, out count);
        return count;
    }

    public void SetCount(string achievementType, int count)
    {
        achievementData.countDic[achievementType] = count;
        EventManager.Send("Achievement_" + achievementType);
    }

    public void AddCount(string achievementType, int count)
    {
        SetCount(achievementType, GetCount(achievementType) + count);
    }

    /// <summary>
    /// The number of tiers claimed; a type with no entry reads as 0.
    /// </summary>
    public int GetLevel(string achievementType)
    {
        int level;
        achievementData.levelDic.TryGetValue(achievementType, out level);
        return level;
    }

    public void AddLevel(string achievementType, int level)
    {
        achievementData.levelDic[achievementType] = GetLevel(achievementType) + level;
        EventManager.Send("Achievement_" + achievementType);
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(achievementData));
    }
}
