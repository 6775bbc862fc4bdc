/*
 * Drives one reward box in the daily task list. Init sets its claimed or unclaimed look,
 * PlayUpAnim animates the claimed mark appearing, and PlayNextAnim makes the icon hop and squash.
 * Both animations briefly show baoDianEff and hide it one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class DailyTaskBoxItem : MonoBehaviour
{

    public UnityEngine.UI.Image iconImage;

    public UITweenData iconImgData;
    public GameObject getImage;
    public GameObject getText;
    UnityEngine.UI.Image getImg;
    public UITweenData getImgTweenData;
    public UITweenData getTxtTweenData;

    public GameObject baoDianEff;

    void Awake()
    {
        // The tween data objects are built here, before any animation in this class moves these
        // transforms. The animations return to the positions and scales those objects give back.
        getImg = getImage.GetComponent<UnityEngine.UI.Image>();
        getImgTweenData = new UITweenData(getImage.transform);
        getTxtTweenData = new UITweenData(getText.transform);
        iconImgData = new UITweenData(iconImage.transform);
        baoDianEff.SetActive(false);
    }
    /// <param name="finish">领取礼包后显示状态</param>
    public void Init(bool finish)
    {
        // A claimed box gets a grey tint on its icon and shows the claimed image and text.
        iconImage.color = finish ? new Color(0.5372549f, 0.50980395f, 0.50980395f, 1f) : Color.white;
        getImage.SetActive(finish);
        getText.SetActive(finish);
    }
    void HideBaoDianEff()
    {
        if (baoDianEff != null)
            baoDianEff.SetActive(false);
    }
    public void PlayUpAnim()
    {
        if (baoDianEff != null)
            baoDianEff.SetActive(true);
        
        // Alpha starts at 0 so the DOFade below fades the image in while it shrinks from 3.5 times
        // to scale 1.
        getImg.color = new Color(255, 255, 255, 0);
        getImgTweenData.transform.localScale = Vector2.one * 3.5f;
        getImgTweenData.transform.DOScale(1, 0.4f).SetEase(Ease.InOutCirc);
        getImg.DOFade(1, 0.55f);
        getTxtTweenData.transform.localScale = Vector2.zero;
        getTxtTweenData.transform.localPosition = getTxtTweenData.GetOriPos() - new Vector2(0, 50);
        var seq = DOTween.Sequence();
        seq.Join(getTxtTweenData.transform.DOScale(getTxtTweenData.GetOriScale(), 0.35f).SetEase(Ease.InOutBack));
        seq.Join(getTxtTweenData.transform.DOLocalMoveY(getTxtTweenData.GetOriPos().y, 0.42f)).SetEase(Ease.InOutBack);
        // The text starts 50 units low at scale 0 and grows and rises back into place after a 0.65
        // second delay.
        seq.SetDelay(0.65f);
        // Invoke finds the method by its name, so renaming HideBaoDianEff stops the effect from
        // being hidden.
        Invoke("HideBaoDianEff", 1);
    }

    public void PlayNextAnim()
    {
        var jumpSeq = DOTween.Sequence();
        jumpSeq.Join(iconImage.transform.DOLocalJump(iconImgData.oriLocalPos,135f,1,0.4f).SetEase(Ease.OutCirc).OnComplete(() =>
        {
            if (baoDianEff != null)
                baoDianEff.SetActive(true);
            Invoke("HideBaoDianEff", 1);
            //运宝点特效
        }));
        iconImage.transform.localScale = iconImgData.GetOriScale();
        // After landing, the icon squashes to 1.06 wide by 0.58 high of its scale, then recovers
        // in 0.17 seconds; the whole sequence waits 1.6 seconds before starting.
        jumpSeq.Append(iconImage.transform.DOScale(new Vector2(iconImgData.oriLocalScale.x * 1.06f, iconImgData.oriLocalScale.y * 0.58f), 0.26f)).SetEase(Ease.InOutQuart);
        jumpSeq.Append(iconImage.transform.DOScale(iconImgData.oriLocalScale, 0.17f)).SetEase(Ease.InOutQuart);
        jumpSeq.SetDelay(1.6f);
    }
}
