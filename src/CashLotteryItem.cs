/*
 * Fills one reward-pool entry from a CashReward and the player's collected count, and scales it
 * out and in with DOTween: HideItem kills running tweens and collapses it to zero so that ShowAnim
 * can pop it back.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励池里的一项：图标、名称和集齐进度（已抽到的份数 / 需要的份数）。
/// </summary>
public class CashLotteryItem : MonoBehaviour
{
    public Image iconImg;
    public TextMeshProUGUI nameTxt;
    public Image progressImg;
    public TextMeshProUGUI progressTxt;

    public void InitData(CashReward cashReward)
    {
        iconImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, cashReward.iconName);
        iconImg.SetNativeSize();
        nameTxt.text = cashReward.titleName;
        int cur = SingletonBase<PlayerCashTurnTableData>.Instance.GetRewardProgressCount(cashReward.propType);
        int max = CashTurnTableSetting.Instance.GetCashRewardMaxCount(cashReward.propType);
        // With 3 of 10 collected this fills 0.3 and reads "3/10"; the 1f keeps integer division
        // from giving 0.
        progressImg.fillAmount = cur * 1f / max;
        progressTxt.text = string.Format("{0}/{1}", cur, max);
    }

    public void HideItem()
    {
        transform.DOKill();
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Pops in from zero after delay seconds.
    /// </summary>
    public void ShowAnim(float delay)
    {
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(delay);
    }
}
