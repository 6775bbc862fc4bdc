/*
 * Spawns and despawns the player's particle effects from the "ParticlePool" spawn pool, keeping at
 * most one live Transform per effect type. ShowParticle fetches the pool the first time it is
 * called and returns early if that type's field is already set. Otherwise it spawns the prefab,
 * reparents it, zeroes its local position and rotation, and activates it. HideParticle despawns
 * the instance, reparents it under the pool and clears the field, so the next ShowParticle spawns
 * it again. StartRun must run before Dizziness is shown, because that case anchors to
 * transformCon.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 角色粒子控制
/// </summary>
public class PlayerParticleControl : MonoBehaviour
{
    /// <summary>
    /// Each value selects one case in both ShowParticle and HideParticle.
    /// </summary>
    public enum PlayerParticleType
    {
        Shield,//护盾
        Dizziness,//眩晕
        Magnet,//磁铁
        Fly,//飞行
        AdFly,//广告飞行
        SpeedLine,//速度线
        SkyCity,//天空城
    }

    /// <summary>
    /// Fetched only in ShowParticle. HideParticle can rely on it because an effect field can be
    /// non-null only after ShowParticle has fetched the pool.
    /// </summary>
    SpawnPool particlePool;
    [HideInInspector]
    public Transform shieldTran;
    Transform dizziTran;
    Transform magnetTran;
    Transform speedLineTran;
    Transform skyTran;
    /// <summary>
    /// Fly uses two instances: this camera-attached effect, which is the guard for the whole Fly
    /// case, and flyTran on the player.
    /// </summary>
    Transform flyCameraEffectTran;
    Transform flyTran;
    Transform adFlyTran;
    /// <summary>
    /// Set by StartRun; its xuanyun transform is the anchor for the dizziness effect.
    /// </summary>
    PlayerTransformControl transformCon;   

    public void StartRun()
    {
        transformCon = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter().tranControl;
    }

    /// <summary>
    /// Callers pass the player's transform as parent. For cases that assign parent, passing null
    /// leaves the effect at the scene root after the reparent.
    /// </summary>
    public void ShowParticle(PlayerParticleType pType, float waitTime = 0, Transform parent = null)
    {
        if (particlePool == null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
        }
        switch (pType)
        {
            case PlayerParticleType.Dizziness:
                if (dizziTran != null)
                {
                    return;
                }

                // The effect spawns under this object's parent and is then moved to the
                // character's xuanyun anchor. Zeroing the local pose places it exactly on that
                // anchor.
                dizziTran = particlePool.Spawn("FX_xuanyun01", transform.parent);
                dizziTran.parent = transformCon.xuanyun;
                dizziTran.localPosition = Vector3.zero;
                dizziTran.localRotation = Quaternion.identity;
                dizziTran.gameObject.SetActive(true);
                // Play is called explicitly here. Only Dizziness and Fly start their particle
                // system this way.
                dizziTran.GetComponent<ParticleSystem>().Play();
                break;
            case PlayerParticleType.Shield:
                if (shieldTran != null)
                {
                    return;
                }
                shieldTran = particlePool.Spawn("tx_hudun_01", transform.parent);
                shieldTran.parent = parent;
                shieldTran.localPosition = Vector3.zero;
                shieldTran.localRotation = Quaternion.identity;
                shieldTran.gameObject.SetActive(true);
                break;
            case PlayerParticleType.Fly:
                if (flyCameraEffectTran != null)
                {
                    return;
                }
                //最后一次飞行，换到飞行在播飞行的光效
                if (PlayerController.Instance.playerMoveController.isLastFly)
                {
                    flyCameraEffectTran = particlePool.Spawn("FX_Light002");
                }
                else
                {
                    flyCameraEffectTran = particlePool.Spawn("FX_fengsuxian01");
                }
                // Parented to the camera so the effect stays in view while flying.
                flyCameraEffectTran.parent = MonoSingletonBase<PlayerCamera>.Instance.transform;
                flyCameraEffectTran.localPosition = Vector3.zero;
                flyCameraEffectTran.localRotation = Quaternion.identity;
                flyCameraEffectTran.gameObject.SetActive(true);
                flyCameraEffectTran.GetComponent<ParticleSystem>().Play();

                // Checked on its own because HideParticle clears flyTran only when it exists. This
                // prevents a second body effect from being spawned.
                if (flyTran == null)
                {
                    flyTran = particlePool.Spawn("pofeng", transform.parent);
                    flyTran.parent = parent;
                    flyTran.localPosition = Vector3.zero;
                    flyTran.localRotation = Quaternion.identity;
                    flyTran.gameObject.SetActive(true);
                }
                break;
            case PlayerParticleType.AdFly:
                if (adFlyTran != null)
                {
                    return;
                }
                adFlyTran = particlePool.Spawn("tx_jiasu_pofeng_02", transform.parent);
                adFlyTran.parent = parent;
                adFlyTran.localPosition = Vector3.zero;
                adFlyTran.localRotation = Quaternion.identity;
                adFlyTran.gameObject.SetActive(true);
                break;
            case PlayerParticleType.Magnet:
                if (magnetTran != null)
                {
                    return;
                }

                magnetTran = particlePool.Spawn("citietexiao", transform.parent);
                magnetTran.parent = parent;
                magnetTran.localPosition = Vector3.zero;
                magnetTran.localRotation = Quaternion.identity;
                magnetTran.gameObject.SetActive(true);
                break;
            case PlayerParticleType.SpeedLine:
                if (speedLineTran != null)
                {
                    return;
                }

                speedLineTran = particlePool.Spawn("suduxian", transform.parent);
                speedLineTran.parent = parent;
                speedLineTran.localPosition = Vector3.zero;
                speedLineTran.localRotation = Quaternion.identity;
                speedLineTran.gameObject.SetActive(true);
                break;
            case PlayerParticleType.SkyCity:
                if (skyTran != null)
                {
                    return;
                }
                // The Speed tip plays only when the sky effect was not already showing, because of
                // the early return above.
                GameUIPanel.Instance.PlayTipsAnim(PopTipsType.Speed);
                skyTran = particlePool.Spawn("tx_jiasu_pofeng_01", transform.parent);
                skyTran.parent = parent;
                skyTran.localPosition = Vector3.zero;
                skyTran.localRotation = Quaternion.identity;
                skyTran.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 游戏结束，清理粒子
    /// </summary>
    public void ClearParticle()
    {
        // Shield and Magnet are not hidden here; PlayerPropControl.EndRun removes them through
        // EndMagnet and EndProtectShield.
        HideParticle(PlayerParticleType.SpeedLine);
        HideParticle(PlayerParticleType.Dizziness);
        HideParticle(PlayerParticleType.SkyCity);
        HideParticle(PlayerParticleType.Fly);
        HideParticle(PlayerParticleType.AdFly);
    }

    public void HideParticle(PlayerParticleType pType)
    {
        switch (pType)
        {
            case PlayerParticleType.Dizziness:
                if (dizziTran == null)
                {
                    return;
                }
                // After the despawn, the instance is parented back under the pool so it stops
                // following the character. Clearing the field lets ShowParticle spawn a fresh one.
                particlePool.Despawn(dizziTran);
                dizziTran.parent = particlePool.transform;
                dizziTran = null;
                break;
            case PlayerParticleType.Shield:
                if (shieldTran == null)
                {
                    return;
                }
                particlePool.Despawn(shieldTran);
                shieldTran.parent = particlePool.transform;
                shieldTran = null;
                break;
            case PlayerParticleType.Fly:
                if (flyCameraEffectTran == null)
                {
                    return;
                }
                particlePool.Despawn(flyCameraEffectTran);
                flyCameraEffectTran.parent = particlePool.transform;
                flyCameraEffectTran = null;
                // Hiding Fly also removes the body effect, but only if one was spawned.
                if (flyTran!=null)
                {
                    particlePool.Despawn(flyTran);
                    flyTran.parent = particlePool.transform;
                    flyTran = null;
                }
                break;
            case PlayerParticleType.AdFly:
                if (adFlyTran == null)
                {
                    return;
                }
                particlePool.Despawn(adFlyTran);
                adFlyTran.parent = particlePool.transform;
                adFlyTran = null;
                break;
            case PlayerParticleType.Magnet:
                if (magnetTran == null)
                {
                    return;
                }
                particlePool.Despawn(magnetTran);
                magnetTran.parent = particlePool.transform;
                magnetTran = null;
                break;
            case PlayerParticleType.SpeedLine:
                if (speedLineTran == null)
                {
                    return;
                }
                particlePool.Despawn(speedLineTran);
                speedLineTran.parent = particlePool.transform;
                speedLineTran = null;
                break;
            case PlayerParticleType.SkyCity:
                if (skyTran == null)
                {
                    return;
                }
                particlePool.Despawn(skyTran);
                skyTran.parent = particlePool.transform;
                skyTran = null;
                break;
        }
    }
}
