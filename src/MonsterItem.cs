using UnityEngine;

/// <summary>
/// 基地里攻击建筑的怪物。Spawned from ModelPool by UpgradeItem and placed by its MonsterConfig;
/// the attack animation's event (MonsterAnimatorEventManager.AttackGroundCB) plays attackPS.
/// </summary>
public class MonsterItem : MonoBehaviour
{
    public ParticleSystem attackPS;

    private MonsterConfig config;
    private MonsterAnimatorManager animatorManager;

    public void Init(MonsterConfig config)
    {
        this.config = config;
        animatorManager = GetComponentInChildren<MonsterAnimatorManager>();
        animatorManager.Init();
        Refresh();
    }

    /// <summary>
    /// Puts the monster back on its point and restarts its attack.
    /// </summary>
    public void Refresh()
    {
        transform.position = config.monsterPoint;
        transform.eulerAngles = config.monsterDirection;
        animatorManager.Action();
    }

    public void ShowAttackPS()
    {
        attackPS.Play();
    }
}
