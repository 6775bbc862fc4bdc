/*
 * Keeps the player's lane as one of three and turns it into an X position. Awake builds the lane X
 * values from laneWidth, the turn methods move the lane index by one step, and
 * GetPlayerPosByCurLane reads that index into the array.
 */
using UnityEngine;

/// <summary>
/// 车道：三条车道的X坐标，当前车道，切道
/// </summary>
public class PlayerLaneController : MonoBehaviour
{
    //车道宽度
    public float laneWidth = 2;
    //左中右车道的X坐标，下标为LaneType
    [HideInInspector]
    public float[] lanePosArray;
    [HideInInspector]
    public LaneType curLaneType = LaneType.Center;
    //切道速度，每秒完成的切道比例
    public float changeSpeed = 8.8f;

    void Awake()
    {
        // With laneWidth 2 this gives -2, 0 and 2. The array is read with (int)curLaneType, so
        // Left, Center and Right must cast to 0, 1 and 2. A change to laneWidth after Awake does
        // not change the array.
        lanePosArray = new float[] { -laneWidth, 0, laneWidth };
    }

    /// <summary>
    /// 向左切道，已在最左边时返回Null
    /// </summary>
    public LaneType SetTurnLeft()
    {
        if (curLaneType == LaneType.Left)
        {
            return LaneType.Null;
        }
        // Enum arithmetic moves to the next enum value, so Left, Center and Right must be
        // consecutive values.
        curLaneType = curLaneType - 1;
        return curLaneType;
    }

    /// <summary>
    /// 向右切道，已在最右边时返回Null
    /// </summary>
    public LaneType SetTurnRight()
    {
        if (curLaneType == LaneType.Right)
        {
            return LaneType.Null;
        }
        curLaneType = curLaneType + 1;
        return curLaneType;
    }

    public void SetCurLaneType(LaneType laneType)
    {
        curLaneType = laneType;
    }

    /// <summary>
    /// 物体位置，X换成当前车道的X
    /// </summary>
    public Vector3 GetPlayerPosByCurLane(Transform tran)
    {
        Vector3 pos = tran.position;
        pos.x = lanePosArray[(int)curLaneType];
        return pos;
    }

    /// <summary>
    /// X坐标所在的车道
    /// </summary>
    public LaneType GetItemLaneType(float x)
    {
        // The split lies at half a lane width and the compares are strict. With laneWidth 2, x =
        // -1.5 gives Left, while x = 1 exactly gives Center.
        if (x < -laneWidth / 2)
        {
            return LaneType.Left;
        }
        if (x > laneWidth / 2)
        {
            return LaneType.Right;
        }
        return LaneType.Center;
    }
}
