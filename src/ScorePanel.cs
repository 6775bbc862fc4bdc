/*
 * Shows the end-of-round results and folds this round's results into saved player data. Show
 * updates the record score, energy, game count, leftover monster hits and treasure boxes, fires
 * ads and analytics, then calls ShowTween. ShowTween lays out a timeline of DOTween animations
 * whose start times pile up in totalTweenDelay, so each group plays after the one before. The
 * treasure bar is set by SetInitTween and then filled by SliderTween. A full bar with a free slot
 * opens NewTreasurePanel, and Resume carries on afterwards using tempAddCount, or shows a pending
 * NewDanPanel when isNewDan is still set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;

/// <summary>
/// 结束界面
/// </summary>
public class ScorePanel : BasePanel
{
    /// <summary>
    /// Set in Init, so it points at the most recently initialised panel.
    /// </summary>
    public static ScorePanel Instance;
    public TextMeshProUGUI scoreMultipleText;
    public TextMeshProUGUI scoreRecordText;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI crystalText;
    public Slider treasureSlider;
    public TextMeshProUGUI hitMonsterTxt;
    public ShowUIModel showUIModel;
    public RawImage modelImg;
    public TextMeshProUGUI treasureSliderTxt;
    public Image treasureImg;
    public UITweenData treasureImgData;

    public CanvasGroup titleImgCG;
    UITweenData titleImgTweenData;

    public CanvasGroup ScoreCG;
    public Transform ScoreArrow;

    UITweenData arrowTweenData;
    UITweenData scoreTweenData;

    public CanvasGroup energyCG;
    UITweenData energyTweenData;

    public CanvasGroup hitMonsterCG;
    UITweenData hitMonsterTweenData;

    public CanvasGroup treasureCG;
    public CanvasGroup homeBtnCG;

    public CanvasGroup highScoreCG;
    public UITweenData highScoreData;

    public Image titleImg;
    private UITweenData titleImgData;

    /// <summary>
    /// Denominator of the treasure bar. ShowTween assigns it before SetInitTween and SliderTween
    /// read it.
    /// </summary>
    private int tempAddBoxHitNum;
    public GameObject maxTipsBg;
    private UITweenData tipData;
    public GameObject jingDuEff;
    public GameObject freeToyBtn;
    public GameObject cashTurnTableBtn;

    public override void Init()
    {
        base.Init();
        Instance = this;
        // The free-toy red dot is shown only when DrawCount is above zero, and that is checked
        // once, at Init time.
        var trackPoint = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("BtnFreeToy/RedDot").gameObject, TrackPointType.ScorePanelFreeToy);
        trackPoint.Show(SingletonBase<PlayerFreeToyData>.Instance.DrawCount > 0);

        // These wrappers must exist before Show runs, because ShowTween reads oriLocalPos and
        // oriLocalScale from them as the resting pose every animation returns to.
        tipData = new UITweenData(maxTipsBg.transform);
        titleImgTweenData = new UITweenData(titleImgCG.transform);
        scoreTweenData = new UITweenData(ScoreCG.transform);
        arrowTweenData = new UITweenData(ScoreArrow.transform);
        energyTweenData = new UITweenData(energyCG.transform);
        hitMonsterTweenData = new UITweenData(hitMonsterCG.transform);
        highScoreData = new UITweenData(highScoreCG.transform);
        titleImgData = new UITweenData(titleImg.transform);
        treasureImgData = new UITweenData(treasureImg.transform);
    }

    private void FirstEnterScorePanel()
    {
        MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.FirstEnterScorePanel);
        UIManager.Instance.SetGraphicRaycasterState(true);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it silently breaks the delayed guide step. It
    /// turns the raycaster back on, which ShowTween turns off during the main-page-start guide.
    /// </summary>
    private void SecondEnterScorePanel()
    {
        MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.SecondEnterScorePanel);
        UIManager.Instance.SetGraphicRaycasterState(true);
    }

    /// <summary>
    /// Returns true only when this round beat the stored record and the two scores fall into
    /// different dan indexes. Both values are rounded first, so a score of 899.6 against a record
    /// of 900 counts as 900 and returns false. Show must call this before it overwrites
    /// ScoreRecord; after that, recordCount equals scoreCount and the result is always false.
    /// </summary>
    public bool IsNewDan()
    {
        var scoreCount = Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount);
        var recordCount = Mathf.RoundToInt(SingletonBase<PlayerData>.Instance.ScoreRecord);

        //这局没破纪录直接返回false
        if (scoreCount <= recordCount)
        {
            return false;
        }

        var scoreDanIndex = SingletonBase<DanData>.Instance.GetDanIndex(scoreCount);
        var recordDanIndex = SingletonBase<DanData>.Instance.GetDanIndex(recordCount);

        return scoreDanIndex != recordDanIndex;
    }

    void HandleCashTurnTable()
    {
        // The first five game ends (GameEndCount 0 to 4) show CashLuckyRewardPanel and raise the
        // count; after that, every end shows GoCashTurnTablePanel.
        if (SingletonBase<PlayerCashTurnTableData>.Instance.GameEndCount < 5)
        {
            UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
            SingletonBase<PlayerCashTurnTableData>.Instance.GameEndCount += 1;
        }
        else
        {
            UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
        }
    }

    public override void Show()
    {
        base.Show();

        // The free-toy button stays hidden during either guide state, or when the build turns the
        // feature off.
        if (SingletonBase<PlayerGuideData>.Instance.IsMainPageStart || SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame || !BuildSetting.Instance.isOpenFreeToy)
            freeToyBtn.SetActive(false);
        else
            freeToyBtn.SetActive(true);

        if (SingletonBase<PlayerGuideData>.Instance.IsMainPageStart || SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame || !BuildSetting.Instance.isOpenCashTurnTable)
            cashTurnTableBtn.SetActive(false);
        else
        {
            // Invoked by name 0.8 seconds after Show, so the cash panel opens over the results.
            Invoke("HandleCashTurnTable", 0.8f);
            cashTurnTableBtn.SetActive(true);
        }

        // Has to run before ScoreRecord is updated further down; see IsNewDan.
        isNewDan = IsNewDan();
        SingletonBase<GameData>.Instance.CheckRoleAddition();

        jingDuEff.SetActive(false);

        // The tip stays hidden unless ShowTween finds no empty treasure slot and pops it.
        tipData.transform.localScale = Vector2.zero;

        // Limits the scene video ad to at most one every 60 seconds, measured from
        // LastSceneVideoADTime.
        if ((DateTime.Now - SingletonBase<PlayerData>.Instance.LastSceneVideoADTime).TotalSeconds > 60)
        {
            SingletonBase<PlayerData>.Instance.LastSceneVideoADTime = DateTime.Now;
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.ScorePanelStart);
        }

        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.ScorePanelStart);
        // Incremented before the switch, so the first settlement hits case 1.
        SingletonBase<PlayerData>.Instance.GameCount += 1;

        switch (SingletonBase<PlayerData>.Instance.GameCount)
        {
            case 1:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Guide, "Name", "第一次结算");
                break;
            case 2:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Guide, "Name", "第二次结算");
                break;
        }

        // CurCityIndex is zero-based, and the level is reported one-based.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_End, "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString());
        // ShowTween runs while ScoreRecord still holds the old record, which its new-record check
        // depends on.
        ShowTween();
        scoreMultipleText.text = "x" + SingletonBase<PlayerData>.Instance.ScoreMultiple;
        // Starts at 0 because ShowTween's delayed counter rolls it up to the score.
        scoreRecordText.text = "0";
        energyText.text = SingletonBase<GameData>.Instance.EnergyCount.ToString();
        crystalText.text = "0";

        if (SingletonBase<GameData>.Instance.ScoreCount > SingletonBase<PlayerData>.Instance.ScoreRecord)
        {
            // The record is stored rounded, matching the rounding IsNewDan uses.
            SingletonBase<PlayerData>.Instance.ScoreRecord = Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount);
            SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.HistoryScore, Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount));
        }

        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, SingletonBase<GameData>.Instance.EnergyCount);

        if (showUIModel != null)
        {
            showUIModel.LoadModel(SingletonBase<PlayerData>.Instance.CurRoleId, PanelType.ScorePanel);
        }

        titleImgCG.alpha = 0;
        titleImgCG.DOFade(1, 0.6f);

        SingletonBase<GameData>.Instance.CheckTask();

        MainLinePage.Instance.PageChangeRefresh();

        AudioManager.Instance.PlaySound(SoundName.WinMusic);

    }

    private void ShowNewTreasurePanel()
    {
        UIManager.Instance.ShowPanel(PanelType.NewTreasurePanel);
    }

    /// <summary>
    /// Builds the whole results animation. totalTweenDelay is the start time of the next group: the
    /// title at 0.35 seconds, the score at 0.95, and so on. A new record adds 0.85 seconds to
    /// everything after it. It also does the treasure box bookkeeping, because the bar animation
    /// needs the box counts.
    /// </summary>
    void ShowTween()
    {
        Debug.LogWarning("ScorePanel ShowTween");

        float totalTweenDelay = 0.35f;//tween延时播放

        //---------------------标题信息-----------------------
        titleImgCG.alpha = 0.35f;
        // The title widens from zero width while it fades in.
        titleImgCG.transform.localScale = new Vector2(0, 1);
        titleImgCG.transform.DOScale(new Vector2(1, 1), 0.3f).SetDelay(totalTweenDelay).SetEase(Ease.InQuad);
        titleImgCG.DOFade(1, 0.28f).SetDelay(totalTweenDelay);

        titleImgData.transform.localScale = Vector2.zero;
        titleImgData.transform.DOScale(titleImgData.oriLocalScale, 0.3f).SetDelay(totalTweenDelay).SetEase(Ease.InOutBack);
        totalTweenDelay += 0.6f;


        //弹出得分
        ScoreCG.alpha = 0;
        // Each stat row starts 30 units below rest, rises to 15 above, then settles.
        ScoreCG.transform.localPosition = new Vector2(scoreTweenData.oriLocalPos.x, scoreTweenData.oriLocalPos.y - 30);
        ScoreCG.DOFade(1, 0.4f).SetDelay(totalTweenDelay); //下落渐显

        // Captured as an int now, so the counter closure uses this round's score.
        int score = Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount);

        Sequence scoreSeqence = DOTween.Sequence();
        scoreSeqence.Append(ScoreCG.transform.DOLocalMoveY(scoreTweenData.oriLocalPos.y + 15, 0.35f).SetEase(Ease.InQuad));
        scoreSeqence.Append(ScoreCG.transform.DOLocalMoveY(scoreTweenData.oriLocalPos.y, 0.15f).SetEase(Ease.InQuad));
        // The score only counts up, from 0 to score over 0.5 seconds, after the drop-and-bounce
        // finishes.
        scoreSeqence.SetDelay(totalTweenDelay).OnComplete(() => //分数滚动特效
        {
            DOTween.To((value) =>
            {
                scoreRecordText.text = ((int)value).ToString();
            }, 0, score, 0.5f);
        });

        //---------------新纪录得分状态-----------------
        highScoreCG.alpha = 0;
        // The new-record badge starts at 2.5 times its size and shrinks to 1 when it appears.
        highScoreData.transform.localScale = Vector2.one * 2.5f;

        // ScoreRecord is still the previous record here, so this is true exactly when this round
        // set a new one.
        if (SingletonBase<GameData>.Instance.ScoreCount > SingletonBase<PlayerData>.Instance.ScoreRecord)
        {
            totalTweenDelay += 0.5f;
            highScoreCG.transform.DOScale(1, 0.35f).SetEase(Ease.InOutCirc).SetDelay(totalTweenDelay);//弹出
            highScoreCG.DOFade(1, 0.35f).SetDelay(totalTweenDelay);
            totalTweenDelay += 0.35f;
        }

        //箭头缩放
        ScoreArrow.transform.localScale = new Vector2(arrowTweenData.oriLocalScale.x, arrowTweenData.oriLocalScale.y);
        Sequence arrowSeqence = DOTween.Sequence();
        arrowSeqence.Append(ScoreArrow.transform.DOScale(arrowTweenData.oriLocalScale * 1.28f, 0.3f).SetEase(Ease.InOutBack));
        arrowSeqence.Append(ScoreArrow.transform.DOScale(arrowTweenData.oriLocalScale, 0.21f).SetEase(Ease.InOutBack));
        // The arrow pulses to 1.28 times its size and back, 0.1 seconds after the current offset.
        arrowSeqence.SetDelay(totalTweenDelay + 0.1f);
        totalTweenDelay += 0.25f;

        //------------击飞妖怪飘飞特效--------------
        hitMonsterCG.alpha = 0;
        hitMonsterCG.transform.localPosition = new Vector2(hitMonsterTweenData.oriLocalPos.x, hitMonsterTweenData.oriLocalPos.y - 30);
        hitMonsterTxt.text = "0";
        hitMonsterCG.DOFade(1, 0.4f).SetDelay(totalTweenDelay); //下落渐显

        Sequence hitSequence = DOTween.Sequence();
        int hitMonster = SingletonBase<GameData>.Instance.HitMonster;
        // Append returns the sequence, so OnStepComplete is attached to the whole sequence, and
        // the counter starts after both moves finish.
        hitSequence.Append(hitMonsterCG.transform.DOLocalMoveY(hitMonsterTweenData.oriLocalPos.y + 15, 0.35f).SetEase(Ease.InQuad)).OnStepComplete(() =>
        {
            DOTween.To((value) =>
            {
                hitMonsterTxt.text = ((int)value).ToString();
            }, 0, hitMonster, 0.5f);
        });
        hitSequence.Append(hitMonsterCG.transform.DOLocalMoveY(hitMonsterTweenData.oriLocalPos.y, 0.15f).SetEase(Ease.InQuad));
        hitSequence.SetDelay(totalTweenDelay);
        totalTweenDelay += 0.1f;

        //------------能量----------------
        energyCG.alpha = 0;
        energyCG.transform.localPosition = new Vector2(energyTweenData.oriLocalPos.x, energyTweenData.oriLocalPos.y - 30);
        energyText.text = "0";
        energyCG.DOFade(1, 0.4f).SetDelay(totalTweenDelay); //下落渐显

        Sequence energySequence = DOTween.Sequence();
        int engryCount = SingletonBase<GameData>.Instance.EnergyCount;
        energySequence.Append(energyCG.transform.DOLocalMoveY(energyTweenData.oriLocalPos.y + 15, 0.35f).SetEase(Ease.InQuad)).OnStepComplete(() =>
        {
            DOTween.To((value) =>
            {
                energyText.text = ((int)value).ToString();
            }, 0, engryCount, 0.5f);
        });
        energySequence.Append(energyCG.transform.DOLocalMoveY(energyTweenData.oriLocalPos.y, 0.15f).SetEase(Ease.InQuad));
        energySequence.SetDelay(totalTweenDelay);
        totalTweenDelay += 0.4f; //能量状态结束

        // monsterHit is the saved leftover plus this round's hits. For example, needMonster 50,
        // saved 30 and 45 hits give monsterHit 75, boxNum 1, and a new saved leftover of 25.
        int needMonster = TreasureSetting.Instance.hitMonster;
        int allMonster = SingletonBase<GameData>.Instance.HitMonster;
        int hisHitMonster = SingletonBase<PlayerData>.Instance.GetHitMonsterNum();
        int monsterHit = SingletonBase<PlayerData>.Instance.GetHitMonsterNum() + allMonster;

        // During the treasure guide, exactly one box is added and the bar's denominator becomes
        // monsterHit, so the bar always fills completely.
        if (SingletonBase<PlayerGuideData>.Instance.IsEnterTreasure)
        {
            tempAddBoxHitNum = monsterHit;
            MonoSingletonBase<TreasureMgr>.Instance.AddTreasure(1);
        }
        else
        {
            tempAddBoxHitNum = TreasureSetting.Instance.hitMonster;
        }

        int boxNum = monsterHit / needMonster;

        // Only the remainder is kept; the full multiples become boxes below.
        SingletonBase<PlayerData>.Instance.HitMonster = monsterHit % needMonster;

        if (!SingletonBase<PlayerGuideData>.Instance.IsEnterTreasure)
        {
            // Adds one box per full multiple. At the first negative index, meaning no empty slot,
            // it pops the max tip at totalTweenDelay + 0.2 and stops adding. Each box that is
            // added counts toward the daily task.
            for (int i = 0; i < boxNum; i++)
            {
                int newBoxIndex = MonoSingletonBase<TreasureMgr>.Instance.AddTreasure(1);
                if (newBoxIndex < 0) //没有空宝箱了
                {
                    //弹出tip提示
                    tipData.transform.localScale = Vector2.zero;
                    tipData.transform.DOScale(tipData.oriLocalScale * 1.25f, 0.15f).SetDelay(totalTweenDelay + 0.2f);
                    tipData.transform.DOScale(tipData.oriLocalScale, 0.15f).SetDelay(0.35f + totalTweenDelay);
                    break;
                }
                else
                    SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.ColletTreasure, 1);
            }
        }

        // The dan popup is scheduled here only when no NewTreasurePanel can open. Otherwise Resume
        // shows it after that panel closes. isNewDan is cleared so the popup appears once.
        if (boxNum < 1 || MonoSingletonBase<TreasureMgr>.Instance.GetEmptyCount() < 1)
        {
            //刷新段位条，放在宝箱进度之前
            if (isNewDan && !SingletonBase<PlayerGuideData>.Instance.IsEnterTreasure && !SingletonBase<PlayerGuideData>.Instance.IsMainPageStart)
            {
                isNewDan = false;
                Sequence seq = DOTween.Sequence();
                seq.AppendInterval(2.5f);
                seq.AppendCallback(() =>
                {
                    // Skips the popup if the panel was closed during the 2.5-second wait.
                    if (gameObject.activeInHierarchy)
                        UIManager.Instance.ShowPanel(PanelType.NewDanPanel);
                });
            }
        }

        if (SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
        {

        }
        else if (SingletonBase<PlayerGuideData>.Instance.IsMainPageStart)
        {
            // Input is blocked during the main-page-start guide. The second guide step only
            // re-enables it when no box was earned.
            UIManager.Instance.SetGraphicRaycasterState(false);
            if (boxNum < 1)
            {
                Invoke("SecondEnterScorePanel", 3);
            }
        }

        //------------------------挂起的动画--------------------
        SetInitTween(hisHitMonster);
        treasureCG.alpha = 0;
        // Once the bar has faded in, the progress effect turns on above 0.13 fill, and the bar
        // animates from the old leftover to the new total.
        treasureCG.DOFade(1, 0.4f).SetDelay(totalTweenDelay).OnComplete(() => //宝箱进度渐显，然后播放动画
        {
            if (!jingDuEff.activeSelf)
                jingDuEff.SetActive(treasureSlider.value > 0.13f);

            SliderTween(monsterHit, hisHitMonster);
        });

        //---------------宝箱摆动~--------------------------
        if (boxNum > 0)
        {
            treasureImgData.transform.localPosition = new Vector2(treasureImgData.oriLocalPos.x, treasureImgData.oriLocalPos.y);
            treasureImgData.transform.localScale = new Vector2(treasureImgData.oriLocalScale.x, treasureImgData.oriLocalScale.y);
            Sequence treasureSequence = DOTween.Sequence();
            treasureSequence.Append(treasureImg.transform.DOScale(Vector2.one * 1.1f, 0.3f).SetEase(Ease.InOutBack));
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 13), 0.26f)).SetEase(Ease.OutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, -13), 0.38f)).SetEase(Ease.InOutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.18f));
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 13), 0.26f)).SetEase(Ease.OutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, -13), 0.38f)).SetEase(Ease.InOutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.18f));
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 13), 0.28f)).SetEase(Ease.OutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, -13), 0.4f)).SetEase(Ease.InOutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f));

            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 13), 0.28f)).SetEase(Ease.OutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, -13), 0.4f)).SetEase(Ease.InOutQuad);
            treasureSequence.Append(treasureImg.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f)).SetEase(Ease.InOutBack);

            treasureSequence.Append(treasureImg.transform.DOScale(treasureImgData.GetOriScale(), 0.25f).SetEase(Ease.InOutBack));

            treasureSequence.SetDelay(totalTweenDelay - 0.6f);
        }

        //-----------------------------------结尾--------------------------------------
        homeBtnCG.blocksRaycasts = false;
        totalTweenDelay += 1.2f;

        homeBtnCG.alpha = 0;
        homeBtnCG.DOFade(1, 0.4f).SetDelay(totalTweenDelay).OnComplete(() =>
        {
            homeBtnCG.blocksRaycasts = true;
        });
    }

    void SetInitTween(int initValue = -1)
    {
        int boxNum = tempAddBoxHitNum;

        treasureSliderTxt.text = initValue + "/" + boxNum;
        // Fill is the leftover divided by tempAddBoxHitNum, e.g. 30 / 50 = 0.6.
        treasureSlider.value = initValue * 1f / boxNum;
        treasureTweenFinish = false;
    }

    /// <summary>
    /// Fills the bar toward min(addCount, denominator). On completion it subtracts one denominator
    /// and keeps the rest in tempAddCount. Example with denominator 50: SliderTween(75, 30)
    /// animates 30→50, leaves 25 and opens NewTreasurePanel. Resume then calls SliderTween(25),
    /// which animates 0→25, leaves -25 and opens nothing.
    /// </summary>
    void SliderTween(int addCount, int initValue = -1)
    {
        int treasureHitNum = tempAddBoxHitNum;
        tempAddCount = Math.Min(addCount, treasureHitNum);
        float tweenTotalTime = 0.6f;

        int initTxtValue = 0;
        // A non-positive initValue, including the default -1 used by Resume, starts the bar at 0.
        if (initValue > 0)
        {
            treasureSliderTxt.text = initValue + "/" + treasureHitNum;
            treasureSlider.value = initValue * 1f / treasureHitNum;
            initTxtValue = initValue;
        }
        else
        {
            treasureSliderTxt.text = "0/" + treasureHitNum;
            treasureSlider.value = 0;
        }

        DOTween.To((value) =>
        {
            treasureSliderTxt.text = ((int)value) + "/" + treasureHitNum;
            treasureSlider.value = value / treasureHitNum;
        }, initTxtValue, tempAddCount, tweenTotalTime).OnUpdate(() =>
        {
            if (!jingDuEff.activeSelf)
                jingDuEff.SetActive(treasureSlider.value > 0.13f);

        }).OnComplete(() =>
        {
            addCount -= treasureHitNum;
            tempAddCount = addCount;

            // The panel opens only for a full bar (remainder of 0 or more), a free slot, and a
            // panel that is still active. In the guide case the remainder is exactly 0.
            if (addCount >= 0 && MonoSingletonBase<TreasureMgr>.Instance.GetEmptyCount() > 0 && gameObject.activeInHierarchy)
            {
                //弹出新宝箱面板
                ShowNewTreasurePanel();
                return;
            }
        });
    }

    /// <summary>
    /// Runs when an overlay such as NewTreasurePanel closes. Leftover hits continue the bar;
    /// otherwise any pending dan popup shows under the same guide conditions as in ShowTween.
    /// </summary>
    public override void Resume()
    {
        base.Resume();
        //如果打开了宝箱，恢复的时候
        if (tempAddCount > 0)
        {
            SliderTween(tempAddCount);
        }
        else
        {
            if (isNewDan && !SingletonBase<PlayerGuideData>.Instance.IsEnterTreasure && !SingletonBase<PlayerGuideData>.Instance.IsMainPageStart)
            {
                isNewDan = false;
                UIManager.Instance.ShowPanel(PanelType.NewDanPanel);
            }
        }
    }

    /// <summary>
    /// Set in Show and cleared once NewDanPanel has been shown.
    /// </summary>
    bool isNewDan;
    /// <summary>
    /// Hits still to animate after a full bar; zero or negative means none.
    /// </summary>
    int tempAddCount;
    bool treasureTweenFinish;

    public void HomeOnClick()
    {
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.ScorePanelEnd);
        // Round data is reset before leaving, so the next round starts from zero.
        SingletonBase<GameData>.Instance.Reset();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.ScorePanel);
        UIManager.Instance.ShowPanel(PanelType.HomePanel);
    }

    public void OnFreeToyClick()
    {
        UIManager.Instance.ShowPanel(PanelType.FreeToyPanel);
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.ScorePanelEnd);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_FreeToy, "State", "结算界面");
    }

    public void OnBtnCashTurnTable()
    {
        UIManager.Instance.ShowPanel(PanelType.CashTurnTablePanel);
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.ScorePanelEnd);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Turntable, "State", "结算界面");
    }

    /// <summary>
    /// Releases the model that Show loaded into showUIModel.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (showUIModel != null)
        {
            showUIModel.UnLoadModel();
        }
    }
}
