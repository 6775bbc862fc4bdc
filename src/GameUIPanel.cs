/*
 * Shows the in-run HUD. Init subscribes the four counters to GameData's change events, and Show
 * pushes the current values once and hides every countdown icon, the tip and the flash. Callers
 * drive each prop countdown every frame with the time left; the first call activates its icon, and
 * a Stop call hides it. PlayTipsAnim and ShowFlyImg are one-shot DOTween animations that
 * deactivate their object when done.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面UI：本局的分数、能量、倍数和击飞怪物数，道具倒计时，以及地图提示语。
/// The counters follow GameData's change events. The countdowns are driven by their callers every
/// frame (remaining seconds, or for the shield the remaining fraction); Stop hides the icon.
/// </summary>
public class GameUIPanel : BasePanel
{
    public static GameUIPanel Instance;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI scoreMultipleText;
    public TextMeshProUGUI hitMonsterText;

    //道具倒计时：图标、剩余进度、剩余秒数
    public GameObject aircraftGo;
    public Image aircraftFillImg;
    public TextMeshProUGUI aircraftTimeTxt;
    public GameObject magnetGo;
    public Image magnetFillImg;
    public TextMeshProUGUI magnetTimeTxt;
    public GameObject doubleCoinGo;
    public Image doubleCoinFillImg;
    public TextMeshProUGUI doubleCoinTimeTxt;
    public GameObject doubleScoreGo;
    public Image doubleScoreFillImg;
    public TextMeshProUGUI doubleScoreTimeTxt;
    public GameObject sheildGo;
    public Image sheildFillImg;

    //提示语
    public GameObject tipsGo;
    public TextMeshProUGUI tipsTxt;

    //飞行闪光
    public Image flyImg;

    /// <summary>
    /// Subscribes once, so Init must run only once per panel or each change would update the texts
    /// twice.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        SingletonBase<GameData>.Instance.ScoreChangeEvent += ScoreChangeEvent;
        SingletonBase<GameData>.Instance.EnergyChangeEvent += EnergyChangeEvent;
        SingletonBase<GameData>.Instance.ScoreMultipleChangeEvent += ScoreMultipleChangeEvent;
        SingletonBase<GameData>.Instance.HitMonsterChangeEvent += HitMonsterChangeEvent;
    }

    public override void Show()
    {
        base.Show();
        // Calling the handlers directly sets the texts before any change event arrives, so the
        // texts shown are the values GameData holds when the panel opens.
        ScoreChangeEvent(SingletonBase<GameData>.Instance.ScoreCount);
        EnergyChangeEvent(SingletonBase<GameData>.Instance.EnergyCount);
        ScoreMultipleChangeEvent(SingletonBase<GameData>.Instance.ScoreMultiple);
        HitMonsterChangeEvent(SingletonBase<GameData>.Instance.HitMonster);

        // Hidden here, each icon is turned back on by its first CountDown call in the run.
        aircraftGo.SetActive(false);
        magnetGo.SetActive(false);
        doubleCoinGo.SetActive(false);
        doubleScoreGo.SetActive(false);
        sheildGo.SetActive(false);
        tipsGo.SetActive(false);
        flyImg.gameObject.SetActive(false);
    }

    private void ScoreChangeEvent(float score)
    {
        // The cast truncates toward zero, so a score of 12.9 shows as "12".
        scoreText.text = ((int)score).ToString();
    }

    private void EnergyChangeEvent(int energy)
    {
        energyText.text = energy.ToString();
    }

    private void ScoreMultipleChangeEvent(int multiple)
    {
        scoreMultipleText.text = "x" + multiple;
    }

    private void HitMonsterChangeEvent(int count)
    {
        hitMonsterText.text = count.ToString();
    }

    public void PauseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.PausePanel);
    }

    #region 提示语
    /// <summary>
    /// Pops the tip in, holds it and pops it out. value is the treasure type for Treasure.
    /// </summary>
    public void PlayTipsAnim(PopTipsType tipsType, int value = 0)
    {
        // There is no default case, so a type not listed keeps whatever text the tip showed last.
        switch (tipsType)
        {
            case PopTipsType.HighScore:
                tipsTxt.text = "新纪录！";
                break;
            case PopTipsType.Speed:
                tipsTxt.text = "极速冲刺！";
                break;
            case PopTipsType.Treasure:
                // value is the chest id: 1 普通, 2 装备, 3 角色.
                string[] treasureNames = { "普通宝箱", "装备宝箱", "角色宝箱" };
                // value must be 1 to 3: value 2 gives "获得装备宝箱！", while the default 0 indexes -1
                // and throws IndexOutOfRangeException.
                tipsTxt.text = "获得" + treasureNames[value - 1] + "！";
                break;
            case PopTipsType.Task:
                tipsTxt.text = "任务完成！";
                break;
            case PopTipsType.Start:
                tipsTxt.text = "开始！";
                break;
        }
        tipsGo.transform.DOKill();
        tipsGo.SetActive(true);
        tipsGo.transform.localScale = Vector3.zero;
        // The whole tip takes 1.6 s: it grows to 1.2 in 0.15 s, settles to 1 in 0.1 s, holds 1.2 s
        // and shrinks away in 0.15 s before being deactivated.
        Sequence seq = DOTween.Sequence();
        seq.Append(tipsGo.transform.DOScale(Vector3.one * 1.2f, 0.15f));
        seq.Append(tipsGo.transform.DOScale(Vector3.one, 0.1f));
        seq.AppendInterval(1.2f);
        seq.Append(tipsGo.transform.DOScale(Vector3.zero, 0.15f));
        seq.AppendCallback(() => { tipsGo.SetActive(false); });
    }
    #endregion

    /// <summary>
    /// 飞行开始时的闪光
    /// </summary>
    public void ShowFlyImg()
    {
        flyImg.DOKill();
        flyImg.gameObject.SetActive(true);
        // Resetting to opaque white is needed because the previous flash ended at alpha 0.
        flyImg.color = Color.white;
        flyImg.DOFade(0, 0.5f).OnComplete(() => { flyImg.gameObject.SetActive(false); });
    }

    #region 道具倒计时
    /// <summary>
    /// fillAmount is time over totalTime clamped to 0..1, and the text rounds up the seconds left,
    /// never below 0: with time 2.3 and total 10 the fill is 0.23 and the text "3"; with time -0.1
    /// they are 0 and "0".
    /// </summary>
    private void CountDown(GameObject go, Image fillImg, TextMeshProUGUI timeTxt, float time, float totalTime)
    {
        // Checking activeSelf first avoids calling SetActive on every per-frame tick.
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }
        fillImg.fillAmount = Mathf.Clamp01(time / totalTime);
        timeTxt.text = Mathf.CeilToInt(Mathf.Max(time, 0)).ToString();
    }

    public void AircraftCountDown(float time)
    {
        // The fraction is measured against GameData's total for this prop, so that total must
        // already hold this run's full duration.
        CountDown(aircraftGo, aircraftFillImg, aircraftTimeTxt, time, SingletonBase<GameData>.Instance.totalAircraftTime);
    }

    public void StopAircraftCountDown()
    {
        aircraftGo.SetActive(false);
    }

    public void MagnetCountDown(float time)
    {
        CountDown(magnetGo, magnetFillImg, magnetTimeTxt, time, SingletonBase<GameData>.Instance.totalMagnetTime);
    }

    public void StopMagnetCountDown()
    {
        magnetGo.SetActive(false);
    }

    public void DoubleCoinCountDown(float time)
    {
        CountDown(doubleCoinGo, doubleCoinFillImg, doubleCoinTimeTxt, time, SingletonBase<GameData>.Instance.totalDoubleCoinTime);
    }

    public void StopDoubleCoinCountDown()
    {
        doubleCoinGo.SetActive(false);
    }

    public void DoubleScoreCountDown(float time)
    {
        CountDown(doubleScoreGo, doubleScoreFillImg, doubleScoreTimeTxt, time, SingletonBase<GameData>.Instance.totalDoubleScoreTime);
    }

    public void StopDoubleScoreCountDown()
    {
        doubleScoreGo.SetActive(false);
    }

    /// <summary>
    /// The shield passes the remaining fraction (0..1), not seconds.
    /// </summary>
    public void SheildCountDown(float value)
    {
        if (!sheildGo.activeSelf)
        {
            sheildGo.SetActive(true);
        }
        // The value goes straight to fillAmount with no clamp and no seconds text, unlike
        // CountDown.
        sheildFillImg.fillAmount = value;
    }

    public void StopSheildCountDown()
    {
        // Only hides the icon; the fill keeps its last value until the next tick overwrites it.
        sheildGo.SetActive(false);
    }
    #endregion
}
