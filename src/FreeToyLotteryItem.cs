/*
 * Displays one lottery result: for a toy it shows the background, icon, title strip and "name x
 * count"; for type None it shows the no-reward view instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>/// 
/// 中奖的玩具UI
/// </summary>
public class FreeToyLotteryItem : MonoBehaviour
{
    /// <summary>
    /// 玩具图标
    /// </summary>
    public Image icon;
    /// <summary>
    /// 玩具数量
    /// </summary>
    public TextMeshProUGUI nameTxt;
    /// <summary>
    /// 光带
    /// </summary>
    public GameObject lightImg;
    /// <summary>
    /// 没有抽上玩具的哈哈
    /// </summary>
    public GameObject noRewardGo;
    public GameObject rewardGo;
    public Image rewardBg;
    public Image titleBg;

    /// <summary>
    /// Display config looked up by the lottery's toy type; it supplies the background, title art,
    /// name and type.
    /// </summary>
    private FreeToy toysSetting;
    private FreeToyLottery lotterySetting;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="setting"></param>
    public void Init(FreeToyLottery setting)
    {
        lotterySetting = setting;
        // Looked up even for an invalid type; it is only used inside the branch that excludes
        // None.
        toysSetting = FreeToySetting.Instance.GetFreeToy(setting.freeToyType);
        // Both views are hidden first so that only the one chosen below ends up visible.
        rewardGo.gameObject.SetActive(false);
        noRewardGo.gameObject.SetActive(false);
        if (lotterySetting.freeToyType != FreeToyType.None)
        {
            string iconName = toysSetting.bgName;
            rewardBg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
            string iconName1 = lotterySetting.icon;
            icon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName1);
            icon.SetNativeSize();

            string titleBgName = toysSetting.titleBg;
            titleBg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, titleBgName);
            // Adjusts the title strip per toy type: offsetMin.x and offsetMax.x set its left and
            // right insets, and Model sits higher with wider insets; any other type leaves the
            // rect as it was.
            switch (toysSetting.freeToyType)
            {
                case FreeToyType.CardA:
                case FreeToyType.CardB:
                    titleBg.rectTransform.anchoredPosition = new Vector2(titleBg.rectTransform.anchoredPosition.x, 5.7f);
                    titleBg.rectTransform.offsetMin = new Vector2(4.56f, titleBg.rectTransform.offsetMin.y);
                    titleBg.rectTransform.offsetMax = new Vector2(-4.56f, titleBg.rectTransform.offsetMax.y);
                    break;
                case FreeToyType.Model:
                    titleBg.rectTransform.anchoredPosition = new Vector2(titleBg.rectTransform.anchoredPosition.x, 11);
                    titleBg.rectTransform.offsetMin = new Vector2(11.96f, titleBg.rectTransform.offsetMin.y);
                    titleBg.rectTransform.offsetMax = new Vector2(-13.08f, titleBg.rectTransform.offsetMax.y);
                    break;
            }
            rewardGo.gameObject.SetActive(true);
            // For example, a count of 3 gives the toy's name followed by "x3".
            nameTxt.text = string.Format("{0}x{1}", toysSetting.name, lotterySetting.count);
        }
        else
        {
            noRewardGo.gameObject.SetActive(true);
        }
    }
}
