/*
 * Displays one awakening slot in the upgrade list and plays its animations. Init reads the
 * player's awakening level and reached city level from shared singletons and puts the slot into
 * one of three states: normal (already awakened), focus (the next id, with its city requirement
 * met) or locked. The panel calls Refresh and ShowTween when it opens, and ShowUpEff or
 * ShowNextEff after an upgrade. Both of those re-run Refresh through a delayed Invoke, so the
 * state switches after the burst effect has started.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static CollectInfoEvent;

public class RoleUpgradeItem : MonoBehaviour
{
    public Image iconImg;
    public Image lockImg;

    public UITweenData tweenData;
    public CanvasGroup focusCG; //选中背景渐变
    public UITweenData focusGoData; //选中背景缩放
    public GameObject normalGo;
    public TextMeshProUGUI normalCountTxt;
    public GameObject lockGo;
    public TextMeshProUGUI lockCountTxt;
    public GameObject focusGo;
    public TextMeshProUGUI focusCountTxt;

    public GameObject iconGo; //icon和光效
    public UITweenData iconTweenData;
    public GameObject upBaodianEff;


    public int id;
    public GameObject scaleGo;  //整体
    public UITweenData scaleDataGo;
    public GameObject lineEff; //提示线条

    /// <summary>
    /// Each UITweenData records its transform's starting position and scale here, so later tweens
    /// can return to those values.
    /// </summary>
    public void Awake()
    {
        tweenData = new UITweenData(transform);
        focusGoData = new UITweenData(focusCG.transform);
        iconTweenData = new UITweenData(iconGo.transform);
        scaleDataGo = new UITweenData(scaleGo.transform);
        upBaodianEff.SetActive(false);
        if (lineEff!=null)
        {
            lineEff.SetActive(false);
        }
    }

    public void Refresh()
    {
        Init(id);
    }

    //升级成功之后更新信息
    public void Init(int id)
    {
        this.id = id;
        lockImg.gameObject.SetActive(SingletonBase<PlayerData>.Instance.RoleEffectLevel < this.id);
        iconImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,
            SingletonBase<RoleEffectData>.Instance.GetIconName(this.id));
        // City level is one-based: a MaxCityIndex of 3 gives cityLv 4, which is compared with each
        // id's required city level.
        int cityLv = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;
        normalCountTxt.text = SingletonBase<RoleEffectData>.Instance.GetAddValue(this.id).ToString();
        lockCountTxt.text = SingletonBase<RoleEffectData>.Instance.GetAddValue(this.id).ToString();
        focusCountTxt.text = SingletonBase<RoleEffectData>.Instance.GetAddValue(this.id).ToString();
        // The state objects are turned off first so that only the branch below decides which one
        // shows.
        focusCG.gameObject.SetActive(false);
        lockImg.gameObject.SetActive(false);
        if (lineEff!=null)
        {
            lineEff.SetActive(false);
        }
        normalGo.gameObject.SetActive(false);
        lockGo.gameObject.SetActive(false);
        focusGo.gameObject.SetActive(false);
        // With RoleEffectLevel 3, id 2 shows normal. Id 4 shows focus only if cityLv reaches
        // GetCityLevel(4). Id 5, or id 4 with too low a city level, shows locked.
        if (this.id <= SingletonBase<PlayerData>.Instance.RoleEffectLevel)
        {
            normalGo.gameObject.SetActive(true);
            // The hint line appears once the city level also allows the following id.
            if (lineEff!=null&&cityLv>= SingletonBase<RoleEffectData>.Instance.GetCityLevel(this.id+1))
            {
                lineEff.SetActive(true);
            }
        }
        else if (this.id == SingletonBase<PlayerData>.Instance.RoleEffectLevel + 1 &&
                 cityLv >= SingletonBase<RoleEffectData>.Instance.GetCityLevel(this.id ))
        {
            focusGo.gameObject.SetActive(true);
            focusCG.gameObject.SetActive(true);
            // The loop repeats forever, so any earlier sequence with this shared id is killed
            // first. Only one id can equal level + 1, so at most one slot pulses.
            DOTween.Kill("RoleUpgradeItem_focusGo");
            Sequence sequence = DOTween.Sequence();
            sequence.Append(focusGoData.transform.DOScale(focusGoData.GetOriScale(), 0.7f));
            // Each cycle returns to the original scale over 0.7 s, then grows to 1.25 times it
            // over 0.55 s.
            sequence.Append(focusGoData.transform.DOScale(focusGoData.GetOriScale()*1.25f, 0.55f));
            sequence.SetLoops(-1).SetEase(Ease.InOutQuad).SetId("RoleUpgradeItem_focusGo");
        }
        else
        {
            lockImg.gameObject.SetActive(true);
            lockGo.gameObject.SetActive(true);
        }
    }
    #region Tween

    public void ShowTween()
    {
        // The whole slot grows from zero to the root's recorded scale in 0.38 s.
        scaleDataGo.transform.localScale = Vector3.zero;
        scaleDataGo.transform.DOScale(tweenData.GetOriScale(), 0.38f).SetEase(Ease.InOutBack);
    }

    #endregion

    #region 升级动画（激活动画）

    public void ShowUpEff()
    {
        upBaodianEff.SetActive(true);
        // Invoke finds the method by its name string, so renaming HideUpEff or Refresh breaks
        // these calls.
        Invoke("HideUpEff", 1f);
        iconTweenData.transform.localPosition = iconTweenData.GetOriPos();
        Sequence sequence = DOTween.Sequence();
        // The icon hops up 25 units, drops to 50 below its origin, then settles back, taking 0.1 +
        // 0.21 + 0.25 = 0.56 s in all.
        sequence.Append(iconTweenData.transform.DOLocalMoveY(iconTweenData.GetOriPos().y + 25, 0.1f).SetEase(Ease.OutQuad));
        sequence.Append(iconTweenData.transform.DOLocalMoveY(iconTweenData.GetOriPos().y - 50, 0.21f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            int cityLv = SingletonBase<PlayerData>.Instance.MaxCityIndex + 1;
            if (id<=SingletonBase<PlayerData>.Instance.RoleEffectLevel &&lineEff!=null&&
                cityLv >= SingletonBase<RoleEffectData>.Instance.GetCityLevel(id+1) )
            {
                lineEff.SetActive(true);
            }
        }));
        sequence.Append(iconTweenData.transform.DOLocalMoveY(iconTweenData.GetOriPos().y, 0.25f).SetEase(Ease.InQuad));
        // Refresh runs at 0.4 s, while the icon is still moving, and switches the slot to its new
        // state.
        Invoke("Refresh", 0.4f);
    }

    //解锁下一个
    public void ShowNextEff()
    {
        // Plays only the burst, with no icon hop, then refreshes so this slot can change to focus.
        upBaodianEff.SetActive(true);
        Invoke("HideUpEff", 1f);
        Invoke("Refresh", 0.4f);
    }

    void HideUpEff()
    {
        upBaodianEff.SetActive(false);
    }

    #endregion
}
