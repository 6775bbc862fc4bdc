/*
 * Draws the seven-day sign-in calendar and reacts to sign-ins. SignWeekPanel reads this week's
 * configs from SignWeekSetting using the player's weekId, then gives each in-scene SignWeekItem
 * its 1-based day number, config and the shared SignWeekDataParam. Each item resets its visuals
 * and chooses one of three looks: can sign now, already signed, or not yet reached. Clicking asks
 * SignWeekMgr to sign. The result comes back through onSignCallBack, which redraws the items,
 * updates the red dot, grants the prop and opens RewardPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignWeekItem : MonoBehaviour
{
    public Color normalColor;
    public Color canGetColor;
    public GameObject ItemBlueBg;
    public GameObject ItemYellowBg;
    public GameObject ItemGreyBg;
    public Image BlueShadowImg;
    public Image YellowShadowImg;
    public List<string> dayStr = new List<string>() { "第一天", "第二天", "第三天", "第四天", "第五天", "第六天", "第七天" };
    public TMPro.TextMeshProUGUI dayTxt;
    public TMPro.TextMeshProUGUI itemTipTxt;
    public Image itemImg;
    private SignWeekDataParam signWeekDataParam;
    private SignWeekSettingStruct signWeekSetting;

    public GameObject lastDayEff;
    private const int iconWidth = 200;
    private int dayId;
    /// <summary>
    /// dayId is 1-based (1 to 7). It is passed to CanSign and HasSign as-is and lowered by 1 only
    /// to pick the day label.
    /// </summary>
    public void Init(int dayId, SignWeekSettingStruct signWeekSetting, SignWeekDataParam signWeekDataParam)
    {
        this.dayId = dayId;
        this.signWeekSetting = signWeekSetting;
        this.signWeekDataParam = signWeekDataParam;
        var propType = (int)signWeekSetting.propType;
        itemTipTxt.text = SingletonBase<PropTypeData>.Instance.GetName(propType) + " x" + signWeekSetting.awardCount;

        var iconName = SingletonBase<PropTypeData>.Instance.GetIconName(propType);

        // A config icon name takes priority over the prop type's default icon and is drawn at 0.94
        // scale.
        if (!string.IsNullOrEmpty(signWeekSetting.iconName))
        {
            itemImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, signWeekSetting.iconName);
            itemImg.transform.localScale = Vector2.one * 0.94f;//ICON 本身
        }
        else
        {
            itemImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        }
        // 根据原始大小比例缩放

        itemImg.SetNativeSize();

        // Building the colour from r, g and b alone gives it full alpha, whatever alpha the
        // inspector colour has.
        dayTxt.color = new Color(normalColor.r, normalColor.g, normalColor.b);
        dayTxt.text = GetDayStr(dayId - 1);
        // Every background, shadow and the day-7 effect is switched off first, so calling Init
        // again on the same item leaves only the state chosen below.
        ItemBlueBg.SetActive(false);
        ItemYellowBg.SetActive(false);
        ItemGreyBg.SetActive(false);

        SetShadowActive(BlueShadowImg, false);
        SetShadowActive(YellowShadowImg, false);

        if (dayId == 7 && lastDayEff != null)
        {
            lastDayEff.SetActive(false);
        }

        //黄色背景
        if (signWeekDataParam.CanSign(dayId))
        {
            dayTxt.color = new Color(canGetColor.r, canGetColor.g, canGetColor.b);
            ItemYellowBg.SetActive(true);
            SetShadowActive(YellowShadowImg, true);
        }
        //蓝色背景+灰色背景
        else if (signWeekDataParam.HasSign(this.dayId))
        {
            ItemBlueBg.SetActive(true);
            ItemGreyBg.SetActive(true);
            SetShadowActive(BlueShadowImg, true);
        }
        //蓝色背景
        else
        {
            ItemBlueBg.SetActive(true);
            SetShadowActive(BlueShadowImg, true);
            // The last-day effect appears only on day 7 while it is still unreached, not while it
            // can be signed or after it has been signed.
            if (dayId == 7 && lastDayEff != null)
            {
                lastDayEff.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 显示/关闭阴影
    /// </summary>
    /// <param name="shadowImg"></param>
    /// <param name="active"></param>
    private void SetShadowActive(Image shadowImg, bool active)
    {
        if (shadowImg != null)
        {
            // The shadow's width scales with the icon against a 200-unit reference, and it drops
            // below the icon by 30% of the icon's height. For example, a 300x200 icon gives a
            // scale of 1.5, so a 120-wide shadow becomes 180 wide and sits 60 units below the
            // icon.
            var widthScale = this.itemImg.rectTransform.rect.width / iconWidth;
            var posYOffsetScale = this.itemImg.rectTransform.rect.height * 0.3f;
            shadowImg.gameObject.SetActive(active);
            // Native size is restored before scaling, so repeated Init calls do not compound the
            // width.
            shadowImg.SetNativeSize();
            shadowImg.rectTransform.sizeDelta = new Vector2(widthScale * shadowImg.rectTransform.sizeDelta.x, shadowImg.rectTransform.sizeDelta.y);
            shadowImg.rectTransform.localPosition = new Vector2(itemImg.rectTransform.localPosition.x, itemImg.rectTransform.localPosition.y - posYOffsetScale);
        }
    }

    private string GetDayStr(int dayId)
    {
        // Out-of-range indexes, such as an eighth day, give an empty label instead of throwing.
        if (dayId >= 0 && dayId < dayStr.Count)
        {
            return dayStr[dayId];
        }
        return string.Empty;
    }


}

public class SignWeekPanel : BasePanel
{
    private SignWeekDataParam signWeekDataParam;
    private SignWeekSetting signWeekSetting;
    public List<SignWeekItem> signWeekItems = new List<SignWeekItem>();
    public override void Init()
    {
        base.Init();
        signWeekDataParam = SingletonBase<PlayerSignWeekData>.Instance.signWeekDataParam;
        signWeekSetting = SignWeekSetting.Instance;
        // Configs are looked up by the player's weekId. signWeekItems must have at least as many
        // entries as there are configs, and null slots are skipped.
        var weekSettingStructs = SignWeekSetting.Instance.GetSignWeekSettings(signWeekDataParam.weekId);
        // The handler is subscribed once here and runs for every successful sign made through
        // SignWeekMgr.
        MonoSingletonBase<SignWeekMgr>.Instance.onSignCallBack += Instance_OnSignCallBack;
        //预设を削除 Scene内のを使う
        for (int i = 0; i < weekSettingStructs.Count; i++)
        {
            if (signWeekItems[i]!=null)
            {
                signWeekItems[i].Init(i + 1, weekSettingStructs[i], signWeekDataParam);
            }
            
        }
    }

    private void Instance_OnSignCallBack(SignWeekSettingStruct? signWeekSettingStruct)
    {
        //签到之后数据变更成功，通知调用者刷新相关数据
        Refresh();
        // The red dot is recomputed after the sign, so it stays lit only if another day can still
        // be signed.
        SingletonMonoBehaviour<TrackPointMgr>.Instance.SetTrackPoint(TrackPointType.SignRedDot, SingletonBase<PlayerSignWeekData>.Instance.signWeekDataParam.CanSign());
        SingletonBase<PlayerData>.Instance.AddPropNum(signWeekSettingStruct.Value.propType, signWeekSettingStruct.Value.awardCount);
        // RewardPanel gets its data before ShowPanel opens it, so it shows the prop just granted.
        RewardPanel.Instance.InitData((int)signWeekSettingStruct.Value.propType, signWeekSettingStruct.Value.awardCount);
        UIManager.Instance.ShowPanel(PanelType.RewardPanel);
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Sign);
        // CheckAll runs before Refresh, so the items are drawn from the data as it stands after
        // that check.
        MonoSingletonBase<SignWeekMgr>.Instance.CheckAll();
        Refresh();
    }

    public void Refresh()
    {
        var weekSettingStructs = SignWeekSetting.Instance.GetSignWeekSettings(signWeekDataParam.weekId);
        for (int i = 0; i < weekSettingStructs.Count; i++)
        {
            if (signWeekItems[i] != null)
            {
                signWeekItems[i].Init(i + 1, weekSettingStructs[i], signWeekDataParam);
            }

        }
    }

    public void OnClick()
    {
        // This only requests the sign. The items update when SignWeekMgr raises onSignCallBack.
        MonoSingletonBase<SignWeekMgr>.Instance.OnSign();
    }
}
