/*
 * Shows a reward panel with one reward icon and one of three claim buttons, then reports the
 * player's choice through a callback. InitData must run before Show. It stores the callback and
 * picks which button and tip image are visible, and Show fades in whichever button is active. Show
 * squashes and stretches the content in and bounces the title in. It then starts a coroutine that
 * pops each light in turn, while three looping sequences chase lit children around the lights. The
 * claim handlers close the panel, pass true, false or an ad result to the callback, and refresh
 * the turntable panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CashReward1Panel : BasePanel
{
    /// <summary>
    /// Set in Init, so this points at the most recently initialised panel.
    /// </summary>
    public static CashReward1Panel Instance;

    /// <summary>
    /// Each light needs at least three children, because Show and the chase loops toggle children
    /// 0, 1 and 2. The list must not be empty once the loops run, or lights[0] throws.
    /// </summary>
    public List<GameObject> lights;
    
    public GameObject titleGo;
    private UITweenData titleGoData;

    public GameObject contentGo;
    private UITweenData contentGoData;

    public GameObject goBtn;
    private UITweenData goBtnData;
    
    public Image rewardIcon;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btn3;

    public Image adTipsImg;
    public Image drawTipsImg;
    
    /// <summary>
    /// Gets true on a plain claim, false on close, or the ad result for the doubled and tripled
    /// claims.
    /// </summary>
    private Action<bool> callBack;
    private int times;

    /// <summary>
    /// The tween data must exist before Show, because Show reads the content and title target
    /// scales from it.
    /// </summary>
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
    /// A times of 1 shows btn1 and the draw tip, 2 shows btn2 and 3 shows btn3, both with the ad
    /// tip. Any other value shows no button but still shows the ad tip and sends the show event.
    /// </summary>
    public void InitData(string iconName,int times,Action<bool> callBack)
    {
        this.times = times;
        this.callBack = callBack;
        rewardIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        rewardIcon.SetNativeSize();
        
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
    /// Calls the base close, not the override, so the callback gets only true and never a false
    /// before it.
    /// </summary>
    public void OnGet()
    {
        base.OnCloseClick();
        callBack?.Invoke(true);
        CashTurnTablePanel.Instance.Refresh();
    }

    /// <summary>
    /// Blocks repeat presses of the doubled claim until the ad callback clears it.
    /// </summary>
    private bool click1 = false;
    public void OnTwoTimeGet()
    {
        base.OnCloseClick(); 
        if(click1) return;
        click1 = true;
        
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Click, "state", "click");

        // Whatever bool the ad manager reports is passed on as the claim result.
        AdManager.Instance.ShowAD(ADType.RedGift, ADSpot.VideoCashLotteryDouble, result =>
        {
            click1 = false;
            callBack?.Invoke(result);
            
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Finish, "state", "finish");
            CashTurnTablePanel.Instance.Refresh();
        }, false);
    }
    
    private bool click2 = false;
    public void OnThreeTimeGet()
    {
        base.OnCloseClick();
        if(click2) return;
        click2 = true;

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Click, "state", "click");

        AdManager.Instance.ShowAD(ADType.RedGift, ADSpot.VideoCashLotteryTriple, result =>
        {
            click2 = false;
            callBack?.Invoke(result);
            
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ManyTimeAward_Finish, "state", "finish");
            CashTurnTablePanel.Instance.Refresh();
        }, false);
    }

    public override void Hide()
    {
        base.Hide();
        
        CashTurnTablePanel.Instance.Refresh();
    }

    public override void Show()
    {
        base.Show();

        for (var i = 0; i < lights.Count; i++)
        {
            lights[i].gameObject.SetActive(false);
            lights[i].transform.GetChild(0).gameObject.SetActive(false);
            lights[i].transform.GetChild(1).gameObject.SetActive(false);
            lights[i].transform.GetChild(2).gameObject.SetActive(false);
        }
        
        // The delay adds up the start times: the title starts at 0.35 s and the button fade at 0.5
        // s.
        var delay = 0f;
        //content
        contentGoData.transform.localScale = new Vector2(1.2f, 0.65f);
        // With an original scale of (1,1), the content goes from (1.2,0.65) through (0.9,1.15),
        // (1.1,0.92) and (0.96,1.08) back to (1,1). That takes a 0.145 s wait plus 0.70 s of
        // scaling.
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
        // The lights start popping only after the title finishes, about 0.73 s after Show.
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
        // The chasers start on lights 2, 1 and 0, and each moves one light every 0.06 s. An index
        // wraps to 0 once it reaches the count, so with 8 lights the first chaser lights lights 2
        // to 7, then 0, 1, 2 again. These toggles stay invisible until ShowLight activates each
        // parent light.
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
    /// Pops each light to 1.25, then 0.8, then 1 over 0.42 s, and starts the next light 0.048 s
    /// later so the pops overlap in a wave.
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
    /// Reports false so the caller knows nothing was claimed.
    /// </summary>
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        callBack?.Invoke(false);
    }
}
