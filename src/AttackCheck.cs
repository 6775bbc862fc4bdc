/*
 * Attack hitbox that moves forward: Init sets its speed to the level run speed plus an attack
 * bonus and its lifetime to attackTime, each OnUpdate moves it and counts the lifetime down, and a
 * trigger hit on an ItemProp-tagged collider tells the parent's MonsterObs it was attacked.
 */
using UnityEngine;

public class AttackCheck : MonoBehaviour
{
    public float attckTime;

    float moveSpeed;

    public void Init()
    {
        moveSpeed = PlayerMoveData.Instance.GetCurLevelSpeed() + PlayerMoveData.Instance.attackSpeed;
        attckTime = PlayerMoveData.Instance.attackTime;
    }

    public void OnUpdate(float deltaTime)
    {
        transform.Translate(Vector3.forward * deltaTime*moveSpeed);
        // Not clamped, so it can fall below zero; nothing in this class acts on expiry.
        attckTime -= deltaTime;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ItemProp"))
        {
            // The MonsterObs sits on the parent of the tagged collider; when the parent has none,
            // the hit is ignored.
            MonsterObs mObs = col.transform.parent.GetComponent<MonsterObs>();
            if (mObs != null)
                mObs.BeAttack();
        }
    }
}
