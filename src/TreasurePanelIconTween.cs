/*
 * Plays an endless attention animation on its own transform: it scales up to 1.1, wobbles to +13
 * and −13 degrees four times, returning to 0 after each wobble, then scales back to 1. One cycle
 * lasts 0.3 + 2×0.82 + 2×0.88 + 0.25 = 3.95 s, and the sequence waits 1.5 s before it starts.
 */
using UnityEngine;
using DG.Tweening;

public class TreasurePanelIconTween : MonoBehaviour
{

    /// <summary>
    /// Created once in Start and never stored anywhere else.
    /// </summary>
    private Sequence seq;

    Tween scaleBack;

    private void Start()
    {
        // Start runs once per component, so on a fresh object this branch creates the sequence;
        // the else branch kills an existing one before the steps are appended.
        if (seq == null)
        {
            seq = DOTween.Sequence();
        }
        else
        {
            seq.Kill();
        }

        //放大图标
        seq.Append(transform.DOScale(Vector2.one * 1.1f, 0.3f).SetEase(Ease.InOutBack));
        //右左右左摇晃
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 13), 0.26f)).SetEase(Ease.OutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -13), 0.38f)).SetEase(Ease.InOutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.18f));

        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 13), 0.26f)).SetEase(Ease.OutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -13), 0.38f)).SetEase(Ease.InOutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.18f));

        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 13), 0.28f)).SetEase(Ease.OutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -13), 0.4f)).SetEase(Ease.InOutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f));

        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 13), 0.28f)).SetEase(Ease.OutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -13), 0.4f)).SetEase(Ease.InOutQuad);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f)).SetEase(Ease.InOutBack);
        //缩放恢复
        seq.Append(transform.DOScale(Vector2.one, 0.25f).SetEase(Ease.InOutBack));
        // A loop count of −1 repeats forever; the 1.5 s delay applies before the first cycle.
        seq.SetLoops(-1).SetDelay(1.5f);
    }
}
