/*
 * Drives the chest model: the timeline and a coroutine play the opening, turning on eff2 2.6s
 * later, ReplayBaoDian restarts that effect, the glow objects switch between white and yellow, and
 * both meshes swap between the shadow and box materials.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Playables;

public class TreasureController : MonoBehaviour
{
    public PlayableDirector playableDirector;

    public Animator animator;

    public SkinnedMeshRenderer skin1MR;
    public SkinnedMeshRenderer skin2MR;

    public Material boxMaterial;
    public Material shadowMaterial;

    public GameObject eff1;

    public GameObject eff2;

    public GameObject glow_white;

    public GameObject glow_yellow;

    public void ReplayBaoDian()
    {
        if (eff2 != null)
        {
            // Turning it off and on again restarts the effect from the beginning.
            eff2.SetActive(false);

            eff2.SetActive(true);
        }
    }

    public void SetGlowWhite()
    {
        if(glow_white != null)
        {
            glow_white.SetActive(true);
        }

        if(glow_yellow != null)
        {
            glow_yellow.SetActive(false);
        }
    }

    public void SetGlowYellow()
    {
        if (glow_white != null)
        {
            glow_white.SetActive(false);
        }

        if (glow_yellow != null)
        {
            glow_yellow.SetActive(true);
        }
    }

    public void SetShadowState(bool shadow)
    {
        // sharedMaterial swaps the material asset the renderer uses; both meshes always get the
        // same one.
        skin1MR.sharedMaterial = shadow ? shadowMaterial : boxMaterial;
        skin2MR.sharedMaterial = shadow ? shadowMaterial : boxMaterial;
    }

    void OnEnable()
    {
        // Each time the model is enabled, both effects start hidden until the opening turns eff2
        // on.
        if (eff1 != null)
        {
            eff1.gameObject.SetActive(false);
        }

        if (eff2 != null)
        {
            eff2.gameObject.SetActive(false);
        }
    }

    public void ShowTreasureAnim()
    {
        if (playableDirector != null)
        {
            playableDirector.Play();
        }
        StartCoroutine("TreasureAnim");
    }

    IEnumerator TreasureAnim()
    {
        // Waits 2.6s before the burst effect appears.
        yield return new WaitForSeconds(2.6f);
        if (eff2 != null)
        {
            eff2.gameObject.SetActive(true);
        }
    }
}
