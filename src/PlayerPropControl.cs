/*
 * Runs the player's timed power-ups: magnet, double coin, double score and protective shield. Each
 * Start method sets a GameData flag and a local countdown, raises the countdown to GameData's
 * stored total when that is larger, and writes the result back. OnUpdate, called by its owner with
 * the frame delta, counts down each active power-up, sends the remaining time to GameUIPanel, and
 * calls the matching End method at zero. End methods clear the flag, stop the UI countdown, hide
 * effects and reset the stored total to the base duration. Sibling components are cached in Start,
 * so power-ups need Start to have run first.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class PlayerPropControl : MonoBehaviour
{
    SpawnPool particlePool;
    PlayerMoveController playerMoveController;
    PlayerParticleControl particleCon;
    PlayerTransformControl transformCon;
    public MagnetCheck magnetCheck;


    [HideInInspector]
    public bool isMagnet;                       //是否处于磁铁ing
    float magnetTime = 0;                       //磁铁的时间
    bool magnetEndTips = false;                  //磁铁道具是否提示了快结束

    [HideInInspector]
    public Transform magnetModel;               //磁铁道具模型
    Vector3 magnetScale;                        //磁铁初始大小

    private float doubleCoinTime = 0;           //双倍金币时间
    private float doubleScoreTime = 0;          //双倍得分时间
    private float protectShieldTime = 0;        //保护盾时间
    /// <summary>
    /// The full duration of the current shield, used as the denominator of the UI fraction.
    /// </summary>
    private float allShieldTime;                //保护盾总时间
    private Material shieldMaterial;
    private bool isShieldEndTips = false;

    /// <summary>
    /// ShieldShine tweens this between 1 and 10 and copies it into the shield material each tween
    /// update.
    /// </summary>
    private float shieldBrightness = 1;

    private void Start()
    {
        playerMoveController = GetComponent<PlayerMoveController>();
        particleCon = GetComponent<PlayerParticleControl>();
    }

    public void StartRun()
    {
        particlePool = PoolManager.Pools["ParticlePool"];
        transformCon = MonoSingletonBase<CharacterShowManager>.Instance.GetCharacter().tranControl;        
    }

    public void OnUpdate(float deltaTime)
    {
        OnMagnetUpdate(deltaTime);
        OnDoubleCoinUpdate(deltaTime);
        OnDoubleScoreUpdate(deltaTime);
        OnProtectShieldUpdate(deltaTime);
    }

    public void EndRun()
    {
        // Ending a run also ends movement, then clears every power-up, whether or not it is
        // active.
        playerMoveController.EndRun();
        EndMagnet();
        EndProtectShield();
        EndDoubleCoin();
        EndDoubleScore();
    }

    public void PropEffect()
    {
        //吃片片特效
        if (QualitySetting.Instance.IsHighQuality)
        {
            SceneParticleController.Instance.PlayParticle("FX_chidauju01", transform.position, 1.2f, transform);
        }
    }

    #region 磁铁
    /// <summary>
    /// 开始磁铁
    /// </summary>
    public void StartMagnet(int timeScale = 1)
    {
        magnetCheck.SetType(MagnetCheck.MType.Big);                             //磁铁装备需要把碰撞框更新为大的
        GameData.Instance.IsMagnet = true;
        // Example: with a base of 10 and timeScale 2 the timer is 20, and the total becomes 20. A
        // later pickup with timeScale 1 gives 10, which is raised back to 20. So a shorter pickup
        // restarts at the larger full duration, not at the time left.
        magnetTime = GameData.Instance.magnetTime * timeScale;
        isMagnet = true;
        magnetEndTips = false;

        particleCon.ShowParticle(PlayerParticleControl.PlayerParticleType.Magnet, 0, transform);

        //最大磁铁装备的时间
        if (GameData.Instance.totalMagnetTime > magnetTime)
        {
            magnetTime = GameData.Instance.totalMagnetTime;
        }

        GameData.Instance.totalMagnetTime = magnetTime;
    }

    public void EndMagnet()
    {
        isMagnet = false;
        magnetCheck.SetType(MagnetCheck.MType.Normal);                          //磁铁结束，需要把碰撞框更新为原本的
        GameData.Instance.IsMagnet = false;
        GameUIPanel.Instance.StopMagnetCountDown();
        magnetEndTips = false;
        particleCon.HideParticle(PlayerParticleControl.PlayerParticleType.Magnet);

        // Resetting the total to the base makes the next pickup compare against the base duration.
        GameData.Instance.totalMagnetTime = GameData.Instance.magnetTime;
    }


    void OnMagnetUpdate(float deltaTime)
    {
        // The countdown is gated on the GameData flag, not on the local isMagnet.
        if (!GameData.Instance.IsMagnet)
        {
            return;
        }

        magnetTime -= deltaTime;

        GameUIPanel.Instance.MagnetCountDown(magnetTime);

        if (magnetTime <= 0)
        {
            EndMagnet();
        }
    }
    #endregion

    #region 双倍金币
    public void StartDoubleCoin(bool isAdSkill, int timeScale = 1)
    {
        // SetDoubleCoin runs only on the change into double coin, so repeated pickups only refresh
        // the timer.
        if (!GameData.Instance.IsDoubleCoin)
        {
            GameData.Instance.IsDoubleCoin = true;
            CreateSectionManager.Instance.SetDoubleCoin();
        }

        if (isAdSkill)
        {
            // An ad-granted double coin lasts a fixed 20 seconds, ignores timeScale, and is still
            // raised to the stored total if that is larger.
            doubleCoinTime = 20;
        }
        else
        {
            doubleCoinTime = GameData.Instance.doubleCoinTime * timeScale;
        }

        //最大双倍金币的时间
        if (GameData.Instance.totalDoubleCoinTime > doubleCoinTime)
        {
            doubleCoinTime = GameData.Instance.totalDoubleCoinTime;
        }

        GameData.Instance.totalDoubleCoinTime = doubleCoinTime;

    }

    private void EndDoubleCoin()
    {
        GameData.Instance.IsDoubleCoin = false;
        // SetDoubleCoin is called after the flag is cleared, mirroring the call made after it is
        // set in StartDoubleCoin.
        CreateSectionManager.Instance.SetDoubleCoin();
        GameUIPanel.Instance.StopDoubleCoinCountDown();
        GameData.Instance.totalDoubleCoinTime = GameData.Instance.doubleCoinTime;
    }


    void OnDoubleCoinUpdate(float deltaTime)
    {
        if (!GameData.Instance.IsDoubleCoin)
        {
            return;
        }

        doubleCoinTime -= deltaTime;

        GameUIPanel.Instance.DoubleCoinCountDown(doubleCoinTime);

        if (doubleCoinTime <= 0)
        {
            EndDoubleCoin();
        }
    }
    #endregion

    #region 双倍得分
    public void StartDoubleScore(int timeScale = 1)
    {
        if (!GameData.Instance.IsDoubleScore)
        {
            GameData.Instance.IsDoubleScore = true;
            // The multiplier is doubled only on the change into double score, for example 3 to 6;
            // a repeat pickup only resets the timer.
            GameData.Instance.ScoreMultiple *= 2;
        }

        doubleScoreTime = GameData.Instance.doubleScoreTime * timeScale;

        //最大双倍得分的时间
        if (GameData.Instance.totalDoubleScoreTime > doubleScoreTime)
        {
            doubleScoreTime = GameData.Instance.totalDoubleScoreTime;
        }

        GameData.Instance.totalDoubleScoreTime = doubleScoreTime;
    }


    private void EndDoubleScore()
    {
        // The multiplier is halved only if double score was active, so EndRun without it does not
        // halve the score. The clamp keeps it from falling below 1.
        bool wasDoubleScore = GameData.Instance.IsDoubleScore;
        GameData.Instance.IsDoubleScore = false;
        if (wasDoubleScore)
        {
            GameData.Instance.ScoreMultiple /= 2;          //结束双倍得分
        }
        if (GameData.Instance.ScoreMultiple < 1)
        {
            GameData.Instance.ScoreMultiple = 1;
        }

        GameUIPanel.Instance.StopDoubleScoreCountDown();

        GameData.Instance.totalDoubleScoreTime = GameData.Instance.doubleScoreTime;
    }

    void OnDoubleScoreUpdate(float deltaTime)
    {
        if (!GameData.Instance.IsDoubleScore)
        {
            return;
        }

        doubleScoreTime -= deltaTime;

        GameUIPanel.Instance.DoubleScoreCountDown(doubleScoreTime);

        if (doubleScoreTime <= 0)
        {
            EndDoubleScore();
        }
    }
    #endregion

    #region 保护盾
    public void StartProtectShield(float time=0)
    {
        //踩屎状态下，拿到护盾直接取消屎状态就行了
        PlayerController.Instance.EndDizz();
        

        GameData.Instance.IsProtectShield = true;
        // A time of zero or less falls back to the base shield duration. allShieldTime follows the
        // timer so the UI fraction starts at 1.
        protectShieldTime = time <= 0 ? GameData.Instance.protectShieldTime : time;
        allShieldTime = protectShieldTime;
        //最大保护盾装备的时间
        if (GameData.Instance.totalProtextShieldTime > protectShieldTime)
        {
            protectShieldTime = GameData.Instance.totalProtextShieldTime;
            allShieldTime = protectShieldTime;
        }
        GameData.Instance.totalProtextShieldTime = protectShieldTime;

        particleCon.ShowParticle(PlayerParticleControl.PlayerParticleType.Shield, 0, transform);
        // If the shield was already showing, ShowParticle returns early and this reads the
        // existing instance. Renderer.material gives a per-renderer material, so the brightness
        // change does not affect the shared asset.
        shieldMaterial = particleCon.shieldTran.GetComponentInChildren<Renderer>().material;

        isShieldEndTips = false;
    }

    /// <summary>
    /// 护盾快消失时，闪烁
    /// </summary>
    void ShieldShine()
    {
        DG.Tweening.Sequence seqence = DOTween.Sequence();
        // One loop is 0.2 s up to 10 plus 0.3 s back to 1. Six loops take 3 s, which matches the
        // under-3-seconds trigger in OnProtectShieldUpdate.
        seqence.Append(DOTween.To(() => { return shieldBrightness; }, x => shieldBrightness = x, 10, 0.2f));
        seqence.Append(DOTween.To(() => { return shieldBrightness; }, x => shieldBrightness = x, 1, 0.3f));
        seqence.OnUpdate(() =>
        {
            shieldMaterial.SetFloat("_Brightness", shieldBrightness);
        });
        seqence.SetLoops(6, LoopType.Restart);
    }

    public void StopProtectShield()
    {
        // This path plays the break sound and burst particle; EndProtectShield alone, as in
        // EndRun, ends the shield silently.
        AudioManager.Instance.PlaySound(SoundName.ShieldExplore);
        SceneParticleController.Instance.PlayParticle("tx_hudunbaozha_01", transform.position, 1.5f, transform);
        EndProtectShield();
    }

    void EndProtectShield()
    {
        isShieldEndTips = false;
        GameData.Instance.IsProtectShield = false;
        GameUIPanel.Instance.StopSheildCountDown();
        particleCon.HideParticle(PlayerParticleControl.PlayerParticleType.Shield);

        GameData.Instance.totalProtextShieldTime = GameData.Instance.protectShieldTime;
    }

    void OnProtectShieldUpdate(float deltaTime)
    {
        if (!GameData.Instance.IsProtectShield)
        {
            return;
        }

        //飞行时，护盾不计算时间
        if (GameData.Instance.IsAircraft)
        {
            return;
        }

        protectShieldTime -= deltaTime;

        // The flash starts once per shield; Start and End reset the flag.
        if (!isShieldEndTips && protectShieldTime < 3)
        {
            isShieldEndTips = true;
            ShieldShine();
        }

        // Example: 6 seconds left of 12 gives 0.5 for the UI bar.
        float value = protectShieldTime / allShieldTime;

        GameUIPanel.Instance.SheildCountDown(value);

        if (protectShieldTime <= 0)
        {
            EndProtectShield();
        }
    }
    #endregion
}
