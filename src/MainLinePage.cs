/*
 * Drives the main-line task page: it shows the current task within a block of ten, its progress
 * and reward, and the reward of the block's last task, and it animates claiming. Init builds ten
 * reward items, gives the materials the page's world bounds and spawns the particles. It then
 * calls SetData and subscribes to PlayerTaskData, so an id change reruns SetData and a count
 * change reruns SetRightContent. SetData derives index and level from the task id, colours
 * materials and sprites by level and fills the right panel. GetOnClick grants the reward, and
 * PlayGetAnim advances the task midway through its animation, while scroll changes pop the
 * last-reward badge in or out around a 0.85 threshold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using PathologicalGames;
public class MainLinePage : BasePage
{
    public static MainLinePage Instance;

    /// <summary>
    /// Scrolled list content; ShowContentCenter writes its anchored Y so the current task row sits
    /// near the middle of the view.
    /// </summary>
    public RectTransform contentRect;
    public Transform itemContainer;

    public ProgressBar taskProgressBar;
    public ProgressBar progressBar;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descText;

    public TextMeshProUGUI countText;
    public TextMeshProUGUI progressText;
    public Image iconImage;
    public Image bgImage;
    public Image progressImage;
    /// <summary>
    /// Each material gets the page's world-space bounds as _Area in Init and the level colour as
    /// _Color in SetData.
    /// </summary>
    public List<Material> materialList = new List<Material>();
    public GameObject btnGet;
    public GameObject btnGo;

    public Transform psContainer;

    public GameObject lastRewardGo;
    /// <summary>
    /// Tween wrapper for the last-reward badge; its oriLocalScale is the scale the badge settles
    /// back to after popping in.
    /// </summary>
    private UITweenData lastRewardData;
    public Image lastIconImage;
    public Image lastBgImage;
    public Image lastIconBg;
    public ScrollRect leftScrollRect;

    /// <summary>
    /// curTaskId is 1-based; curTaskIndex (0..9) is its position in a block of ten and curTaskLevel
    /// is the block number, both derived in SetData.
    /// </summary>
    private int curTaskId;
    private int curTaskIndex;
    private int curTaskLevel;

    private int curCount;
    private int targetCount;
    private int rewardType;
    private int rewardCount;

    /// <summary>
    /// True when the cached count has reached the target; SetRightContent and PageChangeRefresh
    /// recompute it, and PlayGetAnim reads its latest value to set btnGo.
    /// </summary>
    private bool isFinish = false;

    /// <summary>
    /// Filled with ten items in Init; SetData indexes positions 0..9, so the list must hold at
    /// least ten.
    /// </summary>
    private List<TaskRewardItem> itemList = new List<TaskRewardItem>();
    /// <summary>
    /// Whether the last-reward badge is currently scaled in; the scroll handler only tweens when
    /// the scroll position and this state disagree around 0.85.
    /// </summary>
    private bool lastRewardAct = true;
    private SpawnPool itemPool;

    public GameObject rightContent;
    private UITweenData rightContentData;
    private UITweenData btnGetData;
    private UITweenData btnGoData;

    /// <summary>
    /// Must run before the other members: SetData indexes itemList and uses the UITweenData
    /// wrappers that are created here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        jingDuEff.SetActive(false);
        rightContentData = new UITweenData(rightContent.transform);
        btnGetData = new UITweenData(btnGet.transform);
        btnGoData = new UITweenData(btnGo.transform);
        lastRewardData = new UITweenData(lastRewardGo.transform);
        // Each new item is moved to first sibling, so the item created last comes first in the
        // container's order, while itemList keeps creation order.
        for (int i = 0; i < 10; i++)
        {
            var item = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("TaskRewardItem");
            item.name = "TaskRewardItem" + i;
            item.transform.SetParent(itemContainer);
            item.transform.SetAsFirstSibling();
            item.transform.localScale = Vector3.one;
            var itemScript = item.GetComponent<TaskRewardItem>();
            itemList.Add(itemScript);
        }

        // The centring done inside SetData here still sees rectHeight at 0; Show centres again
        // once the height is known.
        SetData();
        // An id change rebuilds the whole page, while a count change only refreshes the right
        // panel.
        SingletonBase<PlayerTaskData>.Instance.TaskIdChange += TaskIdChangeEvent;
        SingletonBase<PlayerTaskData>.Instance.TaskCountChange += TaskCountChangeEvent;

        Vector3[] corners = new Vector3[4];
        ((RectTransform)transform).GetWorldCorners(corners);
        // Packs the page's world rectangle as (xMin, xMax, yMin, yMax), taken from the bottom-left
        // and top-right corners.
        Vector4 vector = new Vector4(corners[0].x, corners[2].x, corners[0].y, corners[2].y);
        rectHeight = corners[2].y - corners[0].y;
        for (int i = 0; i < materialList.Count; i++)
        {
            materialList[i].SetVector("_Area", vector);
        }

        itemPool = PoolManager.Pools["ParticlePool"];

        var parent = psContainer;
        int curZ = -1055;

        // Nine particle effects alternate between variants 1 and 2 and are stacked 300 units apart
        // starting at -1055, so the last one sits at 1345.
        for (int i = 0; i < 9; i++)
        {
            int curPsType = i % 2 + 1;
            var item = itemPool.Spawn("zhuxiantexiao_" + curPsType);
            item.SetParent(parent);
            item.localPosition = new Vector3(0, curZ + i * 300, 0);
        }
    }

    /// <summary>
    /// Clears the claim guard so a claim interrupted while the page was hidden cannot keep blocking
    /// the Get button, then resets the badge and recentres the list.
    /// </summary>
    public override void Show() // 激活
    {
        base.Show();
        isGetTweening = false;
        ShowLastRewardTween();
        ShowContentCenter();
    }

    #region 基础逻辑处理

    /// <summary>
    /// Centres the current task row, clamped to the ends of a 3100-unit list whose rows start at
    /// 200 and are 300 apart. With rectHeight 1000 and index 5, the target is 1700 and half the
    /// height is 500; 1700 lies between 500 and 2600, so contentY is 1200 and the content Y becomes
    /// -1200. Index 0 gives a target of 200, which is below 500, so contentY stays 0.
    /// </summary>
    void ShowContentCenter()
    {
        float targetPos = 200 + curTaskIndex * 300;
        float scrollHeight = rectHeight / 2;
        float contentY = 0;
        if (targetPos < scrollHeight)
        {
            contentY = 0;
        }
        else if (targetPos > 3100 - scrollHeight)
        {
            contentY = 3100 - rectHeight;
        }
        else
        {
            contentY = targetPos - scrollHeight;
        }
        contentRect.anchoredPosition3D = new Vector3(0, -contentY, 0);
    }


    /// <summary>
    /// Resets the badge to hidden, with scale zero and both flags false. Unless every task is done,
    /// it pops the badge in after the given delay when the list is scrolled below 0.85,
    /// overshooting to 1.25 and then settling on the original scale.
    /// </summary>
    private void ShowLastRewardTween(float delay = 0f)
    {
        lastRewardTweeing = false;
        lastRewardAct = false;
        lastRewardData.transform.DOKill();
        lastRewardData.transform.localScale = Vector2.zero;

        if (!SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            if (leftScrollRect.verticalNormalizedPosition < 0.85 && !lastRewardAct)
            {
                lastRewardTweeing = true;
                lastRewardAct = true;
                lastRewardData.transform.DOKill();
                lastRewardData.transform.DOScale(lastRewardData.oriLocalScale * 1.25f, 0.15f).SetDelay(delay);
                lastRewardData.transform.DOScale(lastRewardData.oriLocalScale, 0.15f).SetDelay(0.15f + delay).OnComplete(() =>
                {
                    lastRewardTweeing = false;
                });

            }
            else if (leftScrollRect.verticalNormalizedPosition >= 0.85 && lastRewardAct)
            {
                lastRewardAct = false;
                lastRewardTweeing = true;
                lastRewardData.transform.DOKill();
                lastRewardData.transform.DOScale(lastRewardData.oriLocalScale * 1.1f, 0.15f).SetDelay(delay);
                lastRewardData.transform.DOScale(Vector2.zero, 0.15f).SetDelay(0.15f + delay).OnComplete(() =>
                {
                    lastRewardTweeing = false;
                });
            }
        }
    }

    /// <summary>
    /// Scroll callback, ignored while a badge tween runs or once all tasks are finished. Dropping
    /// below 0.85 while the badge is hidden pops it in; reaching 0.85 or more while it is shown
    /// bumps it to 1.1 and then shrinks it to zero.
    /// </summary>
    public void OnSliderValueChange()
    {
        if (lastRewardTweeing || SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            return;
        }

        if (leftScrollRect.verticalNormalizedPosition < 0.85 && !lastRewardAct) //往上滑
        {
            lastRewardTweeing = true;
            lastRewardAct = true;
            lastRewardData.transform.DOKill();
            // The second tween is delayed by the first one's 0.15s so the two play one after the
            // other; the DOKill above drops any unfinished pair.
            lastRewardData.transform.DOScale(lastRewardData.oriLocalScale * 1.25f, 0.15f);
            lastRewardData.transform.DOScale(lastRewardData.oriLocalScale, 0.15f).SetDelay(0.15f).OnComplete(() =>
            {
                lastRewardTweeing = false;
            });
        }
        else if (leftScrollRect.verticalNormalizedPosition >= 0.85 && lastRewardAct) //往下滑
        {
            lastRewardAct = false;
            lastRewardTweeing = true;
            lastRewardData.transform.DOKill();
            lastRewardData.transform.DOScale(lastRewardData.oriLocalScale * 1.1f, 0.15f);
            lastRewardData.transform.DOScale(Vector2.zero, 0.15f).SetDelay(0.15f).OnComplete(() =>
            {
                lastRewardTweeing = false;
            });
        }
    }

    /// <summary>
    /// Updates only the MainLineTap track point and leaves the UI alone. The point is on when the
    /// current task is complete and the player is not already on this page in tab 0, and off once
    /// every task is finished.
    /// </summary>
    public void PageChangeRefresh()
    {
        if (SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            SingletonMonoBehaviour<TrackPointMgr>.Instance.SetTrackPoint(TrackPointType.MainLineTap, false);
            return;
        }

        curTaskId = SingletonBase<PlayerTaskData>.Instance.TaskId;
        curCount = SingletonBase<PlayerTaskData>.Instance.TaskCount;
        targetCount = SingletonBase<TaskData>.Instance.GetTargetCount(curTaskId);
        isFinish = curCount >= targetCount;

        bool isCurPage = TaskPage.Instance.CurPageType == TaskPageType.MainLine;
        bool isCurTab = BottomPage.Instance.PageIndex == 0;
        SingletonMonoBehaviour<TrackPointMgr>.Instance.SetTrackPoint(TrackPointType.MainLineTap, isFinish && (!isCurPage || !isCurTab));
    }

    #endregion

    #region 数据处理


    public GameObject finishGo;
    /// <summary>
    /// Rebuilds the whole page from PlayerTaskData. When all tasks are finished it only shows
    /// finishGo, hides the list, the right panel and the badge, and returns.
    /// </summary>
    public void SetData()
    {
        if (SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            finishGo.SetActive(true);
            leftScrollRect.gameObject.SetActive(false);
            rightContent.gameObject.SetActive(false);
            lastRewardGo.gameObject.SetActive(false);
            return;
        }
        else
        {
            finishGo.SetActive(false);
        }

        // Refreshes the stored count from the player's current state before the id and count are
        // read below.
        SingletonBase<TaskCheckManager>.Instance.CheckCurTask();

        curTaskId = SingletonBase<PlayerTaskData>.Instance.TaskId;
        // For id 23, the index is 22 % 10 = 2 and the level is 22 / 10 = 2, so the bar shows 0.2,
        // the items cover ids 21..30 and the badge uses task 30.
        curTaskIndex = (curTaskId - 1) % 10;
        curTaskLevel = (curTaskId - 1) / 10;

        taskProgressBar.SetProgress(curTaskIndex * 1.0f / 10);

        targetCount = SingletonBase<TaskData>.Instance.GetTargetCount(curTaskId);
        rewardCount = SingletonBase<TaskData>.Instance.GetRewardCount(curTaskId);

        countText.text = "x" + rewardCount;
        // Every capital N in the description is replaced by the target count.
        descText.text = SingletonBase<TaskData>.Instance.GetDesc(curTaskId).Replace("N", targetCount.ToString());

        // Levels outside 0..4 keep these defaults, whose colour differs from level 0's (0, 0.5,
        // 1).
        string colorName = "lan";
        Color color = Color.blue;
        switch (curTaskLevel)
        {
            case 0:
                colorName = "lan";
                color = new Color(0, 0.5f, 1f, 1f);
                break;
            case 1:
                colorName = "zi";
                color = new Color(1f, 0f, 1f, 1f);
                break;
            case 2:
                colorName = "cheng";
                color = new Color(1f, 0.5f, 0f, 1f);
                break;
            case 3:
                colorName = "hong";
                color = Color.red;
                break;
            case 4:
                colorName = "jin";
                color = Color.yellow;
                break;
        }

        for (int i = 0; i < materialList.Count; i++)
        {
            materialList[i].SetVector("_Color", color);
        }

        for (int i = 0; i < 10; i++)
        {
            // Item i stands for task curTaskLevel*10 + i + 1 and also receives the current task id
            // and the colour name.
            itemList[i].Init(curTaskLevel * 10 + i + 1, curTaskId, colorName);
        }

        // Sprite names are built from the level's colour name; the third name is used for the
        // badge background.
        string tempName = "bg-{0}-nlt-di";
        string tempName2 = "bg-{0}-nlt";
        string tempName3 = "bg-dhk-{0}";

        tempName = string.Format(tempName, colorName);
        tempName2 = string.Format(tempName2, colorName);
        tempName3 = string.Format(tempName3, colorName);

        bgImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, tempName);
        progressImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, tempName2);

        // The badge always shows the reward of the block's last task (level*10 + 10), whichever
        // task in the block is current.
        int lastRewardTaskID = curTaskLevel * 10 + 10;
        var lastRewardType = (PropType)SingletonBase<TaskData>.Instance.GetRewardType(lastRewardTaskID);
        var lastIconName = SingletonBase<PropTypeData>.Instance.GetIconName((int)lastRewardType);

        lastIconImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, lastIconName);
        lastIconImage.SetNativeSize();

        lastBgImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, tempName3);
        lastBgImage.SetNativeSize();

        // Jewel and Capsule rewards use the first background sprite; every other type uses the
        // second.
        var iconBg = (lastRewardType == PropType.Jewel || lastRewardType == PropType.Capsule) ? "bg-daoju-huang" : "bg-daoju-lan";
        lastIconBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconBg);
        lastIconBg.SetNativeSize();

        rewardType = SingletonBase<TaskData>.Instance.GetRewardType(curTaskId);
        var rIconName = SingletonBase<PropTypeData>.Instance.GetIconName(rewardType);


        iconImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, rIconName);
        iconImage.SetNativeSize();

        SetRightContent();

        ShowContentCenter();
    }

    /// <summary>
    /// Returns false, not true, when every task is done, unlike TaskCheckManager.CheckTaskFinish.
    /// Otherwise it compares the live count with the target and caches both values in the fields.
    /// </summary>
    public bool IsFinish()
    {
        if (SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            return false;
        }

        curTaskId = SingletonBase<PlayerTaskData>.Instance.TaskId;
        targetCount = SingletonBase<TaskData>.Instance.GetTargetCount(curTaskId);
        curCount = SingletonBase<PlayerTaskData>.Instance.TaskCount;
        return curCount >= targetCount;
    }
    /// <summary>
    /// Refreshes progress, buttons and the hand hint from the live TaskCount. It divides by the
    /// targetCount cached by SetData, so SetData must already have run for the current id.
    /// </summary>
    private void SetRightContent()
    {
        curCount = SingletonBase<PlayerTaskData>.Instance.TaskCount;
        progressBar.SetProgress(curCount * 1.0f / targetCount);
        // The effect turns on only above 10%: with a target of 10, a count of 1 leaves it off and
        // a count of 2 turns it on.
        jingDuEff.SetActive(curCount * 1.0f / targetCount > 0.1f);

        isFinish = curCount >= targetCount;

        btnGet.SetActive(isFinish);
        btnGo.SetActive(!isFinish);
        // The hand hint appears only when none of the three guide flags is set, and it points at
        // Get when the task is finished and at Go otherwise.
        if (!SingletonBase<PlayerGuideData>.Instance.IsEnterTreasure && !SingletonBase<PlayerGuideData>.Instance.IsMainPageStart && !SingletonBase<PlayerGuideData>.Instance.IsTaskPageGet)
        {
            if (isFinish)
            {
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainLinePageGetBtn);

            }
            else
            {
                MonoSingletonBase<HandPanel>.Instance.Show(HandShowType.MainLinePageGoBtn);
            }
        }

        // PlayGetAnim leaves btnGo at scale zero partway through a claim, so each refresh restores
        // full scale and visibility.
        btnGoData.transform.localScale = Vector2.one;    // 动态显示 复位
        btnGoData.transform.gameObject.SetActive(!isFinish);

        progressText.text = curCount + "/" + targetCount;
    }

    private void TaskIdChangeEvent(int taskId)
    {
        SetData();
    }

    private void TaskCountChangeEvent(int taskCount)
    {
        SetRightContent();
    }

    /// <summary>
    /// Navigation for the current id is handed to TaskGoManager.
    /// </summary>
    public void GoOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<TaskGoManager>.Instance.Go(curTaskId);
    }

    /// <summary>
    /// Claim guard. It is set on the first Get click and cleared when the claim sequence completes
    /// or when Show runs, so repeated clicks during the animation grant nothing.
    /// </summary>
    bool isGetTweening = false;
    public void GetOnClick()
    {
        if (isGetTweening)
        {
            return;
        }
        isGetTweening = true;
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        // Reads the id directly from PlayerTaskData. The reward is added here, before the
        // animation advances the id.
        int taskId = SingletonBase<PlayerTaskData>.Instance.TaskId;
        int rewardType = SingletonBase<TaskData>.Instance.GetRewardType(taskId);
        int rewardCount = SingletonBase<TaskData>.Instance.GetRewardCount(taskId);
        RewardPanel.Instance.InitData(rewardType, rewardCount);
        SingletonBase<PlayerData>.Instance.AddPropNum((PropType)rewardType, rewardCount);

        // The analytics event carries the id being claimed; it is sent before PlayGetAnim
        // increments that id.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.MainQuest_GetReward, new string[] { "ID", SingletonBase<PlayerTaskData>.Instance.TaskId.ToString() });  // 统计
        PlayGetAnim();

    }

    #endregion

    #region 领取动画

    private bool lastRewardTweeing = false;

    public GameObject jingDuEff;

    /// <summary>
    /// After a 0.2s delay, the right panel flies up 1300 units in 0.34s. A callback then advances
    /// TaskId, clears the count, opens the reward panel, parks the panel 1200 below its origin and
    /// rechecks the new task. After 0.05s the panel returns with InOutBack, then Get and Go scale
    /// back in 0.28s each, about 1.49s in total.
    /// </summary>
    void PlayGetAnim()
    {
        btnGetData.transform.DOScale(0, 0.25f);
        btnGoData.transform.gameObject.SetActive(false);
        // Killing by id stops any earlier claim sequence, so only one runs at a time.
        DOTween.Kill("MainLinePage_PlayGetAnim");
        Sequence seq = DOTween.Sequence();
        seq.Append(rightContentData.transform.DOLocalMoveY(rightContentData.GetOriPos().y + 1300, 0.34f));
        seq.AppendCallback(() =>
        {
            SingletonBase<PlayerTaskData>.Instance.TaskId += 1;
            SingletonBase<PlayerTaskData>.Instance.TaskCount = 0;
            UIManager.Instance.ShowPanel(PanelType.RewardPanel);
            rightContentData.transform.localPosition = new Vector2(rightContentData.GetOriPos().x, rightContentData.GetOriPos().y - 1200);
            TaskCheckManager.Instance.CheckCurTask();
            // isFinish holds its most recently computed value at this point.
            btnGoData.transform.gameObject.SetActive(!isFinish);
            btnGoData.transform.localScale = Vector2.zero;
        });
        seq.AppendInterval(0.05f);
        seq.Append(rightContentData.transform.DOLocalMoveY(rightContentData.GetOriPos().y, 0.34f).SetEase(Ease.InOutBack));
        seq.Append(btnGetData.transform.DOScale((Vector2)btnGetData.GetOriScale(), 0.28f).SetEase(Ease.InOutBack));
        seq.Append(btnGoData.transform.DOScale((Vector2)btnGoData.GetOriScale(), 0.28f).SetEase(Ease.InOutBack));
        seq.SetDelay(0.20f).SetId("MainLinePage_PlayGetAnim").OnComplete(() =>
        {
            isGetTweening = false;
        });
    }
    #endregion

   

    #region 材质

    /// <summary>
    /// World-space height of the page, taken from the corners in Init; ShowContentCenter compares
    /// half of it with row positions.
    /// </summary>
    private float rectHeight = 0;
    #endregion
}
