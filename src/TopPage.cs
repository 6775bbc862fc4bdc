/*
 * Top bar that shows the energy, crystal and jewel counts. Init fills them from PlayerData, and
 * PlayerData's change events keep them current by passing the new total. The resource buttons open
 * TipsPanel for that resource, and the shop and settings buttons open their own panels.
 */
using UnityEngine;
using TMPro;

public class TopPage : BasePage
{
    public static TopPage Instance;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI crystalText;
    public TextMeshProUGUI jewelText;


    public override void Init()
    {
        Instance = this;
        energyText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy).ToString();
        crystalText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Crystal).ToString();
        jewelText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Jewel).ToString();

        // The handlers are added here and not removed anywhere in this class, so the labels follow
        // PlayerData for the page's lifetime.
        SingletonBase<PlayerData>.Instance.EnergyChange += EnergyChangeEvent;
        SingletonBase<PlayerData>.Instance.CrystalChange += CrystalChangeEvent;
        SingletonBase<PlayerData>.Instance.JewelChange += JewelChangeEvent;
    }

    private void EnergyChangeEvent(int num)
    {
        energyText.text = num.ToString();
    }

    private void CrystalChangeEvent(int num)
    {
        crystalText.text = num.ToString();
    }

    private void JewelChangeEvent(int num)
    {
        jewelText.text = num.ToString();
    }



    public void EnergyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // In test mode a click also grants 10000 of the resource before the tips panel opens, and
        // the change event then updates the label.
        if (BuildSetting.Instance.TestMode)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, 10000);
        }
        // InitData must run before ShowPanel so that the tips panel shows the right resource.
        TipsPanel.Instance.InitData(PropType.Energy);
        UIManager.Instance.ShowPanel(PanelType.TipsPanel);
    }
    public void CrystalOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (BuildSetting.Instance.TestMode)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Crystal, 10000);
        }
        TipsPanel.Instance.InitData(PropType.Crystal);
        UIManager.Instance.ShowPanel(PanelType.TipsPanel);
    }
    public void JewelOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (BuildSetting.Instance.TestMode)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Jewel, 10000);
        }
        TipsPanel.Instance.InitData(PropType.Jewel);
        UIManager.Instance.ShowPanel(PanelType.TipsPanel);
    }
    public void ShopOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.ShopPanel);
    }

    public void SettingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.SettingPanel);
    }
}
