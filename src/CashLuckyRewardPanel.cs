/*
 * Shows a lucky-reward popup. Each Show logs and raises the ad lucky-award counter, may pause the
 * game, plays a staggered entrance and starts three looping light chasers. It also immediately
 * rolls a cash reward, with each type's weight cut by how far the player has already progressed
 * toward it. InitData must be called after the last Hide for its callback to reach Show, because
 * Show drops a callback not set that way. Closing runs that callback once and pops the rolled
 * reward; the go button instead passes the callback to the turntable panel and pops the same
 * reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class CashLuckyRewardPanel : BasePanel
{
    /// <summary>
    /// Set in Init, so it points at whichever panel initialised most recently.
    /// </summary>
    public static CashLuckyRewardPanel Instance;

    /// <summary>
    /// Each light needs at least three children: children 0, 1 and 2 are flashed by the three
    /// looping chasers in Show, and the light itself is popped in by ShowLight.
    /// </summary>
    public List<GameObject> lights;

    public GameObject titleGo;
    private UITweenData titleGoData;
    public GameObject contentGo;
    private UITweenData contentGoData;
    public GameObject goBtn;
    private UITweenData goBtnData;
    public Image rewardIcon;

    /// <summary>
    /// Either run once by OnCloseClick or handed to the turntable panel by GoBtnClick.
    /// </summary>
    private Action callBack;

    /// <summary>
    /// Set by InitData and cleared by Hide, so a callback survives into Show only when InitData
    /// came after the last Hide.
    /// </summary>
    private bool isInitData = false;
    private bool isNeedPause = false;

    /// <summary>
    /// Rolled by GetReward during Show; both close paths read its propType, so they rely on Show
    /// having run first.
    /// </summary>
    private CashReward cashReward;

    public override void Init()
    {
        base.Init();
        Instance = this;

        // UITweenData keeps each transform's starting scale, which the Show tweens read back
        // through GetOriScale as their resting target.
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

        // The logged count is the value before this show's increment, so the first show reports 0.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LuckyAward, new string[] { "count", SingletonBase<PlayerCashTurnTableData>.Instance.AdLuckyAward.ToString() });
        SingletonBase<PlayerCashTurnTableData>.Instance.AdLuckyAward += 1;

        if (isNeedPause)
            GameController.Instance.Pause();

        if(!isInitData)
            callBack = null;

        // Hide every light and its three chaser children so the entrance starts blank; ShowLight
        // and the chasers turn them back on.
        for (int i = 0; i < lights.Count; i++)
        {
            lights[i].gameObject.SetActive(false);
            lights[i].transform.GetChild(0).gameObject.SetActive(false);
            lights[i].transform.GetChild(1).gameObject.SetActive(false);
            lights[i].transform.GetChild(2).gameObject.SetActive(false);
        }

        float delayTime = 0;
        // Squash-and-stretch: start at an absolute 1.2 by 0.65, then after 0.145 s go through
        // 0.9/1.15, 1.1/0.92 and 0.96/1.08 of the resting scale before settling on it, about 0.85
        // s in all.
        contentGoData.transform.localScale = new Vector2(1.2f, 0.65f);
        Vector2 to_1 = new Vector2(contentGoData.GetOriScale().x * 0.9f, contentGoData.GetOriScale().y * 1.15f);
        Vector2 to_2 = new Vector2(contentGoData.GetOriScale().x * 1.1f, contentGoData.GetOriScale().y * 0.92f);
        Vector2 to_3 = new Vector2(contentGoData.GetOriScale().x * 0.96f, contentGoData.GetOriScale().y * 1.08f);
        Sequence seqTween = DOTween.Sequence();
        seqTween.AppendInterval(0.145f);
        seqTween.Append(contentGoData.transform.DOScale(to_1, 0.17f));
        seqTween.Append(contentGoData.transform.DOScale(to_2, 0.18f).SetEase(Ease.OutSine));
        seqTween.Append(contentGoData.transform.DOScale(to_3, 0.16f));
        seqTween.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale(), 0.19f).SetEase(Ease.OutSine));
        // The title starts 0.35 s in, while the content is still bouncing, and the lights wait
        // until the title finishes popping.
        delayTime += 0.35f;

        titleGoData.transform.localScale = Vector2.zero;
        titleGoData.transform.DOScale(titleGoData.GetOriScale(), 0.38f).SetEase(Ease.OutBack).SetDelay(delayTime).OnComplete(() => {
            StartCoroutine(ShowLight());
        });
        delayTime += 0.15f;

        // The button fades in from 0.5 s, just after the title has started.
        goBtn.GetComponent<CanvasGroup>().alpha = 0;
        goBtn.GetComponent<CanvasGroup>().DOFade(1, 0.35f).SetDelay(delayTime);
        delayTime += 0.25f;

        // Kill the chasers from any earlier Show by id so repeated shows do not stack extra loops
        // on the same lights.
        DOTween.Kill("getrollchangepanel_lightSeq1", false);
        DOTween.Kill("getrollchangepanel_lightSeq2", false);
        DOTween.Kill("getrollchangepanel_lightSeq3", false);

        // Three chasers walk the lights together, each lighting its own child for 0.06 s per step
        // and wrapping to 0. Starting at 2, 1 and 0 keeps them on neighbouring lights: with five
        // lights the first step lights lights 2, 1 and 0, the next 3, 2 and 1.
        int index_1 = 2;
        Sequence lightSeq_1 = DOTween.Sequence();
        lightSeq_1.AppendCallback(() => {
            if (index_1 >= lights.Count)
                index_1 = 0;
            lights[index_1].transform.GetChild(0).gameObject.SetActive(true);
        });
        lightSeq_1.AppendInterval(0.06f);
        lightSeq_1.AppendCallback(() => {
            lights[index_1].transform.GetChild(0).gameObject.SetActive(false);
            index_1++;
        });
        // int.MaxValue loops keeps the chaser running until it is killed by its id.
        lightSeq_1.SetLoops(int.MaxValue, LoopType.Restart).SetId<Sequence>("getrollchangepanel_lightSeq1");

        int index_2 = 1;
        Sequence lightSeq_2 = DOTween.Sequence();
        lightSeq_2.AppendCallback(() => {
            if (index_2 >= lights.Count)
                index_2 = 0;
            lights[index_2].transform.GetChild(1).gameObject.SetActive(true);
        });
        lightSeq_2.AppendInterval(0.06f);
        lightSeq_2.AppendCallback(() => {
            lights[index_2].transform.GetChild(1).gameObject.SetActive(false);
            index_2++;
        });
        lightSeq_2.SetLoops(int.MaxValue, LoopType.Restart).SetId<Sequence>("getrollchangepanel_lightSeq2");

        int index_3 = 0;
        Sequence lightSeq_3 = DOTween.Sequence();
        lightSeq_3.AppendCallback(() => {
            if (index_3 >= lights.Count)
                index_3 = 0;
            lights[index_3].transform.GetChild(2).gameObject.SetActive(true);
        });
        lightSeq_3.AppendInterval(0.06f);
        lightSeq_3.AppendCallback(() => {
            lights[index_3].transform.GetChild(2).gameObject.SetActive(false);
            index_3++;
        });
        lightSeq_3.SetLoops(int.MaxValue, LoopType.Restart).SetId<Sequence>("getrollchangepanel_lightSeq3");

        GetReward();
    }

    /// <summary>
    /// Draws one reward type from the lottery config, shows its icon and counts the draw toward
    /// that type's progress.
    /// </summary>
    private void GetReward()
    {
        List<float> pList = CashTurnTableSetting.Instance.cashRewardLottery.Select(x => x.pb).ToList();

        // Weights are changed on a deep copy so the shared config keeps its original values for
        // later draws.
        List<CashRewardLottery> newConfigList = Util.DeepCloneObject<List<CashRewardLottery>>(CashTurnTableSetting.Instance.cashRewardLottery);
        for (int i = 0; i < newConfigList.Count; i++)
        {
            // Weight tiers: progress of 0.8667 or more removes the entry, 0.6 or more keeps two
            // thirds, 0.4 or more keeps one third, and anything lower leaves it unchanged. For
            // example, weight 30 at progress 0.5 becomes 10.
            float progress = GetCashRewardProgress(newConfigList[i].propType);
            if (progress >= 0.8667f)
                newConfigList[i].pb = 0;
            else if (progress >= 0.6f)
                newConfigList[i].pb = newConfigList[i].pb * 0.666666666666f;
            else if (progress >= 0.4f)
                newConfigList[i].pb = newConfigList[i].pb * 0.333333334f;
        }
        pList = newConfigList.Select(x => x.pb).ToList();
        // GetRand returns an index into pList, which lines up with newConfigList.
        int index = ProbabilityMgr.GetRand(pList);
        CashRewardLottery cashRewardlottery = newConfigList[index]; 

        CashReward reward = CashTurnTableSetting.Instance.GetCurLoopCashReward(cashRewardlottery.propType);

        rewardIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, reward.iconName);
        rewardIcon.SetNativeSize();

        // Counting the draw here means the next roll sees higher progress for this type and may
        // lower its weight.
        SingletonBase<PlayerCashTurnTableData>.Instance.AddRewardProgressCount(reward.propType, 1);

        cashReward = reward;
    }

    /// <summary>
    /// 获取商品进度
    /// </summary>
    private float GetCashRewardProgress(PropType propType)
    {
        // Progress is the stored count as a fraction of the configured maximum, e.g. 9 of 15 gives
        // 0.6.
        int itemRewardProgressCount = SingletonBase<PlayerCashTurnTableData>.Instance.GetRewardProgressCount(propType);
        int itemRewardMaxCount = CashTurnTableSetting.Instance.GetCashRewardMaxCount(propType);
        return itemRewardProgressCount * 1f / itemRewardMaxCount;
    }

    /// <summary>
    /// Pops the lights in one by one, 0.048 s apart. Each scales 0 to 1.25, then 0.8, then 1 over
    /// 0.42 s, so neighbouring lights overlap.
    /// </summary>
    private IEnumerator ShowLight()
    {
        int index = 0;

        while (index < lights.Count)
        {
            lights[index].transform.localScale = Vector2.zero;
            lights[index].gameObject.SetActive(true);

            Sequence seq = DOTween.Sequence();
            seq.Append(lights[index].transform.DOScale(Vector2.one * 1.25f, 0.13f));
            seq.Append(lights[index].transform.DOScale(Vector2.one * 0.8f, 0.17f));
            seq.Append(lights[index].transform.DOScale(Vector2.one, 0.12f));

            yield return new WaitForSeconds(0.048f);

            index++;
        }
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
        // Run it and then clear it, so a second close does not run it again.
        if (callBack != null)
        {
            callBack.Invoke();
            callBack = null;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LuckyAward_Close);

        // Hands the reward rolled in Show to the turntable manager with a count of 1.
        MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward.propType, 1);
    }

    public void GoBtnClick()
    {
        // Closes through the base handler, not this class's override, so the callback is not run
        // here. It goes to the turntable panel instead, whose OnClosing runs it.
        base.OnCloseClick();
        CashTurnTablePanel.Instance.InitData(callBack);
        UIManager.Instance.ShowPanel(PanelType.CashTurnTablePanel);

        // The rolled reward is popped on this path too.
        MonoSingletonBase<CashTurnTableMgr>.Instance.PopReward(cashReward.propType, 1);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Turntable, new string[] { "State", "幸运奖品"});
    }
}
