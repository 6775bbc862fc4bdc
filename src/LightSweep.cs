/*
 * Sweeps a mask texture across a UI image again and again while enabled. Every ReplayCD seconds it
 * resets the _MaskTex offset to the start values and tweens it to the end values over durTime. A
 * CustomImage's modified material is preferred; otherwise the Image's own material is used.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LightSweep : MonoBehaviour
{
    [Header("扫光时间")]
    public float durTime = 1.0f;

    [Header("扫光间隔时间")]
    public float ReplayCD = 2.0f;

    public float startOffsetX = 0f;
    public float endOffsetX = 0f;
    public float startOffsetY = 0f;
    public float endOffsetY = 0f;

    private Image img;
    private CustomImage customImage;
    private Material customMat;

    private void Start()
    {
        img = transform.GetComponent<Image>();
        customImage = transform.GetComponent<CustomImage>();
        if (customImage != null)
        {
            customMat = customImage.GetModifiedMaterial(customImage.material);
        }
    }

    private void OnEnable()
    {
        // A zero delay plays at once, and ReplayCD is read only here, so changing it takes effect
        // on the next enable.
        InvokeRepeating("Play", 0, ReplayCD);
    }

    private void OnDisable()
    {
        CancelInvoke("Play");
    }

    private void Play()
    {
        if (customImage != null)
        {
            // Killing the previous tween by id stops overlapping sweeps before the offset is
            // reset.
            DOTween.Kill("CustomMat_saoguang", false);
            customMat = customImage.GetModifiedMaterial(customImage.material);
            customMat.SetTextureOffset("_MaskTex", new Vector2(startOffsetX, startOffsetY));
            customMat.DOOffset(new Vector2(endOffsetX, endOffsetY), "_MaskTex", durTime).SetId("CustomMat_saoguang");
        }
        else if (img != null)
        {
            // The instance ID in the key keeps separate objects from cancelling each other's
            // tweens.
            string _key = "CustomMat_saoguang" + transform.GetInstanceID();
            DOTween.Kill(_key, false);
            img.material.SetTextureOffset("_MaskTex", new Vector2(startOffsetX, startOffsetY));
            img.material.DOOffset(new Vector2(endOffsetX, endOffsetY), "_MaskTex", durTime).SetId(_key);
        }
    }
}
