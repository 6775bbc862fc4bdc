using DG.Tweening;
using UnityEngine;

/// <summary>
/// 新手引导的手指动画。Positions are local to the finger's current parent. With two points the
/// finger slides from one to the other and starts again; with one point it taps in place.
/// </summary>
public class FingerAnimation : MonoBehaviour
{
    private Vector3 fromPos;
    private Vector3 toPos;
    private Vector3 angle;
    private float duration;
    private float delay;
    private bool isMove;
    private Sequence sequence;

    /// <summary>
    /// 滑动：from 到 to，用时 duration 秒，delay 秒后开始
    /// </summary>
    public void InitInfo(Vector3 from, Vector3 to, float duration, Vector3 angle, float delay)
    {
        fromPos = from;
        toPos = to;
        this.duration = duration;
        this.angle = angle;
        this.delay = delay;
        isMove = true;
    }

    /// <summary>
    /// 点击：在 pos 处按下再抬起，一次用时 duration 秒
    /// </summary>
    public void InitInfo(Vector3 pos, float duration, Vector3 angle, float delay)
    {
        fromPos = pos;
        toPos = pos;
        this.duration = duration;
        this.angle = angle;
        this.delay = delay;
        isMove = false;
    }

    public void Show()
    {
        Stop();
        gameObject.SetActive(true);
        transform.localPosition = fromPos;
        transform.localEulerAngles = angle;
        transform.localScale = Vector3.one;

        sequence = DOTween.Sequence();
        sequence.AppendInterval(delay);
        if (isMove)
        {
            sequence.AppendCallback(() => { transform.localPosition = fromPos; });
            sequence.Append(transform.DOLocalMove(toPos, duration).SetEase(Ease.InOutQuad));
            sequence.AppendInterval(0.3f);
        }
        else
        {
            sequence.Append(transform.DOScale(Vector3.one * 0.8f, duration * 0.5f));
            sequence.Append(transform.DOScale(Vector3.one, duration * 0.5f));
        }
        sequence.SetLoops(-1, LoopType.Restart);
    }

    public void Hide()
    {
        Stop();
        gameObject.SetActive(false);
    }

    private void Stop()
    {
        if (sequence != null)
        {
            sequence.Kill();
            sequence = null;
        }
    }
}
