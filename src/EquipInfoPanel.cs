/*
 * Presents a plane or wing whose level has just been raised, with a staged title animation.
 * InitData raises the item's level by one, fills in the name, icon and 3D model, logs the name and
 * starts ShowTween. ShowTween slides and fades the banner pieces back to the positions and scale
 * that Init captured in UITweenData, so Init must run before InitData. Init also publishes the
 * panel as Instance. Hide unloads the model that matches the equipType stored by InitData.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class EquipInfoPanel : BasePanel
{
    public static EquipInfoPanel Instance;

    public TextMeshProUGUI nameText;
    public Image iconImage;
    public CanvasGroup BtnContinueCG;
    public GameObject titleEff;
    [Header("模型展示")]
    public ShowUIModel showUIModel;
    public RawImage modelImg;

    [Header("标题动效")]
    public Image bg_Y_R;
    /// <summary>
    /// Each UITweenData keeps the original local position and scale of one piece, taken in Init,
    /// for the tweens to return to.
    /// </summary>
    UITweenData bg_Y_R_Data;
    public Image bg_Y_L;
    UITweenData bg_Y_L_Data;
    public Image bg_B_R;
    UITweenData bg_B_R_Data;
    public Image bg_B_L;
    UITweenData bg_B_L_Data;
    public Image titleImg;
    UITweenData titleImgData;

    /// <summary>
    /// Remembered so that Hide unloads the matching model.
    /// </summary>
    private EquipPageType equipType;

    public override void Init()
    {
        base.Init();

        Instance = this;

        bg_Y_R_Data = new UITweenData(bg_Y_R.transform);
        bg_Y_L_Data = new UITweenData(bg_Y_L.transform);
        bg_B_R_Data = new UITweenData(bg_B_R.transform);
        bg_B_L_Data = new UITweenData(bg_B_L.transform);
        titleImgData = new UITweenData(titleImg.transform);
    }

    public void InitData(EquipPageType equipType, int index)
    {
        string img = string.Empty;
        this.equipType = equipType;
        // Any type other than Plane is handled as a wing.
        if (equipType == EquipPageType.Plane)
        {
            // Every call raises the level by one, so calling InitData twice for one item raises
            // its level twice.
            SingletonBase<PlayerEquipData>.Instance.AddPlaneLevel(index, 1);
            nameText.text = SingletonBase<EquipPlaneData>.Instance.GetName(index);
            img = SingletonBase<EquipPlaneData>.Instance.GetImg(index);

            if (showUIModel != null)
            {
                    showUIModel.LoadPlane(index);
            }
        }
        else
        {
            SingletonBase<PlayerEquipData>.Instance.AddWingLevel(index, 1);
            nameText.text = SingletonBase<EquipWingData>.Instance.GetName(index);
            img = SingletonBase<EquipWingData>.Instance.GetImg(index);

            if (showUIModel != null)
            {
                showUIModel.LoadWing(index, PanelType.EquipInfoPanel);
            }
        }
        // Logs the name just written to nameText, so this must come after the branch above.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipCombine, new string[] { "Name", nameText.text });
        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, img);
        // Sizes the icon to its sprite's own pixel size.
        iconImage.SetNativeSize();
        ShowTween();
    }
    private void ShowTween()
    {
        float tweenDur = 0.2f;
        //设置初始破碎位置
        bg_Y_R.color = new Color(255, 255, 255, 0);
        // The four banner pieces all start transparent and 1000 units out, right pieces to the
        // right and left pieces to the left, then return to their cached positions.
        bg_Y_L.color = new Color(255, 255, 255, 0);
        bg_B_R.color = new Color(255, 255, 255, 0);
        bg_B_L.color = new Color(255, 255, 255, 0);
        bg_Y_R.transform.localPosition = new Vector2(bg_Y_R_Data.oriLocalPos.x + 1000, bg_Y_R_Data.oriLocalPos.y);
        bg_Y_L.transform.localPosition = new Vector2(bg_Y_L_Data.oriLocalPos.x - 1000, bg_Y_L_Data.oriLocalPos.y);
        bg_B_L.transform.localPosition = new Vector2(bg_B_L_Data.oriLocalPos.x - 1000, bg_B_L_Data.oriLocalPos.y);
        bg_B_R.transform.localPosition = new Vector2(bg_B_R_Data.oriLocalPos.x + 1000, bg_B_R_Data.oriLocalPos.y);
        //背景
        bg_B_L.DOFade(1, 0.6f).SetDelay(tweenDur);
        // The lower-left piece fades in from 0.2 s and moves from 0.3 s; the lower-right fades
        // from 0.25 s and moves from 0.36 s.
        bg_B_L.transform.DOLocalMoveX(bg_B_L_Data.oriLocalPos.x, 0.5f).SetDelay(tweenDur + 0.1f);
        bg_B_R.DOFade(1, 0.6f).SetDelay(tweenDur + 0.05f);
        bg_B_R.transform.DOLocalMoveX(bg_B_R_Data.oriLocalPos.x, 0.5f).SetDelay(tweenDur + 0.16f);
        tweenDur += 0.25f;
        //标题
        titleImg.color = new Color(255, 255, 255, 0);
        // The title starts at triple size and 80 units below its resting position.
        titleImg.transform.localScale = Vector2.one * 3;
        titleImg.transform.localPosition = new Vector2(titleImgData.oriLocalPos.x, titleImgData.oriLocalPos.y - 80);
        titleEff.gameObject.SetActive(false);
        titleImg.transform.DOScale(titleImgData.oriLocalScale, 0.4f).SetEase(Ease.InOutCirc).SetDelay(tweenDur);
        titleImg.DOFade(1, 0.55f).SetDelay(tweenDur);
        // The vertical move has no delay, so it finishes at 0.35 s, before the scale and fade that
        // start at 0.45 s. Its completion turns titleEff on.
        titleImg.transform.DOLocalMoveY(titleImgData.oriLocalPos.y, 0.35f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                titleEff.gameObject.SetActive(true);
            });
        tweenDur += 0.1f;
        //背景
        bg_Y_L.DOFade(1, 0.6f).SetDelay(tweenDur);
        // The upper-left piece enters at 0.55 s and the upper-right at 0.65 s.
        bg_Y_L.transform.DOLocalMoveX(bg_Y_L_Data.oriLocalPos.x, 0.55f).SetDelay(tweenDur);
        tweenDur += 0.1f;
        bg_Y_R.DOFade(1, 0.6f).SetDelay(tweenDur);
        bg_Y_R.transform.DOLocalMoveX(bg_Y_R_Data.oriLocalPos.x, 0.55f).SetDelay(tweenDur);
        tweenDur += 1.5f;
        //继续按钮
        BtnContinueCG.alpha = 0;
        // tweenDur is 2.15 by this point, so the continue button fades in from 2.15 s to 2.55 s.
        BtnContinueCG.DOFade(1, 0.4f).SetDelay(tweenDur);
    }

    public void ContinueOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }

    public override void Hide()
    {
        base.Hide();
        if (showUIModel != null)
        {
            // Plane and Wing use different unload calls, and any other type unloads nothing.
            if (equipType == EquipPageType.Plane)
            {
                showUIModel.UnLoadPlane();
            }
            else if (equipType == EquipPageType.Wing)
            {
                showUIModel.UnLoadModel();
            }
        }
    }
}
