/*
 * Shows a popup that adds one wheel draw each time it opens, with a squash-and-bounce entrance and
 * chasing lights around its edge. A callback stored by InitData lasts only until the next Hide, so
 * InitData must run before each Show that needs it. Closing runs the callback and resumes the game
 * outside SkyCity. The go button instead hands the callback to FreeToyPanel and opens it, and that
 * panel runs it when it hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GetRollChangePanel : BasePanel
{
    public static GetRollChangePanel Instance;

    public List<GameObject> lights;

    public GameObject titleGo;
    private UITweenData titleGoData;

    public GameObject contentGo;
    private UITweenData contentGoData;

    public GameObject goBtn;
    private UITweenData goBtnData;

    private Action callBack;

    /// <summary>
    /// Set by InitData and cleared by Hide. Show drops callBack when this is false, so a callback
    /// from an earlier opening never fires on a later one.
    /// </summary>
    private bool isInitData;
    private bool isNeedPause;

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
        //预防第一次打开UI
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
        
        if (isNeedPause)
        {
            MonoSingletonBase<GameController>.Instance.Pause();
        }

        if (!isInitData)
        {
            callBack = null;
        }

        // Every light and its three layers are hidden first so ShowLight can pop them in from zero
        // scale.
        for (int i = 0; i < lights.Count; i++)
        {
            lights[i].gameObject.SetActive(false);
            lights[i].transform.GetChild(0).gameObject.SetActive(false);
            lights[i].transform.GetChild(1).gameObject.SetActive(false);
            lights[i].transform.GetChild(2).gameObject.SetActive(false);
        }

        // Each opening adds one draw, whether the player then closes the panel or goes on to the
        // wheel.
        SingletonBase<PlayerFreeToyData>.Instance.DrawCount += 1;
        //动画演示
        float timer = 0;
        // The content bounce ends at 0.145+0.17+0.18+0.16+0.19 = 0.845 s. The title pops in from
        // 0.35 s to 0.73 s and only then starts the lights, and the button fades in from 0.5 s to
        // 0.85 s.
        contentGoData.transform.localScale = new Vector2(1.2f, 0.65f);
        Vector2 value1 = new Vector2(contentGoData.GetOriScale().x * 0.9f, contentGoData.GetOriScale().y * 1.15f);
        Vector2 value2 = new Vector2(contentGoData.GetOriScale().x * 1.1f, contentGoData.GetOriScale().y * 0.92f);
        Vector2 value3 = new Vector2(contentGoData.GetOriScale().x * 0.96f, contentGoData.GetOriScale().y * 1.08f);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.145f);
        seq.Append(contentGoData.transform.DOScale(value1, 0.17f));
        seq.Append(contentGoData.transform.DOScale(value2, 0.18f).SetEase(Ease.OutBack));
        seq.Append(contentGoData.transform.DOScale(value3, 0.16f));
        seq.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale(), 0.19f).SetEase(Ease.OutBack));

        timer += 0.35f;
        
        titleGoData.transform.localScale = Vector2.zero;
        titleGoData.transform.DOScale(titleGoData.GetOriScale(), 0.38f).SetEase(Ease.OutBack).SetDelay(timer).OnComplete(() => {
            StartCoroutine(ShowLight());
        });

        timer += 0.15f;
        goBtn.GetComponent<CanvasGroup>().alpha = 0;
        goBtn.GetComponent<CanvasGroup>().DOFade(1, 0.35f).SetDelay(timer);
        timer += 0.25f;

        // Killing by id first keeps a reopened panel from running two copies of each chase.
        DOTween.Kill("getrollchangepanel_lightSeq1");
        DOTween.Kill("getrollchangepanel_lightSeq2");
        DOTween.Kill("getrollchangepanel_lightSeq3");

        // Three chases start on lights 2, 1 and 0 and drive children 0, 1 and 2, moving one light
        // every 0.06 s and wrapping to 0. Each index is captured by its callbacks, so it carries
        // across loops.
        int index1 = 2;
        Sequence seqlight1 = DOTween.Sequence();
        seqlight1.AppendCallback(() =>
        {
            if (index1 >= lights.Count)
            {
                index1 = 0;
            }
            lights[index1].transform.GetChild(0).gameObject.SetActive(true);
        });
        seqlight1.AppendInterval(0.06f);
        seqlight1.AppendCallback(() =>
        {
            lights[index1].transform.GetChild(0).gameObject.SetActive(false);
            index1++;
        });
        seqlight1.SetLoops(Int32.MaxValue, LoopType.Restart).SetId("getrollchangepanel_lightSeq1");

        int index2 = 1;
        Sequence seqlight2 = DOTween.Sequence();
        seqlight2.AppendCallback(() =>
        {
            if (index2 >= lights.Count)
            {
                index2 = 0;
            }
            lights[index2].transform.GetChild(1).gameObject.SetActive(true);
        });
        seqlight2.AppendInterval(0.06f);
        seqlight2.AppendCallback(() =>
        {
            lights[index2].transform.GetChild(1).gameObject.SetActive(false);
            index2++;
        });
        seqlight2.SetLoops(Int32.MaxValue, LoopType.Restart).SetId("getrollchangepanel_lightSeq2");

        int index3 = 0;
        Sequence seqlight3 = DOTween.Sequence();
        seqlight3.AppendCallback(() =>
        {
            if (index3 >= lights.Count)
            {
                index3 = 0;
            }
            lights[index3].transform.GetChild(2).gameObject.SetActive(true);
        });
        seqlight3.AppendInterval(0.06f);
        seqlight3.AppendCallback(() =>
        {
            lights[index3].transform.GetChild(2).gameObject.SetActive(false);
            index3++;
        });
        seqlight3.SetLoops(Int32.MaxValue, LoopType.Restart).SetId("getrollchangepanel_lightSeq3");
    }

    /// <summary>
    /// Pops each light through scales 1.25, 0.8 and 1 over 0.42 s, starting the next one 0.048 s
    /// later so several overlap.
    /// </summary>
    IEnumerator ShowLight()
    {
        for (int i = 0; i < lights.Count; i++)
        {
            lights[i].transform.localScale = Vector2.zero;
            lights[i].gameObject.SetActive(true);
            Sequence seq = DOTween.Sequence();
            seq.Append(lights[i].transform.DOScale(Vector2.one * 1.25f, 0.13f));
            seq.Append(lights[i].transform.DOScale(Vector2.one * 0.8f, 0.17f));
            seq.Append(lights[i].transform.DOScale(Vector2.one, 0.12f));
            yield return new WaitForSeconds(0.048f);
        }
    }

    /// <summary>
    /// The callback runs at most once. Outside SkyCity both remaining branches resume the game, so
    /// isNeedPause does not change the outcome; in SkyCity nothing is resumed.
    /// </summary>
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }

        if (SingletonBase<GameData>.Instance.CurRunSceneType == SceneType.SkyCity)
        {

        }
        else if (SingletonBase<GameData>.Instance.CurRunSceneType != SceneType.SkyCity && isNeedPause)
        {
            MonoSingletonBase<GameController>.Instance.Resume();
        }
        else if(!isNeedPause)
        {
            MonoSingletonBase<GameController>.Instance.Resume();
        }
    }

    /// <summary>
    /// This calls the base close, not this class's override, so the callback is neither run nor
    /// cleared here and the game is not resumed. FreeToyPanel's Hide runs the callback and resumes
    /// instead.
    /// </summary>
    public void GoBtnClick()
    {
        base.OnCloseClick();
        FreeToyPanel.Instance.InitData(callBack);
        UIManager.Instance.ShowPanel(PanelType.FreeToyPanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_FreeToy, new string[] { "State", "获得抽奖次数弹窗" });
    }
}
