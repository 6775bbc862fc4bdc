/*
 * Shows a reward panel with two reward icons and one of three claim buttons, then reports the
 * outcome through a callback. The caller runs InitData first to set the icons, callback and
 * visible button, then Show plays the entrance animation. Show scales the content and title in,
 * fades in the active button, pops each light through a coroutine and starts three endless chase
 * loops over the lights' children. Closing reports false, a plain claim reports true, and the
 * doubled or tripled claim reports the ad result. Every claim path also refreshes the turntable
 * panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CashReward2Panel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so it refers to the last panel initialised.
    /// </summary>
    public static CashReward2Panel Instance;

    /// <summary>
    /// Every light must have children 0, 1 and 2, and the list must hold at least one light before
    /// the chase loops index into it.
    /// </summary>
    public List<GameObject> lights;
    
    public GameObject titleGo;
    private UITweenData titleGoData;

    public GameObject contentGo;
    private UITweenData contentGoData;

    public GameObject goBtn;
    private UITweenData goBtnData;
    
    /// <summary>
    /// Both icons are resized to their sprite's native size in InitData, so the layout follows the
    /// sprite sizes.
    /// </summary>
    public Image rewardIcon1;
    public Image rewardIcon2;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btn3;
    
    public Image adTipsImg;
    public Image drawTipsImg;
    
    private Action<bool> callBack;
    private int times;

    public override void Init()
    {
        base.Init();

        Instance = this;
        
        //Tween初始化
        contentGoData = new UITweenData(contentGo.transform);
        goBtnData = new UITweenData(goBtn.transform);
        titleGoData = new UITweenData(titleGo.transform);
    }

    /// <summary>
    /// The times value chooses the button: 1 gives btn1 with the draw tip, 2 gives btn2 and 3 gives
    /// btn3 with the ad tip. Values outside 1 to 3 hide every button, yet still show the ad tip and
    /// send the show event.
    /// </summary>
    public void InitData(string iconName1, string iconName2,int times, Action<bool> callBack)
    {
        this.times = times;
        this.callBack = callBack;
        rewardIcon1.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName1);
        rewardIcon1.SetNativeSize();
        rewardIcon2.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName2);
        rewardIcon2.SetNativeSize();
        
        btn1.SetActive(times        == 1);
        btn2.SetActive(times        == 2);
        btn3.SetActive(times        == 3);
        
        adTipsImg.gameObject.SetActive(times        != 1);
        drawTipsImg.gameObject.SetActive(times      == 1);
        
        if (times != 1)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Show, "state", "show");
        }
    }

    /// <summary>
    /// Uses the base close so the override's false is not sent before true.
    /// </summary>
    public void OnGet()
    {
        base.OnCloseClick();
        callBack?.Invoke(true);
        CashTurnTablePanel.Instance.Refresh();
    }

    /// <summary>
    /// Checked before closing, so a repeat press while the ad is pending does nothing at all. The
    /// ad callback resets the flag.
    /// </summary>
    private bool isClick = false;
    public void OnTwoTimeGet()
    {
        if(isClick) return;
        isClick = true;
        base.OnCloseClick();
        
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Click, "state", "click");

        AdManager.Instance.ShowAD(ADType.RedGift, ADSpot.VideoCashLotteryDouble, result =>
        {
            isClick = false;
            callBack?.Invoke(result);
            
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Finish, "state", "finish");
            CashTurnTablePanel.Instance.Refresh();
        }, false);
    }
    
    /// <summary>
    /// A separate flag, so the doubled and tripled claims guard only against their own repeats.
    /// </summary>
    private bool isClick2 = false;
    public void OnThreeTimeGet()
    {
        if(isClick2) return;
        isClick2 = true;
        base.OnCloseClick();
        
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Click, "state", "click");

        // The tripled claim uses its own ad spot, and the ad result goes straight to the callback.
        AdManager.Instance.ShowAD(ADType.RedGift, ADSpot.VideoCashLotteryTriple, result =>
        {
            isClick2 = false;
            callBack?.Invoke(result);
            
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Finish, "state", "finish");
            CashTurnTablePanel.Instance.Refresh();
        }, false);
    }

    /// <summary>
    /// Refreshes the turntable whenever the panel hides, in addition to the refresh each claim path
    /// does.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        
        CashTurnTablePanel.Instance.Refresh();
    }

    /// <summary>
    /// Needs Init to have built the tween data and InitData to have chosen the button before this
    /// runs.
    /// </summary>
    public override void Show()
    {
        base.Show();

        // Hides every light and its three children, so both the pop-in and the chase start from a
        // blank state.
        for (var i = 0; i < lights.Count; i++)
        {
            lights[i].gameObject.SetActive(false);
            lights[i].transform.GetChild(0).gameObject.SetActive(false);
            lights[i].transform.GetChild(1).gameObject.SetActive(false);
            lights[i].transform.GetChild(2).gameObject.SetActive(false);
        }
        
        var delay = 0f;
        //content
        contentGoData.transform.localScale = new Vector2(1.2f, 0.65f);
        // Each step scales against the original scale. For an original scale of (2,2), the steps
        // are (1.8,2.3), (2.2,1.84), (1.92,2.16), then (2,2).
        var s1 = new Vector2(contentGoData.GetOriScale().x * 0.9f, contentGoData.GetOriScale().y * 1.15f);
        var s2 = new Vector2(contentGoData.GetOriScale().x * 1.1f, contentGoData.GetOriScale().y * 0.92f);
        var s3 = new Vector2(contentGoData.GetOriScale().x * 0.96f, contentGoData.GetOriScale().y * 1.08f);
        DOTween.Sequence()
            .AppendInterval(0.145f)
            .Append(contentGoData.transform.DOScale(s1, 0.17f))
            .Append(contentGoData.transform.DOScale(s2, 0.18f).SetEase(Ease.OutBack))
            .Append(contentGoData.transform.DOScale(s3, 0.16f))
            .Append(contentGoData.transform.DOScale(contentGoData.GetOriScale(), 0.19f).SetEase(Ease.OutBack));
        delay += 0.35f;
        
        //title
        titleGoData.transform.localScale = Vector2.zero;
        // The light pop-in coroutine waits for the title bounce, so it begins about 0.35 + 0.38 =
        // 0.73 s in.
        titleGoData.transform.DOScale(titleGoData.GetOriScale(), 0.38f).SetEase(Ease.OutBounce).SetDelay(delay).OnComplete(() =>
        {
            StartCoroutine(ShowLight());
        });
        delay += 0.15f;
        
        //btn
        if (btn1.activeInHierarchy)
        {
            btn1.GetComponent<CanvasGroup>().alpha = 0;
            btn1.GetComponent<CanvasGroup>().DOFade(1, 0.35f).SetDelay(delay);
        }
        else if (btn2.activeInHierarchy)
        {
            btn2.GetComponent<CanvasGroup>().alpha = 0;
            btn2.GetComponent<CanvasGroup>().DOFade(1, 0.35f).SetDelay(delay);
        }
        else if (btn3.activeInHierarchy)
        {
            btn3.GetComponent<CanvasGroup>().alpha = 0;
            btn3.GetComponent<CanvasGroup>().DOFade(1, 0.35f).SetDelay(delay);
        }
        delay += 0.25f;
        
        //light
        DOTween.Kill("getrollchangepanel_lightSeq1");
        DOTween.Kill("getrollchangepanel_lightSeq2");
        DOTween.Kill("getrollchangepanel_lightSeq3");
        // Each chaser uses its own child slot and starting light, 2, 1 or 0, so the three run one
        // light apart. Each lights a child for 0.06 s, switches it off and moves on, and an index
        // equal to the count wraps to 0.
        var index1 = 2;
        DOTween.Sequence().AppendCallback(() =>
        {
            if (index1 >= lights.Count)
                index1 = 0;
            lights[index1].transform.GetChild(0).gameObject.SetActive(true);
        }).AppendInterval(0.06f).AppendCallback(() =>
        {
            lights[index1].transform.GetChild(0).gameObject.SetActive(false);
            index1++;
        }).SetLoops(Int32.MaxValue).SetId("getrollchangepanel_lightSeq1");
        var index2 = 1;
        DOTween.Sequence().AppendCallback(() =>
        {
            if (index2 >= lights.Count)
                index2 = 0;
            lights[index2].transform.GetChild(1).gameObject.SetActive(true);
        }).AppendInterval(0.06f).AppendCallback(() =>
        {
            lights[index2].transform.GetChild(1).gameObject.SetActive(false);
            index2++;
        }).SetLoops(Int32.MaxValue).SetId("getrollchangepanel_lightSeq2");
        var index3 = 0;
        DOTween.Sequence().AppendCallback(() =>
        {
            if (index3 >= lights.Count)
                index3 = 0;
            lights[index3].transform.GetChild(2).gameObject.SetActive(true);
        }).AppendInterval(0.06f).AppendCallback(() =>
        {
            lights[index3].transform.GetChild(2).gameObject.SetActive(false);
            index3++;
        }).SetLoops(Int32.MaxValue).SetId("getrollchangepanel_lightSeq3");
    }
    
    /// <summary>
    /// Makes each light visible from zero scale and bounces it 1.25, 0.8, 1 over 0.42 s. With 10
    /// lights, the last pop starts 9 × 0.048 = 0.432 s after the first.
    /// </summary>
    private System.Collections.IEnumerator ShowLight()
    {
        for (var i = 0; i < lights.Count; i++)
        {
            lights[i].transform.localScale = Vector2.zero;
            lights[i].gameObject.SetActive(true);
            var s = DOTween.Sequence();
            s.Append(lights[i].transform.DOScale(Vector2.one * 1.25f, 0.13f))
                .Append(lights[i].transform.DOScale(Vector2.one * 0.8f, 0.17f))
                .Append(lights[i].transform.DOScale(Vector2.one, 0.12f));
            yield return new WaitForSeconds(0.048f);
        }
    }

    /// <summary>
    /// Tells the caller the reward was declined by invoking the callback with false.
    /// </summary>
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        callBack?.Invoke(false);
    }
}
