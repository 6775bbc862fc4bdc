/*
 * Draws one reward slot: an icon, a background frame, and optional count and name labels. One Init
 * takes sprite names directly. The other looks up the icon and name by prop id, picks the frame
 * from the prop type, and scales the icon by type and panel. RewardQueue holds one queued prop id
 * and count for RewardPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardItem : MonoBehaviour
{
    public Image bgImage;
    public Image iconImage;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI nameText;

    /// <summary>
    /// The icon scale is reset to 1 because the other overload may have shrunk this reused slot.
    /// </summary>
    public void Init(string iconName, string bgName, string propName, int count)
    {
        this.iconImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        this.iconImage.SetNativeSize();
        this.bgImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgName);

        // Some slot prefabs leave out the count or name label, so a null label is skipped.
        if (this.countText != null)
        {
            this.countText.text = count.ToString();
        }

        if (this.nameText != null)
        {
            this.nameText.text = propName;
        }

        this.iconImage.transform.localScale = Vector2.one;
    }
    
    public void Init(int propId, int propCount, PanelType panelType = PanelType.None)
    {
        string iconName =  SingletonBase<PropTypeData>.Instance.GetIconName(propId);
        iconImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        iconImage.SetNativeSize();

        // The prop id is cast to PropType to choose the frame. Jewel and Capsule share one frame,
        // and unlisted types use the default.
        PropType type = (PropType) propId;
        string bgName = "bg-daoju-lan";
        switch (type)
        {
            case PropType.Model:
                bgName = "wj-zikuang";
                break;
            case PropType.CardA:
                bgName = "wj-lvkuang";
                break;
            case PropType.CardB:
                bgName = "wj-lankuang";
                break;
            case PropType.Jewel:
            case PropType.Capsule:
                bgName = "bg-daoju-huang";
                break;
            default :
                bgName = "bg-daoju-lan";
                break;
        }
        bgImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgName);
        
        if (this.countText != null)
        {
            this.countText.text = propCount.ToString();
        }

        if (this.nameText != null)
        {
            this.nameText.text = SingletonBase<PropTypeData>.Instance.GetName(propId);
        }
        
        // The five power-up types are drawn at 0.7 scale. ShopPanel then halves the icon again,
        // for example 0.7 becomes 0.35 and 1 becomes 0.5.
        switch (type)
        {
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
            case PropType.DoubleScore:
                this.iconImage.transform.localScale = Vector2.one * 0.7f;
                break;
            default:
                this.iconImage.transform.localScale = Vector2.one;
                break;
        }

        if (panelType == PanelType.ShopPanel)
        {
            iconImage.transform.localScale *= 0.5f;
            return;
        }

    }
}

/// <summary>
/// Despite the names, each field is a single int: one prop id and its count.
/// </summary>
public class RewardQueue
{
    public int propTypeArr;

    public int propCountArr;

    public RewardQueue(int propTypeArr,int propCountArr)
    {
        this.propTypeArr = propTypeArr;
        this.propCountArr = propCountArr;
    }
}
