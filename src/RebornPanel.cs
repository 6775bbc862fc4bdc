/*
 * Runs the revive countdown shown after the player fails. Show resets a 6 s timer and starts the
 * ring pulses, and a 1 s tween then sets countDown, which lets Update tick the timer and the
 * clicks act. Update fills the ring, shows the jewel-revive button once 3.5 s or less remain,
 * pulses the ring about once a second, and calls GameEnd at zero. The ad and jewel handlers both
 * clear countDown first, so one revive path runs at a time. The countdown resumes when the ad
 * fails or when the top-up tips panel reports false. The jewel price is min(loginTime, 5) ×
 * 5^costRebornTime.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RebornPanel : BasePanel
{
    [Header("超人模型")]
   public ShowUIModel showUIModel;
   public RawImage modelImg;
   public Image circleImg;
   public TextMeshProUGUI countDownTxt;
   public TextMeshProUGUI descTxt;
   public Button costRebornBtn;
   public TextMeshProUGUI costBtnTxt;
   //得分背景底圈相关参数
   public GameObject circleImgBg;
   //得分背景底圈tween参数
   public UITweenData circleImgData;
   /// <summary>
   /// Seconds since the last ring pulse; Update pulses and resets it when it reaches 1.
   /// </summary>
   private float circleTweenCD = 0;
   public Image circleBgEff;
   //广告复活次数上限
   public const int maxRebornTime = 3;
   //连续登录时间上限
   public const int maxLoginDay = 5;
   //单次花费基础值
   private const int cost = 300; //300星石
   //复活倒计时
   private const int countDownTime = 6;
   public TextMeshProUGUI jewelText;

   //是否开始倒计时
   private bool countDown = false;
   /// <summary>
   /// Used only as the target of the 1 s lead-in tween in Show; its value is read nowhere.
   /// </summary>
   private float timeCount = 0;
   /// <summary>
   /// Seconds left in the countdown, from 6 down to 0.
   /// </summary>
   private float curTime = countDownTime;
   
   public override void Init()
   {
       base.Init();

       // PlayScoreBgTween scales the ring relative to the oriLocalScale held in this object.
       circleImgData = new UITweenData(circleImgBg.transform);
       SingletonBase<PlayerData>.Instance.playerData.rebornInfo.CheckNewDay();
       SingletonBase<PlayerData>.Instance.JewelChange += JewelChangeEvent;
   }

   private void JewelChangeEvent(int num)
   {
       jewelText.text = num.ToString();
   }
   
   public override void Hide()
   {
       base.Hide();

       MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.RebornPanelEnd);
   }
   
   public override void Show()
   {
       base.Show();

       MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.RebornPanelStart);
       jewelText.text = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Jewel).ToString();
       
       showUIModel.LoadModel(SingletonBase<PlayerData>.Instance.CurRoleId,PanelType.RebornPanel);
       // An alpha of 0 hides the glow until each pulse fades it in.
       circleBgEff.color = new Color(255,255,255,0);
       
       int curScore = Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount);
       int maxScore = Mathf.RoundToInt(SingletonBase<PlayerData>.Instance.ScoreRecord);
       // The tier comes from the higher of the current run score and the best record.
       int danIndex = SingletonBase<DanData>.Instance.GetDanIndex(Mathf.Max(curScore,maxScore));
       if (danIndex < SingletonBase<DanData>.Instance.GetIDList().Count)
       {
           var score = SingletonBase<DanData>.Instance.GetScore(danIndex + 1);
           // The gap uses the current run score only. For example, a next-tier score of 1000 and a
           // run score of 800 show 200.
           int reScore = score - Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount);
           descTxt.text = string.Format("还有 <color=#FFF6B5>{0}</color> 积分可以到达新段位！", reScore);
       }
       else
       {
           descTxt.text = string.Empty;
       }

       costRebornBtn.gameObject.SetActive(false);
       // Example: loginTime 7 and costRebornTime 1 give min(7, 5) = 5, times 5^1 = 5, so the price
       // is 25. With costRebornTime 0 the price is 5.
       int temp = Mathf.Min(SingletonBase<PlayerData>.Instance.playerData.rebornInfo.loginTime, maxLoginDay);
       var sunShine = Mathf.RoundToInt(Mathf.Pow(5, SingletonBase<PlayerData>.Instance.playerData.rebornInfo.costRebornTime));
       costBtnTxt.text = (temp * sunShine).ToString();
       
       curTime = countDownTime;
       circleImg.fillAmount = 1;
       circleTweenCD = 0.3f;

       // Pulses now and again at 0.9 s. Update then starts from 0.3, so it pulses 0.7 s after the
       // countdown begins.
       Invoke("PlayScoreBgTween",0.9f);
       PlayScoreBgTween();

       countDownTxt.text = countDownTime.ToString();
       // The countdown and every click handler stay inactive for this first second.
       DOTween.To(() => timeCount, (a) => timeCount = a, 0.2f, 1f)
           .OnComplete(() =>
           {
               countDown = true;
           });
   }

   //尝试广告复活
   public void OnAdRebornClick()
   {
       // This guard ignores clicks during the lead-in and after a revive path has started.
       if (!countDown)
       {
           return;
       }
       //停止倒计时
       countDown = false;
       
       CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Reborn_ADClick,
           "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString());
       // On success the panel closes and the player revives, directly or through the roll panel.
       // On failure the countdown resumes and GameData.IsPause is cleared.
       MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoReborn, (b) =>
       {
           if (b)
           {
               RoadBase roadBase = CreateSectionManager.Instance.GetCurRoad();
               CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Reborn_AD,
                   "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString(),
                       "SectionID", roadBase.sectionId.ToString());
               
               OnCloseClick();
               if (BuildSetting.Instance.isOpenFreeToy)
               {
                   //打开转轮进一步抽奖
                   GetRollChangePanel.Instance.InitData(()=> PlayerController.Instance.Reborn(),true);
                   UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
               }
               else
               {
                   PlayerController.Instance.Reborn();
               }
           }
           else
           {
               countDown = true;
               SingletonBase<GameData>.Instance.IsPause = false;
           }
       });
   }

   //尝试消耗星石复活
   public void OnCostRebornClick()
   {
       if (!countDown)
       {
           return;
       }
       //停止倒计时
       countDown = false;
       
       var temp = Mathf.Min(SingletonBase<PlayerData>.Instance.playerData.rebornInfo.loginTime, maxLoginDay);
       var sunShine = Mathf.RoundToInt(Mathf.Pow(5, SingletonBase<PlayerData>.Instance.playerData.rebornInfo.costRebornTime));
       var costNum = temp * sunShine;

       int hasNum = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Jewel);
       // When jewels are short, compelFinished decides the outcome, and the countdown stays
       // stopped until it is called.
       if (costNum > hasNum)
       {
           TipsPanel.Instance.callBack += compelFinished;
           
           TipsPanel.Instance.InitData(PropType.Jewel);
           UIManager.Instance.ShowPanel(PanelType.TipsPanel);
       }
       else
       {
           // The jewels are taken first, then the revive count goes up, so the next price is five
           // times higher. For example, a price of 5 becomes 25.
           SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Jewel,costNum);
           SingletonBase<PlayerData>.Instance.playerData.rebornInfo.costRebornTime++;
           PlayerController.Instance.Reborn();
           
           RoadBase roadBase = CreateSectionManager.Instance.GetCurRoad();
           CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Reborn_Money,
               "Level", (SingletonBase<PlayerData>.Instance.CurCityIndex + 1).ToString(),
                   "SectionID", roadBase.sectionId.ToString());
           
           OnCloseClick();
       }
       
       // The click sound plays on both branches, but not when the guard returns early.
       AudioManager.Instance.PlaySound(SoundName.ButtonClick);
   }

   private void Update()
   {
       if (!countDown)
       {
           return;
       }
       curTime -= Time.deltaTime;
       circleTweenCD += Time.deltaTime;

       // The jewel button pops in once, when 3.5 s or less remain and fewer than three jewel
       // revives have been used. It scales from 0.5 up to 0.85 and settles at 0.75.
       if (curTime <= 3.5f && !costRebornBtn.gameObject.activeSelf && 
           SingletonBase<PlayerData>.Instance.playerData.rebornInfo.costRebornTime < 3)
       {
           costRebornBtn.transform.localScale = Vector2.one * 0.5f;
           costRebornBtn.gameObject.SetActive(true);

           var seqs = DOTween.Sequence();
           seqs.Append(costRebornBtn.transform.DOScale(Vector2.one * 0.85f, 0.3f));
           seqs.Append(costRebornBtn.transform.DOScale(Vector2.one * 0.75f, 0.1f));
       }
       
       if (curTime <= 0)
       {
           countDown = false;
           GameEnd();
       }
       else
       {
           circleImg.fillAmount = curTime / countDownTime;
           // The cast truncates, so 2.9 s left shows as 2.
           countDownTxt.text = ((int) curTime).ToString();
       }

       if (circleTweenCD >= 1)
       {
           circleTweenCD = 0;
           PlayScoreBgTween();
       }
   }

   public void PlayScoreBgTween()
   {
       AudioManager.Instance.PlaySound(SoundName.CountDown);

       var seqs = DOTween.Sequence();
       // The scale is reset before each pulse so that overlapping pulses start from the original
       // size.
       circleImgData.transform.localScale = circleImgData.oriLocalScale;
       seqs.Append(circleImgData.transform.DOScale(circleImgData.oriLocalScale * 1.16f, 0.23f));
       seqs.Append(circleImgData.transform.DOScale(circleImgData.oriLocalScale * 0.95f, 0.12f));
       seqs.Append(circleImgData.transform.DOScale(circleImgData.oriLocalScale, 0.06f));

       circleBgEff.color = new Color(255,255,255,0);
       var seqs1 = DOTween.Sequence();
       seqs1.Append(circleBgEff.DOFade(1, 0.23f));
       seqs1.Append(circleBgEff.DOFade(0, 0.13f));
   }

   //减少cd时间
   public void OnReduceCountDownClick()
   {
       if (!countDown)
       {
           return;
       }
       // Each click removes one second, with a floor of 0. Update then ends the game on its next
       // frame.
       curTime--;
       curTime = Mathf.Max(curTime, 0);
   }
   
   //倒计时结束
   private void GameEnd()
   {
       // Closes this panel, swaps the game UI for the score panel, then ends the game.
       OnCloseClick();

       UIManager.Instance.HidePanel(PanelType.GameUIPanel);
       UIManager.Instance.ShowPanel(PanelType.ScorePanel);
       
       //游戏结束
       MonoSingletonBase<GameController>.Instance.GameEnd();
   }

   /// <summary>
   /// Called by the tips panel. True revives the player and counts one jewel revive; false restarts
   /// the full 6 s countdown and schedules a ring pulse at 0.7 s.
   /// </summary>
   private void compelFinished(bool s)
   {
       if (s)
       {
           PlayerController.Instance.Reborn();
           SingletonBase<PlayerData>.Instance.playerData.rebornInfo.costRebornTime++;
           OnCloseClick();
       }
       else
       {
           curTime = countDownTime;
           circleImg.fillAmount = 1;
           circleTweenCD = 0.3f;
           countDownTxt.text = countDownTime.ToString();
           
           countDown = true;
           Invoke("PlayScoreBgTween",0.7f);
       }
   }
}
