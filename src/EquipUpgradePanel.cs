/*
 * Shows the upgrade screen for one plane or one wing and performs a jewel-paid upgrade with a
 * flying-star animation. InitData reads the player's level and the config for the chosen kind,
 * then fills the texts, icon and 3D model and picks one of two layouts for the linked-item rows.
 * UpgradeOnClick pays the cost, raises the level and notifies the task and achievement checkers.
 * It then calls InitData with isUpLv true, which leaves the stars untouched while a DOTween
 * sequence moves a star into the next slot. The isTweening flag blocks further upgrades until
 * StartAnimEnd or Hide clears it, and Init must run first because it creates upStarData.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipUpgradePanel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so it refers to the most recently initialised panel and other code can
    /// reach it without a reference.
    /// </summary>
    public static EquipUpgradePanel Instance;
    public Image iconImage;
    public Transform equipEffectTran;
    public Transform linkNameTran;
    public Transform linkEffectTran;
    public GameObject btnUpgrade;
    public GameObject btnFull;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI equipEffectText;
    public TextMeshProUGUI equipEffectCountText;
    public TextMeshProUGUI linkNameText;
    public TextMeshProUGUI linkEffectText;
    public TextMeshProUGUI countText;
    public List<GameObject> starList;

    /// <summary>
    /// Kind chosen by the last InitData; UpgradeOnClick and Hide branch on it to pick plane or wing
    /// data and model unloading.
    /// </summary>
    private EquipPageType curEquipType;
    private int machineId;
    /// <summary>
    /// Player's current level, read by InitData; the lit star count, upgrade cost and effect value
    /// all derive from it.
    /// </summary>
    private int level;
    private int maxLevel;
    /// <summary>
    /// Effect value shown to the player: base value plus level times the per-level step, for
    /// example 10 + 2 × 5 = 20.
    /// </summary>
    private int addCount;
    public TextMeshProUGUI upCostTxt;
    public Image nameImg;
    public RectTransform bgImgRT;
    public RectTransform BottomContentRT;
    public ShowUIModel showUIModel;
    public RawImage modelImg;//大机器显示
    /// <summary>
    /// InitData sets this and machineId to the same id; UpgradeOnClick reads the cost through index
    /// and raises the level through machineId.
    /// </summary>
    private int index;
    public Image upStarGo;
    public UITweenData upStarData;
    /// <summary>
    /// True from a paid upgrade until StartAnimEnd or Hide runs; while set, UpgradeOnClick returns
    /// at once.
    /// </summary>
    private bool isTweening;


    //位置1
    private Vector3 equipEffectPos1 = new Vector3(-310, 61, 0);
    /// <summary>
    /// Layout 1 puts the link effect to the right of the link name on the same row (both at y -50).
    /// </summary>
    private Vector3 linkNamePos1 = new Vector3(-310, -50, 0);
    private Vector3 linkEffectPos1 = new Vector3(130, -50,0);
    private float contentHigth1 = 287;
    private float bgHight1 = 1217;

    //位置2
    private Vector3 equipEffectPos2 = new Vector3(-310, 88, 0);
    /// <summary>
    /// Layout 2 stacks the three rows vertically at x -310; it is used for a wing linked to more
    /// than one plane.
    /// </summary>
    private Vector3 linkNamePos2 = new Vector3(-310, 0, 0);
    private Vector3 linkEffectPos2 = new Vector3(-310, -85, 0);
    private float contentHigth2 = 287;
    private float bgHight2 = 1217;



    /// <summary>
    /// Creates the tween data from upStarGo's starting transform, which later animations return to;
    /// the flying star stays hidden until an upgrade.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        upStarData = new UITweenData(upStarGo.transform);
        upStarGo.gameObject.SetActive(false);
    }

    public void InitData(EquipPageType equipType, int index, bool isUpLv = false)
    {
        this.index = index;
        curEquipType = equipType;
        machineId = index;
        // Both heights are reset to the layout-1 values on every call, so a two-plane wing layout
        // from an earlier call does not carry over.
        bgImgRT.sizeDelta = new Vector2(bgImgRT.sizeDelta.x, bgHight1);
        BottomContentRT.sizeDelta = new Vector2(BottomContentRT.sizeDelta.x, contentHigth1);
        string iconName;
        string equipEffect;
        if (equipType == EquipPageType.Plane)
        {
            level = SingletonBase<PlayerEquipData>.Instance.GetPlaneLevel(index);
            maxLevel = SingletonBase<EquipPlaneData>.Instance.GetMaxLevel(index);
            addCount = SingletonBase<EquipPlaneData>.Instance.GetPropValue(index) + level * SingletonBase<EquipPlaneData>.Instance.GetPropUp(index);
            iconName = SingletonBase<EquipPlaneData>.Instance.GetImg(index);
            equipEffect = SingletonBase<EquipPlaneData>.Instance.GetDesc(index);
            nameText.text = SingletonBase<EquipPlaneData>.Instance.GetName(index);
            equipEffectCountText.text = "+" + SingletonBase<EquipPlaneData>.Instance.GetPropUp(index) + "秒";
            int wingId = SingletonBase<EquipPlaneData>.Instance.GetWingId(index);
            //适应大小
            equipEffectTran.localPosition = equipEffectPos1;
            linkNameTran.localPosition = linkNamePos1;
            linkEffectTran.localPosition = linkEffectPos1;

            linkNameText.text = SingletonBase<EquipWingData>.Instance.GetName(wingId);
            linkEffectText.text = SingletonBase<EquipPlaneData>.Instance.GetLinkEffect(index);
            nameImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SingletonBase<EquipPlaneData>.Instance.GetNameImg(index));
            // Next-level cost is base cost times (level + 1), for example 50 at level 2 gives 150;
            // UpgradeOnClick charges with the same formula.
            upCostTxt.text = (SingletonBase<EquipPlaneData>.Instance.GetCost(index) * (level + 1)).ToString();
            //飞机大模型显示
            if (showUIModel != null)
            {
                showUIModel.LoadPlane(index);
            }
        }
        else
        {
            level = SingletonBase<PlayerEquipData>.Instance.GetWingLevel(index);
            maxLevel = SingletonBase<EquipWingData>.Instance.GetMaxLevel(index);
            addCount = SingletonBase<EquipWingData>.Instance.GetPropValue(index) + level * SingletonBase<EquipWingData>.Instance.GetPropUp(index);
            iconName = SingletonBase<EquipWingData>.Instance.GetImg(index);
            equipEffect = SingletonBase<EquipWingData>.Instance.GetDesc(index);
            nameText.text = SingletonBase<EquipWingData>.Instance.GetName(index);
            equipEffectCountText.text = "+" + SingletonBase<EquipWingData>.Instance.GetPropUp(index) + "秒";
            nameImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SingletonBase<EquipWingData>.Instance.GetNameImg(index));
            upCostTxt.text = (SingletonBase<EquipWingData>.Instance.GetCost(index) * (level + 1)).ToString();

            // Planes this wing links to: a single plane uses layout 1; otherwise the first two
            // names and effects are joined with "、" in layout 2.
            int[] planeId = SingletonBase<EquipWingData>.Instance.GetPlaneId(index);
            //翅膀大模型显示
            if (showUIModel != null)
            {
                showUIModel.LoadWing(index, PanelType.EquipUpgradePanel);
            }
            //1个飞机
            if (planeId.Length == 1)
            {
                equipEffectTran.localPosition = equipEffectPos1;
                linkNameTran.localPosition = linkNamePos1;
                linkEffectTran.localPosition = linkEffectPos1;

                linkNameText.text = SingletonBase<EquipPlaneData>.Instance.GetName(planeId[0]);
                linkEffectText.text = SingletonBase<EquipPlaneData>.Instance.GetLinkEffect(planeId[0]);
            }
            else//2个飞机
            {
                bgImgRT.sizeDelta = new Vector2(bgImgRT.sizeDelta.x, bgHight2);
                BottomContentRT.sizeDelta = new Vector2(BottomContentRT.sizeDelta.x, contentHigth2);
                equipEffectTran.localPosition = equipEffectPos2;
                linkNameTran.localPosition = linkNamePos2;
                linkEffectTran.localPosition = linkEffectPos2;

                linkNameText.text = SingletonBase<EquipPlaneData>.Instance.GetName(planeId[0]) + "、" + SingletonBase<EquipPlaneData>.Instance.GetName(planeId[1]);
                linkEffectText.text = SingletonBase<EquipPlaneData>.Instance.GetLinkEffect(planeId[0]) + "、" + SingletonBase<EquipPlaneData>.Instance.GetLinkEffect(planeId[1]);
            }
        }


        // Skipped during an upgrade so the new star lights only when the animation's completion
        // callback runs.
        if (!isUpLv)
        {
            for (int i = 0; i < starList.Count; i++)
            {
                starList[i].SetActive(i < level);
            }
        }

        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        iconImage.SetNativeSize();

        // The config description carries an "N" placeholder that is replaced by the computed
        // addCount.
        equipEffectText.text = equipEffect.Replace("N", addCount.ToString());
        // At max level the upgrade button and per-level bonus text are hidden and the full button
        // shows instead.
        equipEffectCountText.gameObject.SetActive(level < maxLevel);
        btnUpgrade.SetActive(level < maxLevel);
        btnFull.SetActive(level == maxLevel);
        nameImg.SetNativeSize();
    }


    public override void Show()
    {
        base.Show();
        AdManager.Instance.ShowAD(ADType.NativeStartAD, ADSpot.EquipUpgradePanelStart);
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }

    public void UpgradeOnClick()
    { 
        if (isTweening)
        {
            return;
        }
        // Recomputed from the current level with the same formula as the displayed cost, so the
        // charge matches the text.
        int costCount = 0;
        if (curEquipType == EquipPageType.Plane)
        {
            costCount = SingletonBase<EquipPlaneData>.Instance.GetCost(index) * (level + 1);
        }
        else
        {
            costCount = SingletonBase<EquipWingData>.Instance.GetCost(index) * (level + 1);
        }
        // Without enough jewels nothing changes and the tips panel for jewels opens instead.
        if (SingletonBase<PlayerData>.Instance.HasProp(PropType.Jewel, costCount))
        {
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Jewel, costCount);
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            if (curEquipType == EquipPageType.Plane)
            {
                SingletonBase<PlayerEquipData>.Instance.AddPlaneLevel(machineId, 1);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUpgrade, "Name", SingletonBase<EquipPlaneData>.Instance.GetName(machineId));
            }
            else
            {
                SingletonBase<PlayerEquipData>.Instance.AddWingLevel(machineId, 1);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUpgrade, "Name", SingletonBase<EquipWingData>.Instance.GetName(machineId));
            }
            //任务
            SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.EquipUpgrade, 1);
            SingletonBase<TaskCheckManager>.Instance.Check(TaskType.EquipUpgrade, 0);
            //成就
            SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.EquipUpgradeCount, 1);

            // Resets the star: both children hidden, fully transparent, back at its original
            // position at 60% scale, then faded in over 0.1s.
            upStarGo.gameObject.SetActive(true);
            upStarGo.transform.GetChild(0).gameObject.SetActive(false);
            upStarGo.transform.GetChild(1).gameObject.SetActive(false);
            upStarGo.color = new Color(255, 255, 255, 0);
            upStarGo.DOFade(1, 0.1f);
            upStarData.transform.localPosition = new Vector2(upStarData.oriLocalPos.x, upStarData.oriLocalPos.y);
            upStarData.transform.localScale = upStarData.GetOriScale() * 0.6f;
            // Kills any sequence still running from an earlier upgrade before a new one is built.
            if (starSeq != null)
            {
                starSeq.Kill();
            }
            upStarGo.transform.GetChild(0).gameObject.SetActive(true);//亮度增加
            // Timeline: grow to 115% over 0.23s, back to normal over 0.16s, pause 0.25s, then move
            // for 0.15s while shrinking to 20% over 0.17s.
            starSeq = DOTween.Sequence();
            starSeq.Append(upStarData.transform.DOScale(upStarData.oriLocalScale * 1.15f, 0.23f));
            starSeq.Append(upStarData.transform.DOScale(upStarData.oriLocalScale, 0.16f));
            starSeq.AppendInterval(0.25f);
            // The target is read now, before InitData below raises level: at level 2, stars 0 and
            // 1 are lit and the star flies to starList[2].
            starSeq.Append(upStarData.transform.DOMove(starList[level].transform.position, 0.15f).OnComplete(() =>
            {
                upStarGo.transform.GetChild(1).gameObject.SetActive(true);//缩小效果
            }));
            starSeq.Join(upStarData.transform.DOScale(upStarData.oriLocalScale.x * 0.2f, 0.17f));
            // This closure reads level when it runs, after InitData has raised it to 3, so stars 0
            // to 2 light up; StartAnimEnd follows 0.55s later.
            starSeq.OnComplete(()=>
            {
                for (int i = 0; i < starList.Count; i++)
                {
                    starList[i].SetActive(i < level);
                    upStarGo.transform.GetChild(0).gameObject.SetActive(false);
                    Invoke(nameof(StartAnimEnd), 0.55f);
                }
            });
            // Rebuilds texts, cost and buttons for the new level immediately, while isUpLv true
            // keeps the old star display until the animation ends.
            InitData(curEquipType, machineId, true);

            isTweening = true;
        }
        else
        {
            TipsPanel.Instance.InitData(PropType.Jewel);
            UIManager.Instance.ShowPanel(PanelType.TipsPanel);
        }
    }
    /// <summary>
    /// Current star sequence, kept so a new upgrade or Hide can kill it.
    /// </summary>
    private Sequence starSeq;

    /// <summary>
    /// Ends the upgrade animation: hides the flying star and allows the next upgrade.
    /// </summary>
    private void StartAnimEnd()
    {
        upStarGo.gameObject.SetActive(false);
        isTweening = false;
    }


    /// <summary>
    /// Unloads the model for the current kind, stops any star animation, cancels a pending
    /// StartAnimEnd and clears isTweening so the panel reopens usable.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.ShowAD(ADType.NativeEndAD, ADSpot.EquipUpgradePanelEnd);
        if (showUIModel != null)
        {
            if (curEquipType == EquipPageType.Plane)
            {
                showUIModel.UnLoadPlane();
            }
            else if (curEquipType == EquipPageType.Wing)
            {
                showUIModel.UnLoadModel();
            }
        }
        if (starSeq != null)
        {
            starSeq.Kill();
            upStarGo.gameObject.SetActive(false);
            upStarGo.transform.GetChild(0).gameObject.SetActive(false);
        }
        CancelInvoke(nameof(StartAnimEnd));
        isTweening = false;
    }
}
