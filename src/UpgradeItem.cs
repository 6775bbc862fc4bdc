using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// One upgrade stage of a building: index is the level it is repaired from, so it shows repaired
/// once the building's level is above index. Its EffectItems follow, one to one, the item list of
/// that level's UpgradePosConfig, where the monsters and fires of an unrepaired stage are spawned.
/// </summary>
public class UpgradeItem : MonoBehaviour
{
    public List<EffectItem> itemList = new List<EffectItem>();

    private int cityIndex;
    private int buildingIndex;
    private int index;
    private UpgradePosConfig config;

    public void Init(int cityIndex, int buildingIndex, int index)
    {
        this.cityIndex = cityIndex;
        this.buildingIndex = buildingIndex;
        this.index = index;
        config = BuildingUpgradeData.Instance.GetUpgradePosConfig(cityIndex, buildingIndex, index);

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Init();
        }
        // Stages already upgraded show repaired from the start.
        if (IsFixed())
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].FixBuilding();
            }
        }
    }

    private bool IsFixed()
    {
        return SingletonBase<PlayerData>.Instance.GetBuildingLevel(cityIndex, buildingIndex) > index;
    }

    /// <summary>
    /// 创建怪兽和烟火（只在未修复的阶段）
    /// </summary>
    public void CreateMonster()
    {
        if (IsFixed())
        {
            return;
        }
        SpawnPool modelPool = PoolManager.Pools["ModelPool"];
        for (int i = 0; i < itemList.Count; i++)
        {
            UpgradeItemConfig itemConfig = config.itemList[i];
            for (int m = 0; m < itemConfig.monsterList.Count; m++)
            {
                Transform monsterTran = modelPool.Spawn(itemConfig.monsterList[m].monsterName, transform);
                MonsterItem monsterItem = monsterTran.GetComponent<MonsterItem>();
                monsterItem.Init(itemConfig.monsterList[m]);
                itemList[i].AddMonster(monsterItem);
            }
            for (int f = 0; f < itemConfig.fireList.Count; f++)
            {
                FireConfig fireConfig = itemConfig.fireList[f];
                // A negative recycle time keeps the fire until FixBuilding recycles it.
                Transform fireTran = SceneParticleController.Instance.PlayParticle("tx_" + fireConfig.fireType, fireConfig.firePoint, -1, transform);
                fireTran.eulerAngles = fireConfig.fireAngle;
                itemList[i].AddFire(fireTran);
            }
        }
    }

    /// <summary>
    /// 刷新怪兽：回到原位重新攻击
    /// </summary>
    public void RefreshMonster()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            List<MonsterItem> monsterList = itemList[i].GetMonsterList();
            for (int m = 0; m < monsterList.Count; m++)
            {
                monsterList[m].Refresh();
            }
        }
    }

    /// <summary>
    /// 升级建筑：each part wobbles (its effect), bursts at its psPoint and is repaired, one after
    /// another; then BuildingManager ends the upgrade show.
    /// </summary>
    public void UpgradeBuilding()
    {
        StartCoroutine("IEUpgradeBuilding");
    }

    IEnumerator IEUpgradeBuilding()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].effect != null)
            {
                itemList[i].effect.Show();
                yield return new WaitForSeconds(itemList[i].effect.effectTime);
            }
            FixItem(i);
        }
        yield return null;
        EndUpgrade();
    }

    /// <summary>
    /// 跳过升级：every part is repaired at once and the upgrade show ends.
    /// </summary>
    public void SkipUpgradeBuilding()
    {
        StopCoroutine("IEUpgradeBuilding");
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].FixBuilding();
        }
        EndUpgrade();
    }

    private void FixItem(int i)
    {
        SceneParticleController.Instance.PlayParticle("tx_yanhua_01", config.itemList[i].psPoint, 2f);
        itemList[i].FixBuilding();
    }

    private void EndUpgrade()
    {
        MonoSingletonBase<BuildingManager>.Instance.CheckCityIndex();
        MonoSingletonBase<BuildingManager>.Instance.EndUpgradeBuilding();
    }
}
