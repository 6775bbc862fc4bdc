/*
 * Drives a child Animator through idle, show and dead triggers and toggles a list of particle
 * objects. OnEnable and Init fetch the Animator and keep it animating even when off screen.
 * OnDisable also searches inactive children and switches culling to stop animating completely.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipPlaneAnimator : MonoBehaviour
{
    public List<GameObject> particleGOList = new List<GameObject>();
    public bool testMode = false;

    [HideInInspector]
    public Animator anim;

    private void OnEnable()
    {
        anim = GetComponentInChildren<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }
    private void OnDisable()
    {
       anim = GetComponentInChildren<Animator>(true);
       anim.cullingMode = AnimatorCullingMode.CullCompletely;
    }
    public void Init()
    {
        anim = GetComponentInChildren<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    public void Idle()
    {
        anim.SetTrigger("idleTrigger");
    }

    public void Show()
    {

        anim.SetTrigger("showTrigger");

    }

    public void Dead()
    {
        anim.SetTrigger("deadTrigger");
    }

    public void SetParticleActive(bool isActive)
    {
        // Null entries in the list are skipped.
        for (int i = 0; i < particleGOList.Count; i++)
        {
            if (particleGOList[i] != null)
            {
                particleGOList[i].SetActive(isActive);
            }
        }
    }
}
