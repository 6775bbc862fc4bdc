/*
 * Shows a reward icon and count that fades in, slides down and destroys itself. Awake hides it,
 * InitData stores the delay and fills the texts, and Start runs every tween from that delay.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CashRewardPopItem : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Image iconImg;
    public TextMeshProUGUI countTxt;
    private float delay;
    void Awake()
    {
        canvasGroup.alpha = 0;
        transform.localPosition = Vector2.zero - new Vector2(0, 0);
    }

    void Start()
    {
        canvasGroup.DOFade(1, 0.1f).SetDelay(delay);
        // Drops 900 units over 1.1 seconds and then destroys the object, so the 3-second fade
        // below, which starts 0.7 seconds in, never finishes.
        transform.DOLocalMoveY(-900, 1.1f).OnComplete(() =>
        {
            Destroy(gameObject);

        }).SetDelay(delay);

        canvasGroup.DOFade(0, 3).SetDelay(delay + 0.7f);
    }

    public void InitData(PropType propType, int count, float delay = 0)
    {
        this.delay = delay;
        CashReward cashReward = CashTurnTableSetting.Instance.GetCurLoopCashReward(propType);
        iconImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, cashReward.iconName);
        iconImg.SetNativeSize();
        countTxt.text = count.ToString();
    }
  
}
