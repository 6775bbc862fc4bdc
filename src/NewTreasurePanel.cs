/*
 * Plays a short intro animation for a treasure panel, closes it automatically after 1.2 seconds,
 * and then runs a one-shot callback. Init must run before Show, because ShowTween reads the
 * UITweenData objects that Init builds for the box, background and title. The timer or a manual
 * close runs the callback and clears it, and a manual close cancels the timer first. Hiding may
 * turn raycasting back on and open a guide step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class NewTreasurePanel : BasePanel
{
    public static NewTreasurePanel Instance;
    public GameObject boxImg;
    private UITweenData boxImgData;

    public Image bgImg;
    private UITweenData bgImgData;

    public TextMeshProUGUI titleTxt;
    private UITweenData titleTxtData;

    public Action onCallBack;

    public override void Init()
    {
        base.Init();
        Instance = this;
        // ShowTween animates each element back to the oriLocalPos and oriLocalScale held by these
        // objects.
        boxImgData = new UITweenData(boxImg.transform);
        bgImgData = new UITweenData(bgImg.transform);
        titleTxtData = new UITweenData(titleTxt.transform);
    }

    public override void Show()
    {
        base.Show();
        ShowTween();
        Invoke(nameof(AutoClose), 1.2f);
    }

    void AutoClose()
    {
        base.OnCloseClick();
        if (onCallBack != null)
        {
            onCallBack();
            onCallBack = null;
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
        {
            UIManager.Instance.SetGraphicRaycasterState(true);
            MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.FirstEnterScorePanel);
        }
        else if (SingletonBase<PlayerGuideData>.Instance.IsMainPageStart)
        {
            UIManager.Instance.SetGraphicRaycasterState(true);
            MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.SecondEnterScorePanel);
        }
    }

    public override void OnCloseClick()
    {
        // Stops the pending AutoClose, so the timer does not call base.OnCloseClick again after a
        // manual close.
        CancelInvoke(nameof(AutoClose));
        base.OnCloseClick();
        if (onCallBack != null)
        {
            onCallBack();
            onCallBack = null;
        }
    }

    public void ShowTween(float delay = 0f)
    {
        //box
        boxImgData.transform.localPosition = new Vector2(boxImgData.oriLocalPos.x, boxImgData.oriLocalPos.y + 260);
        boxImgData.transform.DOLocalMoveY(boxImgData.oriLocalPos.y, 0.25f, false).SetEase(Ease.InOutBack).SetDelay(delay);

        var sequence_1 = DOTween.Sequence();
        sequence_1.Append(boxImgData.transform.DOScale(new Vector2(boxImgData.oriLocalScale.x * 1.15f, boxImgData.oriLocalScale.y * 0.92f), 0.11f));
        sequence_1.Append(boxImgData.transform.DOScale(boxImgData.oriLocalScale, 0.09f));
        // With delay 0, the box falls from 0 to 0.25s and this squash-and-settle runs from 0.17 to
        // 0.37s, overlapping the landing. The background and title then start at 0.3s.
        sequence_1.SetDelay(delay + 0.17f);
        delay += 0.3f;

        //Bg
        bgImg.color = new Color(255, 255, 255, 0);
        bgImg.DOFade(1f, 0.3f).SetDelay(delay);
        bgImgData.transform.localPosition = new Vector2(bgImgData.oriLocalPos.x - 1000, bgImgData.oriLocalPos.y);
        bgImgData.transform.DOLocalMoveX(bgImgData.oriLocalPos.x, 0.3f, false).SetEase(Ease.InOutBack).SetDelay(delay);

        //Title
        titleTxtData.transform.localScale = Vector2.zero;
        titleTxtData.transform.DOScale(titleTxtData.oriLocalScale, 0.3f).SetEase(Ease.InOutBack).SetDelay(delay);
    }
}
