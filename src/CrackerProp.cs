/*
 * Checkpoint pickup: collecting it hides the prop, adds its reward amount as jewels to the
 * player's props, then plays the prop effect.
 */
using UnityEngine;

/// <summary>
/// 检查点道具
/// </summary>
public class CrackerProp : PropBase
{

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetCheckPointProp);
        // GetItemCount takes this reward index, not the item id, so the id must first be mapped
        // through GetIndex.
        int rewardIndex = SingletonBase<RewardData>.Instance.GetIndex(id);

        //增加宝石数量
        int jewelCount = SingletonBase<RewardData>.Instance.GetItemCount(rewardIndex);
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Jewel,jewelCount);

        //开始播放特效
        PlayerController.Instance.playerPropController.PropEffect();

        //收集道具信息 3.5.0
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop, new string[] {"type", "导弹" });
        Debug.Log("经过检查点");
    }
}
