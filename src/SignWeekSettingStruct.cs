using System;

/// <summary>
/// 签到一天的奖励。An empty iconName shows the prop type's own icon.
/// </summary>
[Serializable]
public struct SignWeekSettingStruct
{
    public PropType propType;
    public int awardCount;
    public string iconName;
}
