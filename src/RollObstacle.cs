/*
 * Obstacle the player can slide through: if the player is in the Roll state when GetItem runs, the
 * child collider AboveBoxClider is switched off and two slide counters grow by one; in any other
 * state the base obstacle hit applies.
 */
using UnityEngine;

/// <summary>
/// 滚动可穿过的物体
/// </summary>
public class RollObstacle : ObstacleBase
{
    public override void GetItem()
    {
        PlayerMoveController controller = PlayerController.Instance.playerMoveController;
        if (controller.playerState == PlayerMoveController.PlayerMoveState.Roll)
        {
            Transform tran = transform.Find("AboveBoxClider");
            tran.gameObject.SetActive(false);
            SingletonBase<GameData>.Instance.SlideThroughObstacle += 1;
            SingletonBase<GameData>.Instance.SlidCrash += 1;
        }
        else
        {
            base.GetItem();
        }
    }
}
