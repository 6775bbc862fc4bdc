/*
 * Routes achievement progress into PlayerAchievementData: a type given as a string is parsed into
 * AchievementType, then the two score types overwrite the stored count while every other type adds
 * to it.
 */
using System;


public class AchievementCheckManager : SingletonBase<AchievementCheckManager>
{
    public void Check(string achievementType, int count)
    {
        // Enum.Parse throws for a name that matches no AchievementType member, so callers must
        // pass exact member names.
        Check((AchievementType)Enum.Parse(typeof(AchievementType), achievementType), count);
    }

    public void Check(AchievementType achievementType, int count)
    {
        switch (achievementType)
        {
            case AchievementType.HistoryScore:
            case AchievementType.MaxScore:
                PlayerAchievementData.Instance.SetCount(achievementType.ToString(), count);
                break;
            default:
                PlayerAchievementData.Instance.AddCount(achievementType.ToString(), count);
                break;
        }
    }
}
