using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备页面：飞机和机翼两个分页。Items are loaded once in Init, one per plane or wing id (1-based,
/// as many as PlayerEquipData keeps), and list index i holds id i + 1.
/// </summary>
public class EquipPage : BasePage
{
    public static EquipPage Instance;

    public PlanePage planePage;
    public WingPage wingPage;
    public GameObject planeRedDot;
    public GameObject wingRedDot;

    private List<PlaneItem> planeItemList = new List<PlaneItem>();
    private List<WingItem> wingItemList = new List<WingItem>();
    private EquipPageType curPageType = EquipPageType.Plane;

    public override void Init()
    {
        base.Init();
        Instance = this;
        planePage.Init();
        wingPage.Init();

        // The tab dots are the parents of the item dots, which the items register in Awake, so
        // they are registered before any item is loaded.
        SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(planeRedDot, TrackPointType.EquipPlanePageTap, TrackPointType.BottomEquip);
        SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(wingRedDot, TrackPointType.EquipWingPageTap, TrackPointType.BottomEquip);

        int planeCount = SingletonBase<PlayerEquipData>.Instance.equipData.planeList.Count;
        for (int i = 0; i < planeCount; i++)
        {
            GameObject item = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("PlaneItem");
            item.transform.SetParent(planePage.transform);
            PlaneItem planeItem = item.GetComponent<PlaneItem>();
            planeItem.Init(i + 1);
            planeItemList.Add(planeItem);
        }
        int wingCount = SingletonBase<PlayerEquipData>.Instance.equipData.wingList.Count;
        for (int i = 0; i < wingCount; i++)
        {
            GameObject item = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("WingItem");
            item.transform.SetParent(wingPage.transform);
            WingItem wingItem = item.GetComponent<WingItem>();
            wingItem.Init(i + 1);
            wingItemList.Add(wingItem);
        }
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Equip);
        ShowPage(curPageType);
    }

    /// <summary>
    /// Shows one tab and hides the other; the shown tab's items slide in one after another.
    /// </summary>
    public void ShowPage(EquipPageType pageType)
    {
        curPageType = pageType;
        if (pageType == EquipPageType.Plane)
        {
            wingPage.Hide();
            planePage.Show();
            for (int i = 0; i < planeItemList.Count; i++)
            {
                planeItemList[i].EnterTween(i * 0.05f);
            }
        }
        else
        {
            planePage.Hide();
            wingPage.Show();
            for (int i = 0; i < wingItemList.Count; i++)
            {
                wingItemList[i].EnterTween(i * 0.05f);
            }
        }
    }

    public void PlaneOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowPage(EquipPageType.Plane);
    }

    public void WingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowPage(EquipPageType.Wing);
    }

    /// <summary>
    /// The get button (combine) or upgrade button of the first item of that tab that can do it;
    /// null when none can.
    /// </summary>
    public GameObject GetHandBtn(bool isCombie, EquipPageType pageType)
    {
        if (pageType == EquipPageType.Plane)
        {
            for (int i = 0; i < planeItemList.Count; i++)
            {
                if (isCombie ? planeItemList[i].GetCombieState() : planeItemList[i].GetUpgradeState())
                {
                    return isCombie ? planeItemList[i].btnGet : planeItemList[i].btnUpgrade;
                }
            }
        }
        else
        {
            for (int i = 0; i < wingItemList.Count; i++)
            {
                if (isCombie ? wingItemList[i].GetCombieState() : wingItemList[i].GetUpgradeState())
                {
                    return isCombie ? wingItemList[i].btnGet : wingItemList[i].btnUpgrade;
                }
            }
        }
        return null;
    }

    public bool GetCombieState(EquipPageType pageType, int id)
    {
        if (pageType == EquipPageType.Plane)
        {
            return planeItemList[id - 1].GetCombieState();
        }
        return wingItemList[id - 1].GetCombieState();
    }

    public bool GetUpgradeState(EquipPageType pageType, int id)
    {
        if (pageType == EquipPageType.Plane)
        {
            return planeItemList[id - 1].GetUpgradeState();
        }
        return wingItemList[id - 1].GetUpgradeState();
    }
}
