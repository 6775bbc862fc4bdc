/*
 * Presents one wing in the equipment list, following the same flow as the plane item. Init records
 * the wing id, sets the name and icon, draws through SetData and subscribes to the wing clip,
 * level and selection events on PlayerEquipData. Data events for other wing ids are ignored, and
 * selection events rescale every item. A level of -1 shows clip collection progress; any other
 * level shows stars and upgrade or detail buttons. The button handlers open the info and upgrade
 * panels or change the selected and equipped wing.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WingItem : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI clipText;
    public Image iconImage;
    public GameObject clipContent;
    public GameObject starContent;
    public GameObject selectImage;

    public GameObject btnLock;
    public GameObject btnGet;
    public GameObject btnUpgrade;
    public GameObject btnDetail;
    
    
    public MaskProgressBar progressBar;
    public List<GameObject> starList = new List<GameObject>();

    public CanvasGroup cg;
    /// <summary>
    /// Cached by SetData; GetCombieState and GetUpgradeState read these copies.
    /// </summary>
    private int wingId;
    private int clip;
    private int level;
    private int maxClip;
    private int maxLevel;

    public GameObject redDot;
    public TrackPoint trackPoint;

    private void Awake()
    {
        // Registered in Awake because SetData needs trackPoint, so the object must have been
        // active before Init is called.
        trackPoint = TrackPointMgr.Instance.RegistTrackPoint(redDot, TrackPointType.EquipWingItem, TrackPointType.EquipWingPageTap);

    }

    private void OnDestroy()
    {
        // Removes handlers from the long-lived PlayerEquipData so it stops calling back into a
        // destroyed item.
        PlayerEquipData.Instance.WingClipChange -= WingDataChangeEvent;
        PlayerEquipData.Instance.WingLevelChange -= WingDataChangeEvent;
        PlayerEquipData.Instance.SelectWingIdChange -= SelectWingIdChangeEvent;
    }

    public void Refresh()
    {
        // Re-initializes with the stored id, redrawing and creating a fresh UITweenData.
        Init(wingId);
    }

    public void Init(int index)
    {
        wingId = index;
        nameText.text = EquipWingData.Instance.GetName(index);
        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, EquipWingData.Instance.GetImg(index));
        iconImage.SetNativeSize();

        selectImage.SetActive(PlayerEquipData.Instance.WingId == wingId);

        SetData();

        // Previous subscriptions are removed first so each Init keeps a single copy; OnDestroy removes them.
        PlayerEquipData.Instance.WingClipChange -= WingDataChangeEvent;
        PlayerEquipData.Instance.WingLevelChange -= WingDataChangeEvent;
        PlayerEquipData.Instance.SelectWingIdChange -= SelectWingIdChangeEvent;
        PlayerEquipData.Instance.WingClipChange += WingDataChangeEvent;
        PlayerEquipData.Instance.WingLevelChange += WingDataChangeEvent;
        PlayerEquipData.Instance.SelectWingIdChange += SelectWingIdChangeEvent;

        // EnterTween depends on cg and UITweenData set here, so it needs Init to have run first.
        cg = GetComponent<CanvasGroup>();
        UITweenData = new UITweenData(transform);
    }

    private UITweenData UITweenData;

    public void EnterTween(float delay)
    {
        StartCoroutine(UpdateLayout(gameObject.GetComponent<RectTransform>(), delay));
    }

    public bool GetCombieState()
    {
        // Checks only the clip count, so, unlike the plane version, it is also true for a wing
        // above level -1 whose clip count equals maxClip.
        return clip == maxClip;
    }

    public bool GetUpgradeState()
    {
        return level > -1 && level < maxLevel;
    }

    IEnumerator UpdateLayout(RectTransform rect, float delay)
    {
        // Forces layout and waits a frame so the captured resting position reflects the built
        // layout.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        yield return new WaitForEndOfFrame();
        // Captured once, so later entrances slide back to the same resting spot.
        if (!UITweenData.isInit)
        {
            UITweenData.UpdateData();
            UITweenData.isInit = true;
        }

        cg.alpha = 0;
        // Offsets 800 units to the right with alpha 0, then returns and fades in over 0.32 seconds
        // after the delay.
        transform.localPosition = new Vector2(UITweenData.oriLocalPos.x + 800, UITweenData.oriLocalPos.y);

        {
            transform.DOLocalMoveX(UITweenData.oriLocalPos.x, 0.32f).SetDelay(delay).SetEase(Ease.OutBack);

            cg.DOFade(1, 0.32f).SetDelay(delay);
        }
        yield return new WaitForEndOfFrame();
    }

    private void SetData()
    {
        List<int> clipList = PlayerEquipData.Instance.GetWingClipList(wingId);
        clip = clipList.Count;
        level = PlayerEquipData.Instance.GetWingLevel(wingId);
        maxClip = EquipWingData.Instance.GetMaxClip(wingId);
        maxLevel = EquipWingData.Instance.GetMaxLevel(wingId);
        if (level == -1)
        {
            clipContent.SetActive(true);
            starContent.SetActive(false);
            // The fill fraction comes from float division, so 5 of 20 clips gives 0.25; a maxClip
            // of 0 gives NaN or infinity rather than an exception.
            progressBar.SetProgress(clip * 1.0f / maxClip);

            btnLock.SetActive(clip < maxClip);
            btnGet.SetActive(clip == maxClip);
            trackPoint.Show(clip == maxClip);
            btnUpgrade.SetActive(false);
            btnDetail.SetActive(false);

            clipText.gameObject.SetActive(false);
            clipText.text = clip + "/" + maxClip;
        }
        else
        {
            clipContent.SetActive(false);
            starContent.SetActive(true);
            for (int i = 0; i < starList.Count; i++)
            {
                // Lights stars with index below level, so level 3 lights stars 0 to 2.
                starList[i].SetActive(i < level);
            }

            btnLock.SetActive(false);
            btnGet.SetActive(false);
            btnUpgrade.SetActive(level < maxLevel);
            // Cost scales with the next level: base 40 at level 1 costs 80 jewels.
            int cost = EquipWingData.Instance.GetCost(wingId) * (level + 1);
            // The red dot needs both an upgrade left and enough jewels.
            trackPoint.Show(level < maxLevel && PlayerData.Instance.HasProp(PropType.Jewel, cost));
            btnDetail.SetActive(level == maxLevel);

            clipText.gameObject.SetActive(false);
        }
    }

    private void WingDataChangeEvent(int index)
    {
        // All items get every wing event; only the matching id redraws.
        if (wingId != index)
        {
            return;
        }
        SetData();
    }

    private void SelectWingIdChangeEvent(int index)
    {
        selectImage.SetActive(wingId == index);
        if (wingId == index)
        {
            // The selected wing scales to 1.05 while every other item returns to 1.
            transform.DOScale(Vector2.one * 1.05f, 0.2f);
        }
        else
        {
            transform.DOScale(Vector2.one, 0.2f);
        }
    }

    public void AddOnClick()
    {
        if (!BuildSetting.Instance.TestMode)
        {
            return;
        }
        // Test mode only; the int Random.Range excludes 4, adding 1 to 3 clips.
        PlayerEquipData.Instance.AddWingClip(wingId, Random.Range(1, 4));
    }

    public void GetOnClick()
    {
        HandPanel.Instance.Hide();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        EquipInfoPanel.Instance.InitData(EquipPageType.Wing, wingId);
        UIManager.Instance.ShowPanel(PanelType.EquipInfoPanel);

        // Adds one EquipGetCount to achievement checks on every press.
        AchievementCheckManager.Instance.Check(AchievementType.EquipGetCount, 1);
    }

    public void UpgradeOnClick()
    {
        HandPanel.Instance.Hide();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        EquipUpgradePanel.Instance.InitData(EquipPageType.Wing, wingId, false);
        UIManager.Instance.ShowPanel(PanelType.EquipUpgradePanel);
    }

    public void SelectOnClick()
    {
        // Pressing the selected wing deselects it, and unequips it if its level is above -1; no
        // click sound on this path.
        if (PlayerEquipData.Instance.SelectWingId == wingId)
        {
            PlayerEquipData.Instance.SelectWingId = 0;
            if (PlayerEquipData.Instance.GetWingLevel(wingId) > -1)
            {
                PlayerEquipData.Instance.WingId = 0;
            }
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            PlayerEquipData.Instance.SelectWingId = wingId;
            // Equips the wing only when its level is above -1; a level -1 wing is only selected.
            if (PlayerEquipData.Instance.GetWingLevel(wingId) > -1)
            {
                PlayerEquipData.Instance.WingId = wingId;
            }
            EquipmentMgr.Instance.SetEquipLinkEffect();
        }
    }
}
