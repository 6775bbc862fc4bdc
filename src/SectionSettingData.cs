/*
 * A ScriptableObject that holds tuning values for section generation and gameplay, loaded lazily
 * as a shared instance from Resources. The lookup methods map a speed level, a speed-level index
 * or a scene type onto the arrays set in the inspector. Each array must be long enough for every
 * index it is read with.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectionSettingData : ScriptableObject
{
    private static SectionSettingData _instance;

    [Header("速度等级1的路段组数量")]   public int Speed1SectionCount = 1;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed1SectionCondition;

    [Header("速度等级2的路段组数量")]   public int Speed2SectionCount = 2;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed2SectionCondition;

    [Header("速度等级3的路段组数量")]   public int Speed3SectionCount = 2;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed3SectionCondition;

    [Header("速度等级4的路段组数量")]   public int Speed4SectionCount = 3;
    [Header("0代表无检查点，1代表有检查点")]
    public int[] Speed4SectionCondition;

    [Header("车灯闪亮的距离")]
    public float lightDistance = 50;

    [Header("金币初始角度的差值")]
    public float coinDeltaAngle = 15;

    [Header("金币旋转的速度")]
    public float coinRotateSpeed = 50;

    [Header("障碍物从空中开始掉落时，与角色的Z轴距离")]
    public float fallDownDistance = 80;

    [Header("高分榜-用户数量")]
    public float topUserCount = 30;

    [Header("我的排行榜-用户数量")]
    public float nearUserCount = 30;

    [Header("赛季榜-用户数量")]
    public float seasonUserCount = 30;

    [Header("忽略回收的道具id列表")]
    public List<int> ignoreIdList = new List<int>();

    [Header("新手教程的SectionId")]
    public int guideSectionId = 11111;

    [Header("触发怪物惊吓的距离")]
    public float monsterScareTriggerDistance = 20;

    [Header("0:展示场景，1:Low，2:Middle，3:Hight")]
    public float[] farClipPlaneArr;

    [Header("磁铁吸附的前置值")]
    public float[] magnetForwardLevel;

    [Header("传送门的过度道路")]
    public string[] turnRoadNameArr;

    [Header("传送门的过度场景")]
    public string[] turnEnvironmentNameArr;

    public static SectionSettingData Instance
    {
        get
        {
            // If no asset is at the path, null is returned and loading is tried again on the next
            // access.
            if (_instance == null)
            {
                _instance = Resources.Load<SectionSettingData>("Config/Section Setting Data");
            }
            return _instance;
        }
    }

    /// <summary>
    /// 刷新数据 用于测试的时候修改
    /// </summary>
    public void RefreshData()
    {
        // Replaces the cached asset with the one at the Resources root; if none is there, the
        // cache becomes null, and the next Instance access reloads from the Config path.
        _instance = Resources.Load<SectionSettingData>("Section Setting Data");
    }

    /// <summary>
    /// 根据速度等级获取一个路段组的区段数量
    /// </summary>
    public int GetSectionCountBySpeedType(SpeedType sType)
    {
        int count = 0;
        // Any SpeedType other than One to Four returns 0.
        switch (sType)
        {
            case SpeedType.One:
                count = Speed1SectionCount;
                break;
            case SpeedType.Two:
                count = Speed2SectionCount;
                break;
            case SpeedType.Three:
                count = Speed3SectionCount;
                break;
            case SpeedType.Four:
                count = Speed4SectionCount;
                break;
        }
        return count;
    }

    /// <summary>
    /// 根据速度等级类型和路段在路段组内的位置，获取该路段是否有检查点
    /// </summary>
    public bool GetHasCheckPointBySpeedTypeIndex(SpeedType sType, int index)
    {
        // index must be within the chosen condition array. Only the value 1 counts as a
        // checkpoint, so 0, 2 or an unmatched speed type all give false.
        int hasCheck = 0;
        switch (sType)
        {
            case SpeedType.One:
                hasCheck = Speed1SectionCondition[index];
                break;
            case SpeedType.Two:
                hasCheck = Speed2SectionCondition[index];
                break;
            case SpeedType.Three:
                hasCheck = Speed3SectionCondition[index];
                break;
            case SpeedType.Four:
                hasCheck = Speed4SectionCondition[index];
                break;
        }
        return hasCheck == 1 ? true : false;
    }

    /// <summary>
    /// 获取磁铁的了吸附范围
    /// </summary>
    public float GetMagnetForward()
    {
        // Indexed by the current speed level, so magnetForwardLevel needs an entry for every level
        // PlayerMoveData can report.
        return magnetForwardLevel[PlayerMoveData.Instance.speedLevelIndex];
    }

    public string GetTurnRoadName(SceneType sceneType)
    {
        // Indexed by the SceneType's integer value, so both name arrays must follow the enum
        // order.
        return turnRoadNameArr[(int)sceneType];
    }

    public string GetTurnEnvironmentName(SceneType sceneType)
    {
        return turnEnvironmentNameArr[(int)sceneType];
    }
}
