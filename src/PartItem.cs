/*
 * Forwards monster and building-upgrade commands to a list of UpgradeItem entries; Init hands each
 * item its city, building and list position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PartItem : MonoBehaviour
{

    private int cityIndex;
    private int buildingIndex;

    public List<UpgradeItem> itemList = new List<UpgradeItem>();


    public void Init(int cityIndex, int buildingIndex)
    {
        this.cityIndex = cityIndex;
        this.buildingIndex = buildingIndex;

        for (int i = 0, length = itemList.Count; i < length; ++i)
        {
            // The third argument is the item's index, the same index UpgradeBuilding and
            // SkipUpgradeBuilding use as the level.
            itemList[i].Init(cityIndex, buildingIndex, i);
        }
    }

    /**
     * 创建怪兽
     */
    public void CreateMonster()
    {
        for (int i = 0, length = itemList.Count; i < length; ++i)
        {
            itemList[i].CreateMonster();
        }
    }

    /**
     * 刷新怪兽
     */
    public void RefreshMonster()
    {
        for (int i = 0, length = itemList.Count; i < length; ++i)
        {
            itemList[i].RefreshMonster();
        }
    }

    /**
     *  升级建筑
     */
    public void UpgradeBuilding(int curLevel)
    {
        // curLevel indexes itemList directly, so it must be between 0 and Count - 1.
        itemList[curLevel].UpgradeBuilding();
    }

    /**
     *  跳过升级建筑
     */
    public void SkipUpgradeBuilding(int curLevel)
    {
        itemList[curLevel].SkipUpgradeBuilding();
    }
}
