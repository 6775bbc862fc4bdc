/*
 * Builds lookup tables from two parallel lists, resource paths and scene-type labels, and uses
 * them to create prefab pools in the attached SpawnPool and later remove them. Awake fills the
 * tables, so both lists must be set before it runs, and the label list must not be longer than the
 * path list. Preloading walks the paths of the chosen types, one per frame, through
 * LoadResourcesByPath, which skips names already pooled. Unloading waits five seconds and then
 * removes each listed pool whose type is neither Normal nor the current scene type.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class AddResourcesItem : MonoBehaviour
{
    [Header("刷新")]
    public bool isRreshPrefab = false;

    //路径配置
    [Header("路径配置")]
    public List<ResourcesPathData> resPathConfigList;
    
    //全部路径 集合
    [Space(20)]
    [Header("全部prafab路径 展示")]
    public List<string> resourcesPathList = new List<string>();
    
    /// <summary>
    /// Parallel to resourcesPathList: the label at index i belongs to the path at index i.
    /// </summary>
    public List<SceneType> resourcesLableList = new List<SceneType>();
    private SpawnPool pool;
    /// <summary>
    /// Maps a scene type to every path labelled with it, in list order; preloading reads from it.
    /// </summary>
    private Dictionary<SceneType, List<string>> resTypeListDic = new Dictionary<SceneType, List<string>>();
    /// <summary>
    /// Maps a prefab name to its full Resources path; AddNewPrefabPool uses it to look up a path by
    /// name.
    /// </summary>
    private Dictionary<string, string> resourcesPathDic = new Dictionary<string, string>();
    /// <summary>
    /// Maps a prefab name to its label; IsPrefabCanUnLoad decides from this table.
    /// </summary>
    private Dictionary<string, SceneType> prefabTypeDic = new Dictionary<string, SceneType>();
    private List<string> prefabNameList = new List<string>();

    /// <summary>
    /// 路径表现赋值
    /// </summary>
    [Serializable]
    public class ResourcesPathData
    {
        /// <summary>
        /// 场景类型
        /// </summary>
        public SceneType sceneType;

        /// <summary>
        /// 资源路径
        /// </summary>
        public string resPath;
    }

    private void Awake()
    {
        pool = GetComponent<SpawnPool>();
        resTypeListDic.Clear();
        prefabTypeDic.Clear();
        prefabNameList.Clear();

        for (int i = 0; i < resourcesLableList.Count; i++)
        {
            var type = resourcesLableList[i];
            // Throws if resourcesPathList has fewer entries than resourcesLableList.
            var path = resourcesPathList[i];
            if (!resTypeListDic.ContainsKey(type))
            {
                var list = new List<string>();
                resTypeListDic.Add(type,list);
            }
            resTypeListDic[type].Add(path);

            // The name is the text after the last '/', so "Fx/Hit" gives "Hit"; a path with no '/'
            // gives the whole path because LastIndexOf returns -1.
            var name = path.Substring(path.LastIndexOf('/') + 1);
            // Dictionary.Add throws when two paths end in the same name, which stops Awake partway
            // through the tables.
            prefabTypeDic.Add(name, type);
            prefabNameList.Add(name);
            resourcesPathDic.Add(name, path);
        }
    }

    /// <summary>
    /// 根据类型和当前场景类型 判断此预制体是否可以释放
    /// </summary>
    /// <param name="prefabName"></param>
    /// <returns></returns>
    public virtual bool IsPrefabCanUnLoad(string prefabName)
    {
        if (prefabTypeDic.ContainsKey(prefabName))
        {
            var type = prefabTypeDic[prefabName];

            // Normal prefabs and those of the current scene stay loaded; a name missing from the
            // table falls through to true.
            if (type == SceneType.Normal || type == ResourcesManager.Instance.curSceneType)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 释放无用的资源
    /// </summary>
    public void UnLoadUnUseRes()
    {
        //防止频繁调用
        this.StopCoroutine("IEUnLoadUnUseRes");
        // Stopping by name and restarting means each call within the five-second wait starts the
        // delay over, so only the last of a burst of calls does the work.
        this.StartCoroutine("IEUnLoadUnUseRes");
    }

    IEnumerator IEUnLoadUnUseRes()
    {
        yield return new WaitForSeconds(5f);

        for (int i = 0; i < prefabNameList.Count; i++)
        {
            if (IsPrefabCanUnLoad(prefabNameList[i]))
            {
                pool.RemovePrefabPoolAndResources(prefabNameList[i]);
                // Removes at most one pool per frame to spread the cost.
                yield return null;
            }
        }
    }

    /// <summary>
    /// 资源加载
    /// </summary>
    /// <param name="types"></param>
    public void PreLoadResources(params SceneType[] types)
    {
        this.StartCoroutine(IEPreLoadResources(types));
    }
    /// <summary>
    /// Paths of every requested type are joined in order; a type passed twice adds its paths twice,
    /// and the repeats are skipped once the pool exists.
    /// </summary>
    IEnumerator IEPreLoadResources(params SceneType[] types)
    {
        var resPathList  = new List<string>();
        for (int j = 0; j < types.Length; j++)
        {
            if (resTypeListDic.ContainsKey(types[j]))
            {
                resPathList.AddRange(resTypeListDic[types[j]]);
            }
        }
        for (int i = 0; i < resPathList.Count; i++)
        {
            string path  = resPathList[i];
            LoadResourcesByPath(path);
            yield return null ;
        }
    }
    public bool isFinishPreLoad;
    /// <summary>
    /// Kept across calls: a later call with null reuses the previously stored callback.
    /// </summary>
    System.Action PreLoadNormalTypeResCallBack;

    /// <summary>
    /// 预加载普通类型资源  异步加载
    /// </summary>
    public void PreLoadNormalTypeRes(System.Action e = null)
    {
        isFinishPreLoad = false;
        if (e != null)
        {
            PreLoadNormalTypeResCallBack = e;
        }
     
        //预加载普通类型资源
        List<string> resPathList = new List<string>();
        if (resTypeListDic.ContainsKey(SceneType.Normal))
        {
            resPathList.AddRange(resTypeListDic[SceneType.Normal]);
        }          
        this.StartCoroutine(IELoadResourcesByPath(resPathList));

    }
 
    IEnumerator IELoadResourcesByPath(List<string> resPathList)
    {
        // A single WaitForEndOfFrame instance is reused for every yield.
        WaitForEndOfFrame w = new WaitForEndOfFrame();
        for (int i = 0; i < resPathList.Count; i++)
        {
            string path = resPathList[i];
            LoadResourcesByPath(path);
            yield return w;
        }
      
        // Set even when some paths failed to load, because a load failure only logs an error.
        isFinishPreLoad = true;
        if (PreLoadNormalTypeResCallBack != null)
        {
            PreLoadNormalTypeResCallBack();
        }
    }


    /// <summary>
    /// 根据路径 创建预制体池
    /// </summary>
    private bool LoadResourcesByPath(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        // A name already in the pool returns false, the same result as a load failure.
        if (!pool.prefabs.ContainsKey(name))
        {
            Transform transform = Resources.Load<Transform>(path);
            if (transform == null)
            {
                Debug.LogError(name + " is Not exist in resources");
                return false;
            }
            PrefabPool prefabPool = new PrefabPool(transform);
            // Preloads one instance per new pool.
            prefabPool.preloadAmount = 1;
            pool.CreatePrefabPool(prefabPool);
            pool._perPrefabPoolOptions.Add(prefabPool);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike LoadResourcesByPath, finds the path by prefab name, creates a pool without checking
    /// whether one exists, and enables culling of despawned instances.
    /// </summary>
    public void AddNewPrefabPool(string prefabName)
    {
        if (!resourcesPathDic.ContainsKey(prefabName))
        {
            Debug.LogError(" no exist Dic "+prefabName);
            return;
        }
        string path = resourcesPathDic[prefabName];
        Transform transform = Resources.Load<Transform>(path);
        if (transform == null)
        {
            Debug.LogError(prefabName + " is Not exist in resources");
            return;
        }
        PrefabPool prefabPool = new PrefabPool(transform);
        prefabPool.preloadAmount = 1;
        prefabPool.cullDespawned = true;
        pool.CreatePrefabPool(prefabPool);
        pool._perPrefabPoolOptions.Add(prefabPool);
    }
}
