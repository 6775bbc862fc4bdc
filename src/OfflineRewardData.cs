/*
 * Guide-progress flags, each starting true, and a list of completed guide step ids, serialized as
 * JSON by PlayerGuideData; OfflineRewardDataParam has no members.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideDataParam
{
    public bool isFirstEnterGame = true; //是否第一次进入游戏
    public bool isUnlockTreasure = true; //是否解锁宝物
    public bool isOpenTreasure = true; //是否打开宝物 
    public bool isCityPageUpgrade = true; //是否城市页升级
    public bool isMainPageStart = true; //是否开始主节目战斗
    public bool isTaskPageGet = true; //任务界面领取
    public bool isRolePageChange = true; //角色界面提示出战
    public bool isEquipUpgrade = true; //是否装备升级
    public bool isRoleUpgrade = true; //是否角色升级
    public bool CharacterUpgradeState = true;
    public bool RankingState = true;        
    public bool RankingRuleState = true; // 排位规则
    public bool RankingDanState = true;  // 排位段位
    public bool EquipmentState = true;  // 装备附魔
    /// <summary>
    /// Completed step ids; AddFinishGuideStep adds each id only once.
    /// </summary>
    public List<int> finishGuideStep = new List<int>();//完成引导步骤

}

public class OfflineRewardDataParam
{
}
