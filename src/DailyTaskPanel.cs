/*
 * Draws the player's active daily task, its reward and the three-box progress track, and handles
 * claiming and paid rerolls. SetData rebuilds the whole view from PlayerDailyTaskData. It runs on
 * Init, on every Show after CheckNewDay has applied any day rollover, and whenever that data
 * raises TaskInfoChange. Claiming grants the rewards cached by the last SetData and opens the
 * reward panel, while Resume is where TaskIndex advances. Rerolls cost jewels, with a price that
 * rises with RefreshCount until the day resets it.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 每日任务页
/// </summary>
public class DailyTaskPanel : BasePanel
{
    public List<DailyTaskBoxItem> boxList = new List<DailyTaskBoxItem>();
    public List<RewardItem> rewardList = new List<RewardItem>();

    public GameObject btnRefresh;
    public ProgressBar boxProgressBar;

    public GameObject btnGet;
    public GameObject btnGo;
    public GameObject btnFinish;
    public GameObject btnLock;
    public ProgressBar taskProgressBar;

    public TextMeshProUGUI descText;

    public TextMeshProUGUI progressText;

    private int[] rewardTypeArr;

    private int[] rewardCountArr;

    private bool isFinish;

    public TextMeshProUGUI refreshCountTxt;

    public Slider progressSlider;

    public GameObject finishGo;
    public GameObject getRedDotGo;
    TrackPoint getRedDot;

    public ShowUIModel showUIModel;
    public GameObject sliderEff;
    public GameObject txtSliderEff;

    public override void Init()
    {
        base.Init();
        // Registers the red dot over the claim button; SetData toggles it together with btnGet.
        getRedDot =  SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(getRedDotGo,TrackPointType.DailyTaskGetBtn,TrackPointType.DailyTaskRedDot);
        
        SetData();
        sliderEff.SetActive(false);
        txtSliderEff.SetActive(false);
        // From here on, any change to the task data redraws the panel.
        SingletonBase<PlayerDailyTaskData>.Instance.TaskInfoChange += TaskInfoChangeEvent;
    }
    public override void Show()
    {
        base.Show();
        // Runs before SetData so that a panel opened on a new day shows the new tasks and not the
        // previous day's.
        SingletonBase<DailyTaskCheckManager>.Instance.CheckNewDay();
        showUIModel.LoadModel(5, PanelType.ShopPanel);
        SetData();
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void SetData()
    {
        // A TaskIndex of 3 means all three tasks have been claimed.
        isFinish = SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex > 2;

        int index = Mathf.Clamp(SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex, 0, 2);
        int taskId = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskId(index);
        int count = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskCount(index);
        int targetCount = SingletonBase<PlayerDailyTaskData>.Instance.GetTargetCount(index);

        DailyTaskType taskType = DailyTaskSetting.Instance.GetTaskType(taskId);
        if (taskType == DailyTaskType.NewHighRecord)
        {
            // The high-record description names the task's city, passing the stored scene index
            // plus one to the name lookup. The target shown and compared then becomes the player's
            // ScoreRecord instead of the configured count.
            descText.text = string.Format(DailyTaskSetting.Instance.GetDesc(taskId), SingletonBase<CityInfoData>.Instance.GetName(SingletonBase<PlayerDailyTaskData>.Instance.GetSceneIndexById(taskId) + 1));
            targetCount = SingletonBase<PlayerData>.Instance.ScoreRecord;
        }
        else
        {
            // Every capital N in the configured text is replaced with the target count.
            descText.text = DailyTaskSetting.Instance.GetDesc(taskId).Replace("N", targetCount.ToString());
        }
        // The cost is 5·2^(RefreshCount-1), rounded. RefreshCount 0 gives 2.5, which
        // Mathf.RoundToInt rounds to the even 2, and the next costs are 5, 10 and 20.
        // RefreshOnClick charges by the same formula.
        refreshCountTxt.text = Mathf.RoundToInt(5 * Mathf.Pow(2, SingletonBase<PlayerDailyTaskData>.Instance.RefreshCount - 1)).ToString();

        progressSlider.value = (float)count / targetCount;
        txtSliderEff.SetActive(progressSlider.value > 0.1f && !isFinish);
        float curProgress = boxProgressBar.GetCurProgress();
        // Gives the box track position for each slot: slot 0 at 0, slot 1 at 0.5, slot 2 at 1.
        float tarProgress = (float)index / 2;
        // Animates only when the bar is at least 0.01 off its target, for example moving from 0 to
        // 0.5 after a claim. The tween waits 0.8 s, runs for 0.7 s and lights sliderEff while it
        // moves; otherwise the bar snaps straight to the target.
        if (index < 3 && Mathf.Abs(curProgress - tarProgress) >= 0.01f)
        {
            DOTween.To((value) =>
            {
                boxProgressBar.SetProgress(value);
            }, curProgress, tarProgress, 0.7f).OnComplete(() =>
            {
                sliderEff.SetActive(false);
            }).OnStart(() =>
            {
                sliderEff.SetActive(true);
            }).SetDelay(0.8f);
        }
        else
        {
            boxProgressBar.SetProgress((float)index / 2);
        }

        for (int i = 0; i < boxList.Count; i++)
        {
            // Passes true for each box before TaskIndex; at TaskIndex 2 that is boxes 0 and 1.
            boxList[i].Init(i < SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex);
        }


        // The reward depends on the highest city reached and the 1-based slot number. After the
        // final claim, TaskIndex+1 is 4.
        List<DailyTaskBox> boxReward = DailyTaskSetting.Instance.GetDailyTaskReward(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1, SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex + 1);

        // Reward slots beyond the number of rewards are hidden.
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i < boxReward.Count)
            {
                rewardList[i].gameObject.SetActive(true);
                rewardList[i].Init((int)boxReward[i].PropType, boxReward[i].propCount, PanelType.None);
            }
            else
            {
                rewardList[i].gameObject.SetActive(false);
            }
        }

        // Cached because GetOnClick hands these arrays to the reward panel and the inventory, so a
        // claim always matches what this last redraw showed.
        rewardTypeArr = boxReward.Select(n => n.PropType).ToList().ConvertAll(s => (int)s).ToArray();
        rewardCountArr = boxReward.Select(n => n.propCount).ToList().ToArray();

        progressText.text = count + "/" + targetCount;
        // The claim button and its red dot appear once the count reaches the target.
        btnGet.SetActive(!isFinish && count >= targetCount);
        getRedDot.Show(!isFinish && count >= targetCount);
        btnFinish.SetActive(isFinish);
        btnLock.SetActive(!isFinish);

        // SetData hides the refresh and go buttons in every state.
        btnRefresh.SetActive(false);
        btnGo.SetActive(false);

        if (isFinish)
        {
            // When finished, only finishGo remains shown and every button is off.
            finishGo.SetActive(true);
            btnGet.SetActive(false);
            btnFinish.SetActive(false);
            btnLock.SetActive(false);
            btnRefresh.SetActive(false);
            btnGo.SetActive(false);
        }
        else
        {
            finishGo.SetActive(false);
        }
    }

    void TaskInfoChangeEvent(int taskId)
    {
        SetData();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }

    public override void Resume()
    {
        base.Resume();
        // TaskIndex must be below boxList.Count on entry. This plays the claimed box's animation,
        // advances TaskIndex, and plays the next box's animation only if one exists. After the
        // third claim TaskIndex ends at 3, which SetData reads as finished.
        boxList[SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex].PlayUpAnim();
        SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex += 1;
        if (SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex < boxList.Count)
        {
            boxList[SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex].PlayNextAnim();
        }
        // Reports one unit to the long-term task tracker on every resume, whichever slot was
        // claimed.
        SingletonBase<TaskCheckManager>.Instance.Check(TaskType.FinishAllDailyTask, 1);
    }

    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Analytics receives the id of the active slot. TaskIndex is not advanced here; Resume
        // does that.
        int index = Mathf.Clamp(SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex, 0, 2);
        int taskId = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskId(index);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.DailyQuest_GetReward, new string[] { "ID", taskId.ToString() });

        RewardPanel.Instance.InitData(rewardTypeArr, rewardCountArr);
        UIManager.Instance.ShowPanel(PanelType.RewardPanel);
        for (int i = 0; i < rewardTypeArr.Length; i++)
        {
            // Props are added after the reward panel opens, and the pair at position i gives one
            // reward's type and count.
            SingletonBase<PlayerData>.Instance.AddPropNum((PropType)rewardTypeArr[i], rewardCountArr[i]);
        }
    }

    public void GoOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }

    public void RefreshOnClick()
    {
        int jewelNum = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Jewel);
        int costNum = Mathf.RoundToInt(5 * Mathf.Pow(2, SingletonBase<PlayerDailyTaskData>.Instance.RefreshCount - 1));
        // When jewels fall short, the tips panel opens and nothing is charged or rerolled.
        if (costNum > jewelNum)
        {
            TipsPanel.Instance.InitData(PropType.Jewel);
            UIManager.Instance.ShowPanel(PanelType.TipsPanel);
            return;
        }

        // Charges the same price that SetData displayed, before the reroll runs.
        SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Jewel, costNum);
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The counter goes up before the reroll redraws the panel, so the next price shown is
        // double the one just paid.
        SingletonBase<PlayerDailyTaskData>.Instance.RefreshCount++;
        SingletonBase<DailyTaskCheckManager>.Instance.RefreshTask();
    }

    static List<int> boxIds = new List<int>();

    
}
