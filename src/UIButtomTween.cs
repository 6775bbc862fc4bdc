using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Press tween of a button: it shrinks while pressed and springs back on release. A disabled
/// component does not react to presses.
/// </summary>
public class UIButtomTween : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Vector3 oriScale;

    private void Awake()
    {
        oriScale = transform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!enabled) { return; }
        ClearTween();
        transform.DOScale(oriScale * 0.9f, 0.08f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!enabled) { return; }
        ClearTween();
        transform.DOScale(oriScale, 0.2f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 清除按钮上正在播放的动画
    /// </summary>
    public void ClearTween()
    {
        transform.DOKill();
    }
}
