/*
 * Introduces the lucky-draw turntable: an animated panel whose go button passes the stored
 * callback on to CashTurnTablePanel and opens that panel. InitData must be called before Show for
 * the callback to survive, because Show drops it otherwise and Hide resets the flag. Show counts
 * the opening and plays a squash-and-stretch on the content. It then pops the title, which starts
 * a coroutine that scales the lights in one by one, and runs three looping chases across the
 * lights' first three children. Closing runs the callback instead of passing it on.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoCashTurnTablePanel : BasePanel
{
    public static GoCashTurnTablePanel Instance;
    public List<GameObject> lights;
    public GameObject titleGo;
    UITweenData titleGoData;
    public GameObject contentGo;
    UITweenData contentGoData;
    public GameObject goBtn;
    UITweenData goBtnData;
    /// <summary>
    /// Runs once on close and is then cleared; GoBtnClick passes it on instead of running it.
    /// </summary>
    Action callBack;
    /// <summary>
    /// True only between InitData and the next Hide.
    /// </summary>
    bool isInitData;
    bool isNeedPause = false;
    public override void Init()
    {
        base.Init();
        Instance = this;
        contentGoData = new UITweenData(contentGo.transform);
        goBtnData = new UITweenData(goBtn.transform);
        titleGoData = new UITweenData(titleGo.transform);
    }
    public void InitData(Action callBack, bool needPause = true)
    {
        isNeedPause = false;
        this.callBack = null;
        this.callBack = callBack;
        isInitData = true;
    }
    public override void Hide()
    {
        base.Hide();
        isInitData = false;
    }
    public override void Show()
    {
        base.Show();
        // The count sent is the value before this opening is added.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LuckyDraw, new string[]
        {
            "count",SingletonBase<PlayerCashTurnTableData>.Instance.AdLuckyDraw.ToString(),
        });
        SingletonBase<PlayerCashTurnTableData>.Instance.AdLuckyDraw += 1;
        if (isNeedPause)
        {
            MonoSingletonBase<GameController>.Instance.Pause();
        }
        if (!isInitData)
            callBack = null;
        // Every light and its first three children start hidden; the title's OnComplete brings the
        // lights back, and the chase sequences light the children.
        for (int i = 0; i < lights.Count; i++)
        {
            lights[i].gameObject.SetActive(false);
            lights[i].transform.GetChild(0).gameObject.SetActive(false);
            lights[i].transform.GetChild(1).gameObject.SetActive(false);
            lights[i].transform.GetChild(2).gameObject.SetActive(false);
        }

        float contentDelay = 0;
        // Content starts flattened at 1.2 by 0.65, waits 0.145 s, then wobbles through three
        // overshoots relative to its stored scale before settling, 0.845 s in all.
        contentGoData.transform.localScale = new Vector2(1.2f, 0.65f);
        var contentSeq = DOTween.Sequence();
        contentSeq.AppendInterval(0.145f);
        contentSeq.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale() * new Vector2(0.9f, 1.15f), 0.17f));
        contentSeq.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale() * new Vector2(1.1f, 0.92f), 0.18F).SetEase(Ease.OutSine));
        contentSeq.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale() * new Vector2(0.96f, 1.08f), 0.16F));
        contentSeq.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale(), 0.19f).SetEase(Ease.OutSine));
        contentDelay += 0.35f;
        titleGoData.transform.localScale = Vector2.zero;
        // The title pops in at 0.35 s, and ShowLight only starts once it finishes; the button
        // fades in at 0.5 s.
        titleGoData.transform.DOScale(titleGoData.GetOriScale(), 0.38f).SetEase(Ease.OutBack).SetDelay(contentDelay).OnComplete(() =>
        {
            StartCoroutine(ShowLight());
        });
        contentDelay += 0.15f;
        goBtn.GetComponent<CanvasGroup>().alpha = 0;
        goBtn.GetComponent<CanvasGroup>().DOFade(1, 0.35f).SetDelay(contentDelay);
        contentDelay += 0.25f;
        // Chase sequences from an earlier Show are killed by id first, so reopening doesn't stack
        // more loops on the same lights.
        DOTween.Kill("getrollchangepanel_lightSeq1");
        DOTween.Kill("getrollchangepanel_lightSeq2");
        DOTween.Kill("getrollchangepanel_lightSeq3");
        // The three chases start at lights 2, 1 and 0 and each move one light every 0.06 s. With 8
        // lights, the three lit children trail one another a light apart and wrap from 7 back to
        // 0.
        int index1 = 2;
        DOTween.Sequence().AppendCallback(() =>
        {
            // The wrap is checked before lighting, so between steps the index can equal
            // lights.Count without being used.
            if (index1 >= lights.Count)
            {
                index1 = 0;
            }
            lights[index1].transform.GetChild(0).gameObject.SetActive(true);
        }).AppendInterval(0.06f).AppendCallback(() =>
        {
            lights[index1].transform.GetChild(0).gameObject.SetActive(false);
            index1++;
        }).SetLoops(int.MaxValue).SetId("getrollchangepanel_lightSeq1");

        int index2 = 1;
        DOTween.Sequence().AppendCallback(() =>
        {
            if (index2 >= lights.Count)
            {
                index2 = 0;
            }
            lights[index2].transform.GetChild(1).gameObject.SetActive(true);
        }).AppendInterval(0.06f).AppendCallback(() =>
        {
            lights[index2].transform.GetChild(1).gameObject.SetActive(false);
            index2++;
        }).SetLoops(int.MaxValue).SetId("getrollchangepanel_lightSeq2");

        int index3 = 0;
        DOTween.Sequence().AppendCallback(() =>
        {
            if (index3 >= lights.Count)
            {
                index3 = 0;
            }
            lights[index3].transform.GetChild(2).gameObject.SetActive(true);
        }).AppendInterval(0.06f).AppendCallback(() =>
        {
            lights[index3].transform.GetChild(2).gameObject.SetActive(false);
            index3++;
        }).SetLoops(int.MaxValue).SetId("getrollchangepanel_lightSeq3");
    }
    IEnumerator ShowLight()
    {
        for (int i = 0; i < lights.Count; i++)
        {
            // Each light pops from zero to 1.25, down to 0.8 and back to 1 over 0.42 s, with
            // starts 0.048 s apart.
            lights[i].transform.localScale = Vector2.zero;
            lights[i].gameObject.SetActive(true);
            var seq = DOTween.Sequence();
            seq.Append(lights[i].transform.DOScale(Vector2.one * 1.25f, 0.13f));
            seq.Append(lights[i].transform.DOScale(Vector2.one * 0.8f, 0.17f));
            seq.Append(lights[i].transform.DOScale(Vector2.one, 0.12f));
            yield return new WaitForSeconds(0.048f);
        }
    }
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        if (callBack != null)
        {
            callBack.Invoke();
            callBack = null;
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LuckyDraw_Close);
    }
    public void GoBtnClick()
    {
        // Calls the base close directly, so callBack does not run and no close event is sent; the
        // callback goes to CashTurnTablePanel instead.
        base.OnCloseClick();
        CashTurnTablePanel.Instance.InitData(callBack);
        UIManager.Instance.ShowPanel(PanelType.CashTurnTablePanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Turntable, new string[] { "State", "幸运抽奖" });
    }
}
