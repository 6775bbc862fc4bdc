/*
 * Base for obstacles: touching one either uses up the player's protect shield, clearing nearby
 * items, or starts the player's death; a helper briefly turns off the top collider after a hit.
 */
using System;
using UnityEngine;
/// <summary>
/// 障碍物基类
/// </summary>
public class ObstacleBase : ItemBase
{
    public enum DeadAnimType
    {
        Back,
        Screen,
        Drop,
        HitFeet,
        SitDown,
        Random
    }

    [Header("死亡动作")]
    public DeadAnimType deadType = DeadAnimType.Random;


    Transform above;

    public override void InitData(int id)
    {
        base.InitData(id);
    }

    /// <summary>
    /// 获得物品
    /// </summary>
    public override void GetItem()
    {
        if (SingletonBase<GameData>.Instance.IsProtectShield)
        {
            // With a shield, the hit only consumes it and removes items within 50 units of the
            // player's z; PreDead is skipped.
            PlayerController.Instance.playerPropController.StopProtectShield();
            PlayerCamera.Instance.ShowClearPS();
            //删除去离玩家的障碍物
            CreateSectionManager.Instance.RemoveItemByDistance(PlayerController.Instance.transform.position.z, 50f, true);
            return;
        }
        PlayerController.Instance.PreDead();
    }

    /// <summary>
    /// 撞到障碍物之后，隐藏上面的碰撞体
    /// </summary>
    public void HideAboveColliderForSec()
    {
        above = transform.Find("AboveBoxClider");
        if (above == null)
        {
            above = transform.Find("RoadAboveBoxClider");
        }
        if (above == null)
        {
            return;
        }
        above.gameObject.SetActive(false);
        // ShowAboveCollider reads the above field, so it re-enables whichever child was found here
        // 0.6 s earlier.
        Invoke("ShowAboveCollider",0.6f);

    }

    /// <summary>
    /// 显示上面的碰撞体
    /// </summary>
    void ShowAboveCollider()
    {
        if (above!=null)
        {
            above.gameObject.SetActive(true);
        }
    }
}
