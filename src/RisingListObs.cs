/*
 * Row of pillars hidden below ground that rise one after another as the player approaches.
 * InitData lowers every child of parentTran to hideY and records it, and OnUpdate raises each
 * child whose world z is within riseDistance ahead of the player, capping it at local y 0. The
 * loop stops at the first child that is still too far away, so children must be ordered by
 * increasing z for the later ones to rise. Both particle objects switch on when the first child
 * starts rising.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 柱子排列上升
/// </summary>
public class RisingListObs : ObstacleBase
{
    public float riseDistance;
    public float riseSpeed = 10;
    public float hideY;
    public Transform parentTran;
    public GameObject psGO;
    public GameObject psYanWu;

    /// <summary>
    /// Rebuilt on each InitData, so a pooled instance picks up the current children.
    /// </summary>
    List<Transform> childList = new List<Transform>();
    bool hasRise;

    int childCount;
    Vector3 childPos;
    bool startRise;

    public override void InitData(int id)
    {
        base.InitData(id);
        childList.Clear();
        Transform child;
        for (int i = 0; i < parentTran.childCount; i++)
        {
            child = parentTran.GetChild(i);
            childPos = child.localPosition;
            childPos.y = hideY;
            child.localPosition = childPos;

            childList.Add(child);
        }
        childCount = childList.Count;
        hasRise = false;
        startRise = false;
        psGO.SetActive(false);
        psYanWu.SetActive(false);
    }

    public override void OnUpdate(float deltaTime)
    {
        if (hasRise) return;
        Vector3 playerPos = PlayerController.Instance.transform.position;
        Vector3 pos;
        for (int i = 0; i < childCount; i++)
        {
            pos = childList[i].position;
            // Breaking instead of skipping is what makes the row rise in order.
            if (pos.z - playerPos.z > riseDistance)
                break;
            if(!startRise)
            {
                startRise = true;
                psGO.SetActive(true);
                psYanWu.SetActive(true);
            }

            childList[i].localPosition += new Vector3(0, riseSpeed * deltaTime, 0);
            // Example: with hideY -3 and riseSpeed 10 at 60 fps, a child rises about 0.167 per
            // frame and reaches the top after about 18 frames.
            if (childList[i].localPosition.y >= 0)
            {
                childPos = childList[i].localPosition;
                childPos.y = 0;
                childList[i].localPosition = childPos;

                // Updates end only when the last child reaches the top; earlier children already
                // at 0 are clamped again on every frame.
                if (i == childCount - 1)
                {
                    hasRise = true;
                }
            }
        }
    }
}
