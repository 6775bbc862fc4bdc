/*
 * Double-score pickup: collecting it hides the prop, plays the pickup sound, starts double score
 * through the player's prop controller, shows the prop effect and reports the 1-based level.
 */
using UnityEngine;

public class DoubleScoreProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        PlayerController.Instance.playerPropController.StartDoubleScore(1);
        PlayerController.Instance.playerPropController.PropEffect();
        //收集道具信息 3.5.0
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop,new string[] { "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString(), "Item", "双倍积分" });
    }
}
