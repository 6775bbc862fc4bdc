/*
 * Builds and drives the achievement page. Init creates one AchievementItem per achievement data
 * row under itemContent, then hooks SetData to the player's level and experience change events.
 * SetData shows the current level, the experience bar and text, and the level's reward art.
 * ShowTween plays the reward box entrance, refills the bar, then calls SetSort to hide maxed
 * achievements, lift finished ones to the top and stagger the item tweens. MoveItemToBottom and
 * ComplementAnim work as a pair: the first parks an item below the list with the layout group off,
 * and the second slides the rest up and turns layout back on.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 成就界面
/// </summary>
public class AchievementPage : BasePage
{
    /// <summary>
    /// Assigned in Init; other code reaches the page through it.
    /// </summary>
    public static AchievementPage Instance;
    public RectTransform itemContent;
    public ProgressBar progressBar;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI progressText;
    /// <summary>
    /// Created in Init; keeps the level text's original scale for the level-up pop.
    /// </summary>
    UITweenData levelTxtData;
    int curLevel;
    int maxLevel;
    /// <summary>
    /// curExperienct / targetExperience is the bar fraction; a zero target makes this float
    /// division give Infinity or NaN.
    /// </summary>
    int curExperienct; //当前经验值
    int targetExperience; //目标经验值

    public List<GameObject> rewardIcons;
    public GameObject shadowBg;
    public GameObject boxImg;
    public GameObject rewardTip;
    public Image rewardIcon;
    public Image rewardBg;

    public CanvasGroup boxCG;
    public CanvasGroup shadowCG;
    UITweenData shadowData;
    UITweenData boxImgData;
    UITweenData tipData;

    public ScrollRect scrollRect;
    List<AchievementItem> achievementItems;

    public GameObject finishGo;  //全部完成
    public GameObject jingDuEff;
    bool isShowPage;
    /// <summary>
    /// Level seen by the last SetData; a mismatch marks a level-up, which restarts the bar from
    /// zero and pops the level text.
    /// </summary>
    int lastLevel;
    /// <summary>
    /// 面板入场动画
    /// </summary>
    /// <param name="delay"></param>
    public void ShowTween(float delay = 0)
    {
        // Nothing animates while the task page is showing its main-line list.
        if (TaskPage.Instance.CurPageType == TaskPageType.MainLine)
            return;
        isShowPage = true;
        // The shadow grows from zero to its original scale over 0.25 s, after the given delay.
        shadowData.transform.localScale = Vector2.zero;
        var seq = DOTween.Sequence();
        seq.Append(shadowData.transform.DOScale(shadowData.oriLocalScale, 0.25f));
        seq.SetDelay(delay);

        shadowCG.alpha = 0;
        shadowCG.DOFade(1, 0.25f).SetDelay(delay);
        boxCG.alpha = 0;
        boxCG.DOFade(1, 0.18f).SetDelay(delay);


        // The box starts 260 units above its place and drops with an InOutBack ease; from 0.17 s
        // it squashes to 1.15x wide and 0.92x tall for 0.11 s, then takes 0.09 s to return.
        boxImgData.transform.localPosition = new Vector2(boxImgData.oriLocalPos.x, boxImgData.oriLocalPos.y + 260);
        boxImgData.transform.DOLocalMoveY(boxImgData.oriLocalPos.y, 0.25f).SetEase(Ease.InOutBack)
             .SetDelay(delay);

        var seqBox = DOTween.Sequence();
        seqBox.Append(boxImgData.transform.DOScale(
            new Vector2(
                boxImgData.oriLocalScale.x * 1.15f,
                boxImgData.oriLocalScale.y * 0.92f),
                0.11f));
        seqBox.Append(boxImgData.transform.DOScale(boxImgData.oriLocalScale, 0.09f));
        seqBox.SetDelay(delay + 0.17f);
        // The tip waits 0.65 s past the given delay; with delay 0 it grows to 1.25x from 0.65 to
        // 0.8 s, then settles from 0.8 to 0.95 s.
        delay += 0.65f;

        tipData.transform.localScale = Vector2.zero;
        tipData.transform.DOScale(tipData.oriLocalScale * 1.25f, 0.15f).SetDelay(delay);
        tipData.transform.DOScale(tipData.oriLocalScale, 0.15f).SetDelay(0.15f + delay);


        // The bar always refills from zero here; e.g. 30/120 animates 0 to 0.25 over 0.6 s, while
        // a fraction under 0.01 starts no tween.
        float startCount = 0;
        float endCount = curExperienct * 1f / targetExperience;
        if (Mathf.Abs(startCount - endCount) >= 0.01f)
        {
            DOTween.To(value => { progressBar.SetProgress(value); }, startCount, endCount, 0.6f);
        }

        // Reorders and re-animates the items each time the page is shown.
        SetSort();
    }

    /// <summary>
    /// Passes the page change on to every item, in list order.
    /// </summary>
    public void PageChangeRefresh()
    {
        for (int i = 0; i < achievementItems.Count; i++)
        {
            achievementItems[i].PageChangeRefresh();
        }
    }

    /// <summary>
    /// Moves each child from TransformIndex on up one 260-unit row, staggered by 0.05 s; e.g. index
    /// 2 of 5 children starts children 2, 3 and 4 at 0.05, 0.10 and 0.15 s. The callback fires
    /// after the last start delay, then restores layout and renumbers.
    /// </summary>
    public void ComplementAnim(int TransformIndex)
    {
        int childCount = itemContent.childCount;

        if (TransformIndex >= childCount)
        {
            return;
        }
        float delay = 0;

        for (int i = TransformIndex; i < childCount; i++)
        {
            delay += 0.05f;
            itemContent.GetChild(i).transform.DOLocalMoveY(itemContent.GetChild(i).transform.localPosition.y + 260, 0.15f).SetEase(Ease.OutQuad).SetDelay(delay);
        }

        var seq = DOTween.Sequence();
        seq.AppendInterval(delay);
        seq.OnComplete(() =>
        {
            itemContent.GetComponent<VerticalLayoutGroup>().enabled = true;
            RefreshTransformIndex();
        });
    }

    /// <summary>
    /// Places the item one row (260) below the current last child. It turns the layout group off so
    /// this manual position holds, then makes the item the last sibling.
    /// </summary>
    public void MoveItemToBottom(int TransformIndex)
    {
        int childCount = itemContent.childCount;

        if (TransformIndex >= childCount)
        {
            return;
        }
        float x = itemContent.GetChild(childCount - 1).localPosition.x;
        float y = itemContent.GetChild(childCount - 1).localPosition.y - 260;

        Transform item = itemContent.GetChild(TransformIndex);
        item.transform.localPosition = new Vector2(x, y);
        itemContent.GetComponent<VerticalLayoutGroup>().enabled = false;
        item.SetAsLastSibling();
    }

    /// <summary>
    /// Hides each achievement whose player level has reached its max level. A shown one whose count
    /// meets its current target becomes the first sibling, so finished items later in the loop end
    /// up above earlier ones.
    /// </summary>
    public void SetSort()
    {
        for (int i = 0; i < achievementItems.Count; i++)
        {
            string achievementType = SingletonBase<AchievementData>.Instance.GetAchievementType(achievementItems[i].Index);
            maxLevel = SingletonBase<AchievementData>.Instance.GetMaxLevel(achievementItems[i].Index);
            // This local shadows the curLevel field; the page's own level stays as SetData set it.
            int curLevel = SingletonBase<PlayerAchievementData>.Instance.GetLevel(achievementType);

            if (curLevel >= maxLevel)
            {
                achievementItems[i].gameObject.SetActive(false);
            }
            else
            {
                achievementItems[i].gameObject.SetActive(true);
                int count = SingletonBase<PlayerAchievementData>.Instance.GetCount(achievementType);
                int[] targetArr = SingletonBase<AchievementData>.Instance.GetTargetCountArr(achievementItems[i].Index);
                // The target is picked by the player's level for this type; e.g. level 1 with
                // targets {10, 50, 100} needs a count of 50.
                int targetCount = targetArr[SingletonBase<PlayerAchievementData>.Instance.GetLevel(achievementType)];
                bool isFinish = count >= targetCount;
                if (isFinish)
                {
                    achievementItems[i].transform.SetAsFirstSibling();
                }
            }
        }
        // Layout goes back on so positions follow the new sibling order; then indices are
        // renumbered and the list scrolls to the top.
        itemContent.GetComponent<VerticalLayoutGroup>().enabled = true;
        RefreshTransformIndex();
        scrollRect.verticalNormalizedPosition = 1;
        int childCount = itemContent.childCount;
        // Hidden children are counted too, so each item's delay grows by 0.05 s per sibling before
        // it.
        if (this.gameObject.activeInHierarchy)
        {
            float delay = 0;
            for (int i = 0; i < childCount; i++)
            {
                delay += 0.05f;
                itemContent.GetChild(i).GetComponent<AchievementItem>().Tween(delay);
            }
        }
       
    }

    /// <summary>
    /// Stores each child's sibling position, the index that MoveItemToBottom and ComplementAnim
    /// take.
    /// </summary>
    void RefreshTransformIndex()
    {
        for (int i = 0; i < itemContent.childCount; i++)
        {
            itemContent.GetChild(i).GetComponent<AchievementItem>().TransformIndex = i;
        }
    }

    public override void Init()
    {
        base.Init();
        Instance = this;
        jingDuEff.SetActive(false);
        levelTxtData = new UITweenData(levelText.transform);
        shadowData = new UITweenData(shadowBg.transform);
        boxImgData = new UITweenData(boxImg.transform);
        tipData = new UITweenData(rewardTip.transform);

        if (achievementItems == null)
        {
            achievementItems = new List<AchievementItem>();
        }
        else
        {
            achievementItems.Clear();
        }
        // Content height is 260 per row plus 220; e.g. 10 rows give 1080 by 2820. Item indices
        // passed to Init are 1-based.
        int rows = SingletonBase<AchievementData>.Instance.GetDataRow();
        itemContent.sizeDelta = new Vector2(1080, 260 * rows + 220);
        for (int i = 0; i < rows; i++)
        {
            GameObject itemGO = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("AchievementItem");
            itemGO.transform.SetParent(itemContent);
            itemGO.transform.localScale = Vector3.one;
            AchievementItem item = itemGO.GetComponent<AchievementItem>();
            item.Init(i + 1);
            achievementItems.Add(item);
        }
        SetData();
        // Both events go to SetData, which ignores the int they carry.
        SingletonBase<PlayerAchievementData>.Instance.LevelChange += DataChangeEvent;
        SingletonBase<PlayerAchievementData>.Instance.ExperienceChange += DataChangeEvent;
        lastLevel = SingletonBase<PlayerAchievementData>.Instance.Level;
    }

    void DataChangeEvent(int data)
    {
        SetData();
    }

    void SetData()
    {
        curLevel = SingletonBase<PlayerAchievementData>.Instance.Level;
        maxLevel = SingletonBase<AchievementExperienceData>.Instance.GetDataRow();
        curExperienct = SingletonBase<PlayerAchievementData>.Instance.Experience;
        targetExperience = SingletonBase<AchievementExperienceData>.Instance.GetExperience(curLevel);

        // The progress glow shows only above 6%; e.g. 5/100 hides it and 7/100 shows it.
        jingDuEff.SetActive(curExperienct * 1f / targetExperience > 0.06f);

        float startProgress = progressBar.GetCurProgress();
        float endProgress = curExperienct * 1f / targetExperience;
        // The bar continues from its current value only on a rise of at least 0.01 within the same
        // level. Anything else restarts it from zero; e.g. after a level-up, 0.9 becomes a 0 to
        // 0.1 tween.
        if (Mathf.Abs(startProgress - endProgress) >= 0.01f && endProgress > startProgress && lastLevel == curLevel)
        {
            DOTween.To(value => { progressBar.SetProgress(value); }, startProgress, endProgress, 0.6f);
        }
        else
        {
            DOTween.To(value => { progressBar.SetProgress(value);  }, 0, endProgress, 0.6f);
        }
        
        progressText.text = curExperienct + "/" + targetExperience;

        // On a level change the text pops to 1.22x over 0.23 s and returns over 0.18 s.
        if (lastLevel != curLevel)
        {
            lastLevel = curLevel;
            var seq = DOTween.Sequence();
            seq.Append(levelTxtData.transform.DOScale(levelTxtData.GetOriScale() * 1.22f, 0.23f));
            seq.Append(levelTxtData.transform.DOScale(levelTxtData.GetOriScale(), 0.18f));
        }

        levelText.text = "成就等级：" + curLevel;

        // Energy and Crystal share one background, and Jewel and Capsule share the other; any
        // other type keeps the previous sprite.
        PropType type = SingletonBase<AchievementExperienceData>.Instance.GetRewardType(curLevel);
        switch (type)
        {
            case PropType.Energy:
            case PropType.Crystal:
                rewardBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-cj-bxjld");
                break;
            case PropType.Jewel:
            case PropType.Capsule:
                rewardBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-cj-bxjld2");
                break;
        }
        CheckFinishAll();

        // Shows only the icon at index (int)type - 1; if that is outside the list, all icons are
        // hidden.
        for (int i = 0; i < rewardIcons.Count; i++)
        {
            rewardIcons[i].SetActive(i == (int)type - 1);
        }


    }

    /// <summary>
    /// Shows finishGo only when every item reports finished; an empty list shows it.
    /// </summary>
    public void CheckFinishAll()
    {
        bool isFinish = true;
        for (int i = 0; i < achievementItems.Count; i++)
        {
            if (!achievementItems[i].IsFinish())
            {
                isFinish = false;
                break;
            }
        }
        finishGo.SetActive(isFinish);
    }

    /// <summary>
    /// True as soon as one item is finished; false for an empty list.
    /// </summary>
    public bool IsHasFinish()
    {
        for (int i = 0; i < achievementItems.Count; i++)
        {
            if (achievementItems[i].IsFinish())
            {
                return true;
            }
        }
        return false;
    }

}
