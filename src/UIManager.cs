/*
 * Loads every panel prefab from Resources on the first ShowPanel, parents each under the UI or
 * dialog layer object (created in Init when not assigned) and caches it by type, so later calls
 * only show and hide. openPanelList holds shown panels bottom to top, with UI-layer panels
 * inserted below the dialog-layer ones at its end, and its last entry is the current panel.
 * HidePanel hides a panel, calls OnClosing and, when it was on top, calls Resume on the new top.
 * Escape closes the top panel through its OnCloseClick only while isCanBack is set and that panel
 * is on the dialog layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板管理：第一次显示面板时加载所有面板预制体，按层级放好并保存，之后只做显示/隐藏。
/// 打开的面板按打开顺序记录(对话框层在UI层之上)，最上面的是当前面板。
/// </summary>
public class UIManager : MonoSingletonBase<UIManager>
{
    /// <summary>
    /// 面板层级配置，未配置的面板放在对话框层
    /// </summary>
    public List<UIPanelStruct> panelStructList = new List<UIPanelStruct>()
    {
        new UIPanelStruct() { panelType = PanelType.HomePanel, layerType = PanelLayerType.UI },
        new UIPanelStruct() { panelType = PanelType.GameUIPanel, layerType = PanelLayerType.UI },
    };
    public Transform uiLayer;
    public Transform dialogLayer;

    /// <summary>
    /// 返回键是否可以关闭当前对话框
    /// </summary>
    public bool isCanBack = true;

    private GraphicRaycaster graphicRaycaster;
    /// <summary>
    /// Instantiated panels by type; entries stay after HidePanel, so each panel is built once while
    /// its object lives.
    /// </summary>
    private Dictionary<PanelType, BasePanel> panelDic = new Dictionary<PanelType, BasePanel>();
    /// <summary>
    /// Shown panels, bottom to top; ShowPanel removes before inserting, so each type appears at
    /// most once.
    /// </summary>
    private List<PanelType> openPanelList = new List<PanelType>();
    /// <summary>
    /// Set before the loading loop, so LoadAllPanels runs only once.
    /// </summary>
    private bool isLoadAll;

    /// <summary>
    /// 当前(最上面)打开的面板，没有打开的面板时为None
    /// </summary>
    public PanelType CurPanelType
    {
        get { return openPanelList.Count > 0 ? openPanelList[openPanelList.Count - 1] : PanelType.None; }
    }

    /// <summary>
    /// 打开的面板，按打开顺序
    /// </summary>
    public IReadOnlyList<PanelType> OpenPanels
    {
        get { return openPanelList; }
    }

    private void Awake()
    {
        graphicRaycaster = GetComponent<GraphicRaycaster>();
        if (graphicRaycaster == null)
        {
            graphicRaycaster = gameObject.AddComponent<GraphicRaycaster>();
        }
    }

    public override void Init()
    {
        if (uiLayer == null)
        {
            uiLayer = CreateLayer("UI");
        }
        if (dialogLayer == null)
        {
            dialogLayer = CreateLayer("Dialog");
        }
    }

    /// <summary>
    /// 面板的Instance在第一次显示前就被调用(如RewardPanel.Instance.InitData)，所以第一次显示面板时
    /// (各管理器都已初始化)加载所有面板并隐藏
    /// </summary>
    private void LoadAllPanels()
    {
        isLoadAll = true;
        // Enum values without a BasePanel subclass of the same name (such as None) are skipped; a
        // bare type name only resolves within this assembly or the core library.
        foreach (PanelType panelType in System.Enum.GetValues(typeof(PanelType)))
        {
            System.Type type = System.Type.GetType(panelType.ToString());
            if (type != null && type.IsSubclassOf(typeof(BasePanel)) && !panelDic.ContainsKey(panelType))
            {
                GetPanel(panelType).gameObject.SetActive(false);
            }
        }
    }

    private Transform CreateLayer(string layerName)
    {
        Transform layer = new GameObject(layerName).transform;
        layer.SetParent(transform, false);
        return layer;
    }

    private void Update()
    {
        // 返回键关闭最上面的对话框
        if (isCanBack && Input.GetKeyDown(KeyCode.Escape) && GetLayerType(CurPanelType) == PanelLayerType.Dialog)
        {
            panelDic[CurPanelType].OnCloseClick();
        }
    }

    public void ShowPanel(PanelType panelType)
    {
        if (!isLoadAll)
        {
            LoadAllPanels();
        }
        BasePanel panel = GetPanel(panelType);
        if (panel == null)
        {
            return;
        }
        openPanelList.Remove(panelType);
        // 对话框层在UI层之上：UI层的面板排在已打开的对话框之下
        int index = openPanelList.Count;
        // Example: with [HomePanel, dialog A, dialog B] open, showing GameUIPanel starts at index
        // 3 and steps down to 1, giving [HomePanel, GameUIPanel, A, B], so B stays current; a
        // dialog-layer panel always goes last.
        while (GetLayerType(panelType) != PanelLayerType.Dialog && index > 0 && GetLayerType(openPanelList[index - 1]) == PanelLayerType.Dialog)
        {
            index--;
        }
        openPanelList.Insert(index, panelType);
        panel.Show();
    }

    public void HidePanel(PanelType panelType)
    {
        BasePanel panel;
        if (!openPanelList.Contains(panelType) || !panelDic.TryGetValue(panelType, out panel))
        {
            return;
        }
        // Read before the removal, which changes CurPanelType.
        bool isTop = CurPanelType == panelType;
        openPanelList.Remove(panelType);
        panel.Hide();
        panel.OnClosing();
        // 关闭最上面的面板后，回到下面的面板时调用它的Resume
        if (isTop && openPanelList.Count > 0)
        {
            // Closing a panel below the top leaves the top panel without a Resume call.
            panelDic[CurPanelType].Resume();
        }
    }

    /// <summary>
    /// 开关整个UI的点击
    /// </summary>
    public void SetGraphicRaycasterState(bool state)
    {
        graphicRaycaster.enabled = state;
    }

    private BasePanel GetPanel(PanelType panelType)
    {
        BasePanel panel;
        // The null check also catches a cached panel whose object was destroyed, which is then
        // loaded again.
        if (panelDic.TryGetValue(panelType, out panel) && panel != null)
        {
            return panel;
        }
        // The path is the enum name under UI/Panel, e.g. UI/Panel/HomePanel.
        GameObject prefab = Resources.Load<GameObject>("UI/Panel/" + panelType);
        panel = prefab == null ? null : Instantiate(prefab, GetLayer(panelType)).GetComponent<BasePanel>();
        if (panel == null)
        {
            Debug.LogError(panelType + " panel is Not exist in resources");
            return null;
        }
        panel.gameObject.name = panelType.ToString();
        panel.panelType = panelType;
        panelDic[panelType] = panel;
        panel.Init();
        return panel;
    }

    private PanelLayerType GetLayerType(PanelType panelType)
    {
        if (panelType == PanelType.None)
        {
            // None means no panel is open, so the Escape check in Update fails and GetLayer falls
            // back to this transform.
            return PanelLayerType.None;
        }
        for (int i = 0; i < panelStructList.Count; i++)
        {
            if (panelStructList[i].panelType == panelType)
            {
                return panelStructList[i].layerType;
            }
        }
        return PanelLayerType.Dialog;
    }

    private Transform GetLayer(PanelType panelType)
    {
        switch (GetLayerType(panelType))
        {
            case PanelLayerType.UI:
                return uiLayer;
            case PanelLayerType.Dialog:
                return dialogLayer;
            default:
                return transform;
        }
    }
}
