/*
 * Monster obstacle: InitData resets its look and collider for reuse, OnUpdate plays a scare
 * animation once the player is close, and touching or attacking it plays a hit reaction, parents
 * it to the camera, counts the hit and recycles it after a delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterObs : PropBase
{
    Transform selfTran;
    Transform targetTran;
    MonsterAnimatorManager animatorManager;
    BoxCollider boxCollider;
    bool isScare;
    Transform shadowTran;
    Material material;
    public override void InitData(int id)
    {
        base.InitData(id);

        targetTran = PlayerController.Instance.transform;

        if (selfTran == null)
        {
            selfTran = transform;
        }
        shadowTran = selfTran.Find("shadow");
        if (shadowTran!=null)
        {
            shadowTran.gameObject.SetActive(true);
        }

        if (material==null)
        {
            // The material is fetched once and kept across reuse; its brightness flag is reset on
            // every init.
            material = selfTran.GetComponentInChildren<SkinnedMeshRenderer>().material;
        }
        material.SetFloat("_EnableBright", 0);

        animatorManager = GetComponentInChildren<MonsterAnimatorManager>();
        animatorManager.Init();

        boxCollider = GetComponentInChildren<BoxCollider>();
        boxCollider.enabled = true;

        isScare = false;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (isScare) return;
        // Positive while the monster is ahead of the player; the scare fires once per use, when
        // this drops below the configured distance.
        float dis = selfTran.position.z - targetTran.position.z;
        if (dis < SectionSettingData.Instance.monsterScareTriggerDistance)
        {
            isScare = true;
            animatorManager.Scare();
        }
    }

    List<int> hitList = new List<int>();
    /// <summary>
    /// 获取道具
    /// </summary>
    public override void GetItem()
    {
        base.GetItem();

        hitList.Clear();
        // Hit indices 0 and 1 get the slower 1.0 s recycle in Dead, while 2 and 3 get the 0.5 s
        // one.
        for (int i = 0; i < 4; i++)
        {
            hitList.Add(i);
        }

        if (targetTran.position.x < -0.9f)
        {
            hitList.Remove(0);
        }

        if (targetTran.position.x > 0.9f)
        {
            hitList.Remove(1);
        }

        // Range(0,10) returns 0 to 9, so this drops 0 and 1 six times in ten, leaving only 2 or 3.
        if (UnityEngine.Random.Range(0,10)<6)
        {
            hitList.Remove(0);
            hitList.Remove(1);
        }

        int index = hitList[UnityEngine.Random.Range(0, hitList.Count)];
        // Index 0 or 2 gives Attack(1); index 1 or 3 gives Attack(0).
        PlayerController.Instance.Attack((index + 1) % 2);
        Dead(index);
    }

    public void BeAttack()
    {
        // Integer Range excludes the upper bound, so this picks 2 or 3.
        int hitIndex = UnityEngine.Random.Range(2, 4);
        Dead(hitIndex);
    }

    void ResetMat()
    {
        material.SetFloat("_EnableBright", 0);
    }

    void Dead(int hitIndex)
    {
        material.SetFloat("_EnableBright", 1.0f);
        Invoke("ResetMat", 0.16f);
        AudioManager.Instance.PlaySound(SoundName.HitMonster);
        animatorManager.Hit(hitIndex);
        boxCollider.enabled = false;

        // Parenting to the camera makes the dying monster move with it until Recycle detaches it.
        selfTran.SetParent(PlayerCamera.Instance.transform);

        if (shadowTran!=null)
        {
            shadowTran.gameObject.SetActive(false);
        }
        if (hitIndex > 1)
        {
            //立地死
            Invoke("Recycle", 0.5f);
        }
        else
        {
            Invoke("Recycle", 1.0f);
        }
        SingletonBase<GameData>.Instance.HitMonster += 1;
    }

    void Recycle()
    {
        gameObject.SetActive(false);
        selfTran.SetParent(null);
    }
}
