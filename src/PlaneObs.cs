/*
 * Glider obstacle: a grounded, rolling player passes under it when it sits at least groundHight
 * above the player's last ground height; otherwise it hits like any obstacle.
 */
using UnityEngine;
/// <summary>
/// 滑翔机障碍物
/// </summary>
public class PlaneObs : MovingObs
{
    [Header("小于这个值,不可下滑")]
    public float groundHight = 1;

    public override void GetItem()
    {
        PlayerMoveController moveController = PlayerController.Instance.playerMoveController;
        // E.g. last ground y 0, plane y 1.2, groundHight 1: 1.2 is at least 1, so a roll passes.
        bool isHigher = transform.position.y - moveController.lastGroundedY >= groundHight;
        bool isSlide = moveController.playerState == PlayerMoveController.PlayerMoveState.Roll;
        bool isGrounded = moveController.IsPlayerGrounded();
        if (isGrounded && isHigher && isSlide)
        {
            //在地面上滑行，隐藏上面的碰撞体
            Transform aboveBox =  transform.Find("AboveBoxClider");
            aboveBox.gameObject.SetActive(false);
            return;
        }

        base.GetItem();
    }
}
