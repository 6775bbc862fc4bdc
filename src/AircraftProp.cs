/*
 * Flight pickup: collecting it hides the prop, plays the pickup sound, starts normal flight on the
 * player, shows the prop effect and reports the 1-based level number.
 */
using UnityEngine;

public class AircraftProp : PropBase
{

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.NormalFly,1);
        PlayerController.Instance.playerPropController.PropEffect();
        //收集道具信息 3.5.0
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop,new string[] { "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString(), "Item", "飞行" });
    }
}
