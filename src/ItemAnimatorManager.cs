using UnityEngine;

/// <summary>
/// Stays animating while off camera when enabled, and stops entirely when disabled.
/// </summary>
[RequireComponent(typeof(Animator))]
public class ItemAnimatorManager : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }
    private void OnEnable()
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }
    private void OnDisable()
    {
        anim = GetComponent<Animator>();
        // Disabled items are not animated at all. OnEnable restores AlwaysAnimate when the item is
        // enabled again.
        anim.cullingMode = AnimatorCullingMode.CullCompletely;
    }

    public void Idle()
    {
        anim.SetTrigger("IdleTrigger");
    }
    public void FallDown()
    {
        anim.SetTrigger("FallDownTrigger");
    }
    public void Move()
    {
        anim.SetTrigger("MoveTrigger");
    }
    public void SetSpeed(float speed)
    {
        anim.speed = speed;
    }
}
