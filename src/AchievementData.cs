/// <summary>
/// 成就表。One row per achievement; its tiers run 1..maxLevel and the arrays hold one entry per
/// tier, indexed by the claimed level.
/// </summary>
public class AchievementData : ConfigTable<AchievementData, AchievementData.Row>
{
    public class Row : ConfigRow
    {
        public string achievementType;  //AchievementType的名字，也是存档的key
        public int maxLevel;
        public int[] targetCount;
        public int[] rewardCount;
        public string title;
        public string desc;
        public int experience;
        public PropType rewardType;
    }

    public string GetAchievementType(int id)
    {
        return Row(id).achievementType;
    }

    public int GetMaxLevel(int id)
    {
        return Row(id).maxLevel;
    }

    public int[] GetTargetCountArr(int id)
    {
        return Row(id).targetCount;
    }

    public int[] GetRewardCountArr(int id)
    {
        return Row(id).rewardCount;
    }

    public string GetTitle(int id)
    {
        return Row(id).title;
    }

    public string GetDesc(int id)
    {
        return Row(id).desc;
    }

    public int GetExperience(int id)
    {
        return Row(id).experience;
    }

    public PropType GetRewardType(int id)
    {
        return Row(id).rewardType;
    }
}
