/*
 * Offers the player two different random props while the game is paused: either one can be claimed
 * by a click, or both by watching a rewarded video. Show pauses the game, shows the start native
 * ad and a hand hint, loads a model, animates the tip and picks the two props. Each claim path
 * applies the effect through OnGet, sets isRewardShown and opens the shared RewardPanel. Hide
 * shows the end native ad and resumes the game unless free toy is on and a reward was shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ADReward2Panel : BasePanel
{
    public static ADReward2Panel Instance = null;
    
    public ShowUIModel showUIModel;
    public TextMeshProUGUI tipsTxt;
    public CanvasGroup tipsCG;
    public RawImage modelImg;
    
    PropType propType1;
    PropType propType2;
    public TextMeshProUGUI desc1Txt;
    public TextMeshProUGUI desc2Txt;
    public Image icon1;
    public Image icon2;
    public GameObject allBtn;
    /// <summary>
    /// Holds the description for each of the four offered types; Show indexes it directly, so a
    /// type added to the pick list without an entry here would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<PropType, string> descDic;
    /// <summary>
    /// Cleared on every Show and set whenever a reward panel is opened from here; Hide reads it to
    /// decide whether to resume the game.
    /// </summary>
    bool isRewardShown;

    public override void Init()
    {
        base.Init();
        Instance = this;
        descDic = new Dictionary<PropType, string>();
        descDic.Add(PropType.Magnet,"吸附周围能量币");
        descDic.Add(PropType.Shield,"抵挡伤害1次");
        descDic.Add(PropType.DoubleEnergy,"获得双倍能量币");
        descDic.Add(PropType.DoubleScore,"获得双倍积分");
    }
    public override void Show()
    {
        base.Show();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.ADReward2PanelStart);
        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.ADReward2Panel);
        // The game stays paused while the panel is open; it is resumed by Hide, by the reward
        // panel's close callback, or after an unsuccessful video.
        MonoSingletonBase<GameController>.Instance.Pause();
        isRewardShown = false;
        
        modelImg.gameObject.SetActive(true);
        showUIModel.gameObject.SetActive(true);
        showUIModel.LoadModel(4,PanelType.ShopPanel);

        // The tip starts invisible at zero scale; after 0.5 s it fades in over 0.2 s while the
        // sequence grows to 1.15 in 0.35 s and settles to 1 in 0.12 s, ending about 0.97 s after
        // Show.
        tipsCG.alpha = 0;
        tipsCG.transform.localScale = Vector2.zero;
        tipsCG.DOFade(1, 0.2f).SetDelay(0.5f);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tipsCG.transform.DOScale(Vector2.one * 1.15f, 0.35f)).SetEase(Ease.OutQuad);
        sequence.Append(tipsCG.transform.DOScale(Vector2.one, 0.12f));
        sequence.SetDelay(0.5f);
        
        
        List<PropType> types = new List<PropType>() { PropType.Magnet, PropType.Shield, PropType.DoubleEnergy, PropType.DoubleScore };
        // The int overload of Random.Range excludes its upper bound, so this picks index 0 to 3.
        propType1 = types[Random.Range(0, types.Count)];
        int gameCount = PlayerData.Instance.GameCount;
        if (gameCount > 0)
        {
            // Every fifth game forces Magnet into the first slot: GameCount 4, 9 or 14 gives (n +
            // 1) % 5 == 0.
            if ((gameCount + 1) % 5 == 0)
            {
                propType1 = PropType.Magnet;
            }
        }
        string name = PropTypeData.Instance.GetIconName((int)propType1);
        icon1.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,name);
        icon1.SetNativeSize();
        desc1Txt.text = descDic[propType1];

        // Removing the first pick leaves three types, so the second pick (index 0 to 2) always
        // differs from the first.
        types.Remove(propType1);
        propType2 = types[Random.Range(0, types.Count)];
        desc2Txt.text = descDic[propType2];
        string name2 = PropTypeData.Instance.GetIconName((int)propType2);
        icon2.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,name2);
        icon2.SetNativeSize();
        var playerData = PlayerData.Instance.playerData;
        // The counter is incremented before the event is sent, so the event carries a count that
        // includes this showing.
        playerData.adInfo.AD_IWantAll_Show++;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_IWantAll_Show,
            new string[] { "State", "show", "count", playerData.adInfo.AD_IWantAll_Show.ToString(),"type1",propType1.ToString(),"type2",propType2.ToString() });
    }

    public override void Resume()
    {
        base.Resume();
        // Calls the base close rather than this class's override, so the panel closes without
        // sending the close event.
        base.OnCloseClick();
    }

    private string GetPropName(PropType propType)
    {
        return PropTypeData.Instance.GetName((int)propType);
    }
    
    /// <summary>
    /// clickType 1 or 2 only chooses the label sent with the analytics event; any other value sends
    /// nothing but still grants the prop.
    /// </summary>
    public void OnReward1Click(int clickType)
    {
        switch (clickType)
        {
            case 1:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TWOtoONEpanelAward,
                    new string[] { "Type", GetPropName(propType1),"Click","按钮" });
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TWOtoONEpanelAward,
                    new string[] { "Type", GetPropName(propType1),"Click","奖励栏" });
                break;
        }

        // Assigned before the reward panel opens, so that closing the panel resumes the paused
        // game.
        RewardPanel.Instance.OnClose = () =>
        {
            //因为做成可以三选一试用 所以暂停功能要移到这里调用
            MonoSingletonBase<GameController>.Instance.Resume();
        };
        OnGet(propType1);
        isRewardShown = true;
        RewardPanel.Instance.InitData((int)propType1, 1);
        UIManager.Instance.ShowPanel(PanelType.RewardPanel);
    }

    public void OnReward2Click(int clickType)
    {
        switch (clickType)
        {
            case 1:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TWOtoONEpanelAward,
                    new string[] { "Type", GetPropName(propType2),"Click","按钮" });
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TWOtoONEpanelAward,
                    new string[] { "Type", GetPropName(propType2),"Click","奖励栏" });
                break;
        }
        
        RewardPanel.Instance.OnClose = () =>
        {
            //因为做成可以三选一试用 所以暂停功能要移到这里调用
            MonoSingletonBase<GameController>.Instance.Resume();
        };
        OnGet(propType2);
        isRewardShown = true;
        RewardPanel.Instance.InitData((int)propType2, 1);
        UIManager.Instance.ShowPanel(PanelType.RewardPanel);
    }

    /// <summary>
    /// Starts the chosen prop's effect on the player at once; a type outside the four cases has no
    /// effect.
    /// </summary>
    void OnGet(PropType propType)
    {
        switch (propType)
        {
            case PropType.Magnet:
                PlayerController.Instance.playerPropController.StartMagnet();
                break;
            case PropType.Shield:
                PlayerController.Instance.playerPropController.StartProtectShield();
                break;
            case PropType.DoubleEnergy:
                PlayerController.Instance.playerPropController.StartDoubleCoin(false);
                break;
            case PropType.DoubleScore:
                PlayerController.Instance.playerPropController.StartDoubleScore();
                break;
        }
    }
    /// <summary>
    /// 视频获取
    /// </summary>
    public void VideoGetClick()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_IWantAll_Click, 
            new string[] { "State", "click","type1",propType1.ToString(),"type2",propType2.ToString() });
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, 
            ADSpot.IWantAll,isSuccess=>
            {
                if (isSuccess)
                {
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_IWantAll_Finish,
                        new string[] { "State", "finish","type1",propType1.ToString(),"type2",propType2.ToString() });
                    // Both props take effect together; with isOpenFreeToy on, closing the reward
                    // panel then opens GetRollChangePanel.
                    OnGet(propType1);
                    OnGet(propType2);
                    if(BuildSetting.Instance.isOpenFreeToy)
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            GetRollChangePanel.Instance.InitData(null);
                            UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                        };
                    }
                    isRewardShown = true;
                    RewardPanel.Instance.InitData(new[] { (int)propType1, (int)propType2 }, new[] { 1, 1 });
                    UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                }
                else
                {
                    // Closes through the base method, so no close event is sent, then resumes the
                    // game itself because no reward panel will follow.
                    base.OnCloseClick();
                    MonoSingletonBase<GameController>.Instance.Resume();
                }
            });
    }


    public override void OnCloseClick()
    {
        base.OnCloseClick();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.TWOtoONEpanel_Close,
            new string[] { "State", "close" });
    }
    public override void Hide()
    {
        base.Hide();
        // The end native ad is requested on every hide, whichever path closed the panel.
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.ADReward2PanelEnd);
        // With free toy on and a reward panel shown, the game is not resumed here.
        if (!BuildSetting.Instance.isOpenFreeToy || !isRewardShown)
        {
            MonoSingletonBase<GameController>.Instance.Resume();
        }
        
        
    }
}
