/*
 * Per-building state: the damaged model (the effect's GameObject), the repaired model, debris
 * objects, and the monsters and fire effects spawned for that building. Init must run before
 * FixBuilding because it looks up the "ModelPool" pool and records the damaged model. FixBuilding
 * swaps the models, hides the debris, returns the monsters to the pool and the fires to
 * SceneParticleController, then empties both lists.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class EffectItem
{
    public EffectBase effect;
    public GameObject fixBuilding;
    public List<GameObject> garbageList = new List<GameObject>();

    private GameObject unFixBuilding;
    private SpawnPool modelPool;
    private List<MonsterItem> monsterList = new List<MonsterItem>();
    private List<Transform> fireList = new List<Transform>();

    public void Init()
    {
        modelPool = PoolManager.Pools["ModelPool"];
        if (effect != null)
        {
            effect.Init();
            // unFixBuilding is set only when effect is assigned, so without an effect there is no
            // damaged model to toggle.
            unFixBuilding = effect.gameObject;
        }

        if (fixBuilding != null)
        {
            fixBuilding.SetActive(false);
        }

        if (unFixBuilding != null)
        {
            unFixBuilding.SetActive(true);
        }
    }

    public void FixBuilding()
    {
        if (fixBuilding != null)
        {
            fixBuilding.SetActive(true);
        }

        if (unFixBuilding != null)
        {
            unFixBuilding.SetActive(false);
        }

        for (int i = 0; i < garbageList.Count; i++)
        {
            garbageList[i].SetActive(false);
        }

        //删除怪物
        for (int i = 0; i < monsterList.Count; i++)
        {
            modelPool.Despawn(monsterList[i].transform);
            // After the despawn, the monster is placed back under the pool's transform.
            monsterList[i].transform.SetParent(modelPool.transform);
        }
        // Clearing the list stops a second FixBuilding call from despawning the same monsters
        // again.
        monsterList.Clear();

        //删除烟火
        for (int i = 0; i < fireList.Count; i++)
        {
            SceneParticleController.Instance.Recycle(fireList[i]);
        }

        fireList.Clear();
    }

    public void AddMonster(MonsterItem monsterItem)
    {
        monsterList.Add(monsterItem);
    }

    public List<MonsterItem> GetMonsterList()
    {
        // Returns the live list, so a caller that changes it also changes what FixBuilding
        // removes.
        return monsterList;
    }

    public void AddFire(Transform fireTran)
    {
        fireList.Add(fireTran);
    }

    public List<Transform> GetFireList()
    {
        return fireList;
    }
}
