/*
 * Opens and closes a UI panel with optional DOTween animation and reports completion through
 * callbacks. ShowUITween and HideUITween each store their callback and then branch on TweenEnabled
 * and AlphaTweenEnabled. With TweenEnabled off and a CanvasGroup present, the panel (or its BG)
 * scale-pops and fades. With TweenEnabled off and no group, only the callback runs. With
 * TweenEnabled on, the panel snaps to its resting state and the callback runs at once. Hiding
 * flags the BasePanel as closing and deactivates the object when finished.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class UIPanelTween : MonoBehaviour
{
    /// <summary>
    /// Optional backdrop. When set, it takes the fade's scale pop instead of the panel, and it is
    /// moved out of the panel during scale tweens.
    /// </summary>
    public Transform BG;

    public bool TweenEnabled = true;

    public _ShowTweenMode ShowTweenMode;
    public Ease ShowEaseType = Ease.OutBack;
    public float ShowDuration = 0.4f;

    public _HideTweenMode HideTweenMode;
    public Ease HideEasyType = Ease.InBack;
    public float HideDuration = 0.4f;

    /// <summary>
    /// Offsets of ±1000 local units push the panel away along one axis; ShowPos is the resting
    /// position.
    /// </summary>
    private Vector3 ShowPos = new Vector3(0f, 0f, 0f);
    private Vector3 LeftHidePos = new Vector3(-1000f, 0f, 0f);
    private Vector3 RightHidePos = new Vector3(1000f, 0f, 0f);
    private Vector3 TopHidePos = new Vector3(0f, 1000f, 0f);
    private Vector3 BottomHidePos = new Vector3(0f, -1000f, 0f);

    private Vector3 ShowScale = new Vector3(1f, 1f, 1f);
    private Vector3 HideScale = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// A zero X collapses the width and a zero Y collapses the height; both also zero Z.
    /// </summary>
    private Vector3 HorizontalHideScale = new Vector3(0f, 1f, 0f);
    private Vector3 VerticalHideScale = new Vector3(1f, 0f, 0f);

    /// <summary>
    /// The CanvasGroup is created in Awake only when this is true. Without a group, both fade
    /// branches are skipped.
    /// </summary>
    public bool AlphaTweenEnabled = true;
    private CanvasGroup canvasGroup;

    public FadeTween fadeTween;

    public enum _HideTweenMode
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
        Shrink,
        HorizontalShrink, 
        VerticalShrink
    }

    public enum _ShowTweenMode
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
        Enlarge,
        HorizontalEnlarge,
        VerticalEnlarge
    }

    /// <summary>
    /// Stored so that deferred completion handlers can invoke it once the tween ends.
    /// </summary>
    private System.Action onOpenCB;
    void Awake()
    {
        if (AlphaTweenEnabled)
        {
            canvasGroup = gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        
    }

    public void ShowUITween(System.Action onOpenCB)
    {
        this.onOpenCB = onOpenCB;
        // The fade path needs alpha tweening, a CanvasGroup from Awake, and TweenEnabled set to
        // false.
        if(AlphaTweenEnabled && canvasGroup != null && !TweenEnabled)
        {
            // Raycasts stay off until the scale sequence's OnComplete turns them back on.
            canvasGroup.blocksRaycasts = false;
            if(fadeTween == FadeTween.Both || fadeTween == FadeTween.FadeIn)
            {
                canvasGroup.alpha = 0f;
                Sequence TweenShow = DOTween.Sequence();
                Transform tweenObj = (BG == null) ? transform : BG;
                // Scales to 1.08 over 0.17s, then back to 1 over 0.11s. The 0.28s total outlasts
                // the 0.26s fade, so the callback fires after the panel is fully opaque.
                TweenShow.Append(tweenObj.DOScale(new Vector3(1.08f, 1.08f, 1f), 0.17f).SetEase(Ease.OutSine)).
                    Append(tweenObj.DOScale(1, 0.11f).SetEase(Ease.InSine)).
                    OnComplete(delegate {
                        canvasGroup.blocksRaycasts = true;
                        onOpenCB();
                    });
                canvasGroup.DOFade(1f, 0.26f).SetEase(Ease.OutSine);
            }
            else
            {
                // FadeOut-only setting: the panel opens immediately with input enabled.
                canvasGroup.blocksRaycasts = true;
                onOpenCB();
            }
            
            return;
        }
        else if(!TweenEnabled)
        {
            // No group, or alpha tweening disabled: nothing animates and the callback runs
            // immediately.
            onOpenCB();
            return;
        }

        if(TweenEnabled)
        {
            // Resets the panel and BG to resting position and unit scale, which clears any offset
            // or shrink left by an earlier tween.
            transform.localPosition = ShowPos;
            transform.localScale = ShowScale;

            if (BG != null)
            {
                BG.localPosition = ShowPos;
                BG.localScale = ShowScale;
            }

            onOpenCB();
            return;
            
        }

        // Passing complete=true makes any running show or hide tween for this name jump to its end
        // state before being killed.
        DOTween.Kill("Show" + transform.name, true);
        DOTween.Kill("Hide" + transform.name, true);

        switch (ShowTweenMode)
        {
            case _ShowTweenMode.LeftToRight:
                // Each move mode starts from the hidden position on the side its name gives, and
                // MoveShow slides the panel to ShowPos. The scale modes start collapsed and use
                // ScaleShow instead.
                transform.localPosition = LeftHidePos;
                transform.localScale = ShowScale;
                MoveShow();
                break;

            case _ShowTweenMode.RightToLeft:
                transform.localPosition = RightHidePos;
                transform.localScale = ShowScale;
                MoveShow();
                break;

            case _ShowTweenMode.TopToBottom:
                transform.localPosition = TopHidePos;
                transform.localScale = ShowScale;
                MoveShow();
                break;

            case _ShowTweenMode.BottomToTop:
                transform.localPosition = BottomHidePos;
                transform.localScale = ShowScale;
                MoveShow();
                break;

            case _ShowTweenMode.Enlarge:
                transform.localPosition = ShowPos;
                transform.localScale = HideScale;
                ScaleShow();

                break;

            case _ShowTweenMode.HorizontalEnlarge:
                transform.localPosition = ShowPos;
                transform.localScale = HorizontalHideScale;
                ScaleShow();
                break;

            case _ShowTweenMode.VerticalEnlarge:
                transform.localPosition = ShowPos;
                transform.localScale = VerticalHideScale;
                ScaleShow();
                break;
        }
    }

    void MoveShow()
    {
        // The id is built from transform.name, so panels that share a name also share ids for
        // DOTween.Kill.
        transform.DOLocalMove(ShowPos, ShowDuration).SetEase(ShowEaseType).SetId("Show" + transform.name).OnComplete(ShowComplete);
    }

    void ScaleShow()
    {
        if (BG == null)
        {
            transform.localPosition = ShowPos;
            transform.localScale = ShowScale;
            return;
        }
        BG.localPosition = ShowPos;
        BG.localScale = ShowScale;
        // BG moves to the parent and is sent to the back, so the panel's scale tween leaves it at
        // full size.
        BG.SetParent(transform.parent);
        BG.SetAsFirstSibling();
        BG.transform.localScale = Vector3.one;
        transform.DOScale(ShowScale, ShowDuration).SetEase(ShowEaseType).SetId("Show" + transform.name).OnComplete(ShowComplete);
    }

    void ShowComplete()
    {
        if (BG != null)
        {
            // Puts BG back under the panel as the first child, centred and at unit scale.
            BG.SetParent(transform);
            BG.SetAsFirstSibling();
            BG.localPosition = Vector3.zero;
            BG.localScale = Vector3.one;
            if (onOpenCB != null)
            {
                onOpenCB();
            }
        }
    }

    private Vector3 hidePos;
    private Vector3 hideScale;
    private System.Action onCloseCB;
    public void HideUITween(System.Action onCloseCB)
    {
        this.onCloseCB = onCloseCB;
        // The closing flag is set on the BasePanel, which this object must carry. Each
        // early-return path below clears the flag.
        gameObject.GetComponent<BasePanel>().isClosing = true;
        if (AlphaTweenEnabled && canvasGroup != null && !TweenEnabled)
        {
            if (fadeTween == FadeTween.Both || fadeTween == FadeTween.FadeOut)
            {
                canvasGroup.blocksRaycasts = false;

               Transform tweenObj = (BG == null) ? transform : BG;
                // Shrinks to 0.85 while fading over the same 0.16s. The scale stays at 0.85; the
                // fade-in sequence ends by returning it to 1.
                tweenObj.DOScale(new Vector3(0.85f, 0.85f, 1f), 0.16f).SetEase(Ease.OutSine);
                // On completion the callback runs first, then raycasts are restored for the next
                // show and the object is deactivated.
                canvasGroup.DOFade(0f, 0.16f).SetEase(Ease.OutSine).OnComplete(delegate
                    {
                        onCloseCB();
                        canvasGroup.blocksRaycasts = true;
                        gameObject.GetComponent<BasePanel>().isClosing = false;
                        gameObject.SetActive(false);
                    });
                
            }
            else
            {
                // FadeIn-only setting: the panel closes instantly.
                onCloseCB();
                gameObject.GetComponent<BasePanel>().isClosing = false;
                gameObject.SetActive(false);
            }
            
            return;
        }
        else if (!TweenEnabled)
        {
            // In this branch the object is deactivated before the callback runs, unlike the other
            // branches.
            gameObject.GetComponent<BasePanel>().isClosing = false;
            gameObject.SetActive(false);
            onCloseCB();
            return;
        }

        if (TweenEnabled)
        {
            onCloseCB();
            gameObject.GetComponent<BasePanel>().isClosing = false;
            gameObject.SetActive(false);
            return;
        }

        DOTween.Kill("Show" + transform.name, true);
        DOTween.Kill("Hide" + transform.name, true);

        switch (HideTweenMode)
        {
            case _HideTweenMode.LeftToRight:
                // Hide moves continue in the named direction; for example, LeftToRight ends at
                // RightHidePos, +1000 on X.
                hidePos = RightHidePos;
                MoveHide();
                break;

            case _HideTweenMode.RightToLeft:
                hidePos = LeftHidePos;
                MoveHide();
                break;

            case _HideTweenMode.TopToBottom:
                hidePos = BottomHidePos;
                MoveHide();
                break;

            case _HideTweenMode.BottomToTop:
                hidePos = TopHidePos;
                MoveHide();
                break;

            case _HideTweenMode.Shrink:
                hideScale = HideScale;
                ScaleHide();
                break;

            case _HideTweenMode.HorizontalShrink:
                hideScale = HorizontalHideScale;
                ScaleHide();
                break;

            case _HideTweenMode.VerticalShrink:
                hideScale = VerticalHideScale;
                ScaleHide();
                break;
        }
    }

    void MoveHide()
    {
        transform.DOLocalMove(hidePos, HideDuration).SetEase(HideEasyType).SetId("Hide" + transform.name).OnComplete(HideCallBack);
    }

    void ScaleHide()
    {
        // BG leaves the panel during the shrink so it keeps full size; HideCallBack reparents it
        // afterwards.
        if (BG != null) { BG.SetParent(transform.parent); BG.SetSiblingIndex(0); }
        transform.DOScale(hideScale, HideDuration).SetEase(HideEasyType).SetId("Hide" + transform.name).OnComplete(HideCallBack);
    }

    void HideCallBack()
    {

        // The callback runs before BG is restored and the object is deactivated.
        if (onCloseCB != null)
        {
            onCloseCB();
        }
        if (BG != null)
        {
            BG.SetParent(transform);
            BG.SetSiblingIndex(0);
        }
        gameObject.SetActive(false);
    }
}
