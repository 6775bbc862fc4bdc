/*
 * Shows one slot on the wheel: InitData fills its label and icon from a TurnTableAward, and two
 * DOTween effects animate the icon. Awake stores the icon's starting position and scale, and both
 * tweens measure from that stored copy, so Awake must run before either tween starts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 转盘内部互动东西
/// </summary>
public class TurnTableItem : MonoBehaviour
{
    public TextMeshProUGUI descTxt;
    public Image iconImg;

    private TweenRectransformData RTD_iconImg;

    public void Awake()
    {
        RTD_iconImg = new TweenRectransformData(iconImg.rectTransform);
    }

    public void InitData(TurnTableAward turnTableAward)
    {
        descTxt.text = turnTableAward.desc;

        //颜色
        var col = turnTableAward.descColor;
        // Only the RGB parts are taken, so the label is drawn fully opaque whatever alpha the
        // configured colour has.
        descTxt.color = new Color(col.r, col.g, col.b);

        var spriteName = SingletonBase<PropTypeData>.Instance.GetIconName((int)turnTableAward.propType);
        iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
        // SetNativeSize resets the icon to its sprite's pixel size before the scale below is
        // applied.
        iconImg.SetNativeSize();

        switch (turnTableAward.propType)
        {
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
            case PropType.DoubleScore:
                // These five in-run props are drawn at 70% of native size. Every other type is
                // reset to full scale, which also undoes a 0.7 left by an earlier InitData on the
                // same item.
                iconImg.transform.localScale = Vector2.one * 0.7f;
                break;
            default:
                iconImg.transform.localScale = Vector2.one;
                break;
        }
    }

    private void HandleDOGetter()
    {
    }

    /// <summary>
    /// 悬浮动画
    /// </summary>
    public void IdleTween()
    {
        Sequence tween = DOTween.Sequence();
        // Rises 20 units above the stored position in 0.12 s and drops back in 0.15 s, repeating
        // without end.
        tween.Append(iconImg.transform.DOLocalMoveY(RTD_iconImg.localPosition.y + 20, 0.12f));
        tween.Append(iconImg.transform.DOLocalMoveY(RTD_iconImg.localPosition.y, 0.15f));
        tween.SetLoops(-1);
    }

    /// <summary>
    /// 切换动画
    /// </summary>
    public void EnterIconTween(float delay)
    {
        Sequence tween = DOTween.Sequence();
        // The scale wobbles around the stored scale in five 0.12 s steps, 0.6 s in all, once the
        // delay has passed.
        tween.Append(iconImg.transform.DOScale(RTD_iconImg.localScale * 0.88f, 0.12f));
        tween.Append(iconImg.transform.DOScale(RTD_iconImg.localScale * 1.12f, 0.12f));
        tween.Append(iconImg.transform.DOScale(RTD_iconImg.localScale * 0.9f, 0.12f));
        tween.Append(iconImg.transform.DOScale(RTD_iconImg.localScale * 1.14f, 0.12f));
        tween.Append(iconImg.transform.DOScale(RTD_iconImg.localScale, 0.12f));
        tween.SetDelay(delay);

        Sequence rotateTween = DOTween.Sequence();
        rotateTween.Append(iconImg.transform.DOLocalRotate(new Vector3(0, 0, 30), 0.07f));
        rotateTween.Append(iconImg.transform.DOLocalRotate(new Vector3(0, 0, -30), 0.12f));
        rotateTween.Append(iconImg.transform.DOLocalRotate(new Vector3(0, 0, 30), 0.12f));
        rotateTween.Append(iconImg.transform.DOLocalRotate(new Vector3(0, 0, -30), 0.12f));
        rotateTween.Append(iconImg.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.07f));
        // The ±30 degree swing, 0.5 s long, starts 0.25 s after the scale wobble.
        rotateTween.SetDelay(delay + 0.25f);
    }
}
