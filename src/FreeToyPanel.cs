/*
 * Runs an eight-slot lucky wheel for free toys. On show it rebuilds the slot list with adjusted
 * odds (RefreshPB), binds the wheel slots and reward cards, and starts the pop-in and
 * chasing-light animations. A click spends a stored draw or, when none remain, a rewarded ad.
 * OnDraw then picks a slot from the slots' pb values, blocks UI input and starts OnLottery, which
 * walks a highlight around the wheel and ends in GetReward. A callback passed to InitData runs
 * once when the panel hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class FreeToyPanel : BasePanel
{
    public static FreeToyPanel Instance;
    public List<FreeToyLotteryItem> freeToyLotteries;
    public List<FreeToyItem> freeToyItems;

    private int targetId = 1; //1 - 8
    /// <summary>
    /// Number of full laps the highlight makes before stopping; OnDraw sets it to 2 before each
    /// spin.
    /// </summary>
    private int loopCount = 5;
    private int targetIndex = 0; //0 - 7

    public LoopTxt loopTxt;

    public GameObject goBtnNormal;
    public TextMeshProUGUI goBtnCountTxt;

    public GameObject goBtnAd;

    /// <summary>
    /// Rebuilt by RefreshPB, so RefreshPB must run before RefreshTurnTable or OnDraw, as Show
    /// ensures; it must hold at least as many entries as freeToyLotteries.
    /// </summary>
    private List<FreeToyLottery> toyLotteryItems;

    private Action callBack;

    public GameObject titleGo;
    private UITweenData titleGoData;

    public GameObject contentGo;
    private UITweenData contentGoData;

    public GameObject drawBtn;
    private UITweenData drawBtnData;
    public GameObject tips1;
    private UITweenData tips1Data;

    public List<GameObject> leftLights;
    public List<GameObject> rightLights;

    /// <summary>
    /// Runs an endless chase on one light layer: it lights child lightIndex of lights[startIndex],
    /// waits interval, switches it off and advances. Both callbacks capture startIndex, so its
    /// increments carry across loops and it wraps to 0 just before lighting. Killing by id first
    /// means a call with a new interval (0.09 while spinning, 0.12 otherwise) replaces the running
    /// chase rather than adding a second one.
    /// </summary>
    private void ShowLight(string id, int startIndex, List<GameObject> lights, int lightIndex, float interval)
    {
        DOTween.Kill(id);
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            if (startIndex >= lights.Count)
            {
                startIndex = 0;
            }
            lights[startIndex].transform.GetChild(lightIndex).gameObject.SetActive(true);
        });
        seq.AppendInterval(interval);
        seq.AppendCallback(() =>
        {
            lights[startIndex].transform.GetChild(lightIndex).gameObject.SetActive(false);
            startIndex++;
        });
        seq.SetLoops(Int32.MaxValue, LoopType.Restart).SetId(id);
    }   

    public override void Show()
    {
        base.Show();
        for (int i = 0; i < freeToyLotteries.Count; i++)
        {
            freeToyLotteries[i].lightImg.SetActive(false);
        }
        PlayShowAnim();

        loopTxt.AddMessage();

        RefreshPB();
        RefreshTurnTable();
        RefreshChangeReward();

        // The three layers start one light apart (2, 1, 0 on children 0, 1, 2), so the lit bulbs
        // trail each other along each side.
        ShowLight("FreeToyPanel_left_lightSeq1", 2, leftLights, 0, 0.12f); 
        ShowLight("FreeToyPanel_left_lightSeq2", 1, leftLights, 1, 0.12f);
        ShowLight("FreeToyPanel_left_lightSeq3", 0, leftLights, 2, 0.12f);

        ShowLight("FreeToyPanel_right_lightSeq1", 2, rightLights, 0, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq2", 1, rightLights, 1, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq3", 0, rightLights, 2, 0.12f);
    }

    /// <summary>
    /// The content starts squashed and bounces its y scale through 1.08, 0.96 and 1.03 of the
    /// original before it settles, finishing after 0.145+0.16+0.17+0.13+0.12 = 0.725 s.
    /// </summary>
    private void PlayShowAnim()
    {
        float timer = 0;
        contentGoData.transform.localScale = new Vector2(0.96f, 0.83f);
        Vector2 value1 = new Vector2(contentGoData.GetOriScale().x * 1f, contentGoData.GetOriScale().y * 1.08f);
        Vector2 value2 = new Vector2(contentGoData.GetOriScale().x * 1f, contentGoData.GetOriScale().y * 0.96f);
        Vector2 value3 = new Vector2(contentGoData.GetOriScale().x * 1f, contentGoData.GetOriScale().y * 1.03f);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.145f);
        seq.Append(contentGoData.transform.DOScale(value1, 0.16f));
        seq.Append(contentGoData.transform.DOScale(value2, 0.17f).SetEase(Ease.OutBack));
        seq.Append(contentGoData.transform.DOScale(value3, 0.13f));
        seq.Append(contentGoData.transform.DOScale(contentGoData.GetOriScale(), 0.12f).SetEase(Ease.OutBack));
        
        timer += 0.15f;

        titleGoData.transform.localScale = Vector2.zero;
        titleGoData.transform.DOScale(titleGoData.GetOriScale(), 0.38f).SetEase(Ease.OutBack).SetDelay(timer);
        float tempTimer = timer;
        for (int i = 0; i < freeToyLotteries.Count; i++)
        {
            freeToyLotteries[i].transform.localScale = Vector2.zero;
        }
        // Slots pop in 0.05 s apart from 0.15 s, so with eight slots the last one starts at 0.50
        // s; the reward cards below stagger the same way by 0.055 s.
        for (int i = 0; i < freeToyLotteries.Count; i++)
        {
            freeToyLotteries[i].transform.DOScale(1, 0.28f).SetDelay(tempTimer);
            tempTimer += 0.05f;
        }
        
      
        drawBtnData.transform.localScale = Vector2.zero;
        drawBtnData.transform.DOScale(Vector2.one, 0.3f).SetDelay(timer);
        float tempTimer1 = timer;
        for (int i = 0; i < freeToyItems.Count; i++)
        {
            freeToyItems[i].HideItem();
        }
        for (int i = 0; i < freeToyItems.Count; i++)
        {
            freeToyItems[i].ShowAnim(tempTimer1);
            tempTimer1 += 0.055f;
        }
    }

    public override void Init()
    {
        base.Init();
        Instance = this;
        titleGoData = new UITweenData(titleGo.transform);
        contentGoData = new UITweenData(contentGo.transform);
        drawBtnData = new UITweenData(drawBtn.transform);
        tips1Data = new UITweenData(tips1.transform);
    }

    public void InitData(Action callBack)
    {
        this.callBack = callBack;
    }

    /// <summary>
    /// The callback runs once and is then cleared, so a later hide with no new InitData runs
    /// nothing; the game resumes except in the SkyCity scene.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }

        if (SingletonBase<GameData>.Instance.CurRunSceneType != SceneType.SkyCity)
        {
            MonoSingletonBase<GameController>.Instance.Resume();
        }
    }

    
    /// <summary>
    /// Card i shows freeToys[i]; cards past the end of freeToys, or whose type is None, are hidden
    /// rather than initialised.
    /// </summary>
    public void RefreshChangeReward()
    {
        var freeToys = FreeToySetting.Instance.freeToys;
        for (int i = 0; i < freeToyItems.Count; i++)
        {
            if (i >= freeToys.Count || freeToys[i].freeToyType == FreeToyType.None)
            {
                freeToyItems[i].gameObject.SetActive(false);
            }
            else
            {
                freeToyItems[i].gameObject.SetActive(true);
                freeToyItems[i].Init(i);
            }
        }
    }

    /// <summary>
    /// Only one draw button is active at a time: the normal one with its count when DrawCount is
    /// above zero, the ad one at zero or below.
    /// </summary>
    public void RefreshTurnTable()
    {
        for (int i = 0; i < freeToyLotteries.Count; i++)
        {
            freeToyLotteries[i].Init(toyLotteryItems[i]);
        }

        int drawCount = SingletonBase<PlayerFreeToyData>.Instance.DrawCount;
        goBtnNormal.gameObject.SetActive(drawCount > 0);
        goBtnAd.gameObject.SetActive(drawCount <= 0);

        if (SingletonBase<PlayerFreeToyData>.Instance.DrawCount > 0)
        {
            goBtnCountTxt.text=$"(剩余{drawCount}次)";
        }
    }


    /// <summary>
    /// Once a toy nears completion, the odds of finishing it are lowered. Example: a toy at 4/5 =
    /// 0.8 is not above 0.8, so only the PBFunWeaker rule applies and empty slots get 30.
    /// </summary>
    public void RefreshPB()
    {
            FreeToySetting.Instance.GetFreeToyLottery(out toyLotteryItems);
            if (PBFunWeakest())
            {
                //目前需要做的事情就是前置转盘的PB
                toyLotteryItems[1].freeToyType = FreeToyType.None;
                //找到抽奖物品页面对应的抽奖物品的设置
                //如果偏大 就让这个抽奖物品的PB为0
                //找到空的物品，设为PB为50
                for (int i = 0; i < toyLotteryItems.Count; i++)
                {
                    if (GetFreeToyProgree(toyLotteryItems[i].freeToyType) > 0.75f)
                    {
                        //不会抽到
                        toyLotteryItems[i].pb = 0;
                    }

                    // This test comes after the progress test, so an empty slot ends at 50 even if
                    // that test zeroed it.
                    if (toyLotteryItems[i].freeToyType == FreeToyType.None)
                    {
                        toyLotteryItems[i].pb = 50;
                    }
                }

                // Returning here stops the weaker rule from overwriting the 50s with 30.
                return;
            }

            if (PBFunWeaker())
            {
                toyLotteryItems[1].freeToyType = FreeToyType.None;
                for (int i = 0; i < toyLotteryItems.Count; i++)
                {
                    if (toyLotteryItems[i].freeToyType == FreeToyType.None)
                    {
                        //比PBFunWeakest的50 要低一点
                        toyLotteryItems[i].pb = 30;
                    }
                }
            }
    }


    /// <summary>
    /// Returns true as soon as any non-None toy is above half its max count; an empty list gives
    /// false.
    /// </summary>
    public bool PBFunWeaker()
    {
        var freeToys = FreeToySetting.Instance.freeToys;
        for (int i = 0; i < freeToys.Count; i++)
        {
            if (freeToys[i].freeToyType == FreeToyType.None)
            {
                continue;
            }

            var progress = GetFreeToyProgree(freeToys[i].freeToyType);
            if (progress > 0.5f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// This is the same scan with a 0.8 threshold, so whenever it is true PBFunWeaker is true as
    /// well; RefreshPB checks this one first.
    /// </summary>
    public bool PBFunWeakest()
    {
        var freeToys = FreeToySetting.Instance.freeToys;
        for (int i = 0; i < freeToys.Count; i++)
        {
            if (freeToys[i].freeToyType == FreeToyType.None)
            {
                continue;
            }

            var progress = GetFreeToyProgree(freeToys[i].freeToyType);
            if (progress > 0.8f)
            {
                return true;
            }
        }

        return false;
    }

    private float GetFreeToyProgree(FreeToyType freeToyType)
    {
        int currProgress = SingletonBase<PlayerFreeToyData>.Instance.GetToyProgressCount(freeToyType);
        int maxProgress = FreeToySetting.Instance.GetFreeToyMaxCount(freeToyType);
        // Multiplying by 1.0f forces float division: 3 of 4 gives 0.75, where integer division
        // would give 0.
        return currProgress * 1.0f / maxProgress;
    }


    /// <summary>
    /// An ad leads to a draw only when it reports success. A stored draw is spent before the spin,
    /// and the button label is refreshed at once.
    /// </summary>
    public void OnLotteryBtnClick()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelPlay_Local_Click);
        if (SingletonBase<PlayerFreeToyData>.Instance.DrawCount <= 0)
        {
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.FreeToy, (isSuccess) =>
            {
                if (isSuccess)
                {
                    OnDraw();
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelPlay_Local_Finish);
                }
            },false);
        }
        else
        {
            SingletonBase<PlayerFreeToyData>.Instance.DrawCount -= 1;
            RefreshTurnTable();
            OnDraw();
        }
    }

    /// <summary>
    /// The result comes from the current pb list, so it uses the odds of the latest RefreshPB.
    /// targetId is the 1-based slot that sets OnLottery's step count. UI raycasts stay off until
    /// GetReward turns them on, so no UI click registers during the spin.
    /// </summary>
    private void OnDraw()
    {
        ShowLight("FreeToyPanel_left_lightSeq1", 2, leftLights, 0, 0.09f); 
        ShowLight("FreeToyPanel_left_lightSeq2", 1, leftLights, 1, 0.09f);
        ShowLight("FreeToyPanel_left_lightSeq3", 0, leftLights, 2, 0.09f);

        ShowLight("FreeToyPanel_right_lightSeq1", 2, rightLights, 0, 0.09f);
        ShowLight("FreeToyPanel_right_lightSeq2", 1, rightLights, 1, 0.09f);
        ShowLight("FreeToyPanel_right_lightSeq3", 0, rightLights, 2, 0.09f);
        SingletonBase<PlayerFreeToyData>.Instance.WheelPlay_Accumulate += 1;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.WheelPlay_Accumulate);
        //然后这里概率获取抽奖结果
        //然后关闭转盘的高亮
        for (int i = 0; i < freeToyLotteries.Count; i++)
        {
            freeToyLotteries[i].lightImg.SetActive(false);
        }

        List<float> pbList = toyLotteryItems.Select(x => x.pb).ToList();
        targetIndex = ProbabilityMgr.GetRand(pbList);
        targetId = targetIndex + 1;
        loopCount = 2;
        Debug.LogWarning("抽到了id:" + targetId);
        UIManager.Instance.SetGraphicRaycasterState(false);//开始后禁止UI点击
        StartCoroutine(OnLottery());
    }

    /// <summary>
    /// Credits the chosen slot's toy by its count and shows the reward panel, or shows the
    /// empty-result tips for a None slot. RefreshPB runs only after a real reward, since only then
    /// has progress changed. The final RefreshTurnTable binds the slots to the rebuilt list.
    /// </summary>
    private void GetReward()
    {
        UIManager.Instance.SetGraphicRaycasterState(true);//开始后恢复UI点击

        //高亮关掉 变亮
        ShowLight("FreeToyPanel_left_lightSeq1", 2, leftLights, 0, 0.12f);
        ShowLight("FreeToyPanel_left_lightSeq2", 1, leftLights, 1, 0.12f);
        ShowLight("FreeToyPanel_left_lightSeq3", 0, leftLights, 2, 0.12f);

        ShowLight("FreeToyPanel_right_lightSeq1", 2, rightLights, 0, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq2", 1, rightLights, 1, 0.12f);
        ShowLight("FreeToyPanel_right_lightSeq3", 0, rightLights, 2, 0.12f);

        var freeToyLottery = toyLotteryItems[targetIndex];
        if (freeToyLottery.freeToyType != FreeToyType.None)
        {
            SingletonBase<PlayerFreeToyData>.Instance.AddToyProgressCount(freeToyLottery.freeToyType,
                freeToyLottery.count);

            var freeToy = FreeToySetting.Instance.GetFreeToy(freeToyLottery.freeToyType);
            RewardPanel.Instance.Init(freeToyLottery.icon, freeToy.bgName, freeToy.name, freeToyLottery.count);
            UIManager.Instance.ShowPanel(PanelType.RewardPanel);
            for (int i = 0; i < freeToyItems.Count; i++)
            {
                freeToyItems[i].Refresh();
            }

            RefreshPB();
        }
        else
        {
            UIManager.Instance.ShowPanel(PanelType.FreeToyEmptyTipsPanel);
        }

        RefreshTurnTable();
    }

    /// <summary>
    /// Moves the highlight one slot every 0.05 s for l steps, so the last lit slot is (l - 1) mod
    /// 8. Example: loopCount 2 and targetId 3 give l = 19, which is 16 steps of two full laps and
    /// then slots 0, 1, 2, ending on targetIndex 2. Wrapping at 8 ties the stop position to an
    /// eight-slot wheel.
    /// </summary>
    IEnumerator OnLottery()
    {
        int l = (loopCount * 8) + targetId;
        int index = 0;
        int lastIndex = 0;
        for (int i = 0; i < l; i++)
        {
            freeToyLotteries[lastIndex].lightImg.SetActive(false);
            freeToyLotteries[index].lightImg.SetActive(true);
            yield return new WaitForSeconds(0.05f);
            lastIndex = index;
            
            index++;
            if (index >= 8)
            {
                index = 0;
            }
        }

        // GetReward runs just after the last highlight step, and nothing follows the wait below.
        GetReward();

        yield return new WaitForSeconds(0.05f * l);
    }
}
