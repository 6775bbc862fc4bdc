/*
 * Plays the reward reveal when a treasure chest opens. InitData stores the rewards, Show loads the
 * chest model, starts its animation and reveals the first reward after three seconds, and each
 * continue click reveals the next reward until none remain, when the full list goes to
 * RewardPanel. Each reveal sets the icon, the name and a blue or yellow background, tweens the
 * item card in, and for currencies or equipment fragments flies icons to a counter or progress
 * bar. canContinue blocks clicks from the start of a reveal until the continue button has faded
 * in. Fog is off while the panel is shown.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.Rendering;

public class OpenTreasurePanel : BasePanel
{
    public static OpenTreasurePanel Instance;

    public ShowUIModel showUIModel;

    public CanvasGroup BtnContinue;

    private TreasureController treasureCtrl;

    //道具预制体
    public CanvasGroup itemGo;

    public List<GameObject> itemGoEffs = new List<GameObject>();

    private UITweenData itemGoData;

    public Image bgImg;

    public Image icon;

    public TextMeshProUGUI countTxt;

    public CanvasGroup itemNameCg;

    public TextMeshProUGUI itemName;

    private UITweenData nameData;

    //List表示道具种类，int表示道具数量

    private List<PropType> tempPropTypes;

    private List<int> tempAwardCounts;

    private List<PropType> propTypes;

    private List<int> awardCounts;

    private int treasureId;

    private bool canContinue = true;

    public Action OnClose;

    public Image bgEff;

    public Image bgEff2;

    public Image bgEff3;

    //道具提示框
    public CanvasGroup tipsGo;

    private UITweenData tipsGoData;

    public TextMeshProUGUI tipsTxt;

    private UITweenData tipsTxtData;

    public Image tipsIcon;

    //资源获得提示
    public CanvasGroup resGo;

    private UITweenData resGoData;

    public Image resIcon;

    public TextMeshProUGUI resCountTxt;

    private SpawnPool particlePool;

    //装备显示预制体
    public CanvasGroup equipGo;

    private UITweenData equipGoData;

    public Image equipIcon;

    public Image progressImage;

    public MaskProgressBar progressBar;

    private bool showRewardPanel;

    private bool natureUnlock = false;

    private float percent;

    /// <summary>
    /// Stores each animated element's original transform in a UITweenData so every reveal can reset
    /// to it, and looks up the shared particle pool used by PlayFlyItemAnim; must run before Show.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;

        itemGoData = new UITweenData(itemGo.transform);
        nameData = new UITweenData(itemNameCg.transform);

        tipsGoData = new UITweenData(tipsGo.transform);
        tipsTxtData = new UITweenData(tipsTxt.transform);

        resGoData = new UITweenData(resGo.transform);

        equipGoData = new UITweenData(equipGo.transform);

        if (particlePool == null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
        }
    }

    /// <summary>
    /// Copies both lists so popping rewards never changes the caller's lists. They must match in
    /// length and hold at least one entry, since ShowAwardTween reads the last element unchecked.
    /// Example: types [A,B,C] become temp [C,B,A], and popping from the end yields A, then B, then
    /// C. The unreversed copies go to RewardPanel at the end.
    /// </summary>
    public void InitData(int treasureId, List<PropType> propTypes, List<int> awardCounts, bool natureUnlock = false)
    {
        this.natureUnlock = natureUnlock;
        this.treasureId = treasureId;
        tempPropTypes = new List<PropType>(propTypes);
        tempPropTypes.Reverse();
        tempAwardCounts = new List<int>(awardCounts);
        tempAwardCounts.Reverse();
        this.propTypes = new List<PropType>(propTypes);
        this.awardCounts = new List<int>(awardCounts);
    }

    public override void Show()
    {
        base.Show();
        if (showUIModel != null)
        {
            showUIModel.LoadTreasure(treasureId);

            // treasureCtrl is set only here, and the reveal callbacks and continue clicks rely on
            // it.
            treasureCtrl = showUIModel.modelGO.GetComponentInChildren<TreasureController>();
            treasureCtrl.SetShadowState(true);
            treasureCtrl.ShowTreasureAnim();
        }

        progressBar.SetProgress(0);

        // The three-second delay lets the chest opening play before the first reward appears.
        ShowAwardTween(3f);
        RenderSettings.fog = false;
    }

    public override void Hide()
    {
        base.Hide();

        if (showUIModel != null)
        {
            showUIModel.UnLoadTreasure();
        }

        //进入城市界面
        if (PlayerGuideData.Instance.IsCityPageUpgrade)
        {
            GuidePanel.Instance.Show(GuideStep.EnterCityPage);
        }
        RenderSettings.fog = true;
    }

    /// <summary>
    /// Pops the next reward and times every tween from startDelay: the card at offset, the name
    /// 0.3s later, and the continue button from offset + 0.8s. Example with startDelay 3: card at
    /// 3s, name at 3.3s, button fades in from 3.8s to 4.1s.
    /// </summary>
    private void ShowAwardTween(float startDelay = 0)
    {
        float offset = startDelay;
        canContinue = false;

        PropType propType = tempPropTypes[tempPropTypes.Count - 1];
        int count = tempAwardCounts[tempAwardCounts.Count - 1];

        tempPropTypes.RemoveAt(tempPropTypes.Count - 1);
        tempAwardCounts.RemoveAt(tempAwardCounts.Count - 1);

        string iconName = SingletonBase<PropTypeData>.Instance.GetIconName((int)propType);
        icon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        bgImg.SetNativeSize();

        string bgName = "bg-daoju-lan";
        string bgEffName = "tx-djkg3";
        string bgEffName2 = "tx-djkg";
        string bgEffName3 = "tx-djkg2";
        // Jewels, capsules and every fragment type from Plane_Clip_1_1 to Wing_Clip_3_3 get the yellow
        // background and effects; all other types use blue. The same test picks the glow below and
        // must be kept in step with it.
        if (propType == PropType.Jewel || propType == PropType.Capsule || (propType >= PropType.Plane_Clip_1_1 && propType <= PropType.Wing_Clip_3_3))
        {
            bgName = "bg-daoju-huang";
            bgEffName = "tx-djkg3-h";
            bgEffName2 = "tx-djkg-h";
            bgEffName3 = "tx-djkg2-h";
        }
        bgEff.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgEffName);
        bgEff2.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgEffName2);
        bgEff3.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgEffName3);

        bgImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgName);

        itemName.text = SingletonBase<PropTypeData>.Instance.GetName((int)propType);

        // Shows the name and the awarded count together, using rich-text sizes and colour.
        itemName.text = string.Format("<size=52>{0}</size>   <color=#F8FFA5><size=49><b>{1}</b></size></color>", SingletonBase<PropTypeData>.Instance.GetName((int)propType), count);

        BtnContinue.alpha = 0;
        itemGo.alpha = 0;
        itemGo.DOFade(1, 0.3f).SetDelay(offset);

        // Both effects start hidden; the callback below turns on entry 1 for the yellow group or
        // entry 0 for the rest, so the list needs at least two entries.
        for (int i = 0; i < itemGoEffs.Count; i++)
        {
            itemGoEffs[i].gameObject.SetActive(false);
        }

        Sequence node14 = DOTween.Sequence();
        node14.AppendInterval(offset);
        // Sound and glow fire as the card starts to appear, after the same offset as its fade.
        node14.AppendCallback(() =>
        {
            AudioManager.Instance.PlaySound(SoundName.OpenTreasureGetProp);
            if (propType == PropType.Jewel || propType == PropType.Capsule || (propType >= PropType.Plane_Clip_1_1 && propType <= PropType.Wing_Clip_3_3))
            {
                itemGoEffs[1].gameObject.SetActive(true);
                treasureCtrl.SetGlowYellow();
            }
            else
            {
                itemGoEffs[0].gameObject.SetActive(true);
                treasureCtrl.SetGlowWhite();
            }
        });
        itemGoData.transform.localScale = Vector2.zero;
        itemGoData.transform.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack).SetDelay(offset);
        // The card goes back to its original spot before rising 420 units, so each reveal starts
        // in the same place.
        itemGoData.transform.localPosition = new Vector2(itemGoData.oriLocalPos.x, itemGoData.oriLocalPos.y);
        itemGoData.rtTrasform.DOAnchorPosY(itemGoData.transform.localPosition.y + 420, 0.3f).SetEase(Ease.OutBack).SetDelay(offset);

        resGo.alpha = 0;
        equipGo.alpha = 0;
        // Jewel, Crystal and Energy show the resource counter with icons flying into it.
        if (propType == PropType.Jewel || propType == PropType.Crystal || propType == PropType.Energy)
        {
            resGoData.oriLocalPos = new Vector2(resGoData.oriLocalPos.x, resGoData.oriLocalPos.y - 120);
            // propNum is the amount the player holds now; the counter rolls from propNum - count
            // up to propNum. Example: 500 held and 100 awarded shows 400 rising to 500 over 0.5s.
            int propNum = SingletonBase<PlayerData>.Instance.GetPropNum(propType);
            resCountTxt.text = SingletonBase<PlayerData>.Instance.GetPropNum(propType).ToString();
            resIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
            resGo.DOFade(1, 0.4f).SetDelay(offset);
            Sequence node15 = DOTween.Sequence();
            // Two-step bounce, up 15 units over 0.35s and back over 0.15s; when it completes,
            // eight icons fly from the card to the counter and the counter starts rolling.
            node15.Append(tipsGoData.transform.DOLocalMoveY(tipsGoData.oriLocalPos.y + 15, 0.35f).SetEase(Ease.OutSine)).
                OnStepComplete(() => { return; });
            node15.Append(tipsGoData.transform.DOLocalMoveY(tipsGoData.oriLocalPos.y, 0.15f).SetEase(Ease.OutSine)).
                OnStepComplete(() =>
                {
                    //铜币、晶钻飞行动画
                    PlayFlyItemAnim(propType, itemGo.transform.position, resIcon.transform.position, 8);
                    DOTween.To((x) => { resCountTxt.text = ((int)(x)).ToString(); }, propNum - count, propNum, 0.5f);
                });
            node15.SetDelay(offset);
        }
        else if (propType >= PropType.Plane_Clip_1_1 && propType <= PropType.Wing_Clip_3_3)
        {
            // Equipment id this fragment belongs to, used for its image, its fragment limit and
            // the player's fragment list.
            int id = SingletonBase<EquipClipData>.Instance.GetEquipId((int)propType);
            // Fragment types up to Plane_Clip_4_3 read plane data; the rest of the fragment range
            // reads wing data.
            if (propType <= PropType.Plane_Clip_4_3)
            {
                string img = SingletonBase<EquipPlaneData>.Instance.GetImg(id);
                equipIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, img);
                int max = SingletonBase<EquipPlaneData>.Instance.GetMaxClip(id);
                List<int> list = SingletonBase<PlayerEquipData>.Instance.GetPlaneClipList(id);
                int count1 = list.Count;
                // The bar starts one fragment short and tweens to the current count. Example: 3
                // fragments held of max 6 shows 2/6 ≈ 0.33, then after 0.55s rises to 0.5 over
                // 0.3s.
                percent = (count1 - 1) * 1f / max;

                float to = (count1) * 1f / max;
                progressBar.SetProgress((count1 - 1) * 1f / max);
                Sequence node16 = DOTween.Sequence();
                node16.AppendInterval(0.55f);
                // OnUpdate copies percent into the bar on each tween step.
                node16.Append(DOTween.To(() => percent, x => percent = x, to, 0.3f).OnUpdate(OnUpdate));
                node16.SetDelay(offset);
            }
            else
            {
                string img = SingletonBase<EquipWingData>.Instance.GetImg(id);
                equipIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, img);
                int max = SingletonBase<EquipWingData>.Instance.GetMaxClip(id);
                List<int> list = SingletonBase<PlayerEquipData>.Instance.GetWingClipList(id);
                int count1 = list.Count;
                progressBar.SetProgress((count1 - 1) * 1f / max);

                percent = (count1 - 1) * 1f / max;

                float to = (count1) * 1f / max;

                Sequence node16 = DOTween.Sequence();
                node16.AppendInterval(0.55f);
                node16.Append(DOTween.To(() => percent, x => percent = x, to, 0.3f).OnUpdate(OnUpdate));
            }

            // One icon flies from the card to the equipment image once that image has faded in.
            equipGo.DOFade(1, 0.4f).SetDelay(offset).OnComplete(() =>
            {
                PlayFlyItemAnim(propType, itemGo.transform.position, equipIcon.transform.position, 1);
            });
        }

        //宝箱提示
        tipsGo.alpha = 0;

        // The name follows the card by 0.3s.
        offset += 0.3f;
        itemNameCg.alpha = 0;
        itemNameCg.DOFade(1, 0.3f).SetDelay(offset);
        // The name starts at 90% scale, 110 units below its original spot, and springs back to
        // both with OutBack.
        nameData.transform.localScale = nameData.oriLocalScale * 0.9f;
        nameData.transform.localPosition = new Vector2(nameData.oriLocalPos.x, nameData.oriLocalPos.y - 110);
        nameData.rtTrasform.DOAnchorPosY(nameData.oriLocalPos.y, 0.3f).SetEase(Ease.OutBack).SetDelay(offset);
        nameData.transform.DOScale(nameData.oriLocalScale, 0.3f).SetEase(Ease.OutBack).SetDelay(offset).OnComplete(() => { return; });

        // The only place canContinue becomes true again, so clicks are accepted only after this
        // fade ends.
        BtnContinue.DOFade(1, 0.3f).SetDelay(offset + 0.5f).OnComplete(() =>
        {
            canContinue = true;
        });
    }

    private void OnUpdate()
    {
        progressBar.SetProgress(percent);
    }

    /// <summary>
    /// Spawns count icons from the pool, each placed within 50 units of startPos on x and y,
    /// parented to the panel's parent. Each grows to 0.8 over 0.2–0.25s, then moves to endPos in
    /// 0.32s, with starts staggered 0.1s apart; eight icons start over 0.7s. When done, each goes
    /// back to the pool and under the pool's transform.
    /// </summary>
    public void PlayFlyItemAnim(PropType proType, Vector3 startPos, Vector3 endPos, int count = 8)
    {
        float offsetSacle = 50;
        float deltaDelay = 0;
        for (int i = 0; i < count; i++)
        {
            FlyItem flyItem = particlePool.Spawn("FlyItem").GetComponent<FlyItem>();
            flyItem.SetIcon(proType);
            flyItem.transform.SetParent(transform.parent);
            Vector3 pos = startPos + new Vector3(UnityEngine.Random.Range(-offsetSacle, offsetSacle), UnityEngine.Random.Range(-offsetSacle, offsetSacle), 0);
            flyItem.transform.position = pos;
            flyItem.transform.localScale = Vector3.zero;
            Sequence node6 = DOTween.Sequence();
            node6.Append(flyItem.transform.DOScale(0.8f, UnityEngine.Random.Range(0.2f, 0.25f)));
            node6.Append(flyItem.transform.DOMove(endPos, 0.32f).SetEase(Ease.OutSine));
            node6.OnComplete(() =>
            {
                particlePool.Despawn(flyItem.transform);
                flyItem.transform.SetParent(particlePool.transform);
            }).SetDelay(deltaDelay);
            deltaDelay += 0.1f;
        }
    }

    public override void Resume()
    {
        base.Resume();
        // Closing happens on resume; an ad follows only when natureUnlock was passed to InitData.
        OnCloseClick();
        if (natureUnlock)
        {
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.OpenTreasurePanelEnd);
        }
    }

    public void OnContinueCLick()
    {
        // Ignored while a reveal is running.
        if (!canContinue)
        {
            return;
        }
        canContinue = false;

        // With no rewards left, the full unreversed lists go to RewardPanel, whose close handler
        // resumes the game when isOpenFreeToy is set. canContinue stays false, so further clicks
        // do nothing.
        if (tempPropTypes.Count < 1)
        {
            RewardPanel.Instance.OnClose = () =>
            {
                if (BuildSetting.Instance.isOpenFreeToy)
                {
                    GameController.Instance.Resume();
                }
            };

            RewardPanel.Instance.InitData(propTypes.ToArray(), awardCounts.ToArray());
            UIManager.Instance.ShowPanel(PanelType.RewardPanel);
        }
        else
        {
            // Restarts the chest's burst effect, and the next reward is revealed with no start
            // delay.
            treasureCtrl.ReplayBaoDian();

            ShowAwardTween();
        }
    }
}
