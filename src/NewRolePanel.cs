/*
 * Plays an intro for the role unlocked at MaxCityIndex + 1. It sets that role's name sprite and
 * optional model, then staggers DOTween scale, fade and move animations over the title, the name
 * art and the continue button. Init must run before Show, because the UITweenData snapshots it
 * makes hold the original scales and positions the animations return to. Hiding turns fog back on
 * and, 0.3 seconds later, grants equipment for that role through RewardPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MiniJSON;

public class NewRolePanel : BasePanel
{
    public Image titleBg;
    private UITweenData titleBgData;
    public Image titleImg;
    private UITweenData titleImgData;
    public GameObject titleEff;
    public Image nameImg;
    private UITweenData nameImgData;
    public Image nameBg;
    private UITweenData nameBgData;
    public CanvasGroup continueBtnCG;
    public ShowUIModel showUIModel;

    public override void Init()
    {
        base.Init();
        // These snapshots supply the oriLocalScale and oriLocalPos targets that Show animates back
        // to.
        titleBgData = new UITweenData(titleBg.transform);
        titleImgData = new UITweenData(titleImg.transform);
        nameImgData = new UITweenData(nameImg.transform);
        nameBgData = new UITweenData(nameBg.transform);
    }

    public override void Show()
    {
        base.Show();
        // Fog stays off while the panel is shown and is turned back on in Hide.
        RenderSettings.fog = false;
        string imgName = SingletonBase<ModelData>.Instance.GetNameImg(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1);
        nameImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, imgName);
        nameImg.SetNativeSize();
        if (showUIModel != null)
        {
            showUIModel.LoadModel(SingletonBase<PlayerData>.Instance.MaxCityIndex + 1, PanelType.NewRolePanel);
        }
        // delay is a running start time: title background at 0.35 s, title image at 0.5 s, name
        // background moving at 1.15 s (fading at 1.23 s, widening at 1.3 s), name image at 1.3 s
        // and continue button at 2.1 s.
        float delay = 0.35f;
        titleEff.gameObject.SetActive(false);
        titleBg.color = new Color(255, 25, 255, 0.35f);
        titleBg.transform.localScale = new Vector2(1, 0);
        // The title background grows from zero height, and the title effect is switched on only
        // once that growth completes.
        titleBg.transform.DOScale(new Vector2(1, 1), 0.3f).SetDelay(delay).SetEase(Ease.InQuad).OnComplete(() =>
        {
            titleEff.gameObject.SetActive(true);
        });
        titleBg.DOFade(1, 0.28f).SetDelay(delay);
        delay += 0.15f;
        titleImgData.transform.localScale = Vector2.zero;
        titleImgData.transform.DOScale(titleImgData.oriLocalScale, 0.3f).SetEase(Ease.InOutBack).SetDelay(delay);
        delay += 0.65f;
        nameBg.color = new Color(255, 255, 255, 0f);
        nameBg.DOFade(1, 0.3f).SetDelay(delay + 0.08f);
        // The name background rises 100 units from below its original spot while widening from 30%
        // of its original width.
        nameBgData.transform.localPosition = new Vector2(nameBgData.oriLocalPos.x, nameBgData.oriLocalPos.y - 100);
        nameBgData.transform.DOLocalMoveY(nameBgData.oriLocalPos.y, 0.3f).SetEase(Ease.InOutBack).SetDelay(delay);
        nameBg.transform.localScale = new Vector2(nameBgData.oriLocalScale.x * 0.3f, nameBgData.oriLocalScale.y);
        nameBgData.transform.DOScale(new Vector2(nameBgData.oriLocalScale.x, nameBgData.oriLocalScale.y), 0.3f).SetEase(Ease.InOutBack).SetDelay(delay + 0.15f);
        delay += 0.15f;
        nameImg.color = new Color(255, 255, 255, 0f);
        nameImg.DOFade(1, 0.3f).SetDelay(delay);
        // The name image drops in from 100 units above its original position.
        nameImgData.transform.localPosition = new Vector2(nameImgData.oriLocalPos.x, nameImgData.oriLocalPos.y + 100);
        nameImgData.transform.DOLocalMoveY(nameImgData.oriLocalPos.y, 0.3f).SetEase(Ease.InOutBack).SetDelay(delay);
        delay += 0.8f;
        continueBtnCG.alpha = 0f;
        continueBtnCG.DOFade(1, 0.4f).SetDelay(delay);
        AudioManager.Instance.PlaySound(SoundName.NewRole);
    }

    public override void Hide()
    {
        base.Hide();
        RenderSettings.fog = true;
        // Invoke runs the reward grant 0.3 seconds after hiding starts.
        Invoke(nameof(GetNewEquipClip), 0.3f);
    }

    public void GetNewEquipClip()
    {
        // Role id is the city index plus one. For example, MaxCityIndex 1 gives role 2, which adds
        // one plane clip and one wing clip.
        int roleId = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;
        switch (roleId)
        {
            case 2:
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Plane_Clip_3_1, 1);
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Wing_Clip_2_1, 1);
                RewardPanel.Instance.InitData(new int[] { 11, 20 }, new int[] { 1, 1 });
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, new string[] { "type", "基地升级赠送" });
                // Once the reward panel closes, the role page guide step is shown if the
                // IsRolePageChange flag is set.
                RewardPanel.Instance.OnClose = () =>
                {
                    if (SingletonBase<PlayerGuideData>.Instance.IsRolePageChange)
                    {
                        MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.EnterRolePage);
                    }
                };
                break;
            case 3:
                SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Capsule, 1);
                // Role 3 adds one capsule; every other role id grants nothing.
                RewardPanel.Instance.InitData(4, 1);
                UIManager.Instance.ShowPanel(PanelType.RewardPanel);
                if (SingletonBase<PlayerGuideData>.Instance.IsRoleUpgrade)
                {
                    MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.RoleUpRewardTip);
                }
                break;
            default:
                break;
        }
    }
}
