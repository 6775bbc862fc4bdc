/*
 * Singleton that switches a background particle object on and off and fades its material tint
 * alpha from 0 to 0.5 over three seconds.
 */
using DG.Tweening;
using UnityEngine;

public class BgCamera : MonoBehaviour
{
    public static BgCamera Instance;
    public GameObject BgPS;
    public MeshRenderer psMeshRenderer;
    private Vector4 psColor;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        psColor = new Vector4(0.5f, 0.5f, 0.5f, 0);
        // Writes to the shared material, so every renderer using that material gets the same tint.
        psMeshRenderer.sharedMaterial.SetColor("_TintColor",psColor);
    }

    public void ShowBgPS()
    {
        //粒子特效 渐显
        DOTween.To(()=> psColor,x=> psColor=x, new Vector4(0.5f, 0.5f, 0.5f, 0.5f), 3).OnUpdate(() =>
        {
            psMeshRenderer.sharedMaterial.SetColor("_TintColor", psColor);
        });
        
        BgPS.SetActive(true);
    }

    public void HideBgPS()
    {
        BgPS.SetActive(false);
    }
}
