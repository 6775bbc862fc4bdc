/*
 * Spawns named particle effects from the pool registered as "ParticlePool", positions and plays
 * them, and can return them to the pool after a delay. Awake publishes the component as the static
 * Instance, and Init must run before any Play call because the pool reference starts unset. The
 * three Play methods differ only in using world position, local position, or world position plus a
 * facing direction. They share the particleTrans and particle fields as scratch, so those fields
 * reflect only the most recent spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 粒子上綁定的Script類別
/// 
/// 用途為顯示Particle時的粒子操作(Create、Destroy)
/// 
/// </summary>
public class SceneParticleController : MonoBehaviour
{
    public static SceneParticleController Instance;

    private PathologicalGames.SpawnPool particlePool;
    private Transform particleTrans;
    private ParticleSystem particle;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        particlePool = PathologicalGames.PoolManager.Pools["ParticlePool"];
    }

    public Transform PlayParticle(string name, Vector3 pos, float recycleTime, Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);

        // A null spawn result is passed straight back, so callers must handle null.
        if (particleTrans == null)
            return null;

        if (parent != null)
            particleTrans.SetParent(parent);

        particleTrans.position = pos;
        // SetParent keeps world scale by adjusting localScale, so resetting it to one afterwards
        // makes the effect take on the parent's scale.
        particleTrans.localScale = Vector3.one;
        particle = particleTrans.GetComponent<ParticleSystem>();

        if (particle != null)
        {
            particle.Play();
        }
        // A negative recycleTime skips the timer, leaving the caller to call Recycle(Transform)
        // itself; zero still goes through the coroutine.
        if (recycleTime >= 0)
        {
            StartCoroutine(Recycle(particleTrans, recycleTime));
        }
        return particleTrans;
    }
    public Transform PlayParticleLocalPos(string name, Vector3 localPos, float recycleTime, Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);

        if (particleTrans == null)
            return null;

        if (parent != null)
            particleTrans.SetParent(parent);

        // The position is relative to whatever parent the transform has after the optional
        // reparent above.
        particleTrans.localPosition = localPos;
        particleTrans.localScale = Vector3.one;
        particle = particleTrans.GetComponent<ParticleSystem>();

        if (particle != null)
        {
            particle.Play();
        }
        if (recycleTime >= 0)
        {
            StartCoroutine(Recycle(particleTrans, recycleTime));
        }
        return particleTrans;
    }

    //面向方向
    public Transform PlayParticle(string name, Vector3 pos, Vector3 forwardDir, float recycleTime, Transform parent = null)
    {
        particleTrans = particlePool.Spawn(name);

        if (particleTrans == null)
            return null;

        if (parent != null)
            particleTrans.SetParent(parent);

        particleTrans.position = pos;
        particleTrans.localScale = Vector3.one;
        particleTrans.forward = forwardDir;
        particle = particleTrans.GetComponent<ParticleSystem>();

        if (particle != null)
        {
            particle.Play();
        }
        if (recycleTime >= 0)
        {
            StartCoroutine(Recycle(particleTrans, recycleTime));
        }
        return particleTrans;
    }

    IEnumerator Recycle(Transform itemTran, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Recycle(itemTran);
    }

    public void Recycle(Transform itemTran)
    {
        if (itemTran == null)
            return;

        // Moves the item back under this controller before despawning, undoing any parent a Play
        // call set.
        itemTran.SetParent(transform);
        particlePool.Despawn(itemTran);
    }
}
