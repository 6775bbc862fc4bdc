/*
 * A collectible energy coin. It shows a single or a doubled model according to the global
 * double-coin flag, spins while the player is within 20 units, and can be pulled toward the player
 * once Magnet is called. InitData caches the player transform and prop controller that
 * OnUpdateMagnet reads, so it must run before updates. Every pickup, including the one the magnet
 * triggers when the coin passes the player, goes through GetItem. GetItem hides the coin and adds
 * 1 or 2 to the energy count.
 */
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

public class CoinProp : PropBase {
    public Transform singleTran;
    public Transform double1Tran;
    public Transform double2Tran;
    public Transform singlePSTran;
    public Transform doublePSTran;
    /// <summary>
    /// mselfTran is cached once and kept across pool reuse.
    /// </summary>
    Transform mselfTran;

    bool isMagnet;

    PlayerPropControl propControl;

    Vector3 targetPos;
    //目标物体
    Transform targetTran;

    //磁铁最大半径
    float maxMagnetDistance = 15;

    public override void InitData(int id)
    {
        base.InitData(id);

        targetTran = PlayerController.Instance.transform;
        propControl = PlayerController.Instance.playerPropController;

        isMagnet = false;

        if (mselfTran == null)
        {
            mselfTran = transform;
        }
        // InitData passes false, so a reused coin switches models without the bounce tween.
        SetDoubleCoin(false);
    }

    /// <summary>
    /// The same y angle is written to all three models, so switching variants keeps the facing.
    /// </summary>
    public void SetEulerAngles(float angle) {
        singleTran.localEulerAngles = new Vector3(0, angle, 0);
        double1Tran.localEulerAngles = new Vector3(0, angle, 0);
        double2Tran.localEulerAngles = new Vector3(0, angle, 0);
    }

    public void SetDoubleCoin(bool isAnim = true)
    {
        if (SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            singleTran.gameObject.SetActive(false);
            double1Tran.gameObject.SetActive(true);
            double2Tran.gameObject.SetActive(true);
            singlePSTran.gameObject.SetActive(false);
            doublePSTran.gameObject.SetActive(true);
        }
        else {
            singleTran.gameObject.SetActive(true);
            double1Tran.gameObject.SetActive(false);
            double2Tran.gameObject.SetActive(false);
            singlePSTran.gameObject.SetActive(true);
            doublePSTran.gameObject.SetActive(false);
        }

        if(SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            if (isAnim)
            {
                // The two tweens share singleTran's parent. The first rises to local y 1 over 0.3
                // s; the second starts after a 0.3 s delay and settles at 0.5, giving a bounce.
                singleTran.parent.DOLocalMoveY(1, 0.3f).SetEase(Ease.OutBack);

                singleTran.parent.DOLocalMoveY(0.5f, 0.3f).SetDelay(0.3f).SetEase(Ease.OutBack);
            }
        }

        // On low quality this turns off both particle objects, overriding whichever one the branch
        // above enabled.
        if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            singlePSTran.gameObject.SetActive(false);
            doublePSTran.gameObject.SetActive(false);
        }
    }

    public override void GetItem()
    {
        base.GetItem();

        Hide();

        // Clearing the flag stops magnet updates for a coin collected mid-pull.
        isMagnet = false;

        AudioManager.Instance.PlaySound(SoundName.GetEnergy);

        Transform player = PlayerController.Instance.transform;

        // The pickup particle plays only on high quality, 0.6 units above the player and attached
        // to it.
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            if (propControl.isMagnet)
            {
                SceneParticleController.Instance.PlayParticle("FX_nengliangshi01", player.position + player.up * 0.6f, 0.5f, player);
            }
            else
            {
                SceneParticleController.Instance.PlayParticle("FX_nengliangshi01", player.position + player.up * 0.6f, 0.5f, player);
            }
        }

        // The double-coin flag is read at pickup time, not at spawn, so the value follows the
        // current flag even if the model shown does not.
        if (SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            SingletonBase<GameData>.Instance.EnergyCount += 2;
        }
        else
        {
            SingletonBase<GameData>.Instance.EnergyCount += 1;
        }
    }

    Vector3 tranRotate = Vector3.zero;
    //更新
    public override void OnUpdate(float deltaTime)
    {
        float distance;

        Vector3 pos = mselfTran.position;
        distance = pos.z - PlayerController.Instance.selfTran.position.z;

        // Coins more than 20 units ahead skip spinning and magnet movement. Coins level with or
        // behind the player give a zero or negative distance and still update.
        if (distance > 20)
        {
            return;
        }

        if (!SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            // tranRotate is reused, and its y is set each frame to this frame's degrees of spin.
            tranRotate.y = SectionSettingData.Instance.coinRotateSpeed * deltaTime;

            // Only the variant that SetDoubleCoin left active is rotated.
            if (singleTran.gameObject.activeInHierarchy)
            {
                singleTran.Rotate(tranRotate);
            }

            if (double1Tran.gameObject.activeInHierarchy)
            {
                double1Tran.Rotate(tranRotate);
                double2Tran.Rotate(tranRotate);
            }
        }

        if (isMagnet && this.gameObject.activeInHierarchy)
        {
            OnUpdateMagnet(deltaTime);
        }
    }

    public void Magnet()
    {
        isMagnet = true;
        // Magnet refreshes the target in case the player transform changed since InitData.
        targetTran = PlayerController.Instance.transform;
    }

    void OnUpdateMagnet(float deltaTime)
    {
        float magnetForward = (SectionSettingData.Instance.GetMagnetForward());

        // isMoving comes from the base class; moving coins aim 0.2 further ahead.
        if (isMoving)
        {
            magnetForward += 0.2f;
        }

        // While the player's magnet is active the coin aims at player height; otherwise it aims
        // 0.3 higher.
        if (propControl.isMagnet)
        {
            targetPos = targetTran.position + Vector3.forward * magnetForward;
        }
        else {
            targetPos = targetTran.position + Vector3.up * 0.3f + Vector3.forward * magnetForward;
        }
        
        //求与目标物体的距离
        float dis = Vector3.Distance(transform.position, targetPos);

        //求得与最大半径的比值得1 - xx得到磁铁与金币的距离
        float maxDis = 10;
        // The pull speed shrinks linearly with distance. At 2 units value is 0.8, so the step is
        // 80 × deltaTime. At exactly 10 it is 0 and the coin holds still, and beyond 10 it turns
        // negative.
        float value = (1 - dis / maxDis);

        //更新位置
        transform.position = Vector3.MoveTowards(transform.position, targetPos, 100 * value * deltaTime);

        // The coin counts as collected once its z reaches the target z, even if x and y have not
        // met.
        if (transform.position.z <= targetPos.z)
        {
            GetItem();
        }
    }
}
