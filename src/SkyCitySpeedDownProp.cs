/*
 * Ends the sky-city speed boost: on collection it detaches the equipment from its parent, resets
 * move speed to the current level speed and hides the sky-city particles, undoing what
 * SkyCitySpeedProp set.
 */
using UnityEngine;

public class SkyCitySpeedDownProp : PropBase
{
    public override void InitData(int id)
    {
        base.InitData(id);
    }

    public override void GetItem()
    {
        base.GetItem();
        MonoSingletonBase<EquipmentMgr>.Instance.SetParent(null);
        PlayerController.Instance.playerMoveController.moveSpeed = PlayerMoveData.Instance.GetCurLevelSpeed();
        PlayerController.Instance.HideSkyCityPS();
    }

    
}
