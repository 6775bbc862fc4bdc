/*
 * Magnet pickup: on collection it hides itself, starts the player's magnet with argument 1, plays
 * the prop effect and sound, and reports the level (city index plus one) and the item name.
 */
using UnityEngine;

/// <summary>
/// 磁铁
/// </summary>
public class MagnetProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        PlayerController.Instance.playerPropController.StartMagnet(1);
        PlayerController.Instance.playerPropController.PropEffect();
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop,
            new string[]{ "Level",(SingletonBase<PlayerData>.Instance.CurCityIndex+1).ToString(),"Item","磁铁"});
    }
}
