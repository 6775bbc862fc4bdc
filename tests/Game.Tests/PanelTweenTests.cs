/*
 * ShowUITween is driven on a bare object. The object's CanvasGroup fades in with raycasts blocked
 * and the callback waits until the end. The fade is sampled mid-way at 0.1 s and again at 0.4 s,
 * when alpha and scale have reached 1 and raycasts are back.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>The panels' open tween, which every panel's Show waits on before raycasts come back.</summary>
public class PanelTweenTests : GameHarness
{
    [Fact]
    public void ShowTweenFadesInOverFramesThenCallsBack()
    {
        GameObject go = new GameObject("Panel");
        UIPanelTween tween = go.AddComponent<UIPanelTween>();
        tween.TweenEnabled = false;
        tween.fadeTween = FadeTween.Both;
        // One frame lets the new component run its startup before the tween is requested.
        Engine.Step();
        bool opened = false;

        tween.ShowUITween(() => opened = true);
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        Engine.RunFor(0.1f);
        Assert.False(opened);
        Assert.False(group.blocksRaycasts);
        Assert.InRange(group.alpha, 0.01f, 0.99f);

        Engine.RunFor(0.3f);
        Assert.True(opened);
        Assert.True(group.blocksRaycasts);
        Assert.Equal(1f, group.alpha, 3);
        Assert.Equal(1f, go.transform.localScale.x, 3);
    }
}
