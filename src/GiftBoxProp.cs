/*
 * Plain treasure chest pickup: InitData caches the player's transform, and GetItem hides the
 * chest, plays the checkpoint sound, at high quality spawns a coin-pile particle that follows the
 * player, and counts one collected treasure.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 普通宝箱
/// </summary>
public class GiftBoxProp : PropBase
{
    public GameObject normalTreasure;
    public GameObject engryTreasure;

    Transform targetTran;
    public override void InitData(int id)
    {
        base.InitData(id);
        // Cached because GetItem uses it both as the base for the particle position and as the
        // particle's parent.
        targetTran = PlayerController.Instance.transform;
    }
    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.GetCheckPointProp);
        int valIndex = SingletonBase<RewardData>.Instance.GetIndex(id);
        bool isTreeMode = SingletonBase<PlayerGuideData>.Instance.IsEnterTreasure;
        int openTreasureNum = 1;
        // The particle is placed 1.25 above and 0.6 behind the player's position and parented to
        // the player so it moves along; at low quality none plays.
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
            SceneParticleController.Instance.PlayParticle("jinbidui", targetTran.position + new Vector3(0, 1.25f,-0.6f), 1.2f,targetTran);
        SingletonBase<GameData>.Instance.ColletTreasure += 1;
    }
}
