/*
 * Shows a tips message on a panel, where InitData writes the given string into tipsTxt.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FreeToyTipsPanel : BasePanel
{
    public static FreeToyTipsPanel Instance;
    public TextMeshProUGUI tipsTxt;
    public override void Init()
    {
        base.Init();
        // Each Init overwrites Instance, so it refers to the last panel initialized.
        Instance = this;
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
    }
    public void InitData(string tips)
    {
        tipsTxt.text = tips;
    }
    public override void Show()
    {
        base.Show();
    }
}
