/*
 * Announces the player's new dan rank with an entrance animation and closes itself after 1.2
 * seconds unless it is closed earlier. Show takes the rank from the higher of this round's score
 * and the record, sets the badge sprite and title, and starts ShowTween. Either close path invokes
 * onCallBack once and clears it. Hide then starts a guide step for players who are still in the
 * guide.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using System;
public class NewDanPanel : BasePanel
{
    public static NewDanPanel Instance;
    public GameObject boxImg;
    //动画效果
    private UITweenData boxImgData;

    public Image bgImg;
    private UITweenData bgImgData;

    public TextMeshProUGUI titleTxt;
    private UITweenData titleTxtData;

    /// <summary>
    /// Invoked by whichever close path runs first and then cleared, so a later close does not call
    /// it again.
    /// </summary>
    public Action onCallBack;

    public override void Init()
    {
        base.Init();
        Instance = this;
        boxImgData = new UITweenData(boxImg.transform);
        bgImgData = new UITweenData(bgImg.transform);
        titleTxtData = new UITweenData(titleTxt.transform);
    }

    public override void Show()
    {
        base.Show();
        int score = Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount);//这一局
        int recordScore = Mathf.RoundToInt((float)(SingletonBase<PlayerData>.Instance.ScoreRecord));//历史最高
        int index = SingletonBase<DanData>.Instance.GetDanIndex(Mathf.Max(score, recordScore));
        string sprite = SingletonBase<DanData>.Instance.GetSpriteName(index);
        Image img = boxImg.GetComponent<Image>();
        img.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, sprite);
        img.SetNativeSize();
        titleTxt.text = string.Format("晋升到{0}段位！", SingletonBase<DanData>.Instance.GetName(index));
        ShowTween();
        // The call is looked up by method name. OnCloseClick cancels it, so a manual close does
        // not lead to a second close.
        Invoke("AutoClose", 1.2f);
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
        CancelInvoke("AutoClose");
        base.OnCloseClick();
        if (onCallBack != null)
        {
            onCallBack();//出结算界面
            onCallBack = null;
        }
    }


    public void ShowTween(float delay = 0)
    {
        // The badge drops from 260 units above over 0.25 s and squashes 0.17 s after the delay.
        // The background fade, the slide-in from 1000 units to the left and the title scale-up all
        // start 0.3 s after the given delay.
        boxImgData.transform.localPosition = new Vector2(boxImgData.oriLocalPos.x, boxImgData.oriLocalPos.y + 260);

        Tween tween = boxImgData.transform.DOLocalMoveY(boxImgData.oriLocalPos.y, 0.25f).SetEase(Ease.InOutBack);
        tween.SetDelay(delay);
        Sequence seq = DOTween.Sequence();
        seq.Append(boxImgData.transform.DOScale(new Vector2(boxImgData.oriLocalScale.x * 1.15f, boxImgData.oriLocalScale.y * 0.92f), 0.11f));
        seq.Append(boxImgData.transform.DOScale(boxImgData.oriLocalScale, 0.09f));
        seq.SetDelay(delay + 0.17f);

        delay += 0.3f;

        // Alpha starts at 0 so that the DOFade below brings the background in from fully
        // transparent.
        bgImg.color = new Color(255, 255, 255, 0);
        Tween tween2 = bgImg.DOFade(1, 0.3f);
        tween2.SetDelay(delay);

        bgImgData.transform.localPosition = new Vector2(bgImgData.oriLocalPos.x - 1000, bgImgData.oriLocalPos.y);
        Tween tween3 = bgImgData.transform.DOLocalMoveX(bgImgData.oriLocalPos.x, 0.3f).SetEase(Ease.InOutBack);
        tween3.SetDelay(delay);


        titleTxtData.transform.localScale = Vector2.zero;
        Tween tween4 = titleTxtData.transform.DOScale(titleTxtData.oriLocalScale, 0.3f).SetEase(Ease.InOutBack);
        tween4.SetDelay(delay);


    }


















}
