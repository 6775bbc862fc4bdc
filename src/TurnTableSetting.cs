/*
 * Holds the wheel configurations as a ScriptableObject asset and finds one by id. Each
 * TurnTableData carries spin timing values and per-city slot lists, which TurnTableMgr indexes by
 * the player's furthest city.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 转盘组合
/// </summary>
[Serializable]
public class TurnTableData
{
    [Header("desc描述 | maxSpeed最大速度 | accelerate加速时间 | duration持续时间 | endCircle减速圈数")]
    public int id;

    public string desc;

    /// <summary>
    /// The Range limits bound only values set in the Inspector; values set in code are not clamped.
    /// </summary>
    [SerializeField, Range(0f, 3000f)] public float maxSpeed = 1f;
    [SerializeField, Range(0f, 50f)] public float accelerate = 1f;
    [SerializeField, Range(0f, 10f)] public float duration = 2f;
    [SerializeField, Range(1, 30)] public int endCircle = 2;

    /// <summary>
    /// 转盘道具组合
    /// </summary>
    [Header("PropType道具 | Count数量 | Pb概率 | Desc描述 | DescColor描述颜色")]
    [Header("奖品列表")]
    public List<TurnTableAwardCity> turnTableAwardCities;
}

/// <summary>
/// 转盘配置
/// </summary>
[CreateAssetMenu(fileName = "TurnTableSetting", menuName = "PlayerData/Create TurnTableSetting", order = 1)]
public class TurnTableSetting : ScriptableObject
{
    private static TurnTableSetting _instance;

    public static TurnTableSetting Instance
    {
        get
        {
            // The asset is loaded from Resources on first access and cached. If it is missing, the
            // load yields null and is retried on each access.
            if (_instance == null)
            {
                _instance = Resources.Load<TurnTableSetting>("Config/TurnTableSetting");
            }

            return _instance;
        }
    }

    //转盘列表
    public List<TurnTableData> turnTableDatas = new List<TurnTableData>();

    /// <summary>
    /// 根据id获取转盘
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TurnTableData GetTurnTableData(int id)
    {
        for (int i = 0; i < turnTableDatas.Count; i++)
        {
            // The first wheel with this id is returned; an unknown id gives null.
            if (turnTableDatas[i].id == id)
            {
                return turnTableDatas[i];
            }
        }

        return null;
    }
}
