using System.Collections.Generic;

/// <summary>
/// 角色觉醒表。Row id is the awakening level, 1..n. Callers also ask for level 0 and for the
/// level after the last one: the total is then 0 or the sum of all levels, and the per-level
/// values are 0.
/// </summary>
public class RoleEffectData : ConfigTable<RoleEffectData, RoleEffectData.Row>
{
    public class Row : ConfigRow
    {
        public int addValue;  //本级加成百分比
        public int cityLevel;  //需要的城市等级(MaxCityIndex + 1)
        public int costCount;  //需要的觉醒胶囊
        public string iconName;
    }

    /// <summary>
    /// 累计加成百分比 of the levels 1..level.
    /// </summary>
    public int GetTotalValue(int level)
    {
        int total = 0;
        foreach (Row row in Rows.Values)
        {
            if (row.id <= level)
            {
                total += row.addValue;
            }
        }
        return total;
    }

    public string GetIconName(int id)
    {
        return Row(id).iconName;
    }

    public int GetAddValue(int id)
    {
        return Row(id).addValue;
    }

    public int GetCityLevel(int id)
    {
        Row row;
        return Rows.TryGetValue(id, out row) ? row.cityLevel : 0;
    }

    public int GetCostCount(int id)
    {
        Row row;
        return Rows.TryGetValue(id, out row) ? row.costCount : 0;
    }

    public List<int> GetIDList()
    {
        return new List<int>(Rows.Keys);
    }
}
