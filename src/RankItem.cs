/*
 * Renders one ranked row from a UserData record and animates its entrance. OnRenderer uses the
 * serial to choose the background, the rank display and the name colour: ranks 1 to 3 show icon
 * sprites, and later ranks show text. It then sets a dan badge from the achievement score.
 * BeforePlayShow hides the row so that PlayShowAnim can fade and slide it in.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankItem : DynamicItem
{
    public Text nameText;
    public TextMeshProUGUI rankText;
    public TextMeshProUGUI scoreText;
    public Image danImage;
    public Image rankImage;
    public Image bgImage;

    private UserData userData;

    public CanvasGroup canvasGroup;

    protected override void OnRenderer()
    {
        base.OnRenderer();
        // mData comes from the DynamicItem base, and the cast throws if it holds any other type.
        userData = (UserData) mData;
            rankText.text =userData.serial.ToString();
        scoreText.text = userData.achievement.ToString();
        // Every serial above 3 keeps this default background; ranks 1 to 3 replace it, so serial 2
        // gives bg-phb-2 while serial 7 keeps bg-phb-4.
        var bgSpriteName = "bg-phb-4";

        if (userData.serial > 3)
        {
            rankText.text = userData.serial.ToString();
            rankText.gameObject.SetActive(true);
            rankImage.gameObject.SetActive(false);
            nameText.text = "<color=#25598b>" + userData.nickName + "</color>";
        }
        else
        {

            // Any serial of 3 or less lands here, including zero or negatives. The switch only
            // matches 1 to 3, so any other value keeps the default first-place icon.
            bgSpriteName = "bg-phb-" + userData.serial;

            string spriteName = "icon-diyi";
            switch (userData.serial)
            {
                case 1:
                    spriteName = "icon-diyi";
                    nameText.text = "<color=#b35300>" + userData.nickName + "</color>";
                    break;
                case 2:
                    spriteName = "icon-dier";
                    nameText.text = "<color=#0043bb>" + userData.nickName + "</color>";
                    break;
                case 3:
                    spriteName = "icon-disan";
                    nameText.text = "<color=#763f23>" + userData.nickName + "</color>";
                    break;
            }


                rankImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
            // Icons differ in size, so the image is resized to match the chosen sprite.
            rankImage.SetNativeSize();

            rankText.gameObject.SetActive(false);
            rankImage.gameObject.SetActive(true);
        }

        bgImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgSpriteName);
        
        
        // The achievement score maps to a dan index, and that index maps to a sprite name, both
        // through DanData.
        var danSpriteName = SingletonBase<DanData>.Instance.GetSpriteName(SingletonBase<DanData>.Instance.GetDanIndex(userData.achievement));

        danImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, danSpriteName);
        danImage.SetNativeSize();
    }
    public override void PlayShowAnim(float itemDelay = 0f)
    {
        var seq = DOTween.Sequence();
        // From() makes the row travel from world Y -650 back to its current position over 0.32s,
        // after itemDelay.
        seq.Append(transform.DOMoveY( -650f, 0.32f).From()).SetDelay(itemDelay).SetEase(Ease.InOutCirc);
        // The fade sits outside the sequence, so it starts at once rather than after itemDelay.
        canvasGroup.DOFade(1, 0.2f);
    }

    public override void BeforePlayShow()
    {
        base.BeforePlayShow();
        // Alpha is zeroed so that PlayShowAnim's fade to 1 starts from invisible.
        canvasGroup.alpha = 0f;
    }
}
