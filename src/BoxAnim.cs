/*
 * Plays a treasure-box reveal: the box fades in and bounces, then the bottom elements and the
 * buttons pop in on staggered delays. The first Play stores each animated transform's original
 * position and scale in UITweenData, and every call resets the objects to those values before
 * starting new tweens. Effects turn on after the box bounce only when the item id is 1.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxAnim:MonoBehaviour
{
    public Image boxImg;
    /// <summary>
    /// Null until the first Play; it also serves as the flag that the original transforms have been
    /// captured.
    /// </summary>
    UITweenData boxImgData;
    public List<CanvasGroup> btnList=new List<CanvasGroup>();
    /// <summary>
    /// Filled from btnList on the first Play, so btnDatas[i] matches btnList[i] only if this list
    /// starts empty and btnList does not change afterwards.
    /// </summary>
    public List<UITweenData> btnDatas = new List<UITweenData>();
    public List<GameObject> effs = new List<GameObject>();
    public List<CanvasGroup> bottomGos = new List<CanvasGroup>();
    public List<UITweenData> bottomGosDatas = new List<UITweenData>();
    void Awake()
    {
    }

    public void Play(TreasureDataInfo info)
    {
        if (boxImgData == null)
        {
            boxImgData = new UITweenData(boxImg.transform);
            for (int i = 0; i < bottomGos.Count; i++)
            {
                bottomGosDatas.Add(new UITweenData(bottomGos[i].transform));
            }

            for (int i = 0; i < btnList.Count; i++)
            {
                btnDatas.Add(new UITweenData(btnList[i].transform));
            }
        }


        float delaySum = 0f;

        for (int i = 0; i < btnList.Count; i++)
        {
            btnList[i].alpha = 0f;
            btnList[i].gameObject.GetComponent<TweenBoxItem>().Stop();
        }

        for (int i = 0; i < effs.Count; i++)
        {
            effs[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < bottomGos.Count; i++)
        {
            bottomGos[i].alpha = 0f;
        }


        boxImg.transform.localPosition =new Vector2(boxImgData.oriLocalPos.x, boxImgData.oriLocalPos.y);
        boxImg.transform.localScale = new Vector2(boxImgData.oriLocalScale.x, boxImgData.oriLocalScale.y);

        boxImg.GetComponent<Image>().color = new Color(255, 255, 255, 0f);
        boxImg.GetComponent<Image>().DOFade(1f, 0.16f).SetEase(Ease.OutSine);


        Sequence uppingSequence1 = DOTween.Sequence();
        // The box jumps 135 units high once and lands on its original position after 0.4 s. The
        // scale steps follow, so OnComplete fires after 0.4 + 0.26 + 0.17 + 0.5 = 1.33 s.
        uppingSequence1.Join(boxImg.transform.DOLocalJump(boxImgData.oriLocalPos, 135, 1, 0.4f).SetEase(Ease.OutCirc));

        uppingSequence1.Append(boxImg.transform.DOScale(new Vector2(boxImgData.oriLocalScale.x * 1.06f, boxImgData.oriLocalScale.y * 0.58f), 0.26f)).SetEase(Ease.InOutQuart);
        uppingSequence1.Append(boxImg.transform.DOScale(boxImgData.oriLocalScale, 0.17f)).SetEase(Ease.InOutQuart);

        uppingSequence1.AppendInterval(0.5f);
        uppingSequence1.OnComplete(()=> 
        {
            if (info.itemId == 1)
            {
                for (int i = 0; i < effs.Count; i++)
                {
                    if (!effs[i].gameObject.activeSelf)
                    {
                        effs[i].gameObject.SetActive(true);
                    }
                }
            }

        });

        // The bottom elements start at 0.8 s, while the box sequence is still running, and the
        // buttons follow at 1.1 s.
        delaySum += 0.3f + 0.5f;

        //上升
        for (int i = 0; i < bottomGosDatas.Count; i++)
        {
            bottomGos[i].alpha = 0f;
            bottomGos[i].DOFade(1f, 0.2f).SetDelay(delaySum);

            // The scale collapses right away, but alpha stays 0 until the delayed fade, so the
            // squash is not seen. Y then regrows in 0.1 s and X in 0.23 s with an overshoot.
            bottomGosDatas[i].transform.localScale = new Vector2(0.08f,0.2f);
            bottomGosDatas[i].transform.DOScaleY(bottomGosDatas[i].oriLocalScale.y, 0.1f).SetDelay(delaySum).SetEase(Ease.InOutCubic);
            bottomGosDatas[i].transform.DOScaleX(bottomGosDatas[i].oriLocalScale.x, 0.23f).SetDelay(delaySum).SetEase(Ease.OutBack);
        }
        delaySum += 0.3f;


        for (int i = 0; i < btnList.Count; i++)
        {
            // Copied to a local for the lambda below, because the loop variable i is shared across
            // iterations and would be out of range when OnComplete runs.
            var btn = btnList[i];
            btnDatas[i].transform.localPosition = new Vector2(btnDatas[i].oriLocalPos.x, btnDatas[i].oriLocalPos.y - 35f);

            Sequence uppingSequence = DOTween.Sequence();
            uppingSequence.Append(btnDatas[i].transform.DOLocalMoveY(btnDatas[i].oriLocalPos.y + 45f, 0.15f).SetEase(Ease.InQuad));
            uppingSequence.Append(btnDatas[i].transform.DOLocalMoveY(btnDatas[i].oriLocalPos.y, 0.1f).SetEase(Ease.InQuad));
            uppingSequence.SetDelay(delaySum);
            uppingSequence.OnComplete(()=> 
            {
                btn.gameObject.GetComponent<TweenBoxItem>().Play();
            });

            btnList[i].DOFade(1f, 0.3f).SetDelay(delaySum);
        }

    }
}
