using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 城市建筑表。Row id is CityIndex + 1; the getters take the 0-based city index, and buildings are
/// listed in building index order.
/// </summary>
public class CityUpgradeData : ConfigTable<CityUpgradeData, CityUpgradeData.Row>
{
    public class Row : ConfigRow
    {
        public List<BuildingConfig> buildings;
    }

    public class BuildingConfig
    {
        public int maxLevel;
        public Vector3 btnPos;  //城市页面升级按钮的位置
    }

    public int GetCityCount()
    {
        return GetDataRow();
    }

    public int GetBuildingCount(int cityIndex)
    {
        return Row(cityIndex + 1).buildings.Count;
    }

    /// <summary>
    /// 城市总等级，即各建筑最大等级之和。
    /// </summary>
    public int GetTotalLevel(int cityIndex)
    {
        int total = 0;
        List<BuildingConfig> buildings = Row(cityIndex + 1).buildings;
        for (int i = 0; i < buildings.Count; i++)
        {
            total += buildings[i].maxLevel;
        }
        return total;
    }

    public BuildingConfig GetBuildingConfig(int cityIndex, int buildingIndex)
    {
        return Row(cityIndex + 1).buildings[buildingIndex];
    }
}
