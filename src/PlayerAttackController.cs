/*
 * Spawns pooled attack-check objects at given positions with a sound, updates each one every
 * frame, and returns it to the pool once its attckTime runs out. Init must run before Create,
 * since Create spawns from the pool that Init looks up.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class PlayerAttackController : MonoBehaviour
{
    private SpawnPool itemPool;
    private Transform attackTran;
    private AttackCheck attackCheck;
    private List<AttackCheck> attackList = new List<AttackCheck>();

    public void Init()
    {
        attackList.Clear();
        itemPool = PoolManager.Pools["ParticlePool"];
    }
    public void Create(Vector3 pos)
    {
        AudioManager.Instance.PlaySound(SoundName.AttackWave);

        attackTran = itemPool.Spawn("AttackCheck");
        attackTran.position = pos;
        // Rotation and scale are reset because a spawned instance may be a reused one.
        attackTran.eulerAngles = Vector3.zero;
        attackTran.localScale = Vector3.one;
        attackCheck = attackTran.GetComponent<AttackCheck>();
        attackCheck.Init();
        attackList.Add(attackCheck);
    }
    private void Recycle(Transform itemTran)
    {
        itemPool.Despawn(itemTran);
    }

    public void OnUpdate(float deltaTime)
    {
        // Walking backwards lets RemoveAt drop an entry without skipping the next one.
        for (int i = attackList.Count - 1; i >= 0; i--)
        {
            // An entry whose attckTime is zero or below is despawned without a further update.
            if (attackList[i].attckTime <= 0)
            {
                Recycle(attackList[i].transform);
                attackList.RemoveAt(i);
            }
            else
            {
                attackList[i].OnUpdate(deltaTime);
            }
        }
    }
}
