/*
 * Lays out one section of track. InitById reads the section row and its group ids, spawns roads
 * end to end from the section's position and spawns items at their offsets, and tracks the
 * farthest Z they reach. OnUpdate compares the player's Z with that span. Once the player passes
 * the start it creates the next section or a fly section. Once the player is despawnDis past the
 * end, the section removes itself. Roads and items are handed to CreateSectionManager, which
 * despawns them.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 段落：按路段组表从段落起点铺道路、放道具（交给CreateSectionManager管理和回收），
/// 主角进入段落时在段落终点创建下一个段落，主角离开后销毁自己
/// </summary>
public class Section : MonoBehaviour
{
    //section表里的id
    public int id;
    //路段组id
    public int sectionId;

    //每段道路的长度
    private const float roadLength = 43.8f;
    //离开段落多远后回收
    private const float despawnDis = 10;

    private bool isFlySection;
    /// <summary>
    /// Makes sure OnUpdate creates the next section only once per InitById.
    /// </summary>
    private bool isCreateNext;
    private Vector3 startPos;
    /// <summary>
    /// The farthest Z covered by the roads or by any item's DespawnZ. The next section starts here,
    /// and recycling is measured from here.
    /// </summary>
    private float endZ;

    public void InitById(int id, int sectionId)
    {
        this.id = id;
        this.sectionId = sectionId;
        isCreateNext = false;
        // The object must already be placed before InitById, because roads, items and the entry
        // check all use this position.
        startPos = transform.position;
        // endZ starts at the start Z, so a group with no roads and no items gives a section of
        // zero length.
        endZ = startPos.z;
        // Start and end scene both Null mark a fly section, as in CreateSectionManager.InitSectionData.
        isFlySection = SingletonBase<SectionData>.Instance.GetStartSceneType(id) == SceneType.Null.ToString()
            && SingletonBase<SectionData>.Instance.GetEndSceneType(id) == SceneType.Null.ToString();

        // Roads are created first, so endZ already covers every road and the items can only push
        // it further.
        CreateRoads(SingletonBase<GroupData>.Instance.GetRoadGroupId(sectionId));
        CreateItems(SingletonBase<GroupData>.Instance.GetItemGroupId(sectionId));
    }

    private void CreateRoads(int roadGroupId)
    {
        SpawnPool roadPool = PoolManager.Pools["RoadPool"];
        string[] roadNames = SingletonBase<RoadGroupData>.Instance.GetRoadNames(roadGroupId);
        string[] environmentNames = SingletonBase<RoadGroupData>.Instance.GetEnvironmentNames(roadGroupId);
        Vector3 pos = startPos;
        for (int i = 0; i < roadNames.Length; i++)
        {
            Transform roadTran = roadPool.Spawn(roadNames[i]);
            roadTran.position = pos;
            roadTran.eulerAngles = Vector3.zero;
            roadTran.localScale = Vector3.one;
            roadTran.gameObject.SetActive(true);
            RoadBase roadBase = roadTran.GetComponent<RoadBase>();
            // roadIndex is a running counter across all sections, so each road gets the next
            // index.
            roadBase.Init(CreateSectionManager.Instance.roadIndex++, sectionId);
            // Environments are optional for each road. A null or shorter list leaves the later
            // roads without one.
            if (environmentNames != null && i < environmentNames.Length)
            {
                ItemOtherInfo.Instance.SetOtherInfoWithEnvironment(roadTran, environmentNames[i]);
            }
            CreateSectionManager.Instance.AddRoad(roadBase);
            // For example, three roads from z 0 sit at 0, 43.8 and 87.6, and endZ becomes 131.4.
            pos.z += roadLength;
        }
        endZ = pos.z;
    }

    private void CreateItems(int itemGroupId)
    {
        SpawnPool itemPool = PoolManager.Pools["ItemPool"];
        List<ItemContentStru> itemList = SingletonBase<ItemGroupData>.Instance.GetItemList(itemGroupId);
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemContentStru stru = itemList[i];
            Transform itemTran = itemPool.Spawn(stru.prefabName);
            // Item positions in the group are offsets from the section start, not world positions.
            itemTran.position = startPos + stru.position;
            itemTran.eulerAngles = stru.eulerAngles;
            itemTran.localScale = stru.scale;
            itemTran.gameObject.SetActive(true);
            ItemBase itemBase = itemTran.GetComponent<ItemBase>();
            // itemId is stored as a string and parsed here, so a value that is not a number throws
            // a FormatException.
            itemBase.InitData(int.Parse(stru.itemId));
            CoinProp coin = itemBase as CoinProp;
            if (coin != null)
            {
                coin.SetEulerAngles(CreateSectionManager.Instance.GetCoinEulerAngles());
            }
            CreateSectionManager.Instance.AddItem(itemBase);
            // An item that reaches past the last road makes the section longer. This delays both
            // where the next section starts and when this one is recycled.
            endZ = Mathf.Max(endZ, itemBase.DespawnZ);
        }
    }

    public void OnUpdate(float deltaTime)
    {
        float playerZ = PlayerController.Instance.selfTran.position.z;
        // Entering the section lays the next one at its end, so one section is always ready ahead.
        if (!isCreateNext && playerZ > startPos.z)
        {
            isCreateNext = true;
            // X is set to 0, so the next section sits on the centre line whatever this section's X
            // is.
            Vector3 nextPos = new Vector3(0, startPos.y, endZ);
            // Fly sections leave the scene type unchanged. They add another fly section only while
            // isEndFlyTime is false, and create nothing here once it is true.
            if (!isFlySection)
            {
                // 进入段落即到了它的场景：穿过传送门后的城市或天空城（天空城的传送门据此通回城市）
                SingletonBase<GameData>.Instance.CurRunSceneType = (SceneType)System.Enum.Parse(typeof(SceneType), SingletonBase<SectionData>.Instance.GetStartSceneType(id));
                CreateSectionManager.Instance.CreateNextSection(nextPos);
            }
            else if (!CreateSectionManager.Instance.isEndFlyTime)
            {
                CreateSectionManager.Instance.CreateFlySection(nextPos);
            }
        }
        // For example, with endZ 131.4 the section is recycled once the player passes z 141.4.
        if (playerZ - endZ > despawnDis)
        {
            Recycle();
        }
    }

    /// <summary>
    /// 道路和道具由CreateSectionManager回收，这里只移除段落本身
    /// </summary>
    public void Recycle()
    {
        // The section is taken out of the manager's list before Destroy, which only takes effect
        // at the end of the frame.
        CreateSectionManager.Instance.RemoveSection(this);
        Destroy(gameObject);
    }
}
