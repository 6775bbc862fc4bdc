/*
 * Drives the main menu page. It shows the score multiplier and record, arrows and a title for
 * moving between cities, and buttons that open the task, sign-in, rank, free-toy and cash
 * turntable panels. Init must run first: it fills the labels, subscribes to PlayerData change
 * events so labels and buttons redraw, and registers the red dots. Show rechecks task and feature
 * button visibility each time the page appears. Starting a run takes two steps: StartOnClick
 * begins the run and schedules StartGame 0.9 seconds later, and StartGame swaps the home panel for
 * the game UI.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MainPage : BasePage
{
    /// <summary>
    /// Set in Init, so it is null until the page has been initialized.
    /// </summary>
    public static MainPage Instance;

    public TextMeshProUGUI scoreMultipleText;
    public TextMeshProUGUI scoreRecordText;
    public GameObject btnLeft;
    public GameObject btnRight;

    public TextMeshProUGUI titleTxt;

    public GameObject btnTask;
    public GameObject btnSign;

    //开始游戏按钮
    public GameObject btnStart;
    
    //免费礼品
    public GameObject btnFreeToy;

    //现金转盘
    public GameObject cashTurnTable;
    
    public PacketManager packetManager;
    
   

    public override void Init()
    {
        base.Init();
        Instance = this;
        SetData();
        SetButton();

        // The handlers ignore their argument and reread PlayerData, so current and max city
        // changes can share CityIndexChangeEvent.
        SingletonBase<PlayerData>.Instance.ScoreMultipleChange += ScoreMultipleChangeEvent;
        SingletonBase<PlayerData>.Instance.ScoreRecordChange += ScoreRecordChangeEvent;
        SingletonBase<PlayerData>.Instance.CurCityIndexChange += CityIndexChangeEvent;
        SingletonBase<PlayerData>.Instance.MaxCityIndexChange += CityIndexChangeEvent;


        // Red dot objects are found by child path; renaming or moving BtnSign/signRedDot,
        // BtnTask/redDot or BtnFreeToy/RedDot makes Find return null and this line throw.
        TrackPoint trackPointSign = TrackPointMgr.Instance.RegistTrackPoint(transform.Find("BtnSign/signRedDot").gameObject, TrackPointType.SignRedDot, TrackPointType.None);
        TrackPoint trackPointTask = TrackPointMgr.Instance.RegistTrackPoint(transform.Find("BtnTask/redDot").gameObject, TrackPointType.DailyTaskRedDot, TrackPointType.None);
        TrackPoint trackPointFreeToy = TrackPointMgr.Instance.RegistTrackPoint(transform.Find("BtnFreeToy/RedDot").gameObject, TrackPointType.MainFreeToy, TrackPointType.None);
        // Initial dot states: the free toy dot shows while DrawCount is above 0, and the sign dot
        // while the weekly sign data reports CanSign.
        trackPointFreeToy.Show(PlayerFreeToyData.Instance.DrawCount > 0);
        trackPointSign.Show(PlayerSignWeekData.Instance.signWeekDataParam.CanSign());

        packetManager.Init();
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Main);
        CheckTaskBtn();
        packetManager.Show();

        // Feature buttons follow BuildSetting on every Show, not only once.
        btnFreeToy.SetActive(BuildSetting.Instance.isOpenFreeToy);
        cashTurnTable.SetActive(BuildSetting.Instance.isOpenCashTurnTable);
    }

    private void ScoreMultipleChangeEvent(int multiple)
    {
        SetData();
    }

    private void ScoreRecordChangeEvent(int record)
    {
        SetData();
    }

    private void SetData()
    {
        // Both labels are rewritten whenever either the multiplier or the record changes.
        scoreMultipleText.text = "x" + SingletonBase<PlayerData>.Instance.ScoreMultiple;
        scoreRecordText.text = SingletonBase<PlayerData>.Instance.ScoreRecord.ToString();
    }

    private void SetButton()
    {
        // The left arrow shows only when there is a lower index, and the right arrow while below
        // MaxCityIndex, but never at index 3. For example, Cur 1 and Max 2 show both; Cur 3 and
        // Max 5 show only the left arrow.
        btnLeft.SetActive(SingletonBase<PlayerData>.Instance.CurCityIndex > 0);
        btnRight.SetActive(SingletonBase<PlayerData>.Instance.CurCityIndex < SingletonBase<PlayerData>.Instance.MaxCityIndex);
        if (SingletonBase<PlayerData>.Instance.CurCityIndex == 3)
        {
            btnRight.SetActive(false);
        }

        // Section names are looked up one-based, so index 0 reads section 1.
        titleTxt.text = SingletonBase<CityInfoData>.Instance.GetSectionName(SingletonBase<PlayerData>.Instance.CurCityIndex + 1);
    }

    private void CityIndexChangeEvent(int index)
    {
        CheckTaskBtn();
        SetButton();
    }

    private void CheckTaskBtn()
    {
        // The task button appears once MaxCityIndex reaches 2 (2 + 1 >= 3); at MaxCityIndex 1 it
        // stays hidden.
        btnTask.SetActive(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1 >= 3);
    }

    public void TaskOnClick()
    {
        HandPanel.Instance.Hide();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.DailyTaskPanel);
    }

    public void SignOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.SignWeekPanel);
    }

    public void RankOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.RankPanel);
    }

    public void StartOnClick()
    {
        HandPanel.Instance.Hide();
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlaySound(SoundName.StartGame);
        // Turns off UI raycasting so further clicks are ignored while the run starts.
        UIManager.Instance.SetGraphicRaycasterState(false);
        CharacterShowManager.Instance.Enter();
        GameController.Instance.StartRun();
        // Invoke finds the method by its name string, so renaming StartGame silently stops the
        // hand-off.
        Invoke("StartGame", 0.9f);
    }

    public void StartGame()
    {
        UIManager.Instance.HidePanel(PanelType.HomePanel);
        UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
        GameController.Instance.StartGame();
    }

    public void LeftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // btnLeft is shown only when CurCityIndex is above 0, so while button visibility is
        // current this does not go below 0.
        SingletonBase<PlayerData>.Instance.CurCityIndex -= 1;
        CityController.Instance.MoveToPre(false);
        CheckTaskGo();
    }
    public void RightOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerData>.Instance.CurCityIndex += 1;
        CityController.Instance.MoveToNext(false);
        CheckTaskGo();
    }


    /// <summary>
    /// After a city change, goes to the current task only when its type is SceneColletScore.
    /// </summary>
    private void CheckTaskGo()
    {
        //是页面前往
        int taskId = SingletonBase<PlayerTaskData>.Instance.TaskId;
        // Enum.Parse throws ArgumentException if the stored type string is not a TaskType member
        // name.
        TaskType taskType = (TaskType)System.Enum.Parse(typeof(TaskType), SingletonBase<TaskData>.Instance.GetTaskType(taskId));
        if (taskType == TaskType.SceneColletScore)
        {
            SingletonBase<TaskGoManager>.Instance.Go(taskId);
        }
    }

    public void CityOnClick()
    {
        BottomPage.Instance.ShowCityPage(false);
    }

    public void OnFreeToyClick()
    {
        UIManager.Instance.ShowPanel(PanelType.FreeToyPanel);
        // The State pair is sent along with the event type; the turntable click below sends the
        // same pair with its own event type.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_FreeToy, new[] { "State", "主界面" });
    }
    
    public void OnCashTurnTableClick()
    {
        UIManager.Instance.ShowPanel(PanelType.CashTurnTablePanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Turntable, new[] { "State", "主界面" });
    }
}
