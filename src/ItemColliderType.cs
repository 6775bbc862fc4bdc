using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class ItemColliderType : MonoBehaviour
{
    private ColType preType;
    public ColType colType;
    public BoxCollider boxCollider;

    /// <summary>
    /// Placement role of this item's box collider. JumpCheck marks the trigger used to count jumped
    /// roadblocks.
    /// </summary>
    public enum ColType
    {
        Front,          // 违章建筑 / 监狱 /
        LeftSide,       // 侧墙左边
        RightSide,      // 侧墙右边
        Above,          // 房间顶部
        RoadAbove,      // 路面悬空建筑
        Prop,           // 道具 /
        JumpCheck,      // 跳过路障计算碰撞体
    }

}
