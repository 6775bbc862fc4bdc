/// <summary>
/// 成就等级表。Row id is the achievement level; experience is what that level needs, and the
/// reward is granted on reaching it.
/// </summary>
public class AchievementExperienceData : ConfigTable<AchievementExperienceData, AchievementExperienceData.Row>
{
    public class Row : ConfigRow
    {
        public int experience;
        public PropType rewardType;
        public int rewardCount;
    }

    public int GetExperience(int level)
    {
        return Row(level).experience;
    }

    public PropType GetRewardType(int level)
    {
        return Row(level).rewardType;
    }

    public int GetRewardCount(int level)
    {
        return Row(level).rewardCount;
    }
}
