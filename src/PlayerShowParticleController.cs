/*
 * Shows timed showcase particle effects on a player's body and hides them again, picking the
 * effect set from playerIndex and the requested particleIndex. ShowParticle first hides whatever
 * is showing when the index changes. It then hands off to a character-specific spawner or the
 * generic named-effect spawner, and schedules HideParticle after particleTime seconds.
 * HideParticle repeats the same branch choice, so both need to see the same playerIndex and
 * particleIndex. Effects come from the "ParticlePool" spawn pool and bone anchors from
 * PlayerTransformControl on the same object, both looked up in Start, so nothing can be shown
 * before Start has run.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 
/// 主角脚上，手上，背上特效展示
/// 
/// </summary>
public class PlayerShowParticleController : MonoBehaviour {

    /// <summary>
    /// Spawned instance for the generic effect; while it is non-null an effect is showing, and
    /// NormalShowParticle will not spawn a second one.
    /// </summary>
    Transform showPSTran;
    ParticleSystem showPS;
    SpawnPool pool;
    /// <summary>
    /// 玩家下标
    /// </summary>
    public int playerIndex;
    /// <summary>
    /// 特效下标 0 1 2
    /// </summary>
    public int particleIndex = 9999;
    /// <summary>
    /// 普通特效名字
    /// </summary>
    string particleName = string.Empty;

    /// <summary>
    /// Delay in seconds before the scheduled HideParticle. NormalShowParticle copies it from the
    /// chosen particleNTime, the Jack2 and Aotezhifu branches set it directly, and the other
    /// branches keep the last value, which starts at 5.
    /// </summary>
    float particleTime = 5.0f;
    /// <summary>
    /// Supplies the chest, hand and box anchors that the character-specific effects attach to.
    /// </summary>
    PlayerTransformControl tranControl;

    /// <summary>
    /// 塔洛展示
    /// </summary>
    Transform tailuoParTran;
    /// <summary>
    /// 杰克2宝箱
    /// </summary>
    Transform jack2LeftBox, jack2RightBox;

    /// <summary>
    /// 艾思特效
    /// </summary>
    Transform aisiLeft, aisiRight, aisiFoot;

    /// <summary>
    /// 傲特展示
    /// </summary>
    Transform aotezhifuLeft, aotezhifuRight, aotezhifuFoot;

    /// <summary>
    /// 傲特 3号技能
    /// </summary>
    Transform aotezhifuZhanShi3Right, aotezhifuZhanShi3Normal;

    /// <summary>
    /// 普通特效名字0
    /// </summary>
    public string particle0Name = string.Empty;
    /// <summary>
    /// Seconds the slot 0 effect stays before it is hidden; copied into particleTime only when the
    /// generic path handles index 0, and likewise for slots 1 and 2 below.
    /// </summary>
    public float particle0Time = 5.0f;
    /// <summary>
    /// 普通特效名字1
    /// </summary>
    public string particle1Name = string.Empty;
    public float particle1Time = 5.0f;
    /// <summary>
    /// 普通特效名字2
    /// </summary>
    public string particle2Name = string.Empty;
    public float particle2Time = 5.0f;
    void Start()
    {
        // The pool is looked up by name once, so it must already be registered when Start runs.
        pool = PoolManager.Pools["ParticlePool"];
        tranControl = this.GetComponent<PlayerTransformControl>();
    }

    /// <summary>
    /// 展示特效
    /// </summary>
    /// <param name="index"></param>
    public void ShowParticle(int index = 0)
    {
        // Only indices up to 2 are handled; a larger one is ignored and leaves the current effect
        // and its timer untouched.
        if (index > 2)
        {
            return;
        }
        // The hide has to run before particleIndex changes, because HideParticle picks its branch
        // from the stored index. Example: with index 0 showing and a call for 2, the hide runs
        // with particleIndex 0, then 2 is stored. On the first call particleIndex is still 9999,
        // which routes to NormalHideParticle, and that returns at once because nothing is spawned.
        if (index != particleIndex)
        {
            HideParticle();
        }
        particleIndex = index;
        // Fixed playerIndex and particleIndex pairs get their own effects. Every other pair,
        // including the other slots of these same players, uses the generic named effect.
        if (playerIndex == 0 && particleIndex == 0)
        {
            TailuoShowParticle();
        }
        else if(playerIndex == 3 && particleIndex == 1)
        {
            Jack2ShowParticle();
        }
        else if (playerIndex == 2 && particleIndex == 0)
        {
            AisiShowParticle();
        }
        else if (playerIndex == 4 && particleIndex == 0)
        {
            AotezhifuShowParticle();
        }
        else if (playerIndex == 4 && particleIndex == 2)
        {
            AotezhifuShow3Particle();
        }
        else
        {
            NormalShowParticle();
        }
        // Scheduled after the branch so that any particleTime the branch set becomes the delay. A
        // repeat call with the same index adds another pending hide, and whichever fires first
        // hides the effect and cancels the rest.
        Invoke("HideParticle", particleTime);
    }
    /// <summary>
    /// 隐藏特效
    /// </summary>
    public void HideParticle()
    {
        // Cancelling here stops an earlier timer from firing later against an effect that is shown
        // after a manual hide.
        if (IsInvoking("HideParticle"))
        {
            CancelInvoke("HideParticle");
        }
        if (playerIndex == 0 && particleIndex == 0)
        {
            TailuoHideParticle();
        }
        else if(playerIndex == 3 && particleIndex == 1)
        {
            Jack2HideParticle();
        }
        else if (playerIndex == 2 && particleIndex == 0)
        {
            AisiHideParticle();
        }
        else if (playerIndex == 4 && particleIndex == 0)
        {
            AotezhifuHideParticle();
        }
        else if (playerIndex == 4 && particleIndex == 2)
        {
            AotezhifuHide3Particle();
        }
        else
        {
            NormalHideParticle();
        }
    }
    #region 塔洛特效
    void TailuoShowParticle()
    {
        
        // Already showing; spawning again would lose the reference to the first instance.
        if (tailuoParTran != null)
        {
            return;
        }
        tailuoParTran = pool.Spawn("FX_tailuo_zhanshi01");
        // Attached to the chest bone with zeroed local position and rotation so it follows the
        // animated body.
        tailuoParTran.parent = tranControl.breast;
        tailuoParTran.localPosition = Vector3.zero;
        tailuoParTran.localRotation = Quaternion.identity;
        ParticleSystem ps = tailuoParTran.GetComponentInChildren<ParticleSystem>();
        ps.Play();
        
    }

    void TailuoHideParticle()
    {
        if (tailuoParTran == null)
        {
            return;
        }
        // After despawning, the instance is moved back under the pool so it no longer follows the
        // player and is not destroyed with the player hierarchy.
        pool.Despawn(tailuoParTran);
        tailuoParTran.parent = pool.transform;
        tailuoParTran = null;

    }
    #endregion

    /// <summary>
    /// 普通特效
    /// </summary>
    void NormalShowParticle()
    {
        // Copy the name and duration for the requested slot. An empty name means nothing is
        // configured for that slot, so nothing is shown.
        if (particleIndex == 0)
        {
            particleName = particle0Name;
            particleTime = particle0Time;
        }
        else if (particleIndex == 1)
        {
            particleName = particle1Name;
            particleTime = particle1Time;
        }
        else if (particleIndex == 2)
        {
            particleName = particle2Name;
            particleTime = particle2Time;
        }
        if (string.IsNullOrEmpty(particleName))
        {
            return;
        }

        if (showPSTran != null)
        {
            return;
        }
        showPSTran = pool.Spawn(particleName);
        // Parented to the player's parent, not to the player, so it sits at that parent's origin
        // and does not follow the player's own transform.
        showPSTran.parent = this.transform.parent;
        showPSTran.localPosition = Vector3.zero;
        showPSTran.localRotation = Quaternion.identity;
        showPS = showPSTran.GetComponentInChildren<ParticleSystem>();
        showPS.Play();
      
        
    }

    void NormalHideParticle()
    {
        if (showPSTran == null)
        {
            return;
        }
        pool.Despawn(showPSTran);
        // Clearing both references lets the next NormalShowParticle spawn again.
        showPSTran = null;
        showPS = null;
        
    }

    /// <summary>
    /// 杰克2 展示
    /// </summary>
    void Jack2ShowParticle()
    {
        // Either box effect being present counts as showing, so both are spawned together or not
        // at all.
        if (jack2LeftBox != null || jack2RightBox != null)
        {
            return;
        }
        jack2LeftBox = pool.Spawn("FX_jack_zhanshi02_1");
        jack2LeftBox.parent = tranControl.boxLeft;
        jack2LeftBox.localPosition = Vector3.zero;
        // The ParticleSystem is expected on the spawned root itself here, not on a child.
        jack2LeftBox.GetComponent<ParticleSystem>().Play();

        jack2RightBox = pool.Spawn("FX_jack_zhanshi02_2");
        jack2RightBox.parent = tranControl.boxRight;
        jack2RightBox.localPosition = Vector3.zero;
        jack2RightBox.GetComponent<ParticleSystem>().Play();

        // The Jack2 box effects stay up 6 seconds instead of the previous particleTime.
        particleTime = 6.0f;
    }

    void Jack2HideParticle()
    {
        // Both references have to be set, and they are cleared together.
        if (jack2LeftBox == null || jack2RightBox == null)
        {
            return;
        }
        pool.Despawn(jack2LeftBox);
        jack2LeftBox.parent = pool.transform;
        jack2LeftBox = null;

        pool.Despawn(jack2RightBox);
        jack2RightBox.parent = pool.transform;
        jack2RightBox = null;
    }

    /// <summary>
    /// 艾思展示
    /// </summary>
    void AisiShowParticle()
    {
        if (aisiLeft != null || aisiRight != null || aisiFoot != null)
        {
            return;
        }
        // Two hand effects follow the hand bones, and a third sits at the origin of the player's
        // parent.
        aisiLeft = pool.Spawn("FX_aisi_zhanshi01_Bip001 L Hand");
        aisiRight = pool.Spawn("FX_aisi_zhanshi01_Bip001 R Hand");
        aisiFoot = pool.Spawn("FX_aisi_zhanshi01");
        aisiLeft.parent = tranControl.handLeft;
        aisiRight.parent = tranControl.handRight;
        aisiFoot.parent = tranControl.transform.parent;
        aisiLeft.localPosition = Vector3.zero;
        aisiRight.localPosition = Vector3.zero;
        aisiFoot.localPosition = Vector3.zero;
        aisiLeft.localRotation = Quaternion.identity;
        aisiRight.localRotation = Quaternion.identity;
        aisiLeft.GetComponent<ParticleSystem>().Play();
        aisiRight.GetComponent<ParticleSystem>().Play();
        aisiFoot.GetComponent<ParticleSystem>().Play();
    }

    void AisiHideParticle()
    {
        if (aisiLeft == null || aisiRight == null || aisiFoot == null)
        {
            return;
        }
        pool.Despawn(aisiLeft);
        pool.Despawn(aisiRight);
        pool.Despawn(aisiFoot);
        // Each instance goes back under the pool so it stops following the hands or the player's
        // parent.
        aisiLeft.parent = pool.transform;
        aisiRight.parent = pool.transform;
        aisiFoot.parent = pool.transform;
        aisiLeft = null;
        aisiRight = null;
        aisiFoot = null;
    }

    /// <summary>
    /// 傲特展示
    /// </summary>
    void AotezhifuShowParticle()
    {
        if (aotezhifuLeft != null || aotezhifuRight != null || aotezhifuFoot != null)
        {
            return;
        }
        aotezhifuLeft = pool.Spawn("antezhifu_zhanshi01_Bip001 L Hand");
        aotezhifuRight = pool.Spawn("antezhifu_zhanshi01_Bip001 R Hand");
        aotezhifuFoot = pool.Spawn("antezhifu_zhanshi01");
        aotezhifuLeft.parent = tranControl.handLeft;
        aotezhifuRight.parent = tranControl.handRight;
        aotezhifuFoot.parent = tranControl.transform.parent;
        aotezhifuLeft.localPosition = Vector3.zero;
        aotezhifuRight.localPosition = Vector3.zero;
        aotezhifuFoot.localPosition = Vector3.zero;
        // Scale is reset as well, so no scale left on a pooled instance from earlier use carries
        // over.
        aotezhifuLeft.localScale = Vector3.one;
        aotezhifuRight.localScale = Vector3.one;
        aotezhifuFoot.localScale = Vector3.one;
        aotezhifuLeft.localRotation = Quaternion.identity;
        aotezhifuRight.localRotation = Quaternion.identity;
        aotezhifuLeft.GetComponent<ParticleSystem>().Play();
        aotezhifuRight.GetComponent<ParticleSystem>().Play();
        aotezhifuFoot.GetComponent<ParticleSystem>().Play();
        // Both Aotezhifu sets stay 6.5 seconds.
        particleTime = 6.5f;
    }

    void AotezhifuHideParticle()
    {
        if (aotezhifuLeft == null || aotezhifuRight == null || aotezhifuFoot == null)
        {
            return;
        }
        pool.Despawn(aotezhifuLeft);
        pool.Despawn(aotezhifuRight);
        pool.Despawn(aotezhifuFoot);
        aotezhifuLeft.parent = pool.transform;
        aotezhifuRight.parent = pool.transform;
        aotezhifuFoot.parent = pool.transform;
        aotezhifuLeft = null;
        aotezhifuRight = null;
        aotezhifuFoot = null;
    }

    /// <summary>
    /// 傲特 3号技能
    /// </summary>
    void AotezhifuShow3Particle()
    {
        // The slot 2 set is a right-hand effect plus one at the origin of the player's parent. It
        // is tracked apart from the slot 0 set so each has its own hide.
        if (aotezhifuZhanShi3Right != null || aotezhifuZhanShi3Normal != null)
        {
            return;
        }   
        aotezhifuZhanShi3Right = pool.Spawn("antezhifu_zhanshi03_Bip001 R Hand");
        aotezhifuZhanShi3Normal = pool.Spawn("aotezhifu_zhanshi03");
        aotezhifuZhanShi3Right.parent = tranControl.handRight;
        aotezhifuZhanShi3Normal.parent = tranControl.transform.parent;
        aotezhifuZhanShi3Right.localPosition = Vector3.zero;
        aotezhifuZhanShi3Normal.localPosition = Vector3.zero;
        aotezhifuZhanShi3Right.localScale = Vector3.one;
        aotezhifuZhanShi3Normal.localScale = Vector3.one;
        aotezhifuZhanShi3Right.localRotation = Quaternion.identity;
        aotezhifuZhanShi3Normal.localRotation = Quaternion.identity;
        aotezhifuZhanShi3Right.GetComponent<ParticleSystem>().Play();
        aotezhifuZhanShi3Normal.GetComponent<ParticleSystem>().Play();
        particleTime = 6.5f;
    }

    void AotezhifuHide3Particle()
    {
        // Both references have to be set for the hide to run.
        if (aotezhifuZhanShi3Right == null || aotezhifuZhanShi3Normal == null)
        {
            return;
        }
        pool.Despawn(aotezhifuZhanShi3Right);
        pool.Despawn(aotezhifuZhanShi3Normal);
        aotezhifuZhanShi3Right.parent = pool.transform;
        aotezhifuZhanShi3Normal.parent = pool.transform;
        aotezhifuZhanShi3Right = null;
        aotezhifuZhanShi3Normal = null;
    }
}
