using UnityEngine;

public class MonsterAnimatorManager : MonoBehaviour
{
    private Animator animator;

    public void Init()
    {
        animator = GetComponentInChildren<Animator>();
        animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        // Animation events call methods on the Animator's own GameObject, so the receiver is added
        // there.
        var ame = animator.gameObject.GetComponent<MonsterAnimatorEventManager>();
        if (ame == null)
        {
            ame = animator.gameObject.AddComponent<MonsterAnimatorEventManager>();
        }
        ame.Init();
    }


    public void Destroy()
    {
        animator.SetTrigger("DestroyTrigger");
    }

    public void Scare()
    {
        int blend;
        // The int overload excludes the max, so blend is 0, 1 or 2. The same value drives both
        // scare and attack blends.
        blend = Random.Range(0, 3);
        animator.SetFloat("ScareBlend", blend);
        animator.SetFloat("AttackBlend", blend);
        animator.SetTrigger("ScareTrigger");
    }

    public void Hit(int hitBlend)
    {
        animator.SetFloat("HitBlend", hitBlend);
        animator.SetTrigger("HitTrigger");
    }

    public void Idle(int actionBlend)
    {
        animator.SetInteger("ActionBlend", actionBlend);
        animator.SetTrigger("IdleTrigger");
    }

    public void Action()
    {
        animator.SetTrigger("ActionTrigger");
    }
}
