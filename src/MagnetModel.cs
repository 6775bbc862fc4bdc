/*
 * Makes the magnet model trail the player at offsetPos and flashes its brightness before it
 * disappears. SetStart snaps it into place and adds OnUpdate to GameController.updateAction, and
 * SetEnd removes it, so the two calls must be paired.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 磁铁模型,跟随人物
/// </summary>
public class MagnetModel : MonoBehaviour 
{   
    public Vector3 offsetPos;
    public float followSpeed;
    private Transform playerTran;
    private Transform selfTran;

    private MeshRenderer selfRender;
    private Material selfMaterial;

    /// <summary>
    /// 初始化
    /// </summary>
    public void SetStart()
    {
        playerTran = PlayerController.Instance.transform;
        selfTran = transform;
        selfTran.position = playerTran.position + offsetPos;

        GameController.Instance.updateAction += OnUpdate;

        selfRender = GetComponentInChildren<MeshRenderer>();
        // sharedMaterial is the asset shared by every renderer using it, so the brightness change
        // shows on all of them.
        selfMaterial = selfRender.sharedMaterial;
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void SetEnd()
    {
        GameController.Instance.updateAction -= OnUpdate;
    }

    private float brightness = 1;

    /// <summary>
    /// 播放磁铁将要消失特效
    /// </summary>
    public void StartShine()
    {
        // One cycle ramps brightness to 10 over 0.2s and back to 1 over 0.3s; six loops give about
        // 3 seconds of flashing.
        Sequence seq = DOTween.Sequence();
        seq.Append(DOTween.To(()=>brightness,x=>brightness=x, 10,0.2f));
        seq.Append(DOTween.To(()=>brightness, x=>brightness=x, 1, 0.3f));
        seq.OnUpdate(() =>
        {
            selfMaterial.SetFloat("_Brightness", brightness);
        });
        seq.SetLoops(6);
    }

    private void OnUpdate(float delta)
    {
        // Lerp factor is delta * followSpeed, e.g. followSpeed 10 and delta 0.02 closes 20% of the
        // remaining gap per update; Vector3.Lerp clamps it at 1.
        selfTran.position = Vector3.Lerp(selfTran.position, playerTran.position + offsetPos, delta * followSpeed);
    }
}
