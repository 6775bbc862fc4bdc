/*
 * Lazily loads one asset of three editor-filled position lists from Resources, caching it for
 * reuse, and returns positions by index.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 城市数据
/// </summary>
[CreateAssetMenu(menuName = "PlayerData/Create CityPosData")]
public class CityPosData : ScriptableObject
{

    private static CityPosData _instance;
    public static CityPosData Instance
    {
        get
        {
            // A failed load leaves the field null, so later accesses retry it.
            if (_instance == null)
            {
                _instance = Resources.Load<CityPosData>("Config/City Pos Data");
            }
            return _instance;
        }
    }

    [Header("MainPage位置参数"), Space(5)]
    public List<Vector3> mainPagePosList = new List<Vector3>();


    [Header("CityPage位置参数"), Space(5)]
    public List<Vector3> cityPagePosList = new List<Vector3>();

    [Header("Cloud位置参数"), Space(5)]
    public List<Vector3> cloudPosList = new List<Vector3>();

    /// <summary>
    /// Like the two getters below, an index outside 0..Count-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public Vector3 GetMainPagePos(int index)
    {
        return mainPagePosList[index];
    }

    public Vector3 GetCityPagePos(int index)
    {
        return cityPagePosList[index];
    }

    public Vector3 GetCloudPos(int index)
    {
        return cloudPosList[index];
    }

}
