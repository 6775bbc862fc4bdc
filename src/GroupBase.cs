/*
 * Container item that forwards each update to its child items and, when moveSpeed is non-zero,
 * slides the whole group toward negative Z; it also hands out successive coin-stack angles.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多物体循环利用
/// </summary>
public class GroupBase : ItemBase
{
    public int groupId;
    public float moveSpeed;

    int itemCount;
    public List<ItemBase> itemList = new List<ItemBase>();
    float coinEulerAngles = 0;
    public override void InitData(int id)
    {
        base.InitData(id);

        itemList.Clear();
    }

    public override void OnUpdate(float deltaTime)
    {
        itemCount = itemList.Count;
        for (var i = 0; i < itemList.Count; i++)
        {
            itemList[i].OnUpdate(deltaTime);
        }

        if (moveSpeed == 0) return;
        //移动
        transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }

    /// <summary>
    /// 获取金币堆的角度
    /// </summary>
    public float GetCoinEulerAngles()
    {
        // Returns the angle before advancing it, so with a delta of 30 the calls give 0, 30, 60,
        // and the thirteenth wraps back to 0.
        float angles = coinEulerAngles % 360;
        coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
        return angles;
    }
}
