/*
 * Sky-city boost pad: InitData spawns a particle 0.02 above the pad and parented to it. GetItem
 * hides the pad, plays the speed-up sound, parents the equipment to the player, sets move speed to
 * skySpeed and shows the sky-city particles. Recycle returns the particle to the pool.
 */
using UnityEngine;

/// <summary>
/// 天空城加速道具
/// </summary>
public class SkyCitySpeedProp : PropBase
{
    Transform psTran;

    public override void InitData(int id)
    {
        base.InitData(id);
        psTran = SceneParticleController.Instance.PlayParticleLocalPos(
                "tx_jiasudai_01", new Vector3(0, 0.02f, 0), -1, transform);
    }

    public override void GetItem()
    {
        base.GetItem();
        Hide();
        AudioManager.Instance.PlaySound(SoundName.SpeedUp);
        MonoSingletonBase<EquipmentMgr>.Instance.SetParent(PlayerController.Instance.transform);
        PlayerController.Instance.playerMoveController.moveSpeed = PlayerMoveData.Instance.skySpeed;
        PlayerController.Instance.ShowSkyCityPS();
    }

    public override void Recycle()
    {
        base.Recycle();
        if(psTran!=null)
        {
            SceneParticleController.Instance.Recycle(psTran);
            // Cleared so that a second Recycle does not return the same particle twice.
            psTran = null;
        }
    }
}
