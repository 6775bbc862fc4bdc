/*
 * While the object is enabled, it bobs its transform up 25 units and back in an endless loop, each
 * cycle taking 0.65 s after an initial 0.25 s delay. Disabling the object kills the sequence, and
 * the bobbing is skipped while the enter-treasure guide flag is set.
 */
using UnityEngine;
using DG.Tweening;

public class TweenBoxItem : MonoBehaviour
{
    private UITweenData tweenData;
    private Sequence seq;

    private void Awake()
    {
        tweenData = new UITweenData(transform);
    }

    public void OnDisable()
    {
        Stop();
    }

    public void Stop()
    {
        if (seq != null)
            seq.Kill();
    }

    public void OnEnable()
    {
        Play();
    }
    public void Play()
    {
        Stop();
        // The position is reset before the guide check, so during the guide the item rests at its
        // original place.
        transform.localPosition = tweenData.oriLocalPos;

        if (PlayerGuideData.Instance.IsEnterTreasure) return;

        seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMoveY(tweenData.oriLocalPos.y + 25f, 0.25f).SetEase(Ease.InQuad));
        seq.Append(transform.DOLocalMoveY(tweenData.oriLocalPos.y, 0.4f).SetEase(Ease.OutQuad));
        seq.SetDelay(0.25f);
        seq.SetLoops(-1);
    }



}
