/*
 * Builds the track ahead of the player from table-defined sections, empty roads and items, and
 * recycles what the player has left behind. Init fetches the road and item pools and loads the
 * section table into a lookup keyed by start scene, speed and checkpoint flag. StartRun resets the
 * run state, then lays one empty road and the first section. Each created section queues the speed
 * and checkpoint settings it used and advances them through the speed tiers in SectionSettingData.
 * Roads and items register through AddRoad and AddItem, and OnUpdate, called by the owner each
 * frame, ticks sections and items and despawns those far enough behind the player. Init must run
 * before StartRun, because the pools it fetches are used to spawn roads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

public class CreateSectionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other components reach the manager through it.
    /// </summary>
    public static CreateSectionManager Instance;
    // 下一个段落的场景类型
    private SceneType nextSceneType;
    // 下一个段落的速度设定,默认速度
    private SpeedType nextSpeedType;
    //当前速度对应的段落下标
    private int curSpeedSectionIndex;
    // 下一个段落是否需要过检查点
    private bool nextHasCheckPoint = true;
    // 所有速度对应的段落类型列表
    private List<SectionType> sectionTypeList = new List<SectionType>();
    // 段落字典
    private Dictionary<string, List<SectionStruct>> sectionDict = new Dictionary<string, List<SectionStruct>>();
   
    // 创建的道具列表
    List<ItemBase> itemList = new List<ItemBase>();
    // 道路对象池
    SpawnPool roadPool;
    // 创建的道路
    List<RoadBase> roadList = new List<RoadBase>(); 
    //创建的单元格
    List<Section> sectionList = new List<Section>();
    //滑翔段落结构列表
    List<SectionStruct> flySectionStructList = new List<SectionStruct>();
    //滑翔段落列表
    List<Section> flySectionList = new List<Section>();

    SpawnPool itemPool;
    // 创建段落父节点
    public Transform setionPrefab;
    // 新手引导段落结构
    SectionStruct guideSectionStruct;
    public int roadIndex = 0;
    /// <summary>
    /// Matched against RoadBase.roadId by GetCurRoad to find the road the player is on.
    /// </summary>
    public int curRoadIndex = 0;
    [HideInInspector]
    public bool isEndFlyTime = false;
    void Awake()
    {
        Instance = this;
    }
    public void Init()
    {
        roadPool = PoolManager.Pools["RoadPool"];
        itemPool = PoolManager.Pools["ItemPool"];
        // Clearing first lets Init run again without duplicating table rows.
        sectionDict.Clear();
        flySectionStructList.Clear();
        InitSectionData();
    }

    // 开始关卡
    public void StartRun(SceneType sType)
    {
        //关卡开始加载该关卡需要使用的资源
        MonoSingletonBase<ResourcesManager>.Instance.PreLoadResoureces(sType);
        //关卡开始移除对象池中长时间未使用的对象
        MonoSingletonBase<ResourcesManager>.Instance.UnLoadUnUsePoolItem();

        // Every run starts at speed One, section index 0, with a checkpoint.
        nextSpeedType = SpeedType.One;
        nextSceneType = sType;
        nextHasCheckPoint = true;   // 关卡开始第一个段落默认有检查点
        curSpeedSectionIndex = 0;
        sectionTypeList.Clear();
        flySectionList.Clear();
        sectionList.Clear();
        roadList.Clear();
        itemList.Clear();
        roadIndex = 0;
        curRoadIndex = 0;
        isEndFlyTime = false;
        coinEulerAngles = 0;
        // One empty road at z -20; one road spacing of 43.8 further is z 23.8, where
        // CreateFirstSection places the first section.
        StartCoroutine(CreateEmptyRoad(sType, new Vector3(0, 0, -20), 1));     
        CreateFirstSection();
    }
    
    // 设置下一个段落的数据
    private void SetNextSectionData()
    {
        // Records the settings the section just created was looked up with, before they are
        // advanced below.
        SectionType sectionType = new SectionType();
        sectionType.speedType = nextSpeedType;
        sectionType.hasCheckPoint = nextHasCheckPoint;
        sectionType.sectionIndex = curSpeedSectionIndex;
        sectionTypeList.Add(sectionType);

        // 修改下一个段落参数
        curSpeedSectionIndex++;
        // Example: if speed One has 3 sections, indexes 0, 1 and 2 are used, then the index
        // reaches 3, the speed moves to Two and the index resets to 0.
        if (curSpeedSectionIndex >= SectionSettingData.Instance.GetSectionCountBySpeedType(nextSpeedType))
        {
            // Four is the last tier: once it is reached, the index wraps to 0 and the speed stays
            // at Four.
            if (nextSpeedType != SpeedType.Four)
            {
                // Relies on the following enum value being the next faster tier.
                nextSpeedType = (SpeedType)(nextSpeedType + 1);
            }
            curSpeedSectionIndex = 0;
        }
        // The checkpoint flag is looked up for the new speed and index pair.
        nextHasCheckPoint = SectionSettingData.Instance.GetHasCheckPointBySpeedTypeIndex(nextSpeedType, curSpeedSectionIndex);
    }

    // 初始化段落
    private void InitSectionData()
    {
        int row = SingletonBase<SectionData>.Instance.GetDataRow();

        StringBuilder builder = new StringBuilder();
        // Table rows are numbered from 1 to row inclusive.
        for (int i = 1; i <= row; i++)
        {
            // Rows that carry a type string are skipped; only rows with an empty type become
            // sections.
            if (!string.IsNullOrEmpty(SingletonBase<SectionData>.Instance.GetTypeStr(i)))
            {
                continue;
            }
            // 段落数据
            string startSceneStr = SingletonBase<SectionData>.Instance.GetStartSceneType(i);
            string endSceneStr = SingletonBase<SectionData>.Instance.GetEndSceneType(i);
            string speedTypeStr = SingletonBase<SectionData>.Instance.GetSpeedType(i);
            // Enum.Parse throws on a name that is not in the enum, so every untyped row must name
            // valid scenes and a valid speed.
            SceneType sceneType = (SceneType)System.Enum.Parse(typeof(SceneType), startSceneStr);
            SceneType endSceneType = (SceneType)System.Enum.Parse(typeof(SceneType), endSceneStr);
            SpeedType speedType = (SpeedType)System.Enum.Parse(typeof(SpeedType), speedTypeStr);
            bool hasTurnDoor = SingletonBase<SectionData>.Instance.GetHasTurnDoor(i);
            bool hasCheckPoint = SingletonBase<SectionData>.Instance.GetHasCheckPoint(i);

            SectionStruct sectionStruct = new SectionStruct();
            sectionStruct.id = i;
            sectionStruct.sectionId = SingletonBase<SectionData>.Instance.GetItemId(i);
            sectionStruct.priority = 0;
            sectionStruct.startSceneType = sceneType;
            sectionStruct.endSceneType = endSceneType;
            sectionStruct.speedType = speedType;
            sectionStruct.hasTurnDoor = hasTurnDoor;
            sectionStruct.hasCheckPoint = hasCheckPoint;

            // 开始场景和结束场景都为空表示为滑翔类的场景
            if (sceneType == SceneType.Null && endSceneType == SceneType.Null)
            {
                flySectionStructList.Add(sectionStruct);
                continue;
            }
            // 引导关的单独处理
            if (sectionStruct.sectionId == SectionSettingData.Instance.guideSectionId)
            {
                // If several rows match the guide id, the last one read is kept.
                guideSectionStruct = sectionStruct;
                continue;
            }
            // 开始场景_速度_是否有检查点
            builder.Append(startSceneStr);
            builder.Append("_");
            builder.Append(speedTypeStr);
            builder.Append("_");
            // Appending a bool writes True or False, the same text bool.ToString produces in
            // GetSectionStructList, so the keys match.
            builder.Append(hasCheckPoint);
            string sceneKey = builder.ToString();
            List<SectionStruct> listTemp;
            if (sectionDict.ContainsKey(sceneKey))
            {
                listTemp = sectionDict[sceneKey];
            }
            else
            {
                listTemp = new List<SectionStruct>();
            }
            listTemp.Add(sectionStruct);
            sectionDict[sceneKey] = listTemp;
            // Reset only here, because rows that skip earlier never append to the builder.
            builder.Length = 0;
        }
    }
    // 创建新的单元格
    private Section CreateSection(SectionStruct sectionStruct, Vector3 pos)
    {
        // Each section is a new instance of the prefab rather than a pooled object, parented under
        // this manager.
        Transform sectionTran = Instantiate(setionPrefab) as Transform;
        sectionTran.parent = transform;
        sectionTran.position = pos;
        sectionTran.eulerAngles = Vector3.zero;
        Section section = sectionTran.GetComponent<Section>();
        section.InitById(sectionStruct.id, sectionStruct.sectionId);
        // Fly sections are ticked and removed separately from ground sections.
        if (sectionStruct.isFlySection)
        {
            flySectionList.Add(section);
        }
        else
        {
            sectionList.Add(section);
        }
        createSectionId = section.sectionId;
        return section;
    }

    // 创建第一个段落
    public void CreateFirstSection()
    {
        // The regular pick always runs and is discarded when the guide section is used instead.
        SectionStruct sectionStruct = GetSectionByPriority();
        if (SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
        {
            sectionStruct = guideSectionStruct;
        }
        sectionStruct.isFlySection = false;
        // 23.8 is one road spacing of 43.8 past the empty road that StartRun places at -20.
        Section section = CreateSection(sectionStruct, new Vector3(0, 0, 23.8f));
        // 不是新手引导时设置下一个段落数据
        if (SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame == false)
        {
            // After the guide section the queued settings stay as StartRun set them, so the next
            // section is again looked up with speed One, index 0 and a checkpoint.
            SetNextSectionData();
        }
    }
    // 创建下一个段落
    public void CreateNextSection(Vector3 pos)
    {
        SectionStruct sectionStruct = GetSectionByPriority();
        sectionStruct.isFlySection = false;
        Section section = CreateSection(sectionStruct, pos);
        //飞行关卡中不设置下个地面段落信息
        if (nextSceneType!= SceneType.SkyCity)
        {
            SetNextSectionData();
        }     
    }

    // 创建滑翔段落
    public void CreateFlySection(Vector3 pos)
    {
        if (flySectionStructList == null || flySectionStructList.Count < 1)
        {
            print("FlySectionStructList数据为空！");
        }
        // Fly sections are picked uniformly at random, without the priority rotation used for
        // ground sections.
        int random = Random.Range(0, flySectionStructList.Count);
        SectionStruct sectionStruct = flySectionStructList[random];
        sectionStruct.isFlySection = true;
        Section section = CreateSection(sectionStruct, pos);
    }

    // 获取段落列表，通过场景类型_速度类型_是否有检查点查找段落列表
    private List<SectionStruct> GetSectionStructList()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nextSceneType.ToString());
        builder.Append("_");
        builder.Append(nextSpeedType.ToString());
        builder.Append("_");
        // SkyCity lookups always use the False checkpoint key, whatever nextHasCheckPoint holds.
        if (nextSceneType == SceneType.SkyCity)
        {
            builder.Append("False");
        }
        else
        {
            builder.Append(nextHasCheckPoint.ToString());
        }
        string sceneKey = builder.ToString();
        if (sectionDict.ContainsKey(sceneKey))
        {
            return sectionDict[sceneKey];
        }
        // Returns null when no table row produced this key.
        return null;
    }

    private int CompareSection(SectionStruct x, SectionStruct y)
    {
        // Sorts ascending, so the lowest priority comes first.
        return x.priority.CompareTo(y.priority);
    }
    // 通过优先级获取段落信息
    private SectionStruct GetSectionByPriority()
    {
        List<SectionStruct> list = GetSectionStructList();
        if (list == null || list.Count < 1)
        {
            print("SectionStructList数据为空！");
        }
        list.Sort(CompareSection);

        // 优先级最前的薇优先级列表,从优先级列表选择一个段落
        List<SectionStruct> priorityList = new List<SectionStruct>();
        priorityList.Add(list[0]);
        // Collects the leading run of entries that share the lowest priority; with priorities 0,
        // 0, 1 there are two candidates, each picked with chance one half.
        for (int i = 1; i < list.Count; i++)
        {
            if (list[i].priority != list[0].priority)
                break;
            priorityList.Add(list[i]);
        }
        int random = Random.Range(0, priorityList.Count);
        SectionStruct sectionStruct = priorityList[random];
        sectionStruct.priority++;
        return sectionStruct;
    }

    public void ClearAll()
    {
        // Queued section settings and counters are left for StartRun to reset.
        RemoveAllSection();
        RemoveAllItem();
        RemoveAllRoad();
    }

    public void ClearAllWithoutCurRoad(float posZ, SceneType sType)
    {
        // Rebuilds the track ahead at posZ for scene sType, keeping only empty roads and
        // regenerating the next section.
        nextSceneType = sType;
        // With an empty queue, the current next-section settings stay unchanged.
        if (sectionTypeList.Count > 0)
        {
            // The oldest queued entry is replayed, so the rebuilt section repeats its speed, index
            // and checkpoint flag.
            nextSpeedType = sectionTypeList[0].speedType;
            nextHasCheckPoint = sectionTypeList[0].hasCheckPoint;
            curSpeedSectionIndex = sectionTypeList[0].sectionIndex;
            sectionTypeList.Clear();
        }
       
        RemoveAllSection();
        RemoveAllItem();
        RoadBase roadBase = GetCurRoad();
        // Keeps the current road's x and y and moves only z to posZ.
        Vector3 pos = roadBase.endPointTran.position;
        pos.z = posZ;
        int emptyCount = 3; //空白道路数量
        StartCoroutine(CreateEmptyRoad(sType, pos - new Vector3(0, 0, 3.8f), emptyCount));
        // By now the coroutine has placed at least its first empty road, which has id -1 and so is
        // kept; every road with another id is recycled.
        RemoveRoadWithoutById(-1);
        float posZOffset = 127.6f;
        // 127.6 plus the 3.8 back offset gives 131.4, three road spacings of 43.8, so the section
        // starts where the last empty road ends.
        CreateNextSection(pos + new Vector3(0, 0, posZOffset));
    }

    IEnumerator CreateEmptyRoad(SceneType sType, Vector3 pos,int emptyCount)
    {
        string turnRoadName;
        string turnEnvironmentName;
        // SkyCity uses fixed road and environment names instead of the per-scene settings.
        if (sType == SceneType.SkyCity)
        {
            turnRoadName = "S_Road1";
            turnEnvironmentName = "S_Road1";
        }
        else
        {
            turnRoadName = SectionSettingData.Instance.GetTurnRoadName(sType);
            turnEnvironmentName = SectionSettingData.Instance.GetTurnEnvironmentName(sType);
        }
        for (int i = 0; i < emptyCount; i++)
        {
            //创建空白的起始道路
            Transform roadTran = roadPool.Spawn(turnRoadName);
            var roadBase = roadTran.GetComponent<RoadBase>();
            float roadDeltaPosZ = 43.8f;
            roadTran.position = pos;
            roadTran.eulerAngles = Vector3.zero;
            roadTran.localScale = Vector3.one;
            roadTran.gameObject.SetActive(true);
            // Id -1 marks empty roads, which is what RemoveRoadWithoutById(-1) keeps.
            roadBase.Init(-1, -1);
            ItemOtherInfo.Instance.SetOtherInfoWithEnvironment(roadTran, turnEnvironmentName);
            AddRoad(roadBase);
            pos += new Vector3(0, 0, roadDeltaPosZ);
            // After each road it waits for a frame whose count is a multiple of 10, which spreads
            // spawns over frames; if the current frame already is one, the next road follows at
            // once.
            while (Time.frameCount % 10 != 0)
            {//对帧做等待
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void OnUpdate(float deltaTime)
    {
        sectionCount = sectionList.Count;
        // Walks backward so RemoveAt does not shift entries not yet visited; destroyed Unity
        // objects compare equal to null and are dropped here.
        for (int i = sectionCount - 1; i >= 0 ; i--)
        {
            if (sectionList[i] != null)
            {
                sectionList[i].OnUpdate(deltaTime);
            }
            else
            {
                sectionList.RemoveAt(i);
            }
        }
        sectionCount = flySectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            if (flySectionList[i] != null)
            {
                flySectionList[i].OnUpdate(deltaTime);
            }
            else
            {
                flySectionList.RemoveAt(i);
            }
        }
        playerZ = PlayerController.Instance.transform.position.z;
        int count = itemList.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            itemBase = itemList[i];
            itemBase.OnUpdate(deltaTime);
            // Every item is ticked each frame, but despawn checks run only on every tenth frame.
            if (Time.frameCount % 10 != 0)
                continue; //每10渲染帧进行对象回收检测
            // Example: player z 125 and DespawnZ 110 give 15, more than despawnDis 10, so the item
            // is recycled.
            if (playerZ - itemBase.DespawnZ > despawnDis)
            {
                // Id 6 items are treated as groups, and their children are despawned one per frame
                // by RecycleGroup.
                if (itemBase.id == 6)
                {
                    RecycleGroup(itemBase);
                }
                else
                {
                    itemPool.Despawn(itemBase.transform);
                }
                itemBase.Recycle();
                itemList.RemoveAt(i);
            }
        }
        if (Time.frameCount % 10 != 0)
            return; //每10渲染帧进行对象回收检测
        // Only the front road is checked, so at most one road is recycled per check; this assumes
        // roads are added in increasing z.
        if (roadList.Count > 0)
        {
            roadBase = roadList[0];
            if (playerZ - roadBase.endPointTran.position.z > despawnDis)
            {
                RecycleRoad(roadBase.transform);
                roadList.RemoveAt(0);
            }
        }
    }
    /// <summary>
    /// How far behind the player, in z, an item or road end must be before it is recycled.
    /// </summary>
    private float despawnDis = 10;
    /// <summary>
    /// Scratch fields reused by the loops in this class.
    /// </summary>
    private int itemCount;
    private ItemBase itemBase;
    private int roadCount;
    private RoadBase roadBase;
    private float playerZ;
    private int sectionCount;
    /// <summary>
    /// Table id of the most recently created section, set in CreateSection.
    /// </summary>
    public int createSectionId;

    #region 道具管理
    void RecycleGroup(ItemBase itemBase,bool quickly=false,bool hitMonster = false)
    {
        StartCoroutine(IERecycleGroup(itemBase, quickly, hitMonster));
    }
    /// <summary>
    /// Despawns each child of the group back to the item pool, last first, waiting one frame
    /// between children unless quickly is set, and despawns the group itself at the end.
    /// </summary>
    IEnumerator IERecycleGroup(ItemBase itemBase,bool quickly, bool hitMonster)
    {
        GroupBase groupBase = (GroupBase)itemBase;
        int tempCount = groupBase.itemList.Count;
        for (int i = tempCount-1; i >= 0; i--)
        {
            // When hitMonster is set, each child with id 105 adds one to GameData.HitMonster.
            if (hitMonster && groupBase.itemList[i].id == 105)
            {
                SingletonBase<GameData>.Instance.HitMonster += 1;
            }
            groupBase.itemList[i].Recycle();
            itemPool.Despawn(groupBase.itemList[i].transform);
            // Moves the child out of the group back under the pool's transform.
            groupBase.itemList[i].transform.parent = itemPool.transform;
            groupBase.itemList.RemoveAt(i);
            if (!quickly)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        itemPool.Despawn(itemBase.transform);
    }

    void SetGroupDoubleCoin(ItemBase itemBase)
    {
        GroupBase groupBase = (GroupBase)itemBase;
        StartCoroutine(IEGroupDoubleCoin(groupBase));
    }

    IEnumerator IEGroupDoubleCoin(GroupBase groupBase)
    {
        // Marks coins with id 1 one per frame; the checks on each step guard against the group or
        // its list changing between frames.
        int tempCount = groupBase.itemList.Count;
        for (int i = 0; i < tempCount; i++)
        {
            if (groupBase == null || groupBase.itemList==null )
            {
                break;
            }
            if (i >= groupBase.itemList.Count)
            {
                break;
            }
            if (groupBase.itemList[i] == null)
            {
                continue;
            }
            if (groupBase.itemList[i].id != 1)
            {
                continue;
            }
            var coinProp = (CoinProp)groupBase.itemList[i];
            coinProp.SetDoubleCoin(true);
            yield return new WaitForEndOfFrame();
        }
    }

    // 添加道具
    public void AddItem(ItemBase item)
    {
        itemList.Add(item);
    }
    // 移除所有道具
    public void RemoveAllItem()
    {
        itemCount = itemList.Count;
        for (int i = itemCount - 1; i >= 0; i--)
        {
            // Groups are recycled with quickly set, so all their children go in the same frame.
            if (itemList[i].id == 6)
            {
                RecycleGroup(itemList[i], true);
            }
            else
            {
                itemPool.Despawn(itemList[i].transform);
            }
            itemList[i].Recycle();
            itemList.RemoveAt(i);
        }
    }

    // 移除一定距离的道具
    public void RemoveItemByDistance(float playerPosZ, float distance, bool isKeepTurnDoor = true)
    {
        // Removes items less than distance ahead of playerPosZ, except for ids that are ignored or
        // kept by the rules below.
        itemCount = itemList.Count;
        //记录第一个金币Z坐标，用以辅助道路坐标进行icity5场景道具的删除判断
        float icity5FirstCoinPosZ = float.MaxValue;
        RoadBase roadBase1 = GetCurRoad();
        if (roadBase1 == null)
        {
            Debug.Log("Road is Null");
            return;
        }
        SceneType roadSceneType = roadBase1.startSceneType;
        if(roadSceneType == SceneType.City5)
        {
            // Takes the first id 62 item ahead of the player in list order, which need not be the
            // nearest one.
            for (int i = 0; i < itemCount; i++)
            {
                if (itemList[i].id == 62 && itemList[i].transform.position.z > playerPosZ)
                {
                    icity5FirstCoinPosZ = itemList[i].transform.position.z;
                    break;
                }
            }
        }
        for (int i = itemCount - 1; i >= 0; i--)
        {
            // Items behind the player give a negative difference and so always fall in range.
            if (itemList[i].transform.position.z - playerPosZ < distance)
            {
                if (roadSceneType == SceneType.City5)
                {
                    // In City5, id 62 items and anything past the first id 62 item ahead are kept.
                    if (itemList[i].id == 62 || itemList[i].transform.position.z > icity5FirstCoinPosZ)
                    {
                        continue;
                    }
                }
                if (itemList[i].id == 105)
                {
                    // Counted before the ignore checks below.
                    SingletonBase<GameData>.Instance.HitMonster += 1;
                }
                if (itemList[i].id == 6)
                {
                    RecycleGroup(itemList[i],true,true);
                }
                else
                {
                    if (SectionSettingData.Instance.ignoreIdList.Contains(itemList[i].id))
                    {
                        continue;
                    }
                    // When isKeepTurnDoor is set, items with id 22 stay.
                    if (isKeepTurnDoor && itemList[i].id == 22)
                    {
                        continue;
                    }
                    itemPool.Despawn(itemList[i].transform);
                }
                itemList[i].Recycle();
                itemList.RemoveAt(i);
            }
        }
    }

    public void SetDoubleCoin()
    {
        // Loose coins (id 1) switch at once; groups (id 6) switch their coins over several frames
        // through IEGroupDoubleCoin.
        itemCount = itemList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            if (itemList[i] == null)
            {
                continue;
            }
            if (itemList[i].id == 6)
            {
                SetGroupDoubleCoin(itemList[i]);
            }
            else if(itemList[i].id == 1)
            {
                var coinProp = (CoinProp)itemList[i];
                coinProp.SetDoubleCoin(true);
            }               
        }
    }
    #endregion

    #region 道路管理
    private void RecycleRoad(Transform roadTran)
    {
        // Only the first child of EnvironmentGroup is returned to the pool and reparented under
        // it, before the road itself is despawned.
        var environmentTran = roadTran.Find("EnvironmentGroup");
        if(environmentTran.childCount>0)
        {
            var childTran = environmentTran.GetChild(0);
            roadPool.Despawn(childTran);
            childTran.parent = roadPool.transform;
        }
        roadPool.Despawn(roadTran);
    }

    // 添加道路
    public void AddRoad(RoadBase road)
    {
        roadList.Add(road);
    }
    // 移除所有道路
    public void RemoveAllRoad()
    {
        roadCount = roadList.Count;
        for (int i = roadCount - 1; i >= 0; i--)
        {
            RecycleRoad(roadList[i].transform);
            roadList.RemoveAt(i);
        }
    }

    public void RemoveRoadWithoutById(int Id)
    {
        // Keeps roads whose roadId equals Id and recycles all others.
        roadCount = roadList.Count;

        for (int i = roadCount - 1; i >= 0; i--)
        {
            if (roadList[i].roadId == Id)
            {
                continue;
            }
            RecycleRoad(roadList[i].transform);
            roadList.RemoveAt(i);
        }
    }
    // 获取当前道路
    public RoadBase GetCurRoad()
    {
        // Linear search for the first road whose roadId equals curRoadIndex; null when none
        // matches.
        roadCount = roadList.Count;
        for (int i = 0; i < roadCount; i++)
        {
            if (roadList[i].roadId == curRoadIndex)
            {
                return roadList[i];
            }
        }
        return null;
    }
    #endregion

    #region 段落管理
    public void RemoveSection(Section section)
    {
        sectionList.Remove(section);
    }
    public void RemoveAllSection()
    {
        sectionCount = sectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            // Calls Recycle on each section; sectionList itself is not cleared here.
            sectionList[i].Recycle();
        }
    }
    public void RemoveAllFlySection()
    {
        sectionCount = flySectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            // Fly sections are destroyed rather than returned to a pool.
            Destroy(flySectionList[i].gameObject);
            flySectionList.RemoveAt(i);
        }
    } 
    #endregion
    private float coinEulerAngles = 0;
    public float GetCoinEulerAngles()
    {
        // Returns the angle before the increment, wrapped to 0..360; with a coinDeltaAngle of 30,
        // successive calls give 0, 30, ..., 330, then 0 again.
        float rotationY = coinEulerAngles % 360;
        coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
        return rotationY;
    }
    public void RemoveSectionType()
    {
        // Drops the oldest queued entry; does nothing when the queue is empty.
        if (sectionTypeList.Count == 0)
        {
            return;
        }
        sectionTypeList.RemoveAt(0);
    }
}
