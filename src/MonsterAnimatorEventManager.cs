using UnityEngine;

public class MonsterAnimatorEventManager : MonoBehaviour
{
    private MonsterItem monsterItem;

    public void Init()
    {
        monsterItem = transform.GetComponentInParent<MonsterItem>();
    }

    /// <summary>
    /// Called by an animation event on the Animator's object. Init must run first.
    /// </summary>
    public void AttackGroundCB()
    {
        monsterItem.ShowAttackPS();
    }
}
