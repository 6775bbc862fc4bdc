using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板管理：面板预制体第一次显示时加载，按层级放好并保存，之后只做显示/隐藏。
/// 打开的面板按打开顺序记录，最后打开的是当前面板。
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
    private Dictionary<PanelType, BasePanel> panelDic = new Dictionary<PanelType, BasePanel>();
    private List<PanelType> openPanelList = new List<PanelType>();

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
        BasePanel panel = GetPanel(panelType);
        if (panel == null)
        {
            return;
        }
        openPanelList.Remove(panelType);
        openPanelList.Add(panelType);
        panel.Show();
    }

    public void HidePanel(PanelType panelType)
    {
        BasePanel panel;
        if (!openPanelList.Contains(panelType) || !panelDic.TryGetValue(panelType, out panel))
        {
            return;
        }
        openPanelList.Remove(panelType);
        panel.Hide();
        panel.OnClosing();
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
        if (panelDic.TryGetValue(panelType, out panel) && panel != null)
        {
            return panel;
        }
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
