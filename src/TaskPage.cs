/*
 * Hosts the growth screen, which has two tabs, main-line tasks and achievements, and switches
 * between them. Init registers a red dot for each tab, records the original transforms of the tab
 * buttons and initializes both sub-pages. Show opens the achievement tab only when the main line
 * is unfinished and some achievement is finished; otherwise it opens the main line, then animates
 * the tab buttons in. ShowPage shows the chosen page, swaps the tab sprites, font materials and
 * scales, and refreshes both pages.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class TaskPage : BasePage
{
    public static TaskPage Instance;
    public GameObject mainLineGO;
    public GameObject achievementGO;
    public Image mainLineBtnImage;
    public Image achievementBtnImage;
    public TextMeshProUGUI mainLineTitleText;
    public TextMeshProUGUI achievementTitleText;
    public BasePage mainLinePage;
    public BasePage achievementPage;


    /// <summary>
    /// Set only by ShowPage. ShowTapTween reads it to choose each button's final scale, so ShowPage
    /// must run first, as it does in Show.
    /// </summary>
    private TaskPageType curPageType;
    public TaskPageType CurPageType
    {
        get
        {
            return curPageType;
        }
    }


    //按钮动画
    private UITweenData mainLineImgData;
    private UITweenData achImgData;

    public Material fontBlueMat;
    public Material fontOrangeMat;

    //红点
    private TrackPoint achPageRedDot;
    private TrackPoint mainPageRedDot;

    public override void Init()
    {
        base.Init();
        Instance = this;
        // Each red dot is registered under its tab type and the bottom task type. The child paths
        // must exist, because Find returns null when they don't and reading gameObject on null
        // throws.
        achPageRedDot = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("Title2/BgImage/achPageRedDot").gameObject, TrackPointType.AchievementTap, TrackPointType.BottomTask);
        mainPageRedDot = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("Title1/BgImage/mainPageRedDot").gameObject, TrackPointType.MainLineTap, TrackPointType.BottomTask);
        mainLineImgData = new UITweenData(mainLineBtnImage.transform);
        achImgData = new UITweenData(achievementBtnImage.transform);

        mainLinePage.Init();
        achievementPage.Init();
    }

    //信息变动
    public void SetAchPageRedDot(bool show)
    {
        achPageRedDot.Show(show);
    }


    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Growth);
        // The achievement tween starts with a 0.85 s delay on every Show, even when the main-line
        // tab ends up selected.
        achievementGO.GetComponent<AchievementPage>().ShowTween(0.85f);
        if (!MainLinePage.Instance.IsFinish() && AchievementPage.Instance.IsHasFinish())
        {
            ShowPage(TaskPageType.Achievement);
        }
        else
        {
            ShowPage(TaskPageType.MainLine);
        }
        ShowTapTween();
    }
    public override void Hide()
    {
        base.Hide();
        mainLineGO.GetComponent<MainLinePage>().PageChangeRefresh();
        achievementGO.GetComponent<AchievementPage>().PageChangeRefresh();
    }
    //按钮响应
    public void MainLineOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowPage(TaskPageType.MainLine);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_MainQuest);
    }

    public void AchievementOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowPage(TaskPageType.Achievement);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Achievement);
    }

    //界面响应任务或成就改变
    public void PageChangeRefresh()
    {
        mainLineGO.GetComponent<MainLinePage>().PageChangeRefresh();
        achievementGO.GetComponent<AchievementPage>().PageChangeRefresh();
    }

    /// <summary>
    /// The selected tab keeps its original scale and gets a copy of fontOrangeMat, while the other
    /// tab shrinks to 0.93 and gets a copy of fontBlueMat; new Material gives each label its own
    /// instance.
    /// </summary>
    private void ShowPage(TaskPageType pageType)
    {
        curPageType = pageType;
        if (pageType == TaskPageType.MainLine)
        {
            mainLinePage.Show();
        }
        else
        {
            achievementPage.Show();
        }

        mainLineGO.SetActive(curPageType == TaskPageType.MainLine);
        achievementGO.SetActive(curPageType == TaskPageType.Achievement);
        string spriteName = curPageType == TaskPageType.MainLine ? "bg-cj-bq-huang" : "bg-cj-bq-lan";
        mainLineBtnImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
        spriteName = curPageType == TaskPageType.Achievement ? "bg-cj-bq-huang" : "bg-cj-bq-lan";
        achievementBtnImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
        PageChangeRefresh();

        mainLineBtnImage.transform.GetComponent<UIButtomTween>().ClearTween();
        achievementBtnImage.transform.GetComponent<UIButtomTween>().ClearTween();
        switch (pageType)
        {
            case TaskPageType.MainLine:
                mainLineImgData.transform.DOScale(mainLineImgData.oriLocalScale, 0.1f);
                achImgData.transform.DOScale(achImgData.oriLocalScale * 0.93f, 0.1f);
                mainLineImgData.transform.Find("TitleText").GetComponent<TextMeshProUGUI>().fontMaterial = new Material(fontOrangeMat);
                achImgData.transform.Find("TitleText").GetComponent<TextMeshProUGUI>().fontMaterial = new Material(fontBlueMat);
                break;
            case TaskPageType.Achievement:
                mainLineImgData.transform.DOScale(mainLineImgData.oriLocalScale * 0.93f, 0.1f);
                achImgData.transform.DOScale(achImgData.oriLocalScale, 0.1f);
                mainLineImgData.transform.Find("TitleText").GetComponent<TextMeshProUGUI>().fontMaterial = new Material(fontBlueMat);
                achImgData.transform.Find("TitleText").GetComponent<TextMeshProUGUI>().fontMaterial = new Material(fontOrangeMat);
                // Switching to achievements replays that page's tween with no delay.
                achievementGO.GetComponent<AchievementPage>().ShowTween(0);
                break;
        }
    }


    /// <summary>
    /// Both tab buttons start 155 units below their original positions and rise over 0.15 s. Each
    /// also stretches to 1.25 times its height, then settles at full height if it is selected or at
    /// 0.93 if it is not. The achievement button starts 0.17 s after the main-line one, at 0.57 s
    /// against 0.4 s.
    /// </summary>
    private void ShowTapTween()
    {
        mainLineImgData.transform.localPosition = new Vector2(mainLineImgData.oriLocalPos.x, mainLineImgData.oriLocalPos.y - 155);
        achImgData.transform.localPosition = new Vector2(achImgData.oriLocalPos.x, achImgData.oriLocalPos.y - 155);

        Sequence seqPos = DOTween.Sequence();
        seqPos.Append(mainLineImgData.transform.DOLocalMoveY(mainLineImgData.oriLocalPos.y, 0.15f));
        seqPos.SetDelay(0.4f);

        Sequence seqScale = DOTween.Sequence();
        seqScale.Append(mainLineImgData.transform.DOScaleY(mainLineImgData.oriLocalScale.y * 1.25f, 0.13f));
        seqScale.Append(mainLineImgData.transform.DOScaleY(curPageType == TaskPageType.MainLine ? mainLineImgData.oriLocalScale.y : mainLineImgData.oriLocalScale.y * 0.93f, 0.13f));
        seqScale.SetDelay(0.4f);


        Sequence seqPos2 = DOTween.Sequence();
        seqPos2.Append(achImgData.transform.DOLocalMoveY(achImgData.oriLocalPos.y, 0.15f));
        seqPos2.SetDelay(0.57f);

        Sequence seqScale2 = DOTween.Sequence();
        seqScale2.Append(achImgData.transform.DOScaleY(achImgData.oriLocalScale.y * 1.25f, 0.13f));
        seqScale2.Append(achImgData.transform.DOScaleY(curPageType == TaskPageType.Achievement ? achImgData.oriLocalScale.y : achImgData.oriLocalScale.y * 0.93f, 0.13f));
        seqScale2.SetDelay(0.57f);
    }


}
