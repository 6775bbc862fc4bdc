/*
 * Runs one spin of a prize wheel and pays out the result. OnStartTurn copies the slots for the
 * player's furthest city, may drop or relabel slots depending on wheel id and scene, draws one by
 * weight, and hands the award and a stop angle to the caller's callback. GetAward counts the win,
 * shows the reward panel, and either adds the prize to stock or starts its in-run effect. Both
 * methods rebuild the same list of clip ids still open to draw, so the spin drops its clip slot
 * only when that list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// 转盘管理器
/// </summary>
public class TurnTableMgr : MonoSingletonBase<TurnTableMgr>
{
    public delegate void OnSignCallBack(SignWeekSettingStruct? signWeekSettingStruct);
    public event OnSignCallBack onSignCallBack;

    public override void Init()
    {
        
    }

    /// <summary>
    /// 开始转动
    /// </summary>
    /// <param name="turnTableData"></param>
    /// <param name="turnCallBack"></param>
    public void OnStartTurn(TurnTableData turnTableData , Action<TurnTableAward,float> turnCallBack)
    {
        //获得概率集合
        List<float> probabilityList = turnTableData.turnTableAwardCities[SingletonBase<PlayerData>.Instance.MaxCityIndex].turnTableAwards.Select(x => x.pb).ToList();

        //获得奖品
        List<TurnTableAward> turnTableAwards = turnTableData.turnTableAwardCities[SingletonBase<PlayerData>.Instance.MaxCityIndex].turnTableAwards;

        // Each slot is copied so the relabelling below changes only this spin's awards, not the
        // configured ones. MaxCityIndex is used as a position in turnTableAwardCities, not matched
        // against cityId.
        List<TurnTableAward> turnTableAwards1 = new List<TurnTableAward>();
        List<TurnTableAward> awardList = turnTableData.turnTableAwardCities[
            SingletonBase<PlayerData>.Instance.MaxCityIndex].turnTableAwards;
        for (int i = 0; i < awardList.Count; i++)
        {
            turnTableAwards1.Add(new TurnTableAward(awardList[i]));
        }

        // Wheel slot taken out of this spin's lists, or -1 when every slot stays.
        int removedSlot = -1;
        //金转,双倍的时候是周转
        if (turnTableData.id == 2 && SingletonBase<PlayerData>.Instance.MaxCityIndex > 0)
        {
            // Starts from every clip id that can be drawn, held as decimal strings, and strips the
            // ones the player already holds.
            List<string> drawList = SingletonBase<EquipClipData>.Instance.CanDrawIds();
            List<MachineInfo> planeList = SingletonBase<PlayerEquipData>.Instance.equipData.planeList;
            for (int i = 0; i < planeList.Count; i++)
            {
                for (int j = 0; j < planeList[i].clipList.Count; j++)
                {
                    for (int k = 0; k < drawList.Count; k++)
                    {
                        int id = int.Parse(drawList[k]);
                        // A plane's clip counts as held when GetIndex of the id equals the plane
                        // number followed by the clip value; for example, the first plane holding
                        // clip 3 matches "13". Only ids up to 16 are checked against planes.
                        if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == $"{i + 1}{planeList[i].clipList[j]}" &&
                            id <= 16)
                        {
                            drawList.Remove(drawList[k]);
                        }
                    }
                }
            }
            
            List<MachineInfo> wingList = SingletonBase<PlayerEquipData>.Instance.equipData.wingList;
            for (int i = 0; i < wingList.Count; i++)
            {
                for (int j = 0; j < wingList[i].clipList.Count; j++)
                {
                    for (int k = 0; k < drawList.Count; k++)
                    {
                        int id = int.Parse(drawList[k]);
                        // Wings use the same key but are checked only against ids above 16.
                        if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == $"{i + 1}{wingList[i].clipList[j]}" &&
                            id > 16)
                        {
                            drawList.Remove(drawList[k]);
                        }
                    }
                }
            }

            // With no clip left to win, the clip slot leaves both lists, so the draw cannot land
            // on a prize GetAward has nothing to grant for.
            if (drawList.Count < 1)
            {
                int removeIndex = -1;
                for (int i = 0; i < turnTableAwards1.Count; i++)
                {
                    if (turnTableAwards1[i].propType == PropType.Equip_Clip)
                    {
                        // If several slots hold clips, the last one is taken.
                        removeIndex = i;
                    }
                }

                if (removeIndex != -1)
                {
                    probabilityList.RemoveAt(removeIndex);
                    turnTableAwards1.RemoveAt(removeIndex);
                    // Kept so the stop angle can be mapped back to the full wheel.
                    removedSlot = removeIndex;
                }
                
            }
        }
        
        //获得随机概率奖品
        int index = ProbabilityMgr.GetRand(probabilityList);

        //获得选择的物体
        TurnTableAward turnTableAward = turnTableAwards1[index];

        // 双日卡 不能转出飞机
        if (turnTableData.id == 1 && SingletonBase<GameData>.Instance.CurRunSceneType != SceneType.Ocean)
        {
            // On wheel 1 outside the Ocean scene, every flight slot becomes a double-score slot
            // with a matching label. The weights stay as they were, so the flight slot's chance
            // passes to its replacement.
            for (int i = 0; i < turnTableAwards1.Count; i++)
            {
                if (turnTableAwards1[i].propType == PropType.Aircraft)
                {
                    turnTableAwards1[i].propType = PropType.DoubleScore;
                    turnTableAwards1[i].desc = "双倍积分";
                }
            }
            turnTableAward = turnTableAwards1[index];
            
        }
	    
        //换算角度
        float angle = (removedSlot != -1 && index >= removedSlot ? index + 1 : index) * 60;
        // Each slot spans 60 degrees, and indexes at or past a removed slot move up one to reach
        // their wheel position. With slot 2 removed, index 3 gives 240 and then 120, while index 0
        // gives 360.
        angle = 360 - angle;

        // The draw is thrown away when no callback is given.
        if(turnCallBack != null)
            turnCallBack(turnTableAward , angle);    //转呗
    }

    //发送奖励
    public void GetAward(TurnTableAward award)
    {
        // Clip prizes show their panel only once a concrete clip is picked below.
        if (award.propType != PropType.Equip_Clip)
        {
            //通知获得奖励了
            RewardPanel.Instance.InitData((int)award.propType,award.count);   //初始化内容
            UIManager.Instance.ShowPanel(PanelType.RewardPanel);  //UI面板
        }

        // The win counter rises for every award, even a clip award that grants nothing.
        SingletonBase<PlayerData>.Instance.Level_CheckRewardSucceed += 1;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_CheckRewardSucceed, new[]
        {
            "Num", SingletonBase<PlayerData>.Instance.Level_CheckRewardSucceed.ToString()
        });

        switch (award.propType)
        {
            case PropType.Energy:
            case PropType.Crystal:
            case PropType.Jewel:
            case PropType.Capsule:
                // Stockable prizes are added to the player's counts; the in-run props below start
                // their effect on the player instead.
                SingletonBase<PlayerData>.Instance.AddPropNum(award.propType, award.count);
                break;
            case PropType.Aircraft:
                PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.NormalFly, 1);
                break;
            case PropType.Magnet:
                PlayerController.Instance.playerPropController.StartMagnet(1);
                break;
            case PropType.Shield:
                PlayerController.Instance.playerPropController.StartProtectShield(0);
                break;
            case PropType.DoubleEnergy:
                PlayerController.Instance.playerPropController.StartDoubleCoin(false, 1);
                break;
            case PropType.DoubleScore:
                PlayerController.Instance.playerPropController.StartDoubleScore(1);
                break;
            // The held-clip filter from OnStartTurn is rebuilt here, since the spin passes on only
            // the slot, not a clip id.
            case PropType.Equip_Clip:

                List<string> drawList = SingletonBase<EquipClipData>.Instance.CanDrawIds();
                List<MachineInfo> planeList = SingletonBase<PlayerEquipData>.Instance.equipData.planeList;
                for (int i = 0; i < planeList.Count; i++)
                {
                    for (int j = 0; j < planeList[i].clipList.Count; j++)
                    {
                        for (int k = 0; k < drawList.Count; k++)
                        {
                            int id = int.Parse(drawList[k]);
                            if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == $"{i + 1}{planeList[i].clipList[j]}" &&
                                id <= 16)
                            {
                                drawList.Remove(drawList[k]);
                            }
                        }
                    }
                }
                List<MachineInfo> wingList = SingletonBase<PlayerEquipData>.Instance.equipData.wingList;
                for (int i = 0; i < wingList.Count; i++)
                {
                    for (int j = 0; j < wingList[i].clipList.Count; j++)
                    {
                        for (int k = 0; k < drawList.Count; k++)
                        {
                            int id = int.Parse(drawList[k]);
                            if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == $"{i + 1}{wingList[i].clipList[j]}" &&
                                id > 16)
                            {
                                drawList.Remove(drawList[k]);
                            }
                        }
                    }
                }
                // When every clip is already held, nothing is added and no panel appears.
                if (drawList.Count >= 1)
                {
                    // A remaining id is picked at random (Random.Range excludes its upper bound),
                    // and the id string itself is read as the PropType granted.
                    PropType showProp = (PropType) int.Parse(drawList[UnityEngine.Random.Range(0, drawList.Count)]);
                    SingletonBase<PlayerData>.Instance.AddPropNum(showProp, 1);
                    RewardPanel.Instance.InitData((int) showProp,1);   //初始化内容
                    UIManager.Instance.ShowPanel(PanelType.RewardPanel);  //UI面板
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet,new []{"type", "转盘"});
                }

                
                break;
        }
    }
}
