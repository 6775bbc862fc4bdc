/*
 * Tracks the AddResourcesItem on each of four named pools. Init collects them and preloads their
 * normal-type resources. PreLoadResoureces records the level's scene type and asks each item to
 * preload for it, and the unload methods release pool items or unused assets. Init must run before
 * the other methods, because they only loop over the list it fills.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 资源管理：UI条目的加载，对象池按场景类型的预加载与释放
/// </summary>
public class ResourcesManager : MonoSingletonBase<ResourcesManager>
{
    /// <summary>
    /// 当前关卡的场景类型，这个类型和Normal类型的池资源不会被释放
    /// </summary>
    public SceneType curSceneType = SceneType.Null;

    private string[] poolNames = { "ModelPool", "ItemPool", "RoadPool", "ParticlePool" };
    private List<AddResourcesItem> resourcesItemList = new List<AddResourcesItem>();

    public override void Init()
    {
        // Clearing first stops a repeated Init from adding the same pool items twice.
        resourcesItemList.Clear();
        for (int i = 0; i < poolNames.Length; i++)
        {
            AddResourcesItem resourcesItem = PoolManager.Pools[poolNames[i]].GetComponent<AddResourcesItem>();
            // A pool without the component is skipped, so it takes no part in preloading or
            // unloading.
            if (resourcesItem != null)
            {
                resourcesItemList.Add(resourcesItem);
                //预加载普通类型资源
                resourcesItem.PreLoadNormalTypeRes();
            }
        }
    }

    /// <summary>
    /// 加载UI条目
    /// </summary>
    public GameObject LoadUIItem(string itemName)
    {
        // Loads from the UI/Item folder under Resources. A missing prefab logs an error and
        // returns null, so callers must check the result.
        GameObject prefab = Resources.Load<GameObject>("UI/Item/" + itemName);
        if (prefab == null)
        {
            Debug.LogError(itemName + " is Not exist in resources");
            return null;
        }
        GameObject item = Instantiate(prefab);
        // Renaming removes the "(Clone)" suffix from the instance's name, so its name matches
        // itemName.
        item.name = itemName;
        return item;
    }

    /// <summary>
    /// 预加载关卡场景类型的资源
    /// </summary>
    public void PreLoadResoureces(SceneType sceneType)
    {
        curSceneType = sceneType;
        for (int i = 0; i < resourcesItemList.Count; i++)
        {
            resourcesItemList[i].PreLoadResources(sceneType);
        }
    }

    /// <summary>
    /// 释放对象池中不是当前场景类型的资源
    /// </summary>
    public void UnLoadUnUsePoolItem()
    {
        for (int i = 0; i < resourcesItemList.Count; i++)
        {
            resourcesItemList[i].UnLoadUnUseRes();
        }
    }

    /// <summary>
    /// 释放没有引用的资源
    /// </summary>
    public void UnLoadUnUseResources()
    {
        // Frees assets that nothing references and then forces a managed collection. Both are
        // costly and can stall a frame.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
