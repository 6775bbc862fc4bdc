/*
 * Shield pickup: on collection it hides itself, plays the prop sound, starts the player's protect
 * shield and the prop effect, and reports the level (city index plus one) and the item name.
 */
using UnityEngine;

/// <summary>
/// 护盾
/// </summary>
public class ProtectShieldProp : PropBase
{
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetProp);
        PlayerController.Instance.playerPropController.StartProtectShield();
        PlayerController.Instance.playerPropController.PropEffect();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop,
    new string[] { "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString(), "Item", "护盾" });
    }
}
