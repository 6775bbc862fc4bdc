/*
 * Runs the city screen: a pool of five building items is created once in Init, then shown, scaled
 * and refreshed for the current city, alongside tweened effects for a score-multiplier increase
 * and a flying upgrade effect. SetCityIndex decides whether the building buttons appear, which
 * happens only when the shown city equals the player's max city index. It indexes the pool, so it
 * must run after Init. ScaleHide sets upTweening and ScaleShow clears it; ScoreMultipleTween reads
 * that flag when it ends to decide whether to slide the city name back. maxCityUp is set by a
 * PlayerData event and cleared when the score tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using TMPro;

public class CityPage : BasePage
{
    /// <summary>
    /// Assigned in Init rather than Awake, so it stays null until Init has run.
    /// </summary>
    public static CityPage Instance;
    /// <summary>
    /// Every loop below indexes 0 to 4 directly, so this list must hold five entries; Init adds
    /// exactly five.
    /// </summary>
    private List<BuildingItem> buildingItemList = new List<BuildingItem>();
    public TextMeshProUGUI scoreMultipleText;
    public TextMeshProUGUI scoreRecordText;
    public GameObject btnDrag;
    public Transform btnContainer;
    public GameObject upEff;
    /// <summary>
    /// Overwritten in Start with the multiplier text's world position, so any value set in the
    /// inspector is replaced.
    /// </summary>
    public Vector3 upEffEndPos;
    public GameObject upEndEff;
    public CanvasGroup ScoreCG;
    public Transform ScoreArrow;
    UITweenData scoreMultTxtData;
    UITweenData arrowTweenData;
    UITweenData scoreTweenData;
    public CanvasGroup cityNameCG;
    public UITweenData cityNameCGData;
    public TextMeshProUGUI cityName;
    public GameObject btnSkip;
    public GameObject yanhuaEff;

    bool maxCityUp;
    int curCity;
    /// <summary>
    /// True from ScaleHide until ScaleShow; while it is set, the end of the score tween does not
    /// slide the city name back in.
    /// </summary>
    bool upTweening;
    public void PlayYanHuaEff()
    {
        SceneParticleController.Instance.PlayParticle("tx_yanhua_01", new Vector3(0f, -42f, 117f), 2f, (Transform)null);
    }
    private void Start()
    {
        upEffEndPos = scoreMultipleText.transform.position;
    }
    public void ShowUpEff(Vector2 startPos)
    {
        Vector2 endPos = new Vector2(upEffEndPos.x, upEffEndPos.y);
        float distance = Vector2.Distance(startPos, endPos);

        upEff.transform.position = startPos;
        Vector3[] path = new Vector3[3];
        path[0] = startPos;
        // Pushes the middle control point 80 units sideways, matching the sign of the start x, so
        // the Catmull-Rom path bows outward instead of running straight.
        float yOff = startPos.x >= 0 ? 80 : -80;
        path[1] = new Vector2((startPos.x + endPos.x) / 2+ yOff,(startPos.y + endPos.y) * 0.5f);
        path[2] = endPos;
        // Scales the time with distance but keeps a floor: 1100 units gives 0.5 s, while 440 units
        // gives 0.2 s and is clamped to 0.38 s.
        float duration = Mathf.Max(distance / 2200, 0.38f);
        upEff.transform.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D)
            .SetEase(Ease.InOutCubic)
            .OnComplete(() => {
            upEff.gameObject.SetActive(false);
            }).SetDelay(0.15f);
        // Runs alongside the path tween. Its OnStart turns upEff on, and upEndEff appears after
        // the path duration without the path's 0.15 s delay, so it shows slightly before the
        // flight ends and hides one second later.
        var sq = DOTween.Sequence();
        sq.AppendInterval(duration);
        sq.AppendCallback(()=> {
            upEndEff.gameObject.SetActive(true);
        });
        sq.AppendInterval(1);
        sq.AppendCallback(()=> {
            upEndEff.gameObject.SetActive(false);
        }).OnStart(() => {
            upEff.gameObject.SetActive(true);
        });
    }
    public override void Init()
    {
        base.Init();
        Instance = this;
        if (yanhuaEff != null)
        {
            yanhuaEff.SetActive(false);
        }
        // Captures the original transforms, which later tweens return to, so this must happen
        // before anything moves these objects.
        scoreTweenData = new UITweenData(ScoreCG.transform);
        arrowTweenData = new UITweenData(ScoreArrow.transform);
        scoreMultTxtData = new UITweenData(scoreMultipleText.transform);
        cityNameCGData = new UITweenData(cityNameCG.transform);
        // Only flags that the max city changed; the flag is consumed at the end of
        // ScoreMultipleTween.
        PlayerData.Instance.MaxCityIndexChange += Instance_MaxCityIndexChange;
        for (int i = 0; i < 5; i++)
        {
            GameObject item = ResourcesManager.Instance.LoadUIItem("BuildingItem");
            item.transform.SetParent(btnContainer);
            BuildingItem buildingItem = item.GetComponent<BuildingItem>();
            buildingItemList.Add(buildingItem);
        }
    }

    private void Instance_MaxCityIndexChange(int obj)
    {
        maxCityUp = true;
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Building);
        // Resets the score panel and effects so a tween or effect left over from the last visit is
        // not visible when the page opens.
        ScoreCG.alpha = 0;
        upEndEff.gameObject.SetActive(false);
        btnSkip.SetActive(false);
        yanhuaEff.SetActive(false);
    }
    public override void Hide()
    {
        base.Hide();
        // Stops the looping sounds that SetCityIndex starts for the max city.
        AudioManager.Instance.StopSound(SoundName.Fire);
        AudioManager.Instance.StopSound(SoundName.SceneDestroy);
    }
    public void ScaleShow(bool showCityName=false)
    {
        btnDrag.SetActive(true);
        // Only items activated by SetCityIndex grow back; city index 3 uses a smaller 0.85 scale.
        for (int i = 0; i < 5; i++)
        {
            if (buildingItemList[i].gameObject.activeInHierarchy)
            {
                if (curCity == 3)
                {
                    buildingItemList[i].transform.DOScale(0.85f, 0.5f);
                }
                else
                {
                    buildingItemList[i].transform.DOScale(Vector3.one, 0.5f);
                }
            }
        }
        upTweening = false;
        if (showCityName)
        {
            cityNameCGData.transform.DOLocalMoveX(cityNameCGData.GetOriPos().x, 0.5f).SetEase(Ease.InOutBack);
        }
    }
    public void ScaleHide()
    {
        btnDrag.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            if (buildingItemList[i].gameObject.activeInHierarchy)
            {
                buildingItemList[i].transform.DOScale(Vector3.zero, 0.4f);
            }
        }
        // Kills any slide still running on the name so the slide-out does not fight it.
        cityNameCGData.transform.DOKill();
        cityNameCGData.transform.DOLocalMoveX(cityNameCGData.GetOriPos().x - 400, 0.4f);
        upTweening = true;
    }
    public void Refresh()
    {
        // Refreshes only the first buildCount items; the rest are inactive for this city.
        int buildCount = CityUpgradeData.Instance.GetBuildingCount(PlayerData.Instance.CurCityIndex);
        for (int i = 0; i < 5; i++)
        {
            if (i < buildCount)
            {
                buildingItemList[i].Refresh();
            }            
        }
    }
    public GameObject GetUpgradeBtn()
    {
        int upgradeIndex = -1;
        int minCost = int.MaxValue;
        // Picks the cheapest active item, and ties keep the lower index because the test is
        // strict; for example, costs 50, 30, 30 select index 1. Returns null if no item is active.
        for (int i = 0; i < 5; i++)
        {
            if(!buildingItemList[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            int c = buildingItemList[i].GetUpgradeCost();
            if (minCost>c)
            {
                minCost = c;
                upgradeIndex = i;
            }
        }
        if (upgradeIndex == -1)
        {
            return null;
        }
        return buildingItemList[upgradeIndex].btnProp;

    }
    public void SetCityIndex(int curIndex)
    {
        curCity = curIndex;
        // Slides the name out 400 units and swaps the text only once it is off-screen, passing
        // curIndex + 1. Nothing here slides it back; ScaleShow or the score tween does.
        cityNameCGData.transform.DOLocalMoveX(cityNameCGData.GetOriPos().x - 400, 0.4f).OnComplete(()=> {
            this.cityName.text = CityInfoData.Instance.GetName(curIndex + 1);
        });
        if (curIndex == PlayerData.Instance.MaxCityIndex)
        {
            // Sounds start only while this page is the current home page, though the buttons are
            // still set up either way.
            if (HomePanel.Instance.GetCurHomePageType() == HomePageType.CityPage)
            {
                AudioManager.Instance.PlaySound(SoundName.Fire);
                AudioManager.Instance.PlaySound(SoundName.SceneDestroy);
            }
            btnContainer.gameObject.SetActive(true);
            int buildCount = CityUpgradeData.Instance.GetBuildingCount(curIndex);
            for (int i = 0; i < 5; i++)
            {
                // All five start at zero scale so a later ScaleShow grows the active ones in.
                buildingItemList[i].transform.localScale = Vector3.zero;
                if (i < buildCount)
                {
                    buildingItemList[i].gameObject.SetActive(true);
                    buildingItemList[i].Init(curIndex, i);
                }else
                {
                    buildingItemList[i].gameObject.SetActive(false);
                }
            }
        }else
        {
            AudioManager.Instance.StopSound(SoundName.Fire);
            AudioManager.Instance.StopSound(SoundName.SceneDestroy);
            btnContainer.gameObject.SetActive(false);
        }
    }
    public void ScoreMultipleTween()
    {
        int scoreMult = PlayerData.Instance.ScoreMultiple;
        // Shows the previous multiplier first. For example, ScoreMultiple 4 displays "x3", and the
        // multScale callback later changes it to "x4".
        scoreMultipleText.text = "x" + (scoreMult - 1);
        scoreRecordText.text = PlayerData.Instance.ScoreRecord.ToString();
        // startTime builds the timeline: fade and rise at 0.1 s, score pulse at 0.8 s, arrow and
        // multiplier at 0.9 s, hide at 2.8 s.
        float startTime = 0.1f;
        ScoreCG.alpha = 0;
        // Starts 40 units below its rest position, overshoots to 20 above, then settles back.
        ScoreCG.transform.localPosition = new Vector2(scoreTweenData.oriLocalPos.x, scoreTweenData.oriLocalPos.y - 40);
        ScoreCG.transform.localScale = new Vector2(scoreTweenData.oriLocalScale.x, scoreTweenData.oriLocalScale.y);
        ScoreCG.DOFade(1f, 0.25f).SetDelay(startTime);
        var posMove = DOTween.Sequence();
        posMove.Append(ScoreCG.transform.DOLocalMoveY(scoreTweenData.oriLocalPos.y + 20, 0.28f).SetEase(Ease.OutQuart));
        posMove.Append(ScoreCG.transform.DOLocalMoveY(scoreTweenData.oriLocalPos.y, 0.14f).SetEase(Ease.OutQuart));
        posMove.SetDelay(startTime);
        startTime += 0.7f;
        var scoreScale = DOTween.Sequence();
        scoreScale.Append(ScoreCG.transform.DOScale(scoreTweenData.oriLocalScale * 0.9f, 0.13f).SetEase(Ease.OutCirc));
        scoreScale.Append(ScoreCG.transform.DOScale(scoreTweenData.oriLocalScale * 1.15f, 0.25f).SetEase(Ease.InCubic));
        scoreScale.Append(ScoreCG.transform.DOScale(scoreTweenData.oriLocalScale, 0.13f).SetEase(Ease.OutQuart));
        scoreScale.SetDelay(startTime);
        startTime += 0.1f;
        ScoreArrow.transform.localScale = new Vector2(arrowTweenData.oriLocalScale.x, arrowTweenData.oriLocalScale.y);
        var arrowScale = DOTween.Sequence();
        arrowScale.Append(ScoreArrow.transform.DOScale(arrowTweenData.oriLocalScale * 1.28f, 0.3f).SetEase(Ease.InCubic));
        arrowScale.Append(ScoreArrow.transform.DOScale(arrowTweenData.oriLocalScale, 0.21f).SetEase(Ease.InCubic));
        arrowScale.SetDelay(startTime);

        var multScale = DOTween.Sequence();
        multScale.Append(scoreMultTxtData.transform.DOScale(scoreMultTxtData.oriLocalScale * 1.8f, 0.32f).SetEase(Ease.InCubic)).
            OnStepComplete(() => {
            scoreMultipleText.text = "x" + (scoreMult);
        });
        multScale.Append(scoreMultTxtData.transform.DOScale(scoreMultTxtData.oriLocalScale, 0.19f).SetEase(Ease.InCubic));
        multScale.SetDelay(startTime);
        // The upgrade sound plays after the multiplier has scaled back down.
        multScale.AppendCallback(() => {
            AudioManager.Instance.PlaySound(SoundName.BuildUpgrade);
        });

        startTime += 1.9f;
        ScoreCG.DOFade(0, 0.3f).SetEase(Ease.OutCirc).SetDelay(startTime);
        var hideScale = DOTween.Sequence();
        hideScale.Append(ScoreCG.transform.DOScale(scoreTweenData.oriLocalScale * 1.1f, 0.13f).SetEase(Ease.OutCirc));
        hideScale.Append(ScoreCG.transform.DOScale(Vector2.zero, 0.25f).SetEase(Ease.InCubic));
        // When the panel has shrunk away, the city name returns unless a ScaleHide is in effect,
        // and the max-city flag is reset.
        hideScale.SetDelay(startTime).OnComplete(() => {
            if (!upTweening)
            {
                cityNameCGData.transform.DOLocalMoveX(cityNameCGData.GetOriPos().x, 0.5f).SetEase(Ease.OutBack);
            }
            if (maxCityUp)
            {
                maxCityUp = false;
            }
        });
    }

    public void GuideUpgradeOnClick()
    {
        // Used by the guide, which always acts on the first building item.
        buildingItemList[0].PropOnClick();
    }
    public void ShowBtnSkip()
    {
        btnSkip.SetActive(true);
    }
    public void HideBtnSkip()
    {
        btnSkip.SetActive(false);
    }
    public void SkipOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        btnSkip.SetActive(false);
        // The skip is applied before the event is sent, so the logged id comes from
        // BuildingManager after skipping.
        BuildingManager.Instance.SkipUpgradeBuilding();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.BuidingUpgradeSkip, "ID", BuildingManager.Instance.GetBuildingId());
    }
}
