/*
 * Loads guide progress from stored JSON into a GuideDataParam when constructed and exposes its
 * flags through properties that read and write that one object. SaveData serializes the whole
 * object back, so property changes and added steps persist only after it is called. InitData and
 * SaveData(string) come from the IJsonData base type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Newtonsoft.Json;

public class PlayerGuideData : IJsonData<PlayerGuideData> {
   //  保存提示界面
    public bool IsFirstEnterGame 
    {
        get
        {
            return guideData.isFirstEnterGame;
        }
        set
        {
            guideData.isFirstEnterGame = value;
        }
    }
    
    //进入宝物界面
    public bool IsEnterTreasure 
    {
        get
        {
            // True while either treasure flag is set; it turns false only after both are cleared.
            return  guideData.isUnlockTreasure || guideData.isOpenTreasure;
        }
    }
    //解锁宝物
    public bool IsUnlockTreasure 
    {
        get
        {
            return guideData.isUnlockTreasure;
        }
        set
        {
            guideData.isUnlockTreasure = value;
        }
    }
    //打开宝物
    public bool IsOpenTreasure 
    {
        get
        {
            return guideData.isOpenTreasure;
        }
        set
        {
            guideData.isOpenTreasure = value;
        }
    }
    //城市引导
    public bool IsCityPageUpgrade 
    {
        get
        {
            return   guideData.isCityPageUpgrade;
        }
        set
        {
            guideData.isCityPageUpgrade = value;
        }
    }
    //进入主界面后
    public bool IsMainPageStart 
    {
        get
        {
            return  guideData.isMainPageStart; 
        }
        set
        {
            guideData.isMainPageStart = value;
        }
    }
    //进入任务界面后
    public bool IsTaskPageGet 
    {
        get
        {
            return guideData.isTaskPageGet;
        }
        set
        {
            guideData.isTaskPageGet = value;
        }
    }

    //进入角色图鉴界面后
    public bool IsRolePageChange 
    {
        get
        {
            return   guideData.isRolePageChange;
        }
        set
        {
            guideData.isRolePageChange = value;
        }
    }
    //角色升级引导
    public bool IsRoleUpgrade 
    {
        get
        {
            return guideData.isRoleUpgrade;
        }
        set
        {
            guideData.isRoleUpgrade = value;
        }
    }
   
    //装备引导
    public bool IsEquipUpgrade 
    {
        get
        {
            return guideData.isEquipUpgrade;
        } 
        set
        {
           guideData.isEquipUpgrade = value;
        }
    }


    public GuideDataParam guideData;
    public PlayerGuideData()
    {
        var data = InitData(nameof(PlayerGuideData), true);
        guideData= JsonConvert.DeserializeObject<GuideDataParam>(data);
    }

    /// <summary>
    /// 获取任务完成状态
    /// </summary>
    public bool GetCurrentTaskFinishState()
    {
        // Returns false whatever the data holds, and so do the next two methods.
        return false;
    }

    /// <summary>
    /// 获取城市升级状态
    /// </summary>
    public bool GetUIGuideBuildUpgradeState()
    {
        return false;
    }

    // 这个城市空闲工人引导
    public bool GetPlayBreathingEffectState()
    {
        return false;
    }
    /// <summary>
    /// 增加 完成步骤
    /// </summary>
    /// <param name="guideStep"></param>
    public void AddFinishGuideStep(int guideStep)
    {
        // A repeated step id is ignored, so the list holds each id once.
        if (!guideData.finishGuideStep.Contains(guideStep))
        {
            guideData.finishGuideStep.Add(guideStep);
        }
    }

    /// <summary>
    /// 是否完成 步骤
    /// </summary>
    /// <param name="guideStep"></param>
    /// <returns></returns>
    public bool IsFinishGuideStep(int guideStep)
    {
       // Linear search through the completed steps.
       return guideData.finishGuideStep.Contains(guideStep);
    }

    public void SaveData()
    {
        // Serializes every flag and the step list together; there is no partial save.
        SaveData(JsonConvert.SerializeObject(guideData));
    }
}
