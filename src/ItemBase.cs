/*
 * Base for spawned track items: InitData resets per-use state and subclasses override OnUpdate and
 * GetItem. When isOpenSetCollider is set, enabling the object turns its colliders off and hooks
 * SetColliderEnable into the game controller's updateAction; once the player is within
 * colliderCheckDis the colliders turn on and CheckItemLane may record the lanes the item spans.
 * OnDisable removes the hook.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 单个物体基类
/// </summary>
public class ItemBase : MonoBehaviour
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// 3.5.8添加道具处理时所需要的code
    /// </summary>
    public string handleCode;

    /// <summary>
    /// 生成长度
    /// 需要保证物体是第一层级，且pivot为底部Z中心
    /// 3.5.8 长度和单位z距离不同，里程碑数据需要多格，所以长度设到此组件上赋值
    /// </summary>
    public float itemLength;

    [HideInInspector]
    public bool isMoving;

    protected Collider[] selfColliders;
    /// <summary>
    /// 获取关闭的碰撞体
    /// 是否再检查碰撞体
    /// </summary>
    bool isCheckCollider;

    /// <summary>
    /// 多车道
    /// </summary>
    public bool isMultiLane;
    /// <summary>
    /// 查找车道类型
    /// </summary>
    public List<LaneType> laneList = new List<LaneType>();
    public bool isCheckMultiLane;
    /// <summary>
    /// 碰撞体的打开距离
    /// </summary>
    protected float colliderCheckDis = 20;

    Transform selfTransform;

    /// <summary>
    /// 可选择不修改collider，默认开启功能
    /// </summary>
    public bool isOpenSetCollider=true;

    public virtual float DespawnZ { get { return transform.position.z + itemLength; } }

    /// <summary>
    /// 递增,用于检查碰撞体
    /// </summary>
    int checkFrame = -1;

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void InitData(int id)
    {
        this.id = id;
        // The handle code is looked up by the new id, so it changes whenever the item is reused.
        handleCode = SingletonBase<ItemData>.Instance.GetHandleCode(this.id);
        isMoving = false;
    }

    public virtual void OnUpdate(float deltaTime)
    {
    }

    public virtual void Recycle()
    {
    }

    /// <summary>
    /// 获取
    /// </summary>
    public virtual void GetItem() { }

    /// <summary>
    /// 隐藏
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 检查设置collider的enable
    /// </summary>
    /// <param name="delta"></param>
    protected void SetColliderEnable(float delta)
    {
        if (!isCheckCollider) return;
        if (selfColliders == null || selfColliders.Length < 1) return;
        // checkFrame starts at -1, so the first call checks at once (0 % 5 == 0); after the reset
        // to 0, every fifth call checks.
        checkFrame++;
        if (checkFrame % 5 != 0) return;
        checkFrame = 0;

        // Compares squared distances: with the default 20, colliders turn on once the player is
        // under 20 units (400 squared) away.
        if ((selfTransform.position - PlayerController.Instance.selfTran.position).sqrMagnitude < colliderCheckDis * colliderCheckDis)
        {
            for (int i = 0; i < selfColliders.Length; i++)
            {
                selfColliders[i].enabled = true;
            }
            isCheckCollider = false;
            CheckItemLane();
        }
    }

    private void OnEnable()
    {
        if (!isOpenSetCollider)
        {
            return;
        }

        selfColliders=GetComponentsInChildren<Collider>();
        for (int i = 0; i < selfColliders.Length; i++)
        {
            selfColliders[i].enabled = false;

            // A trigger with this name under a TurnDoorObs parent stays enabled from the start
            // instead of waiting for the distance check.
            if (selfColliders[i].transform.name == "TriggerBoxClider" && selfColliders[i].transform.parent.name.Contains("TurnDoorObs"))
            {
                selfColliders[i].enabled = true;
            }
        }

        isCheckCollider = true;
        checkFrame = -1;
        selfTransform = transform;
        MonoSingletonBase<GameController>.Instance.updateAction += SetColliderEnable;
    }

    private void OnDisable()
    {
        if (!isOpenSetCollider)
        {
            return;
        }

        // Matches the OnEnable subscription, so each enable adds exactly one handler and each
        // disable removes it.
        MonoSingletonBase<GameController>.Instance.updateAction -= SetColliderEnable;
    }

    /// <summary>
    /// 检查多车道
    /// </summary>
    public void CheckItemLane()
    {
        if (!isCheckMultiLane) return;
        laneList.Clear();
        Transform boxTran = null;
        boxTran = selfTransform.Find("RoadAboveBoxClider");
        if (boxTran == null) boxTran = selfTransform.Find("AboveBoxClider");
        if (boxTran == null) boxTran = selfTransform.Find("FrontBoxClider");
        if (boxTran == null)
        {
            isMultiLane = false;
            return;
        }
        BoxCollider boxCollider = boxTran.GetComponent<BoxCollider>();

        float min = boxCollider.bounds.min.x;
        float max = boxCollider.bounds.max.x;
        // A box narrower than one lane width plus 0.2 counts as single-lane; e.g. with laneWidth
        // 2, a 2.1-wide box is single-lane, a 2.5-wide one is not.
        if (Mathf.Abs(max-min) < PlayerController.Instance.playerLaneController.laneWidth + 0.2f)
        {
            isMultiLane = false;
            return;
        }

        isMultiLane = true;
        // A wide box always covers the center lane; left and right are added when its edges pass
        // the outer lane positions at indices 0 and 2.
        laneList.Add(LaneType.Center);
        float[] laneArray = PlayerController.Instance.playerLaneController.lanePosArray;
        if (min < laneArray[0])
        {
            laneList.Add(LaneType.Left);
        }
        if (max > laneArray[2])
        {
            laneList.Add(LaneType.Right);
        }
    }
}
