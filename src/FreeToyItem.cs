/*
 * Displays one entry in a free-toy exchange list: the toy's name, artwork and fragment progress,
 * taken from FreeToySetting at its index and from the player's stored count. Init stores the index
 * and calls Refresh, which sets freeToySetting for later clicks. OnExchangeBtnClick compares
 * progress with the required count; on success it deducts the count and refreshes, otherwise it
 * opens a tips panel. ShowAnim slides and fades the card in after its layout settles.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FreeToyItem : MonoBehaviour
{
    /// <summary>
    /// 图片底图
    /// </summary>
    public Image iconBg;
    /// <summary>
    /// 图标
    /// </summary>
    public Image icon;
    /// <summary>
    /// 玩具名字
    /// </summary>
    public TextMeshProUGUI nameTxt;
    /// <summary>
    /// 碎片数量
    /// </summary>
    public TextMeshProUGUI countTxt;
    /// <summary>
    /// Position in FreeToySetting.Instance.freeToys; set by Init and re-read by every Refresh.
    /// </summary>
    private int index;
    private FreeToy freeToySetting;
    private UITweenData tweenData;
    public CanvasGroup canvasGroup;

    private void Awake()
    {
        tweenData = new UITweenData(transform);
    }

    /// <summary>
    /// Alpha 0 keeps the card's layout space while making it invisible until ShowAnim fades it back
    /// in.
    /// </summary>
    public void HideItem()
    {
        canvasGroup.alpha = 0;
    }
    /// <summary>
    /// Coroutines cannot start on an inactive GameObject, so inactive cards are skipped.
    /// </summary>
    public void ShowAnim(float delay)
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(UpdateLayout(gameObject.GetComponent<RectTransform>(), delay));
        }
    }

    IEnumerator UpdateLayout(RectTransform rect, float delay)
    {
        // The rebuild plus the end-of-frame wait let the layout group place the card before its
        // resting position is recorded.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        yield return new WaitForEndOfFrame();
        // The resting position is recorded only once, so later calls always animate back to that
        // same spot.
        if (!tweenData.isInit)
        {
            tweenData.UpdateData();
            tweenData.isInit = true;
        }
        canvasGroup.alpha = 0;
        // The card starts 400 units below its resting spot and rises over 0.26s while fading in
        // over 0.23s, both after the given delay.
        transform.localPosition = new Vector2(tweenData.oriLocalPos.x, tweenData.oriLocalPos.y - 400);
        transform.DOLocalMoveY(tweenData.oriLocalPos.y, 0.26f).SetEase(Ease.OutSine).SetDelay(delay);
        canvasGroup.DOFade(1, 0.23f).SetDelay(delay);
        yield return new WaitForEndOfFrame();
    }
    public void OnExchangeBtnClick()//领取
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Exchange_Click);
        int progressCount = freeToySetting.count;
        FreeToyType type = freeToySetting.freeToyType;
        int progress = SingletonBase<PlayerFreeToyData>.Instance.GetToyProgressCount(type);
        countTxt.text = progress + "/" + progressCount;
        // For example, progress 12 with a required count of 10 passes; the data is asked to reduce
        // it by 10, and Refresh shows the new count.
        if (progress >= progressCount)//收集成功
        {
            switch (freeToySetting.freeToyType)
            {
                case FreeToyType.CardA:
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Toy1Finish);
                    break;
                case FreeToyType.CardB:
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Toy2Finish);
                    break;
                case FreeToyType.Model:
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Toy3Finish);
                    break;
                default:
                    break;
            }
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Exchange_Success);
            SingletonBase<PlayerFreeToyData>.Instance.ReduceToyPregressCount(type, progressCount);// 兑换成功了，需要扣除碎片
            Refresh();//刷新一下界面吧
        }
        else//碎片不足
        {
            // In test mode a contact message is shown instead of the remaining count.
            if (BuildSetting.Instance.TestMode)//测试模式下才显示
            {
                FreeToyTipsPanel.Instance.InitData(string.Format("请联系微信客服号exampleSupport01提供个人信息，兑换玩具"));
                UIManager.Instance.ShowPanel(PanelType.FreeToyTipsPanel);
            }
            else
            {
                // For example, 7 collected of 10 shows that 3 more are needed.
                FreeToyTipsPanel.Instance.InitData($"再收集{progressCount - progress}件就能兑换了");
                UIManager.Instance.ShowPanel(PanelType.FreeToyTipsPanel);
            }
        }

    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    public void Refresh()
    {
        // This assignment sets freeToySetting, which OnExchangeBtnClick relies on, so Init must
        // run before any click.
        freeToySetting = FreeToySetting.Instance.freeToys[index];
        nameTxt.text = freeToySetting.name;
        int progressCount = freeToySetting.count;
        FreeToyType type = freeToySetting.freeToyType;
        int progress = SingletonBase<PlayerFreeToyData>.Instance.GetToyProgressCount(type);
        countTxt.text = progress + "/" + progressCount;

        string bgName = freeToySetting.bgName;
        iconBg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, bgName);
        string iconName = freeToySetting.iconName;
        icon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        icon.SetNativeSize();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="index"></param>
    public void Init(int index)
    {
        this.index = index;
        Refresh();
    }
}
