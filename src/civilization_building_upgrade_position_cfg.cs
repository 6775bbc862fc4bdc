/*
 * Serializable settings for building upgrades. Each building has a list of UpgradePosConfig
 * entries, which BuildingManager looks up by city, building and level for cameraFocusPoint,
 * rolePoint and roleDirection (used as Euler angles). Each entry lists items with a psPoint plus
 * monster and fire lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpgradeBuildingConfig {
    public string buildingName = "建筑1";
    public List<UpgradePosConfig> configList = new List<UpgradePosConfig>();
}

[Serializable]
public class UpgradePosConfig {
    public string posName = "等级1";
    public Vector3 cameraFocusPoint;
    public Vector3 rolePoint;
    public Vector3 roleDirection;
    public List<UpgradeItemConfig> itemList = new List<UpgradeItemConfig>();
}

[Serializable]
public class UpgradeItemConfig{
    public string itemName = "模块1";
    public Vector3 psPoint;
    public List<MonsterConfig> monsterList = new List<MonsterConfig>();
    public List<FireConfig> fireList = new List<FireConfig>();
}
