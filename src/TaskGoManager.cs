/*
 * Sends the player toward the screen where a main-line task can be progressed. Go parses the
 * task's type from TaskData, switches the bottom page to the matching screen and shows a hand
 * hint. For some types it also reads the task's logic ids, the city index, the treasure slots or
 * the equipment state to choose the hint. Types that are not listed in the switch do nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TaskGoManager : SingletonBase<TaskGoManager>
{
    /// <summary>
    /// Holds the logic ids from the last lookup between calls; every case that needs them reloads
    /// the field first.
    /// </summary>
    private List<int> logicId;
    public void Init()
    {

    }

    /// <summary>
    /// The type name comes from the table and is parsed with Enum.Parse, so an unknown name throws
    /// here.
    /// </summary>
    public void Go(int taskId)
    {
        TaskType taskType = (TaskType)System.Enum.Parse(typeof(TaskType), SingletonBase<TaskData>.Instance.GetTaskType(taskId));
        switch (taskType)
        {
            // All of these run-based goals lead to the main page with the start hint.
            case TaskType.CollectCoin://--收集金币
            case TaskType.RunCount://--跑酷累计次数
            case TaskType.SingleColletScore://--单局收集累计分数
            case TaskType.SkipRoadblocks://--跳过障碍次数
            case TaskType.HitMonsterCount://--击飞怪物
            case TaskType.EnterSecretArea://--开启隐藏通道
            case TaskType.EnterSkyCount://--天空指引进入次数
            case TaskType.EnterTransferGate://--进入传送门次数
                BottomPage.Instance.MainPageOnClick();
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageStart);
                break;
            // Compares the current city's 1-based number with logicId[0]. For a target of 3,
            // CurCityIndex 4 gives 5 > 3 and the left hint, CurCityIndex 1 gives 2 < 3 and the
            // right hint, and CurCityIndex 2 gives the start hint. With no logic ids, nothing
            // happens, not even the page switch.
            case TaskType.SceneColletScore:		 //--卡在某一关  盘中得分~~~~~~~~~~~~~~~~~~~~~~~~~------
                logicId = SingletonBase<TaskData>.Instance.GetLogicId(taskId);
                if (logicId != null && logicId.Count > 0)
                {
                    BottomPage.Instance.MainPageOnClick();
                    if (SingletonBase<PlayerData>.Instance.CurCityIndex + 1 > logicId[0])
                    {
                        // 滑到左边
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageLeft);
                    }
                    else if (SingletonBase<PlayerData>.Instance.CurCityIndex + 1 < logicId[0])
                    {
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageRight);
                    }
                    else
                    {
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageStart);
                    }
                }
                break;
            // CityUpgrade has no body of its own and falls through to CityMaxUpgrade.
            case TaskType.CityUpgrade://--解锁到某一关后升级罐子~~~~~~~~~~~~~~~~~~~~-----

            case TaskType.CityMaxUpgrade://--任意解锁新关卡
                BottomPage.Instance.CityPageOnClick();
                // A DOTween sequence shows the upgrade hint 1.5 seconds after the page switch; the
                // sequence is not stored and has no id.
                Sequence sequence = DOTween.Sequence();
                sequence.AppendInterval(1.5f);
                sequence.AppendCallback(() =>
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.CityPageUpgrade);
                });
                break;
            case TaskType.ColletTreasure://--收集宝箱
                BottomPage.Instance.MainPageOnClick();
                // With no empty slot the treasure hint is shown; with any empty slot the player is
                // sent to start a run.
                if (MonoSingletonBase<TreasureMgr>.Instance.GetEmptyCount() == 0)
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageTreasure);
                }
                else
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageStart);
                }
                break;
            case TaskType.OpenTreasure://--开启宝箱
                BottomPage.Instance.MainPageOnClick();
                // An empty count of exactly 4 shows the start hint; any other count points at the
                // treasure.
                if (MonoSingletonBase<TreasureMgr>.Instance.GetEmptyCount() == 4)
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageStart);
                }
                else
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageTreasure);
                }
                break;
            case TaskType.EquipUpgrade://--装备总等级~~~~~~~~~
                BottomPage.Instance.EquipPageOnClick();
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPagePlaneUpgrade);
                break;
            case TaskType.CollectPlane://--收集飞机
                BottomPage.Instance.EquipPageOnClick();
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPagePlaneCombie);
                break;
            case TaskType.CollectWing://--收集机翼
                BottomPage.Instance.EquipPageOnClick();
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPageWingCombie);
                break;
            case TaskType.CollectPlaneAndWing://--收集飞机和机翼
                BottomPage.Instance.EquipPageOnClick();
                logicId = SingletonBase<TaskData>.Instance.GetLogicId(taskId);
                // With two logic ids, the plane's combine state is checked first, then the wing's;
                // if neither is ready, the page opens with no hint. With fewer than two ids, the
                // plane hint is used.
                if (logicId != null && logicId.Count > 1)
                {
                    if (EquipPage.Instance.GetCombieState(EquipPageType.Plane, logicId[0]))
                    {
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPagePlaneCombie);
                    }
                    else if(EquipPage.Instance.GetCombieState(EquipPageType.Wing, logicId[1]))
                    {
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPageWingCombie);
                    }
                }
                else
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPagePlaneCombie);  
                }
                break;
            case TaskType.PlaneAndWingUpgrade://--装备飞机和机翼合计等级达到~~~~~
                BottomPage.Instance.EquipPageOnClick();
                logicId = SingletonBase<TaskData>.Instance.GetLogicId(taskId);
                // Same order as the case above, using upgrade state instead: plane before wing,
                // and no hint when neither can be upgraded.
                if (logicId != null && logicId.Count > 1)
                {
                    if (EquipPage.Instance.GetUpgradeState(EquipPageType.Plane, logicId[0]))//检查飞机可以升级
                    {
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPagePlaneUpgrade);
                    }
                    else if(EquipPage.Instance.GetUpgradeState(EquipPageType.Wing, logicId[1]))//检查翅膀可以升级
                    {
                        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPageWingUpgrade);
                    }
                }
                else
                {
                    MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.EquipPagePlaneUpgrade);
                }
                break;
            case TaskType.FinishAllDailyTask://--完成全部日常任务
                BottomPage.Instance.MainPageOnClick();
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainPageTask);
                break;
            case TaskType.RoleUpgrade://--角色特效~~~~~~~~
                BottomPage.Instance.RolePageOnClick();
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.RolePageUpgrade);
                break;
        }
    }
}
