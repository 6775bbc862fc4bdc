/*
 * Shows one plane in the equipment list and keeps it in step with PlayerEquipData. Init stores the
 * plane id, fills the name and icon, draws state through SetData and subscribes to clip, level and
 * selection events; the data handlers redraw only when the event's id matches. While the plane's
 * level is -1, the item shows clip progress with lock or get buttons; otherwise it shows stars and
 * upgrade or detail buttons. EnterTween slides the item in from the right once layout has settled.
 * The click handlers open the info or upgrade panels, or change the selected and equipped plane.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlaneItem : MonoBehaviour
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
    /// Cached by SetData; the state checks below read these copies, so they are current only after
    /// SetData has run.
    /// </summary>
    private int planeId;
    private int clip;
    private int level;
    private int maxClip;
    private int maxLevel;

    public GameObject redDot;
    //当前红点功能

    public TrackPoint trackPoint;

    /// <summary>
    /// Reruns Init with the stored id, which redraws everything and creates a new UITweenData.
    /// </summary>
    public void Refresh()
    {
        Init(planeId);
    }

    private void Awake()
    {
        // Awake must run before Init because SetData writes to trackPoint; an item that has never
        // been active has not had Awake called.
        trackPoint = TrackPointMgr.Instance.RegistTrackPoint(redDot, TrackPointType.EquipPlaneItem, TrackPointType.EquipPlanePageTap);
    }

    private void OnDestroy()
    {
        // PlayerEquipData outlives the item, so without these removals it would keep calling
        // handlers on a destroyed object.
        PlayerEquipData.Instance.PlaneClipChange -= PlaneDataChangeEvent;
        PlayerEquipData.Instance.PlaneLevelChange -= PlaneDataChangeEvent;
        PlayerEquipData.Instance.SelectPlaneIdChange -= SelectPlaneIdChangeEvent;
    }

    public void Init(int index)
    {
        planeId = index;
        nameText.text = EquipPlaneData.Instance.GetName(index);
        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, EquipPlaneData.Instance.GetImg(index));
        iconImage.SetNativeSize();

        selectImage.SetActive(PlayerEquipData.Instance.PlaneId == planeId);

        SetData();

        // Handlers are removed before being added, so repeated Init or Refresh keeps one
        // subscription each.
        PlayerEquipData.Instance.PlaneClipChange -= PlaneDataChangeEvent;
        PlayerEquipData.Instance.PlaneLevelChange -= PlaneDataChangeEvent;
        PlayerEquipData.Instance.SelectPlaneIdChange -= SelectPlaneIdChangeEvent;
        PlayerEquipData.Instance.PlaneClipChange += PlaneDataChangeEvent;
        PlayerEquipData.Instance.PlaneLevelChange += PlaneDataChangeEvent;
        PlayerEquipData.Instance.SelectPlaneIdChange += SelectPlaneIdChangeEvent;

        // cg and UITweenData are created here, so EnterTween must not be called before Init.
        cg = GetComponent<CanvasGroup>();
        UITweenData = new UITweenData(transform);
    }

    private UITweenData UITweenData;

    public void EnterTween(float delay)
    {
        StartCoroutine(UpdateLayout(gameObject.GetComponent<RectTransform>(), delay));
    }

    IEnumerator UpdateLayout(RectTransform rect, float delay)
    {
        // Layout is rebuilt and a frame passes, so the position captured below is the final
        // laid-out one.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        yield return new WaitForEndOfFrame();
        // The resting position is captured only once per UITweenData, so repeated entrances return
        // to the same spot rather than to a mid-tween position.
        if (!UITweenData.isInit)
        {
            UITweenData.UpdateData();
            UITweenData.isInit = true;
        }

        cg.alpha = 0;
        // Starts 800 units to the right and transparent, then moves back and fades in over 0.32
        // seconds after the delay; OutBack overshoots slightly before settling.
        transform.localPosition = new Vector2(UITweenData.oriLocalPos.x + 800, UITweenData.oriLocalPos.y);

        {
            transform.DOLocalMoveX(UITweenData.oriLocalPos.x, 0.32f).SetDelay(delay).SetEase(Ease.OutBack);

            cg.DOFade(1, 0.32f).SetDelay(delay);
        }
        yield return new WaitForEndOfFrame();
    }

    public bool GetCombieState()
    {
        // True only for a level -1 plane with every clip collected, for example 10 of 10.
        return level == -1 && clip == maxClip;
    }
    public bool GetUpgradeState()
    {
        return level > -1 && level < maxLevel;
    }

    private void SetData()
    {
        List<int> clipList = PlayerEquipData.Instance.GetPlaneClipList(planeId);
        clip = clipList.Count;
        level = PlayerEquipData.Instance.GetPlaneLevel(planeId);
        maxClip = EquipPlaneData.Instance.GetMaxClip(planeId);
        maxLevel = EquipPlaneData.Instance.GetMaxLevel(planeId);
        if (level == -1)
        {
            clipContent.SetActive(true);
            starContent.SetActive(false);
            // Float division gives the fill fraction, so 3 of 10 clips sets 0.3; a maxClip of 0
            // yields NaN or infinity instead of throwing.
            progressBar.SetProgress(clip * 1.0f / maxClip);

            btnLock.SetActive(clip < maxClip);
            btnGet.SetActive(clip == maxClip);
            trackPoint.Show(GetCombieState());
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
                // Star i is lit when i < level, so level 2 lights the first two stars.
                starList[i].SetActive(i < level);
            }

            btnLock.SetActive(false);
            btnGet.SetActive(false);
            btnUpgrade.SetActive(level < maxLevel);
            // Upgrade cost grows linearly with level: a base cost of 50 at level 2 needs 150
            // jewels.
            int cost = EquipPlaneData.Instance.GetCost(planeId) * (level + 1);
            // The red dot shows only when an upgrade is possible and affordable.
            trackPoint.Show(level < maxLevel && PlayerData.Instance.HasProp(PropType.Jewel, cost));
            btnDetail.SetActive(level == maxLevel);

            clipText.gameObject.SetActive(false);
        }
    }

    private void PlaneDataChangeEvent(int index)
    {
        // Every item receives every plane event, so other planes' ids are ignored.
        if (planeId != index)
        {
            return;
        }
        SetData();
    }

    private void SelectPlaneIdChangeEvent(int index)
    {
        selectImage.SetActive(planeId == index);
        if (planeId == index)
        {
            // Each item hears every selection change, so the chosen one grows to 1.05 and all the
            // others tween back to 1.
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
        // Works only in test mode; Random.Range with int bounds excludes the upper bound, so 1 to
        // 3 clips are added.
        PlayerEquipData.Instance.AddPlaneClip(planeId, Random.Range(1, 4));
    }

    public void GetOnClick()
    {
        HandPanel.Instance.Hide();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        EquipInfoPanel.Instance.InitData(EquipPageType.Plane, planeId);
        UIManager.Instance.ShowPanel(PanelType.EquipInfoPanel);

        // Counts one EquipGetCount toward achievements each time this button is pressed.
        AchievementCheckManager.Instance.Check(AchievementType.EquipGetCount, 1);
    }

    public void UpgradeOnClick()
    {
        HandPanel.Instance.Hide();
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        EquipUpgradePanel.Instance.InitData(EquipPageType.Plane, planeId, false);
        UIManager.Instance.ShowPanel(PanelType.EquipUpgradePanel);
    }

    public void SelectOnClick()
    {
        // Clicking the selected plane clears the selection, and also clears the equipped plane if
        // this plane's level is above -1; this path plays no click sound.
        if (PlayerEquipData.Instance.SelectPlaneId == planeId)
        {
            PlayerEquipData.Instance.SelectPlaneId = 0;
            if (PlayerEquipData.Instance.GetPlaneLevel(planeId) > -1)
            {
                PlayerEquipData.Instance.PlaneId = 0;
            }
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            PlayerEquipData.Instance.SelectPlaneId = planeId;
            // A level -1 plane can be selected but is equipped only once its level is above -1.
            if (PlayerEquipData.Instance.GetPlaneLevel(planeId) > -1)
            {
                PlayerEquipData.Instance.PlaneId = planeId;
            }

            EquipmentMgr.Instance.SetEquipLinkEffect();
        }
    }
}
