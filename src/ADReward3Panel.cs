/*
 * Runs a mid-run panel where the player picks one of three rewards. Show pauses the game and draws
 * one power-up, one currency and one rare reward from pools filtered by scene and player progress,
 * then fills in the icons and texts. Each click handler logs analytics and passes the pick to
 * OnGet, either directly for the free choices or from a rewarded-video callback, where a failed
 * video resumes the game instead. OnGet applies the effect or adds items to PlayerData, sets
 * RewardPanel.OnClose and shows RewardPanel, recording the pick in delayPropType, getCount and
 * isRewardShown. Hide reads those fields to decide whether to resume play and whether to start an
 * Aircraft flight.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     3选1
/// </summary>
public class ADReward3Panel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so it points at whichever instance ran Init last.
    /// </summary>
    public static ADReward3Panel Instance;

    public ShowUIModel showUIModel;
    public TextMeshProUGUI tipsTxt;
    public CanvasGroup tipsCG;
    public RawImage modelImg; // 模型

    public TextMeshProUGUI desc1Txt;
    public Image icon1;

    PropType propType1;

    public Image icon2Bg;
    public TextMeshProUGUI desc2Txt;
    public Image icon2;

    PropType propType2;
    int propCount2;

    public TextMeshProUGUI desc3Txt;
    public Image icon3;

    PropType propType3;
    int propCount3;

    public GameObject reward3Btn;

    /// <summary>
    /// Power-up descriptions with fixed text; Show indexes it with propType1, so every type in the
    /// power-up pool needs an entry.
    /// </summary>
    Dictionary<PropType, string> descDic;
    /// <summary>
    /// Currency description templates; {0} is filled with propCount2 through string.Format.
    /// </summary>
    Dictionary<PropType, string> descDic2;
    /// <summary>
    /// Rare reward descriptions; the FreeReborn text has no placeholder, while the others take
    /// propCount3 in {0}.
    /// </summary>
    Dictionary<PropType, string> descDic3;

    /// <summary>
    /// Per-show pick state: reset in Show, written by OnGet and read in Hide. FreeReborn is the
    /// reset value because Hide's switch has no case for it.
    /// </summary>
    PropType delayPropType;
    int getCount;
    bool isRewardShown;

    public override void Init()
    {
        base.Init();
        Instance = this;
        descDic = new Dictionary<PropType, string>()
        {
            { PropType.Magnet, "吸附周围能量币" },
            { PropType.Shield, "抵挡伤害1次" },
            { PropType.DoubleEnergy, "获得双倍能量币" },
            { PropType.DoubleScore, "获得双倍积分" },
            { PropType.Aircraft, "急速飞行1次" }
        };
        descDic2 = new Dictionary<PropType, string>()
        {
            { PropType.Energy, "能量币x{0}" },
            { PropType.Crystal, "星石x{0}"},
            { PropType.Jewel, "奥特宝石x{0}"}
        };
        descDic3 = new Dictionary<PropType, string>()
        {
            { PropType.FreeReborn , "免费复活1次" },
            { PropType.Equip_Clip , "装备碎片x{0}" },
            { PropType.Capsule , "奥特胶囊x{0}" },
        };
    }

    public override void Show()
    {
        base.Show();
        // Shows the native start ad, the hand panel and pauses the game before any reward is
        // drawn; Hide later undoes the pause unless a follow-up panel takes it over.
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.ADReward3PanelStart);
        MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.ADReward3Panel);
        MonoSingletonBase<GameController>.Instance.Pause();
        delayPropType = PropType.FreeReborn;
        getCount = 0;
        isRewardShown = false;

        modelImg.gameObject.SetActive(true);
        showUIModel.gameObject.SetActive(true);
        showUIModel.LoadModel(4, PanelType.ShopPanel);

        // 提示文字动画
        tipsCG.alpha = 0f;
        // Starts invisible at zero scale. After a 0.5 s delay the alpha fades in over 0.2 s, while
        // the scale pops to 1.15 over 0.35 s and settles back to 1 over 0.12 s.
        tipsCG.transform.localScale = Vector2.zero;
        tipsCG.DOFade(1f, 0.2f).SetDelay(0.5f);
        Sequence seq = DOTween.Sequence();
        // SetEase is chained on the Sequence returned by Append, so OutQuad applies to the whole
        // sequence rather than to the first tween alone.
        seq.Append(tipsCG.transform.DOScale(Vector2.one * 1.15f, 0.35f)).SetEase(Ease.OutQuad);
        seq.Append(tipsCG.transform.DOScale(Vector2.one, 0.12f));
        seq.SetDelay(0.5f);

        // 随机一个型号
        List<PropType> typeLst = new List<PropType>
        {
            PropType.Magnet,
            PropType.Shield,
            PropType.DoubleEnergy,
            PropType.DoubleScore,
            PropType.Aircraft
        };
        // Aircraft is offered only in the Ocean scene type. In every other scene the pool
        // holds four power-ups.
        if (SingletonBase<GameData>.Instance.CurRunSceneType != SceneType.Ocean)
        {
            typeLst.Remove(PropType.Aircraft);
        }
        // Random.Range with ints excludes the upper bound, so the index is always within the list:
        // 0..3 outside Ocean and 0..4 in Ocean.
        propType1 = typeLst[UnityEngine.Random.Range(0,typeLst.Count)];// 随机
        int gameCount = SingletonBase<PlayerData>.Instance.GameCount;
        // Overrides the random draw with Magnet when the next game count is a multiple of five.
        // For example, GameCount 4 gives 5 % 5 == 0, so Magnet; GameCount 5 gives 6, so the random
        // pick stands.
        if (gameCount > 0 && (gameCount + 1) % 5 == 0)
        {
            propType1 = PropType.Magnet;
        }
        string spriteName1 = SingletonBase<PropTypeData>.Instance.GetIconName((int)propType1);
        icon1.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName1);
        icon1.SetNativeSize();
        desc1Txt.text = descDic[propType1];
        typeLst.Remove(propType1);

        // 随机一个类型
        List<PropType> typeLst2 = new List<PropType>
        {
            PropType.Energy,
            PropType.Crystal,
            PropType.Jewel,
        };

        // Jewel is only offered once MaxCityIndex is at least 1; at index 0 the pool is Energy and
        // Crystal.
        if (SingletonBase<PlayerData>.Instance.MaxCityIndex + 1 < 2)
        {
            typeLst2.Remove(PropType.Jewel);
        }
        propType2 = typeLst2[UnityEngine.Random.Range(0, typeLst2.Count)];// 随机
        string spriteName2 = SingletonBase<PropTypeData>.Instance.GetIconName((int)propType2);
        icon2.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName2);
        icon2.SetNativeSize();
        // The count is the first element of the config array for the player's city level
        // (MaxCityIndex + 1) and the drawn type; the video option later doubles it.
        propCount2 = ADReward3Config.Instance.GetAwardCounts(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1,propType2)[0];
        desc2Txt.text = string.Format(descDic2[propType2], propCount2);

        // 图标
        string spriteName0 = "bg-daoju-lan";
        // Every currency keeps the default background sprite except Jewel, which gets the
        // alternate one.
        switch (propType2)
        {
            case PropType.Jewel:
                spriteName0 = "bg-daoju-huang";
                break;
            case PropType.Capsule:
                spriteName0 = "bg-daoju-huang";
                break;
        }
        icon2Bg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName0);

        // 随机一个
        List<PropType> typeLst3 = new List<PropType>
        {
            PropType.FreeReborn,
        };
        // FreeReborn is always in the pool, so the draw below never hits an empty list. Equip_Clip
        // and Capsule join only when their features are unlocked, giving each entry an equal
        // chance of up to 1 in 3.
        if (SingletonBase<PlayerData>.Instance.IsEquipUnLock() && SingletonBase<PlayerEquipData>.Instance.HasClipUnLock())
        {
            typeLst3.Add(PropType.Equip_Clip);
        }

        if (SingletonBase<PlayerData>.Instance.IsRoleUpgradeUnLock())
        {
            typeLst3.Add(PropType.Capsule);
        }

        propType3 = typeLst3[UnityEngine.Random.Range(0, typeLst3.Count)];// 随机
        string spriteName3 = SingletonBase<PropTypeData>.Instance.GetIconName((int)propType3);
        icon3.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName3);
        icon3.SetNativeSize();
        // FreeReborn always grants exactly one revive; the other rare types read their count from
        // the rare-award config for the current city level.
        if (propType3 == PropType.FreeReborn)
        {
            propCount3 = 1;
            desc3Txt.text = descDic3[propType3];
        }
        else
        {
            propCount3 = ADReward3Config.Instance.GetRareAwardCounts(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1, propType3)[0];
            desc3Txt.text = string.Format(descDic3[propType3], propCount3);
        }

        // The persistent show counter is incremented first, so the event reports the count
        // including this show.
        SingletonBase<PlayerData>.Instance.playerData.adInfo.AD_THREEtoONEpanel_Show += 1;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Show, new string[] { "State", "show", "count", SingletonBase<PlayerData>.Instance.playerData.adInfo.AD_THREEtoONEpanel_Show.ToString() });
    }

    string GetPropName(PropType propType)
    {
        return SingletonBase<PropTypeData>.Instance.GetName((int)propType);
    }

    /// <summary>
    /// Free pick of reward 1. clickType 1 and 2 send the award event with different Click labels,
    /// and any other value skips analytics but still grants the reward. The count of 1 selects the
    /// base strength of shield, double-coin and flight.
    /// </summary>
    public void OnReward1Click(int clickType)
    {
        switch (clickType)
        {
            case 1:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.THREEtoONEpanelAward, new string[] { "Type", GetPropName(propType1), "Click", "按钮" });
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.THREEtoONEpanelAward, new string[] { "Type", GetPropName(propType1), "Click", "奖励栏"});
                break;
            default:
                break;
        }
        OnGet(propType1, 1);
        // Closes through the base method, so the close analytics event from this class's override
        // is not sent for a pick.
        base.OnCloseClick();
    }

    public void OnVideoGet1Click()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Click, new string[] { "State", "click", "type", GetPropName(propType1) });
        // On success, count 2 selects the stronger effect in OnGet: double shield time, a
        // double-coin multiplier of 2, or a 2-unit flight in Hide. A failed or skipped video only
        // resumes play, and the panel closes either way.
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.DoubleTime, (isSuccess) =>
        {
            if (isSuccess)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Finish, new string[] { "State", "finish", "type", GetPropName(propType1) });
                OnGet(propType1, 2, true, true);
            }
            else
            {
                MonoSingletonBase<GameController>.Instance.Resume();
            }
            base.OnCloseClick();
        });
    }

    /// <summary>
    /// Free pick of reward 2, granting the configured propCount2 without doubling.
    /// </summary>
    public void OnReward2Click(int clickType)
    {
        switch (clickType)
        {
            case 1:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.THREEtoONEpanelAward, new string[] { "Type", GetPropName(propType2), "Click", "按钮" });
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.THREEtoONEpanelAward, new string[] { "Type", GetPropName(propType2), "Click", "奖励栏" });
                break;
            default:
                break;
        }
        OnGet(propType2, propCount2);
        base.OnCloseClick();
    }
    public void OnVideoGet2Click()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Click, new string[] { "State", "click", "type", GetPropName(propType2) });
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.DoubleCoin, (isSuccess) =>
        {
            if (isSuccess)
            {
                // Doubles the stored field itself, for example 50 becomes 100. Show recomputes
                // propCount2 on the next display, so the doubling does not carry over.
                propCount2 *= 2;
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Finish, new string[] { "State", "finish", "type", GetPropName(propType2) });
                OnGet(propType2, propCount2, true, true);
            }
            else
            {
                MonoSingletonBase<GameController>.Instance.Resume();
            }
            base.OnCloseClick();
        });
    }

    /// <summary>
    /// Reward 3 has no free path; the rare reward is granted only after a successful video, and its
    /// count is not doubled.
    /// </summary>
    public void OnVideoReward3Click()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Click, new string[] { "State", "click", "type", GetPropName(propType3) });
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.RareReward, (isSuccess) =>
        {
            if (isSuccess)
            {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_THREEtoONEpanel_Finish, new string[] { "State", "finish", "type", GetPropName(propType3) });
                OnGet(propType3, propCount3, true, true);
            }
            else
            {
                MonoSingletonBase<GameController>.Instance.Resume();
            }
            base.OnCloseClick();
        });
    }

    void DelayInvokeADFly()
    {
        PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.ADDoubleTimeFly, 1);
       
    }

    void DelayIncokeNormalFly()
    {
        PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.NormalFly, 1);
    }

    /// <summary>
    /// Grants a picked reward in two passes: the first switch applies in-run effects, and the
    /// second adds persistent items and queues the RewardPanel. count means strength (1 or 2) for
    /// power-ups and quantity for currencies.
    /// </summary>
    void OnGet(PropType propType,int count = 0,bool isAdSuccess = false,bool isNeedPause = false)
    {
        // Stored so that Hide, which runs after the panel closes, can start the Aircraft flight,
        // which has no effect in the switch below.
        delayPropType = propType;
        getCount = count;
        switch (propType)
        {
            case PropType.Magnet:
                PlayerController.Instance.playerPropController.StartMagnet(count);
                break;
            case PropType.Shield:
                if (count == 2)
                {
                    PlayerController.Instance.playerPropController.StartProtectShield(SingletonBase<GameData>.Instance.protectShieldTime * 2f);
                }
                else
                {
                    // Any count other than 2 passes 0f; count 2 passes twice
                    // GameData.protectShieldTime.
                    PlayerController.Instance.playerPropController.StartProtectShield(0f);
                }
                break;
            case PropType.DoubleEnergy:
                if (count == 2)
                {
                    PlayerController.Instance.playerPropController.StartDoubleCoin(false,2);
                }
                else
                {
                    PlayerController.Instance.playerPropController.StartDoubleCoin(false, 1);
                }
                break;
            case PropType.DoubleScore:
                PlayerController.Instance.playerPropController.StartDoubleScore(count);
                break;
            case PropType.FreeReborn:
                SingletonBase<GameData>.Instance.FreeRebornCount += 1;
                break;
        }

        switch (propType)
        {
            case PropType.FreeReborn:
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.DoubleEnergy:
            case PropType.DoubleScore:
            case PropType.Aircraft:
                // OnClose is assigned before the panel is shown. After a successful video with
                // isOpenFreeToy on, closing RewardPanel opens GetRollChangePanel with isNeedPause
                // instead of resuming the game.
                if (isAdSuccess && BuildSetting.Instance.isOpenFreeToy)
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
                        GetRollChangePanel.Instance.InitData(null,isNeedPause);
                        UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                    };
                }
                else
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
                        MonoSingletonBase<GameController>.Instance.Resume();
                    };
                }
                isRewardShown = true;
                // Power-ups always show a quantity of 1 in RewardPanel, even when count 2 selected
                // the stronger effect.
                RewardPanel.Instance.InitData((int)propType, 1);
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                break;
            case PropType.Energy:
            case PropType.Crystal:
            case PropType.Jewel:
            case PropType.Capsule:
                if (isAdSuccess && BuildSetting.Instance.isOpenFreeToy)
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
                        GetRollChangePanel.Instance.InitData(null, isNeedPause);
                        UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                    };
                }
                else
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
                        MonoSingletonBase<GameController>.Instance.Resume();
                    };
                }
                // 获得道具
                SingletonBase<PlayerData>.Instance.AddPropNum(propType, count);
                isRewardShown = true;
                RewardPanel.Instance.InitData((int)propType, count);
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                break;
            case PropType.Equip_Clip:
                // Starts from the drawable clip ids and removes those already recorded on a
                // machine. The index string joins the 1-based machine position and the clip value,
                // so machine 2 with clip 3 matches "23". Ids up to 16 are checked against planes
                // and ids above 16 against wings.
                List<string> canDrawIds = SingletonBase<EquipClipData>.Instance.CanDrawIds();

                List<MachineInfo> planeLst = SingletonBase<PlayerEquipData>.Instance.equipData.planeList;
                for (int i = 0; i < planeLst.Count; i++)
                {
                    for (int j = 0; j < planeLst[i].clipList.Count; j++)
                    {
                        for (int k = 0; k < canDrawIds.Count; k++)
                        {
                            int id = int.Parse(canDrawIds[k]);
                            if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == string.Format("{0}{1}", i + 1, planeLst[i].clipList[j]) && id <= 16)
                            {
                                canDrawIds.Remove(canDrawIds[k]);
                            }
                        }
                    }
                }

                List<MachineInfo> wingLst = SingletonBase<PlayerEquipData>.Instance.equipData.wingList;
                for (int i = 0; i < wingLst.Count; i++)
                {
                    for (int j = 0; j < wingLst[i].clipList.Count; j++)
                    {
                        for (int k = 0; k < canDrawIds.Count; k++)
                        {
                            int id = int.Parse(canDrawIds[k]);
                            if (SingletonBase<EquipClipData>.Instance.GetIndex(id) == string.Format("{0}{1}", i + 1, wingLst[i].clipList[j]) && id > 16)
                            {
                                canDrawIds.Remove(canDrawIds[k]);
                            }
                        }
                    }
                }

                // When every clip is already owned, nothing is granted and no panel is shown;
                // isRewardShown stays false, so Hide resumes the game itself.
                if (canDrawIds.Count >= 1)
                {
                    if (isAdSuccess && BuildSetting.Instance.isOpenFreeToy)
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            GetRollChangePanel.Instance.InitData(null, isNeedPause);
                            UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                        };
                    }
                    else
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            MonoSingletonBase<GameController>.Instance.Resume();
                        };
                    }
                    // 获得碎片
                    PropType typeID = (PropType)(int.Parse(canDrawIds[UnityEngine.Random.Range(0, canDrawIds.Count)]));
                    SingletonBase<PlayerData>.Instance.AddPropNum(typeID, 1);
                    isRewardShown = true;
                    RewardPanel.Instance.InitData((int)typeID, 1);
                    UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                }
                break;
        }
    }

    /// <summary>
    /// Whenever BasePanel resumes this panel, it closes at once, using the base close so the close
    /// event is not sent.
    /// </summary>
    public override void Resume()
    {
        base.Resume();
        base.OnCloseClick();
    }

    /// <summary>
    /// The close path that also sends the close analytics event; pick handlers bypass it by calling
    /// base.OnCloseClick.
    /// </summary>
    public override void OnCloseClick()
    {
        base.OnCloseClick();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.THREEtoONEpanel_Close,new string[] { "State","close"});
    }

    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.ADReward3PanelEnd);
        // When isOpenFreeToy is on and a reward panel was shown, resuming is left to the follow-up
        // panels or RewardPanel callbacks, so Hide does not resume here.
        if (!BuildSetting.Instance.isOpenFreeToy || !isRewardShown)
        {
            MonoSingletonBase<GameController>.Instance.Resume();
        }

        // Pending flight for an Aircraft pick: 2 after an ad, 1 otherwise. delayPropType is reset
        // in Show, so only a pick from the current show counts.
        switch (delayPropType)
        {
            // The flight starts only now, after the panel hides; getCount 2 comes from the video
            // option of reward 1.
            case PropType.Aircraft:
                if (getCount == 2)
                {
                    PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.NormalFly, 2);
                }
                else
                {
                    PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.NormalFly, 1);
                }
                break;
        }
    }
}
