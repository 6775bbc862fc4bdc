/*
 * Picks weighted random drops and spawns them from the "ItemPool" spawn pool. Init reads two
 * tables, energy items and props, into parallel id and rate lists plus a total weight for each.
 * Init must run before any drop. DropReward and DropProp roll an index through GetDropIndex and
 * spawn and initialise the chosen prefab. Recycle despawns it.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class DropItemManager : SingletonBase<DropItemManager>
{
    private SpawnPool itemPool;
    private int dropIndex;
    /// <summary>
    /// Total weights are kept in hundredths: each rate is multiplied by 100 and rounded before
    /// summing.
    /// </summary>
    private int itemSumValue;
    private int propSumValue;
    private List<int> itemIdList = new List<int>();
    private List<float> itemRateList = new List<float>();
    //道具
    private List<int> propIdList = new List<int>();
    private List<float> propRateList = new List<float>();

    public void Init()
    {       
        itemPool = PoolManager.Pools["ItemPool"];

        //初始化能量点池子
        itemIdList.Clear();
        itemRateList.Clear();
        int count = SingletonBase<RewardData>.Instance.GetDataRow();
        itemSumValue = 0;
        propSumValue = 0;
        // Table rows are read 1-based, from 1 up to the row count.
        for (int i = 1; i <= count; i++)
        {
            itemIdList.Add(SingletonBase<RewardData>.Instance.GetItemId(i));
            float value = SingletonBase<RewardData>.Instance.GetItemRate(i);
            itemRateList.Add(value);
            // For example, rates 0.3 and 0.7 add 30 + 70, giving a sum of 100.
            itemSumValue += Mathf.RoundToInt(value * 100);
        }
        count = SingletonBase<RandomPropData>.Instance.GetDataRow();
        for (int i = 1; i <= count; i++)
        {
            propIdList.Add(SingletonBase<RandomPropData>.Instance.GetItemId(i));
            float value = SingletonBase<RandomPropData>.Instance.GetItemRate(i);
            propRateList.Add(value);
            propSumValue += Mathf.RoundToInt(value * 100);
        }
    }
    /// <summary>
    /// 根据机率返回索引
    /// </summary>
    private int GetDropIndex(List<int> idList, List<float> rateList, int sumValue)
    {
        if (idList == null || idList.Count == 0)
        {
            return -1;
        }
        if (rateList == null || rateList.Count == 0)
        {
            return -1;
        }
        float rate = 0;
        // Draws an integer from 1 to sumValue inclusive, then walks the running total of rate ×
        // 100. With rates 0.3 and 0.7, a roll of 25 returns index 0 (25 ≤ 30), and a roll of 80
        // returns index 1 (80 ≤ 100).
        int randomValue = UnityEngine.Random.Range(1, sumValue + 1);
        for (int i = 0; i < idList.Count; i++)
        {
            // Ids without a matching rate add zero weight, so they can only be chosen if an
            // earlier bound was already reached.
            if (i < rateList.Count)
            {
                rate += rateList[i] * 100;
            }
            else
            {
                rate += 0;
            }
            if (randomValue <= rate)
            {
                return i;
            }
        }
        // Reached only when the roll exceeds the accumulated total; callers treat -1 as no drop.
        return -1;
    }
    /// <summary>
    /// 掉落奖励
    /// </summary>
    public ItemBase DropReward(Vector3 pos,ref int dropIndex, bool isMaxBox = false)
    {
        // The chosen index is written to the caller's ref variable, so the caller learns which
        // entry dropped.
        dropIndex = GetDropIndex(itemIdList, itemRateList, itemSumValue);
        if (dropIndex == -1)
        {
            return null;
        }
        string itemPrefabName = SingletonBase<ItemData>.Instance.GetPrefabName(itemIdList[dropIndex]);
        Transform itemTran = itemPool.Spawn(itemPrefabName, itemPool.transform);
        itemTran.position = pos;
        itemTran.gameObject.SetActive(true);

        ItemBase itemBase = itemTran.GetComponent<ItemBase>();
        itemBase.InitData(itemIdList[dropIndex]);
        return itemBase;
    }
    /// <summary>
    /// 掉落道具 
    /// </summary>
    public Transform DropProp(Vector3 pos)
    {
        // DropProp stores its roll in the field, not in a caller's variable, and returns the
        // Transform instead of the ItemBase.
        dropIndex = GetDropIndex(propIdList, propRateList, propSumValue);
        if (dropIndex == -1)
        {
            return null;
        }
        string itemPrefabName = SingletonBase<ItemData>.Instance.GetPrefabName(propIdList[dropIndex]);
        Transform itemTran = itemPool.Spawn(itemPrefabName, itemPool.transform);
        itemTran.position = pos;
        itemTran.gameObject.SetActive(true);

        ItemBase itemBase = itemTran.GetComponent<ItemBase>();
        itemBase.InitData(propIdList[dropIndex]);

        return itemTran;
    }
    /// <summary>
    /// 回收
    /// </summary>
    public void Recycle(Transform itemTran)
    {
        // The item resets itself through its own Recycle before the pool reclaims the object.
        ItemBase itemBase = itemTran.GetComponent<ItemBase>();
        itemBase.Recycle();

        itemPool.Despawn(itemTran);   
    }
}
