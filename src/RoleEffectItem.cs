/*
 * Shows one role effect bonus row: Init parses the effect name into RoleEffectType, picks its icon
 * and description, and Refresh shows the percentage bonus for the player's current role effect
 * level.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;


public class RoleEffectItem : MonoBehaviour
{
    public Image iconImage;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI addText;
    
    public void Init(string effectTypeStr)
    {
        RoleEffectType effectType = (RoleEffectType)System.Enum.Parse(typeof(RoleEffectType), effectTypeStr);
        
        string iconStr = string.Empty;
        string desc = string.Empty;
        // An effect type not listed below leaves the icon and description empty; Enum.Parse itself
        // throws for a name that is not a member.
        switch (effectType)
        {
            case RoleEffectType.AddEnergy:
                iconStr = "icon-jbjc";
                desc = "结算时获得能量币加成";
                break;
            case RoleEffectType.AddKill:
                iconStr = "icon-drjc";
                desc = "结算时击败敌人数量加成";
                break;
            case RoleEffectType.AddScore:
                iconStr = "icon-jfjc";
                desc = "结算时获得积分加成";
                break;
        }

        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconStr);
        iconImage.SetNativeSize();
        descText.text = desc;
        
        Refresh();
    }

    public void Refresh()
    {
        // Level 0 shows 0% without consulting RoleEffectData; the percentage depends only on the
        // level, so every effect type shows the same value.
        int percent = 0;
        if (PlayerData.Instance.RoleEffectLevel > 0)
        {
            percent = RoleEffectData.Instance.GetTotalValue(PlayerData.Instance.RoleEffectLevel);
        }
        
        addText.text = $"{percent}%";
    }
}
