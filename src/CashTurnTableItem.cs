/*
 * Shows one wheel slot's prize: its atlas icon at native size and its count written as "x5" for a
 * count of 5.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 现金转盘上的一格奖励
/// </summary>
public class CashTurnTableItem : MonoBehaviour
{
    public Image iconImg;
    public TextMeshProUGUI countTxt;

    public void InitData(CashReward cashReward)
    {
        iconImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, cashReward.iconName);
        iconImg.SetNativeSize();
        countTxt.text = "x" + cashReward.count;
    }
}
