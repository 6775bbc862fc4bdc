/*
 * Drives the awakening upgrade screen, showing currencies, the current and next bonus, the capsule
 * cost and a list of RoleUpgradeItem slots. Init must run before Show, because it builds the tween
 * snapshots, sets the static Instance and caches maxLv. Show animates the frame in, scrolls to the
 * relevant slot through Normal, then refreshes the texts, the buttons and each slot.
 * OnUpgradeClick spends capsules and raises RoleEffectLevel in PlayerData. It then sequences the
 * slot effects and a delayed rescroll. Most values are read fresh from the PlayerData and
 * RoleEffectData singletons on each call.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static CollectInfoEvent;

public class RoleUpgradePanel : BasePanel
{
    public static RoleUpgradePanel Instance;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI crystalText;
    public TextMeshProUGUI jewelText;
    public List<RoleUpgradeItem> awakenItems;
    public List<GameObject> titleGos;
    public TextMeshProUGUI capsuleTxt;
    public TextMeshProUGUI needCapsuleTxt;
    public TextMeshProUGUI curLvTxt;
    public TextMeshProUGUI nextLvTxt;
    public TextMeshProUGUI curAddValue;
    public TextMeshProUGUI nextAddValue;
    public Button btnUpgrade;
    public Button btnLock;
    public GameObject btnFull;
    public TextMeshProUGUI btnLockcapsuleCountTxt;
    /// <summary>
    /// Number of awakening ids in RoleEffectData, set in Init. A level at or above it counts as
    /// maximum.
    /// </summary>
    private int maxLv;
    public RectTransform bgImg;
    private UITweenData bgImgData;

    public ScrollRect scrollRect;

    public GameObject bottomGo; //底部底色
    private UITweenData bottomGoData;

    public GameObject closeBtn;
    public UITweenData closeBtnData;


    public List<GameObject> maxLvHides;

    public void NavTo(RectTransform rt)
    {
        scrollRect.GetComponent<ScrollViewNevigation>().Nevigate(rt);
    }

    public override void Init()
    {
        base.Init();
        Instance = this;
        bgImgData = new UITweenData(bgImg.transform);
        bottomGoData = new UITweenData(bottomGo.transform);
        closeBtnData = new UITweenData(closeBtn.transform);
        maxLv = SingletonBase<RoleEffectData>.Instance.GetIDList().Count;
        for (int i = 0; i < awakenItems.Count; i++)
        {
            // The slot at index i gets id i + 1, so the slot for the next level sits at index
            // RoleEffectLevel.
            awakenItems[i].Init(i + 1);
        }
    }

    public bool IsLevelMax()
    {
        int curLv = SingletonBase<PlayerData>.Instance.RoleEffectLevel;
        return curLv >= maxLv;
    }

    public override void Show()
    {
        base.Show();
        var bottomRect = bottomGoData.transform.GetComponent<RectTransform>();
        // The bottom bar starts 400 units below its recorded anchored position and springs up over
        // 0.5 s.
        bottomRect.anchoredPosition = bottomGoData.GetOriAnchorPos() - new Vector2(0, 400);
        bottomRect.DOAnchorPosY(bottomGoData.GetOriAnchorPos().y, 0.5f).SetEase(Ease.InOutBack);
        var cbtnRect = closeBtnData.transform.GetComponent<RectTransform>();
        // The close button is pushed 500 units left of its current spot and slides back to its
        // recorded x after a 0.4 s delay.
        cbtnRect.anchoredPosition = new Vector2(cbtnRect.anchoredPosition.x - 500, cbtnRect.anchoredPosition.y);
        cbtnRect.DOAnchorPosX(closeBtnData.GetOriAnchorPos().x, 0.36f).SetDelay(0.4f);
        Normal();
        Refresh();
        for (int i = 0; i < awakenItems.Count; i++)
        {
            awakenItems[i].Refresh();
            awakenItems[i].ShowTween();
        }
    }

    //默认情况的初始化，包括滚动条位置，图片显示
    void Normal()
    {
        bool isLevelMax = IsLevelMax();
        if (!isLevelMax)
        {
            // This is the required city level for the next awakening. If the player's city level
            // is lower, the list scrolls to a section title instead of a slot.
            int cityLv = SingletonBase<RoleEffectData>.Instance.GetCityLevel(SingletonBase<PlayerData>.Instance.RoleEffectLevel + 1);
            int curCityLv = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;
            if (curCityLv < cityLv)
            {
                // Only required levels 4 and 5 have titles to scroll to (titleGos[1] and
                // titleGos[2]). Any other value leaves the scroll position unchanged.
                switch (cityLv)
                {
                    case 4:
                        NavTo(titleGos[1].GetComponent<RectTransform>());
                        break;
                    case 5:
                        NavTo(titleGos[2].GetComponent<RectTransform>());
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // For example, level 3 scrolls to awakenItems[3], the slot with id 4. At a level
                // equal to the slot count, index level - 1 is the last slot.
                if (SingletonBase<PlayerData>.Instance.RoleEffectLevel < awakenItems.Count)
                {
                    NavTo(awakenItems[SingletonBase<PlayerData>.Instance.RoleEffectLevel].GetComponent<RectTransform>());
                }
                else
                {
                    NavTo(awakenItems[SingletonBase<PlayerData>.Instance.RoleEffectLevel - 1]
                        .GetComponent<RectTransform>());
                }
            }
        }
        else
        {
            // At maximum level the view goes to the last section title.
            NavTo(titleGos[2].GetComponent<RectTransform>());
        }
    }


    /// <summary>
    /// Returns true only when the player has reached this id and the city level allows it. Ids
    /// above 5 need city level 4, and ids above 10 need city level 5. For example, cityLv 4 with id
    /// 8 passes both city checks and then depends on RoleEffectLevel &gt;= 8.
    /// </summary>
    public bool IsUnLock(int id)
    {
      
        //未达到大师阶的第4第5唤醒
        if (SingletonBase<PlayerData>.Instance.MaxCityIndex + 1<=3&&id>5)
        {
            return false;
        }
        //未达到主神阶的第6唤醒
        if (SingletonBase<PlayerData>.Instance.MaxCityIndex + 1<=4&&id>10)
        {
            return false;
        }
        if (SingletonBase<PlayerData>.Instance.RoleEffectLevel>=id)
        {
            return true;
        }
        
        return false;

    }
    public void Refresh()
    {
        // Section titles are hidden once the city reaches their level: index 1 at level 4, index 2
        // at level 5.
        if (SingletonBase<PlayerData>.Instance.MaxCityIndex+1>=4)
        {
            titleGos[1].SetActive(false);
        }

        if (SingletonBase<PlayerData>.Instance.MaxCityIndex+1>=5)
        {
            titleGos[2].SetActive(false);
        }
        energyText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy).ToString();
        crystalText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Crystal).ToString();
        jewelText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Jewel).ToString();
        int curLv = SingletonBase<PlayerData>.Instance.RoleEffectLevel;
        int nextLv = SingletonBase<PlayerData>.Instance.RoleEffectLevel + 1;
        curLvTxt.text = curLv.ToString();
        nextLvTxt.text = nextLv.ToString();
        //当前加成
        curAddValue.text = SingletonBase<RoleEffectData>.Instance.GetTotalValue(curLv) + "%";
        nextAddValue.text = SingletonBase<RoleEffectData>.Instance.GetTotalValue(nextLv) + "%";
        int curCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Capsule);
        int needCount = SingletonBase<RoleEffectData>.Instance.GetCostCount(nextLv);
        capsuleTxt.text = curCount.ToString();
        needCapsuleTxt.text = needCount.ToString();
        btnLockcapsuleCountTxt.text = needCount.ToString();
        // Exactly one of the three buttons ends up visible: full at maximum level, upgrade when
        // capsules cover the cost and the city level permits, and locked otherwise.
        btnUpgrade.gameObject.SetActive(false);
        btnLock.gameObject.SetActive(false);
        btnFull.gameObject.SetActive(false);
        if (IsLevelMax())
        {
            btnFull.gameObject.SetActive(true);
            //进度条隐藏
            for (int i = 0; i < maxLvHides.Count; i++)
            {
                maxLvHides[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < maxLvHides.Count; i++)
            {
                maxLvHides[i].SetActive(true);
            }

            int cityLevel = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;
            // For example, with 12 capsules, a cost of 10 and cityLevel 3, but a next level that
            // needs 4, the locked button shows.
            if (curCount >= needCount &&cityLevel>= SingletonBase<RoleEffectData>.Instance.GetCityLevel(SingletonBase<PlayerData>.Instance.RoleEffectLevel+1))
            {
                btnUpgrade.gameObject.SetActive(true);
            }
            else
            {
                btnLock.gameObject.SetActive(true);
            }
        }
    }

    public void OnUpgradeClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        int nextLv = SingletonBase<PlayerData>.Instance.RoleEffectLevel + 1;
        int curCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Capsule);
        int needCount = SingletonBase<RoleEffectData>.Instance.GetCostCount(nextLv);
        // Only the capsule count is checked here. The city requirement is tested in Refresh when
        // it chooses which button to show.
        if (curCount >= needCount)
        {
            //开始升级
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Capsule, needCount);
            // The level rises after the capsules are spent and before Refresh and the callbacks
            // below, which all read the new value.
            SingletonBase<PlayerData>.Instance.RoleEffectLevel += 1;
            SingletonBase<TaskCheckManager>.Instance.Check(TaskType.RoleUpgrade,0);
            SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.RoleUpgrade,1);
            RolePage.Instance.RefreshRoleEffect();
            Refresh();
            Sequence sequence = DOTween.Sequence();
            
            // Runs as the sequence starts. With the level already raised, index level - 1 is the
            // slot for the id just awakened.
            sequence.AppendCallback(() =>
            {
                //上一个解锁标志
                var item = awakenItems[SingletonBase<PlayerData>.Instance.RoleEffectLevel - 1];
                item.ShowUpEff();
            });
            //播放完毕显示下一个解锁
            sequence.AppendInterval(0.8f);
            // After 0.8 s, the next slot at index RoleEffectLevel gets its unlock burst if the
            // city level already allows it.
            sequence.AppendCallback(() =>
            {
                int cityLv = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;
                // After the last awakening there is no next item to point at.
                if (!IsLevelMax() && cityLv >= SingletonBase<RoleEffectData>.Instance.GetCityLevel(SingletonBase<PlayerData>.Instance.RoleEffectLevel+1) )
                {
                    //要解锁的下一个
                    awakenItems[SingletonBase<PlayerData>.Instance.RoleEffectLevel].ShowNextEff();
                }
            });
            // Rescrolls through Normal after 1 s, once the burst and the next-slot callback have
            // had time to run.
            Invoke("UpGraderDelayRefresh", 1f);
            //解锁埋点
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AwakenUpgrade,"level",SingletonBase<PlayerData>.Instance.RoleEffectLevel.ToString());
        }
    }

    public void UpGraderDelayRefresh()
    {
        Normal();
    }

    public void OnScroll()
    {
        // The background moves with the scroll as y = oriY - t * oriY * 0.18, where t is the
        // vertical normalized position. With oriY 1000 it sits at 1000 when t = 0 and at 820 when
        // t = 1, and x is always forced to 0.
        bgImgData.rtTrasform.anchoredPosition = new Vector2(0,
            bgImgData.oriAnchorPos.y - scrollRect.verticalNormalizedPosition * bgImgData.oriAnchorPos.y * 0.18f);
    }

    public void OnLockClick()
    {
        // Only in test mode does this add 10 capsules and redraw. Otherwise the click does
        // nothing.
        if (BuildSetting.Instance.TestMode)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Capsule, 10);
            Refresh();
        }
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void OnSettingClick()
    {
        UIManager.Instance.ShowPanel(PanelType.SettingPanel);
    }
}
