/*
 * Serializable records for monsters and fire effects placed in a scene, plus a ScriptableObject
 * asset that groups upgrade configurations by city. The asset is loaded from Resources on the
 * first read of Instance and then cached. GetUpgradePosConfig picks one of the five city lists,
 * then a building entry within it, then the entry for a level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MonsterConfig
{
    public Vector3 monsterPoint;
    public Vector3 monsterDirection;
    public string monsterName = "怪物1";
    public ActionType actionType;
    public List<Vector3> moveList = new List<Vector3>();
}

[Serializable]
public class FireConfig
{
    public Vector3 firePoint;
    public Vector3 fireAngle;
    public string fireName = "烟火1";
    public FireType fireType = FireType.yanhuo_01;
}

[CreateAssetMenu(menuName = "PlayerData/Create BuildingUpgradeData")]
public class BuildingUpgradeData : ScriptableObject
{
    /// <summary>
    /// Cached asset shared by all callers of Instance; it stays null until the first access.
    /// </summary>
    private static BuildingUpgradeData _instance;

    public List<UpgradeBuildingConfig> configList0 = new List<UpgradeBuildingConfig>();
    public List<UpgradeBuildingConfig> configList1 = new List<UpgradeBuildingConfig>();
    public List<UpgradeBuildingConfig> configList2 = new List<UpgradeBuildingConfig>();
    public List<UpgradeBuildingConfig> configList3 = new List<UpgradeBuildingConfig>();
    public List<UpgradeBuildingConfig> configList4 = new List<UpgradeBuildingConfig>();

    public static BuildingUpgradeData Instance
    {
        get
        {
            // Resources.Load returns null when no asset exists at the path, so a missing asset
            // makes every access try the load again and return null.
            if (_instance == null)
            {
                _instance = Resources.Load<BuildingUpgradeData>("Config/BuildingUpgradeData");
            }

            return _instance;
        }
    }

    public UpgradePosConfig GetUpgradePosConfig(int cityIndex, int buildingIndex, int curLevel)
    {
        UpgradePosConfig config = null;

        // A cityIndex outside 0 to 4 matches no case and gives null, while a building or level
        // index past the end of its list throws. For example, city 2, building 1, level 3 reads
        // configList2[1].configList[3].
        switch (cityIndex)
        {
            case 0:
                config = configList0[buildingIndex].configList[curLevel];
                break;
            case 1:
                config = configList1[buildingIndex].configList[curLevel];
                break;
            case 2:
                config = configList2[buildingIndex].configList[curLevel];
                break;
            case 3:
                config = configList3[buildingIndex].configList[curLevel];
                break;
            case 4:
                config = configList4[buildingIndex].configList[curLevel];
                break;
        }

        return config;
    }
}
