/*
 * Pause menu. Show pauses GameController, resets player input, syncs the music and sound switches
 * from PlayerSettingData, and shows either the current daily task or a locked or finished tip.
 * SetData fills in the task description, reward items and progress from the task at TaskIndex. It
 * runs again whenever PlayerDailyTaskData raises TaskInfoChange, which Init subscribes to. Hide
 * removes the toggle listeners that Show added and resumes the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanel : BasePanel
{
    public Toggle musicToggle;
    public Toggle soundToggle;
    public Transform musicBtn;
    public Transform soundBtn;
    public TextMeshProUGUI musicText;
    public TextMeshProUGUI soundText;
    public ProgressBar progressBar;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI progressText;

    private int[] rewardTypeArr;
    private int[] rewardCountArr;

    public GameObject topContent;
    public GameObject topContentLock;

    public GameObject dailyTaskGo;
    public GameObject noDailyTaskGo;
    public TextMeshProUGUI tipsTaskTxt;

    public List<RewardItem> rewardList = new List<RewardItem>();

    public GameObject jingDuEff;


    public override void Init()
    {
        base.Init();
        SetData();
        jingDuEff.SetActive(false);
        // The subscription keeps the task display current while the panel exists, including while
        // it is hidden.
        SingletonBase<PlayerDailyTaskData>.Instance.TaskInfoChange += TaskInfoChangeEvent;
    }

    private void SetData()
    {
       // A TaskIndex above 2 means every task is done, and clamping keeps the lookups on task
       // index 2.
       int taskIndex = Mathf.Clamp(SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex, 0, 2);
       int taskId = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskId(taskIndex);//获得任务Id
       int schedule = SingletonBase<PlayerDailyTaskData>.Instance.GetTaskCount(taskIndex);//任务完成次数
       int targetNum = SingletonBase<PlayerDailyTaskData>.Instance.GetTargetCount(taskIndex);//任务计数目标
       DailyTaskType type = DailyTaskSetting.Instance.GetTaskType(taskId);//获得任务类型

        // A high record task formats its description with a city name, and its target becomes the
        // player's ScoreRecord. Other task types replace the letter N with the target count.
        if (type == DailyTaskType.NewHighRecord)
        {
            descText.text = String.Format(DailyTaskSetting.Instance.GetDesc(taskId), SingletonBase<CityInfoData>.Instance.GetName(SingletonBase<PlayerDailyTaskData>.Instance.GetSceneIndexById(taskId) + 1));
            targetNum = SingletonBase<PlayerData>.Instance.ScoreRecord;
        }
       else
        {
            descText.text = DailyTaskSetting.Instance.GetDesc(taskId).Replace("N", targetNum.ToString());
        }

        // Rewards are looked up by 1-based city and 1-based task number. RewardItem slots past the
        // returned count are hidden.
        List<DailyTaskBox> rewardDatas = DailyTaskSetting.Instance.GetDailyTaskReward(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1, SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex + 1);
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i < rewardDatas.Count)
            {
                rewardList[i].gameObject.SetActive(true);
                rewardList[i].Init((int)rewardDatas[i].PropType, rewardDatas[i].propCount);
            }
            else
            {
                rewardList[i].gameObject.SetActive(false);
            }
        }

        //设置进度
        progressBar.SetProgress((schedule * 1.0f / targetNum));
        progressText.text = schedule + "/" + targetNum;
        jingDuEff.SetActive(progressBar.GetCurProgress() > 0.1f);
    }

    private void TaskInfoChangeEvent(int taskId)
    {
        SetData();
    }

    public override void Show()
    {
        base.Show();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.PausePanelStart);
        // Top content is shown once MaxCityIndex is 3 or more; below that the lock overlay is
        // shown.
        topContent.SetActive(SingletonBase<PlayerData>.Instance.MaxCityIndex >= 3);
        topContentLock.SetActive(SingletonBase<PlayerData>.Instance.MaxCityIndex < 3);
        musicToggle.isOn = SingletonBase<PlayerSettingData>.Instance.MusicState;
        soundToggle.isOn = SingletonBase<PlayerSettingData>.Instance.SoundState;
        // A move time of 0 snaps the switches into place when the panel opens.
        SetPosition(musicBtn, musicText, SingletonBase<PlayerSettingData>.Instance.MusicState, 0);
        SetPosition(soundBtn, soundText, SingletonBase<PlayerSettingData>.Instance.SoundState, 0);
        // Listeners are added after isOn is set, so the assignments above do not fire the
        // handlers. Hide removes them, so repeated shows do not stack them.
        musicToggle.onValueChanged.AddListener(MusicOnValueChange);
        soundToggle.onValueChanged.AddListener(SoundOnValueChange);
        MonoSingletonBase<GameController>.Instance.Pause();
        PlayerController.Instance.playerInputController.ResetInput();
        dailyTaskGo.SetActive(false);
        noDailyTaskGo.SetActive(false);
        bool isFinishAll = SingletonBase<PlayerDailyTaskData>.Instance.TaskIndex > 2;
        // Daily tasks appear from MaxCityIndex 2 upward. Below that a tip is shown, chosen by
        // whether TaskIndex is past 2.
        if (SingletonBase<PlayerData>.Instance.MaxCityIndex + 1 < 3)
        {
            noDailyTaskGo.SetActive(true);
            if (isFinishAll)
            {
                tipsTaskTxt.text = "已完成所有每日任务";
            }
            else
            {
                tipsTaskTxt.text = "收复唐人街后解锁每日任务";
            }
        }
        else
        {
            // The current run's score is checked against the high record task before SetData, so
            // the progress shown includes it.
            SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.NewHighRecord, Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount));
            SetData();
            dailyTaskGo.SetActive(true);
        }
    }

    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.PausePanelEnd);
        musicToggle.onValueChanged.RemoveAllListeners();
        soundToggle.onValueChanged.RemoveAllListeners();
        MonoSingletonBase<GameController>.Instance.Resume();
        PlayerController.Instance.playerInputController.ResetInput();
    }

    private void SetPosition(Transform btnTran, TextMeshProUGUI btnText, bool isOn, float moveTime = 0.3f)
    {
        // The knob sits at x 65 when on and -65 when off.
        float x = isOn ? 65 : -65;
        btnTran.DOLocalMoveX(x, moveTime).SetEase(Ease.OutQuart);
        btnText.text = isOn ? "开" : "关";
    }

    private void MusicOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPosition(musicBtn, musicText, isOn);
        SingletonBase<PlayerSettingData>.Instance.MusicState = isOn;
        // Music volume becomes 100 or 0, while the sound toggle only stores its setting.
        AudioManager.Instance.MusicVolume = isOn ? 100 : 0;
    }

    private void SoundOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPosition(soundBtn, soundText, isOn);
        SingletonBase<PlayerSettingData>.Instance.SoundState = isOn;
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }

    public void ContinueOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.PausePanel);
    }

    public void HomeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Home closes this panel and the game UI, opens the score panel, then ends the game.
        OnCloseClick();
        UIManager.Instance.HidePanel(PanelType.GameUIPanel);
        UIManager.Instance.ShowPanel(PanelType.ScorePanel);
        MonoSingletonBase<GameController>.Instance.GameEnd();
    }
}
