/*
 * Drives one row of the achievement list. Init binds the row to an achievement by index and
 * subscribes it to that achievement's change event. SetData then redraws title, progress, reward
 * and finished styling from the current level's entries in the target and reward arrays.
 * GetOnClick grants the current level's reward and adds experience, which may raise the overall
 * achievement level, then advances this achievement's level. When the reward panel closes, its
 * callback slides the row out and redraws it, moving it in the list where needed.
 * PageChangeRefresh and IsFinish recompute completion without redrawing, and awardTweeing blocks
 * repeat claims until SetData runs again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class AchievementItem : MonoBehaviour
{
    public Image bgImage;
    public Image iconImage;
    public GameObject iconBgImage;
    public GameObject tipText;
    public GameObject btnGet;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI progressText;
    public TextMeshProUGUI titleText1;
    public TextMeshProUGUI titleText2;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI experienceText;
    public ProgressBar progressBar;
    public GameObject bgLight;
    public GameObject saoguangEff;

    private bool isFinish;
    private int targetCount;
    private int curCount;
    private int curLevel;
    private int maxLevel;
    private int rewardCount;
    private int experience;
    private string achievementType;
    private int index;
    public TextMeshProUGUI lockTxt;
    public int TransformIndex;

    TrackPoint achRedDot;
    
    public int Index => index;
    private UITweenData goTweenData;
    private bool awardTweeing;

    /// <summary>
    /// 动画呈现
    /// </summary>
    /// <param name="delay"></param>
    public void Tween(float delay)
    {
        // Starts the row at 70% scale, overshoots to a taller 1.02 x 1.16, dips slightly and
        // settles at 1, about 0.37 s in all after the given delay.
        transform.localScale = new Vector3(0.7f, 0.7f, 1);

        Sequence seq = DOTween.Sequence();

        seq.Append(transform.DOScale(new Vector3(1.02f, 1.16f, 1), 0.20f).SetEase(Ease.OutSine));
        seq.Append(transform.DOScale(new Vector3(0.99f, 0.96f, 1), 0.14f).SetEase(Ease.OutSine));
        seq.Append(transform.DOScale(new Vector3(1f, 1f, 1), 0.03f).SetEase(Ease.InSine));
        seq.SetDelay(delay);
    }

    public void Init(int index)
    {
        // achRedDot must be set here before SetData runs, since SetData and PageChangeRefresh both
        // call Show on it.
        achRedDot = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(transform.Find("achRedDot").gameObject,TrackPointType.AchRedDot,TrackPointType.AchievementTap);
        this.index = index;
        achievementType = AchievementData.Instance.GetAchievementType(index);
        // The event name is built from the achievement type string, so any change published as
        // Achievement_<type> redraws this row.
        EventManager.Add($"Achievement_{achievementType}", DataChangeEvent);

        SetData();
    }

    void DataChangeEvent()
    {
        SetData();
    }

    public bool IsFinish()
    {
        // Refreshes the cached count, level and max level as a side effect, and returns false once
        // every level is claimed, so a fully completed achievement is never claimable.
        curCount = PlayerAchievementData.Instance.GetCount(achievementType);
        curLevel = PlayerAchievementData.Instance.GetLevel(achievementType);
        maxLevel = AchievementData.Instance.GetMaxLevel(index);
        if (curLevel >= maxLevel)
        {
            return false;
        }

        int[] targetCountArr = AchievementData.Instance.GetTargetCountArr(index);
        // Targets are indexed by the current level: with targets [10, 50] and level 1, the row
        // needs 50.
        targetCount = targetCountArr[curLevel];
        return curCount >= targetCount;
    }

    void SetData()
    {
        curCount = PlayerAchievementData.Instance.GetCount(achievementType);
        curLevel = PlayerAchievementData.Instance.GetLevel(achievementType);
        maxLevel = AchievementData.Instance.GetMaxLevel(index);
        if (curLevel >= maxLevel)
        {
            //全部的成就都完成了的情况
            gameObject.SetActive(false);
            return;
        }

        int[] targetCountArr = AchievementData.Instance.GetTargetCountArr(index);
        targetCount = targetCountArr[curLevel];
        // Finished means the count reached this level's target, e.g. 60 against 50; this flag
        // selects every finished-versus-unfinished visual below.
        isFinish = curCount >= targetCount;

        bgLight.SetActive(isFinish);
        saoguangEff.SetActive(isFinish);
        string bgSprite = isFinish ? "bg-cj-rwl-h" : "bg-cj-rwl";
        bgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, bgSprite);

        int[] rewardCountArr = AchievementData.Instance.GetRewardCountArr(index);
        rewardCount = rewardCountArr[curLevel];
        countText.text = $"x{rewardCount}";
        iconBgImage.SetActive(isFinish);
        titleText1.gameObject.SetActive(!isFinish);
        titleText2.gameObject.SetActive(isFinish);
        titleText1.text = AchievementData.Instance.GetTitle(index);
        titleText2.text = AchievementData.Instance.GetTitle(index);
        if (isFinish)
        {
            descText.text = "<color=#b73c00>" + AchievementData.Instance.GetDesc(index);
        }
        else
        {
            descText.text = "<color=#2569d7>" + AchievementData.Instance.GetDesc(index);
        }

        lockTxt.gameObject.SetActive(!isFinish);
        // The red dot stays hidden while TaskPage's current page is the achievement page and
        // BottomPage's index is 0.
        bool showSub2 = TaskPage.Instance.CurPageType == TaskPageType.Achievement && BottomPage.Instance.PageIndex == 0;
        achRedDot.Show(isFinish && !showSub2);
        experience = AchievementData.Instance.GetExperience(index);
        experienceText.text = experience.ToString();
        progressText.text = $"{curCount}/{targetCount}";
        // Multiplying by 1f forces float division; integer division would show 0 until completion.
        // The count can pass the target, e.g. 60/50 gives 1.2.
        progressBar.SetProgress(curCount * 1f / targetCount);
        btnGet.SetActive(isFinish);
        tipText.SetActive(!isFinish);

        string iconName = PropTypeData.Instance.GetIconName((int)AchievementData.Instance.GetRewardType(index));
        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);

        // Re-enables GetOnClick after a claim once SetData runs again, from the change event or
        // the reward panel's close callback.
        awardTweeing = false;
    }

    public void PageChangeRefresh()
    {
        // Reuses the curLevel cached by the last SetData or IsFinish and only recomputes whether
        // the red dot shows; other visuals are untouched.
        curCount = PlayerAchievementData.Instance.GetCount(achievementType);
        int[] targetCountArr = AchievementData.Instance.GetTargetCountArr(index);
        // Bounds the level by the target array length, so a level past the last one hides the dot
        // instead of indexing out of range.
        if(curLevel >= targetCountArr.Length)
        {
            achRedDot.Show(false);
            return;
        }
        targetCount = targetCountArr[curLevel];
        isFinish = curCount >= targetCount;

        bool showSub2 = TaskPage.Instance.CurPageType == TaskPageType.Achievement && BottomPage.Instance.PageIndex == 0;
        achRedDot.Show(isFinish && !showSub2);
    }

    public void GetOnClick() {
        // Ignores further clicks while a claim's animation and reward panel are pending.
        if (awardTweeing) return;
        awardTweeing = true;

        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Achievement_GetReward, new string[] { "ID", index.ToString() });

        // The reward is credited immediately, before any panel or ad appears, using the
        // rewardCount cached by the last SetData.
        PlayerData.Instance.AddPropNum(AchievementData.Instance.GetRewardType(index), rewardCount);

        Sequence seq = DOTween.Sequence();
        seq.Append(gameObject.transform.DOScale(new Vector3(0.92f, 0.92f, 1f), 0.12f).SetEase(Ease.OutSine));
        seq.Append(gameObject.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.InSine));
        var targetCountArr = AchievementData.Instance.GetTargetCountArr(index);
        targetCount = targetCountArr[curLevel];

        goTweenData = new UITweenData(transform);
        // Looks one level ahead: with count 60 and targets [10, 50] at level 0, the next target is
        // already met. By the time the close callback runs, the AddLevel call at the end of this
        // method has advanced the level. The row slides right by 1200, SetData draws the next
        // level, and the row slides back in from the left at the same slot.
        if (curLevel + 1 < targetCountArr.Length && curCount >= targetCountArr[curLevel + 1])
        {
            RewardPanel.Instance.OnClose = () =>
            {
                Sequence moveSeq = DOTween.Sequence();
                moveSeq.Append(goTweenData.transform.DOLocalMoveX(goTweenData.GetOriPos().x + 1200, 0.3f).SetEase(Ease.OutSine));

                moveSeq.AppendInterval(0.1f);
                moveSeq.AppendCallback(() => {
                    SetData();
                    goTweenData.transform.localPosition = new Vector2(goTweenData.GetOriPos().x - 1200, goTweenData.GetOriPos().y);
                    goTweenData.transform.DOLocalMoveX(goTweenData.GetOriPos().x, 0.3f).SetEase(Ease.InOutBack);
                });
            };
        }
        else
        {
            RewardPanel.Instance.OnClose = () =>
            {

                Sequence moveSeq = DOTween.Sequence();
                moveSeq.Append(goTweenData.transform.DOLocalMoveX(goTweenData.GetOriPos().x + 1200, 0.3f).SetEase(Ease.OutSine));
                moveSeq.AppendInterval(0.1f);
                moveSeq.AppendCallback(() => {
                    SetData();
                    //方法分离，防止重复触发判断
                    if (curLevel < targetCountArr.Length)
                    {
                        // SetData has just refreshed curLevel, so this branch means levels remain
                        // and the row moves to the bottom of the list; when none remain SetData
                        // has hidden the row and only the following slot is animated.
                        int index = TransformIndex;
                        AchievementPage.Instance.MoveItemToBottom(index);
                        AchievementPage.Instance.ComplementAnim(index);
                    }
                    else
                    {
                        AchievementPage.Instance.ComplementAnim(TransformIndex + 1);
                    }
                });
            };
        }
        // Every third claim resets the counter and shows a scene video ad: counts 1, 2, 3 trigger
        // the ad and return to 0.
        PlayerData.Instance.VideoGetAchievementAward += 1;
        if (PlayerData.Instance.VideoGetAchievementAward >= 3)
        {
            PlayerData.Instance.VideoGetAchievementAward = 0;
            AdManager.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.AchievementPage);
        }

        RewardPanel.Instance.InitData((int)AchievementData.Instance.GetRewardType(index), rewardCount);
        UIManager.Instance.ShowPanel(PanelType.RewardPanel);

        // Experience accumulates and is not reduced on level-up, and each claim raises the overall
        // level by at most one, even if the total passes several thresholds.
        PlayerAchievementData.Instance.Experience += experience;
        int level = PlayerAchievementData.Instance.Level;
        if (PlayerAchievementData.Instance.Experience >= AchievementExperienceData.Instance.GetExperience(level))
        {
            int rewardType = (int)AchievementExperienceData.Instance.GetRewardType(level);
            int rewardCount = AchievementExperienceData.Instance.GetRewardCount(level);
            PlayerData.Instance.AddPropNum(AchievementExperienceData.Instance.GetRewardType(level), rewardCount);
            // The level-up reward is credited at once and also queued on RewardPanel for display.
            RewardPanel.Instance.AddQueueReward(new RewardQueue(rewardType, rewardCount));
            PlayerAchievementData.Instance.Level += 1;
        }

        // The achievement level advances only after the reward, close callback and experience are
        // handled; the close callbacks rely on this new level when they call SetData.
        PlayerAchievementData.Instance.AddLevel(AchievementData.Instance.GetAchievementType(index).ToString(), 1);
        AchievementPage.Instance.CheckFinishAll();
    }

    public void TipOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (BuildSetting.Instance.TestMode)
        {
            // In test mode the tip button adds 50 progress to this achievement through the normal
            // check path, or sets the count to 50 for score types.
            AchievementCheckManager.Instance.Check(achievementType, 50);
        }
    }
}
