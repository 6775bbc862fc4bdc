/*
 * Drives one city in the scene by passing monster and upgrade calls to its PartItem children by
 * position, and by switching its ground and cloud objects. Init must run first: it stores the
 * index, initializes each part with the city index and the part's position, and sets the visuals
 * from PlayerData.Instance.MaxCityIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityItem : MonoBehaviour
{
    private int cityIndex;
    public List<PartItem> itemList = new List<PartItem>();
    public GameObject perfectGround;
    public GameObject brokenGround;
    public GameObject lockCloud;

    private bool fixState = false;

    public void Init(int cityIndex)
    {
        this.cityIndex = cityIndex;

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Init(this.cityIndex, i);
        }

        // Only cities below MaxCityIndex count as repaired. With MaxCityIndex 2, cities 0 and 1
        // are fixed, city 2 is broken without a cloud, and city 3 is clouded.
        fixState = PlayerData.Instance.MaxCityIndex > cityIndex;
        perfectGround.SetActive(fixState);
        brokenGround.SetActive(!fixState);
        if (lockCloud != null)
        {
            lockCloud.SetActive(cityIndex > PlayerData.Instance.MaxCityIndex);
        }
    }

    public void CreateMonster()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].CreateMonster();
        }

        if (lockCloud != null)
        {
            lockCloud.SetActive(false);
        }
    }

    public void RefreshMonster()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].RefreshMonster();
        }
    }

    /// <summary>
    /// buildingIndex is the position in itemList, the same index each part received in Init.
    /// </summary>
    public void UpgradeBuilding(int buildingIndex, int curLevel)
    {
        itemList[buildingIndex].UpgradeBuilding(curLevel);
    }

    public void SkipUpgradeBuilding(int buildingIndex, int curLevel)
    {
        itemList[buildingIndex].SkipUpgradeBuilding(curLevel);
    }

    /// <summary>
    /// lockCloud is left as it is here.
    /// </summary>
    public void FixGround()
    {
        fixState = true;
        perfectGround.SetActive(true);
        brokenGround.SetActive(false);
    }
}
