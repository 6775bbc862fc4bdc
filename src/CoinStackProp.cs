/*
 * Coin stack pickup: collecting it hides the prop, adds its reward amount to the energy count and,
 * on high quality only, plays a coin-stack particle that follows the player.
 */
using UnityEngine;

public class CoinStackProp : PropBase
{
    Transform targetTran;
    public override void InitData(int id)
    {
        base.InitData(id);

        // Cached here so GetItem can place the particle relative to the player.
        targetTran = PlayerController.Instance.transform;
    }

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetCheckPointProp);

        int rewardIndex = SingletonBase<RewardData>.Instance.GetIndex(id);
        // The id is first mapped to a reward index; the count stored at that index is what gets
        // added.
        SingletonBase<GameData>.Instance.EnergyCount +=SingletonBase<RewardData>.Instance.GetItemCount(rewardIndex);
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            //添加粒子
            SceneParticleController.Instance.PlayParticle("jinbidui", targetTran.position + new Vector3(0, 1.25f, -0.6f), 1.2f, targetTran);
        }
        //收集道具信息 3.5.0
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Prop,new string[] { "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString(), "Item", "金币堆" });
    }
}
