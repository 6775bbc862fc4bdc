/*
 * Keeps a tree of red-dot indicators keyed by TrackPointType. Nodes are registered through
 * TrackPointMgr, roots first, because a child's parent must already be in trackPointDic. Showing
 * or hiding a node recomputes that node from its own flag and its children, then walks up the
 * parent chain so each ancestor lights while any descendant is lit. Clear resets a subtree without
 * notifying ancestors.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackPoint
{
    public GameObject redDot;
    public TrackPoint parent; 

    public TrackPointType trackPointType;
    /// <summary>
    /// 1 when the dot is lit, 0 otherwise.
    /// </summary>
    public int showNum = 0;
    public List<TrackPoint> child = new List<TrackPoint>();

    /// <summary>
    /// 获取当前节点显示层级
    /// </summary>
    public int GetShowNum()
    {
        return this.showNum;
    }

    /// <summary>
    /// 设置本节点小红点的显示 （小红点会自动更新父节点）
    /// </summary>
    /// <param name="isShow"></param>
    public void Show(bool isShow)
    {
        // The result is 1 if isShow is true or any child shows. For example, with isShow false and
        // child values [0, 1, 0], the loop reads 0, then 1, then stops.
        this.showNum = isShow ? 1 : 0;
        for (int i = 0; i < child.Count; i++)
        {
            if (this.showNum > 0)
            {
                break;
            }
            this.showNum = child[i].GetShowNum();
        }
        this.redDot.SetActive(this.showNum > 0);
        if (parent != null)
        {
            // Each parent is recomputed with only this node's result as its own flag. After a
            // child hides, the parent stays lit only if another of its children still shows.
            parent.Show(this.showNum > 0);
        }
    }

    /// <summary>
    /// 清除本节点以及子节点，重置节点
    /// </summary>
    public void Clear()
    {
        // This clears this node and all descendants but does not update the parent, whose dot may
        // stay lit.
        this.showNum = 0;
        this.redDot.SetActive(false);
        for (int i = 0; i < child.Count; i++)
        {
            child[i].Clear();
        }
    }
}

public class TrackPointMgr : SingletonMonoBehaviour<TrackPointMgr>
{
    /// <summary>
    /// 小红点节点字典，方便我们存取
    /// </summary>
    public Dictionary<TrackPointType, TrackPoint> trackPointDic = new Dictionary<TrackPointType, TrackPoint>();

    /// <summary>
    /// 初始化新的节点
    /// </summary>
    /// <param name="trackPoint"></param>
    /// <param name="trackPointTyp">本节点类型</param>
    /// <param name="parenttrackPointType">父节点类型，不赋值即设置为根节点</param>
    public TrackPoint RegistTrackPoint(GameObject trackPoint, TrackPointType trackPointTyp, TrackPointType parenttrackPointType = TrackPointType.None)
    {
        // The returned node exists even if registration fails, for example when the parent is
        // missing, but it is then not in the tree.
        TrackPoint newTrackPoint = new TrackPoint();
        newTrackPoint.redDot = trackPoint;
        newTrackPoint.trackPointType = trackPointTyp;
        if (parenttrackPointType == TrackPointType.None)
        {
            // Passing its own type marks the node as a root for AddTrackPoint.
            parenttrackPointType = trackPointTyp; //如果 parenttrackPointType 为 TrackPointType.None() 则为根节点，parenttrackPointType本身   
        }
        AddTrackPoint(newTrackPoint, parenttrackPointType);
        return newTrackPoint;
    }

    /// <summary>
    /// 设置小红点的显示 （传入节点类型，调用节点中设置显示隐藏的方法）
    /// </summary>
    /// <param name="trackPointType">节点类型</param>
    /// <param name="isShow">状态</param>
    public void SetTrackPoint(TrackPointType trackPointType, bool isShow)
    {
        TrackPoint trackPoint = null;
        // Unknown types are ignored without a warning.
        if (trackPointDic.TryGetValue(trackPointType, out trackPoint))
        {
            trackPoint.Show(isShow);
        }
    }

    /// <summary>
    /// 清除所有节点 （从父节点调用）
    /// </summary>
    public void ClearAllTrackPoint(TrackPointType trackPointType)
    {
        TrackPoint parentTrackPoint = null;
        if (!trackPointDic.TryGetValue(trackPointType, out parentTrackPoint))
        {
            Debug.LogWarning("找不到结点 类型：" + trackPointType);
            return;
        }
        parentTrackPoint.Clear();
    }

    /// <summary>
    /// 添加节点
    /// </summary>
    /// <param name="newTrackPoint">新增的节点</param>
    /// <param name="parentTrckPointType">所属父节点类型 （与新增节点类型相同时设为根节点）</param>
    public void AddTrackPoint(TrackPoint newTrackPoint, TrackPointType parentTrckPointType = TrackPointType.None)
    {
        if (parentTrckPointType == TrackPointType.None)
        {
            Debug.LogWarning("请指定 TrackPointType , 若作为根结点则指定和 newTrackPoint 一样的 TrackPointType");
            return;
        }
        if (newTrackPoint.trackPointType == parentTrckPointType)//自己即为根节点时添加至字典
        {
            // A second root of the same type is rejected and not added.
            if (!trackPointDic.ContainsKey(parentTrckPointType))
            {
                trackPointDic.Add(newTrackPoint.trackPointType, newTrackPoint);
            }
            else
            {
                Debug.LogError("结点已存在 创建失败 结点类型：" + parentTrckPointType);
            }
            return;
        }
        TrackPoint parentTrackPoint = null;
        if (!trackPointDic.TryGetValue(parentTrckPointType, out parentTrackPoint))//找不到父节点 警告
        {
            Debug.LogError("找不到父结点 类型：" + parentTrckPointType);
            return;
        }
        // If the type is already registered, the new node is still attached under the parent, but
        // the dictionary keeps the earlier node. SetTrackPoint then reaches the earlier node, not
        // this one.
        if (!trackPointDic.ContainsKey(newTrackPoint.trackPointType))
        {
            trackPointDic.Add(newTrackPoint.trackPointType, newTrackPoint);
        }
        newTrackPoint.parent = parentTrackPoint;
        parentTrackPoint.child.Add(newTrackPoint);
    }
}
