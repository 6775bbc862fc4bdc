/*
 * Drives a step-by-step tutorial overlay: Show(step) switches on that step's highlight object, the
 * background dimmer, an animated pointing finger and an optional tip bubble, then records the
 * numeric progress counter in PlayerGuideData and reports it through CollectInfoEvent. Each step
 * is closed by Hide(step). For most steps a UI click handler calls it; for the four swipe steps
 * Update calls it once MouseInput sees the expected direction. Click handlers usually hide the
 * current step, forward the click to the real page or panel, and show the next step, so the
 * tutorial advances as a chain. CurGuideStep is the shared state: Show sets it and Hide resets it
 * to Null, which stops Update from polling input.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reached by other code as GuidePanel.Instance through MonoSingletonBase. Each public GameObject
/// below is the highlight overlay that one GuideStep switches on in Show and off in Hide.
/// </summary>
public class GuidePanel : MonoSingletonBase<GuidePanel> {
	public delegate void OnGuideStepChange(GuideStep guideStep);

	public GameObject BgImage;
	public GameObject FirstEnterStartGameGo;
	public GameObject GameUpOperationObj;
	public GameObject GameDownOperationObj;
	public GameObject GameLeftOperationObj;
	public GameObject GameRightOperationObj;
	public GameObject GameStartOperationObj; 
	public GameObject EnterTreasureObj;
	public GameObject UnlockTreasureObj;
	public GameObject OpenTreasureObj;
	public GameObject EnterCityPageObj;
	public GameObject CityPageUpgradeObj;
	public GameObject EnterMainPageObj;
	public GameObject MainPageStartObj;
	public GameObject EnterTaskPageObj;
	public GameObject TaskPageGetObj;
	public FingerAnimation fingerAnimation;
	public GameObject EnterRolePageObj;
	public GameObject ChangeRoleObj;
	public GameObject ChangrRoleSelectObj;
	public GameObject EnterEquipPageObj;
	public GameObject EquipTips;
	public GameObject EquipItem;
	public GameObject CityUpgradeFinishObj;
	public GameObject FirstEnterScorePanelObj;
	public GameObject SecondEnterScorePanelObj;
	public GameObject HitMonsterTipObj;
	public GameObject RoleUpRewardTip;
	public GameObject RoleUpEnterRolePage;
	public GameObject EnterRoleUpPanel;
	public GameObject RoleUp;
	public GameObject RoleLevelTip;
	public GameObject RoleUpBack;
	public GameObject RoleUpTip;


	public GameObject GuideTxtGo;
	public TextMeshProUGUI tipsTxt;
	public GuideShowUIModel showUIModel;
	public RawImage modelImg;

	private GuideStep curGuideStep;
	/// <summary>
	/// Numeric progress counter, separate from the GuideStep enum. Show reports and persists the
	/// current value and then increments it. Some steps first overwrite it with a fixed value (16,
	/// 19, 25, 27, 30, 33), so the number recorded for those steps does not depend on how many Show
	/// calls came before.
	/// </summary>
	private int guideStepCount = 1;
	/// <summary>
	/// The direction the current swipe step expects. Update rewrites it every frame from
	/// CurGuideStep before comparing it with MouseInput's result.
	/// </summary>
	private PlayerInputType guideInputType;

	public event OnGuideStepChange onGuideStepChange;

	/// <summary>
	/// The panel starts hidden and only Show activates it. Hide never deactivates the panel itself,
	/// so after the first Show only its children are toggled.
	/// </summary>
	public override void Init()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// When a GuideShowUIModel is assigned, this loads model 1 for the guide panel and then shows
	/// the RawImage. The bubble is placed at pos in world space through Transform.position. Callers
	/// pass Vector3.zero or Vector2.zero for the origin; Vector2.zero converts implicitly with z =
	/// 0.
	/// </summary>
	private void SetShowTips(string tipsStr, Vector3 pos)
	{
		if (showUIModel != null) {
			showUIModel.LoadModel(1, PanelType.GuidePanel);
		}
		modelImg.gameObject.SetActive(true);
        tipsTxt.text = tipsStr;
		GuideTxtGo.SetActive(true);
		GuideTxtGo.transform.position = pos;
    }

	/// <summary>
	/// Hides only the bubble object; the RawImage enabled in SetShowTips is left as it is.
	/// </summary>
	private void HideTips()
	{
		GuideTxtGo.SetActive(false);
	}

	/// <summary>
	/// True once counter value 21 is in PlayerGuideData's finished set, which happens the first
	/// time Show runs while GuideStepCount is 21.
	/// </summary>
	public bool CanShowUpCityTips(){
		return PlayerGuideData.Instance.IsFinishGuideStep(21);
	}

	/// <summary>
	/// Show only switches objects on, so the previous step must already have been closed with Hide.
	/// CurGuideStep is set first so that Update knows which swipe to wait for.
	/// </summary>
	public void Show(GuideStep step)
	{
		CurGuideStep = step;
		this.gameObject.SetActive(true);
		// The bubble is hidden up front so that steps which never call SetShowTips (for example
		// GameDownOperation, EnterMainPage, ChangeRole) show no text left over from a previous
		// step.
		GuideTxtGo.SetActive(false);

		// Return the finger to the panel on every call. Later cases reparent it under their target
		// so their offsets are local to that target. Cases that keep this parent use offsets
		// relative to the panel, or world positions for the treasure steps.
		fingerAnimation.transform.SetParent(this.transform);
        switch (step)
        {
            case GuideStep.FirstEnterStartGame:
				FirstEnterStartGameGo.SetActive(true);
				BgImage.SetActive(true);
				SetShowTips("欢迎来到奥特曼英雄跑酷，我们先熟悉一下基本操作", Vector3.zero);
				break;
			case GuideStep.GameUpOperation:
				GameUpOperationObj.SetActive(true);
				// In the swipe steps the finger slides between two panel-local points to mimic the
				// gesture; here it moves from y -125 up to y 65.
				fingerAnimation.InitInfo(new Vector3(34, -125, 0), new Vector3(34, 65, 0), 1, Vector3.zero, 0);
				fingerAnimation.Show();
				// GuideStepCount still holds the value from before this call's increment. The
				// first up-swipe tip therefore appears when the counter is 2 and the
				// jump-then-slide tip when it is 11; at any other count no bubble is shown.
				if (GuideStepCount == 2) {
					SetShowTips("试试按照操作提示，避开障碍物吧", new Vector3(0, -450, 0));
				} else if (GuideStepCount == 11) {
					SetShowTips("往上跳跃，再往下滑可以发出威力强大的冲击波！", new Vector3(0, -450, 0));
				}
				break;
            case GuideStep.GameDownOperation:
				GameDownOperationObj.SetActive(true);
				fingerAnimation.InitInfo(new Vector3(34, 45, 0), new Vector3(34, -135, 0), 1, Vector3.zero, 0);
				fingerAnimation.Show();
				break;
            case GuideStep.GameLeftOperation:
				GameLeftOperationObj.SetActive(true);
				fingerAnimation.InitInfo(new Vector3(110, -38, 0), new Vector3(-70, -38, 0), 1, Vector3.zero, 0);
				fingerAnimation.Show();
				break;
            case GuideStep.GameRightOperation:
				GameRightOperationObj.SetActive(true);
				fingerAnimation.InitInfo(new Vector3(-55, -38, 0), new Vector3(135, -38, 0), 1, Vector3.zero, 0);
				fingerAnimation.Show();
                break;
			// This step uses no finger or tip. It plays the start tips animation on GameUIPanel
			// and closes itself half a second later through IEHide.
			case GuideStep.GameStartOperation:
				GameUIPanel.Instance.PlayTipsAnim(PopTipsType.Start);
				// String-based StartCoroutine looks the method up by name, so renaming IEHide
				// breaks this call without a compile error. The same applies to the other
				// string-started coroutines below.
				StartCoroutine("IEHide");
                break;
			case GuideStep.HitMonsterTip:
                HitMonsterTipObj.SetActive(true);
				SetShowTips("不要害怕怪物，让我们一拳打飞他！", new Vector3(0, -450, 0));
				break;
            case GuideStep.FirstEnterScorePanel:
				FirstEnterScorePanelObj.SetActive(true);
				BgImage.SetActive(true);
                SetShowTips("第一次就能跑到那么远，真厉害！让我们回去基地先吧", new Vector3(0, 127, 0));
                break;
			case GuideStep.EnterTreasure:
				// Fixed counter value: this step is reported and stored as 16, which also sends
				// event_5 below. The counter then becomes 17 for UnlockTreasure and 18 for
				// OpenTreasure when they are shown in order.
				GuideStepCount = 16;
				BgImage.SetActive(true);
                EnterTreasureObj.SetActive(true);
				fingerAnimation.transform.SetParent(EnterTreasureObj.transform);
				// Unlike the other steps, only one position is passed to InitInfo here, given
				// relative to EnterTreasureObj.
				fingerAnimation.InitInfo(new Vector3(30, -30, 0), 1, Vector3.zero, 0);
				fingerAnimation.Show();
                SetShowTips("击败一定数量小怪后，可以获得宝箱哦，现在我们来打开宝箱看看里面有什么宝物", Vector2.zero);
				break;
            case GuideStep.UnlockTreasure:
				BgImage.SetActive(true);
                UnlockTreasureObj.SetActive(true);
					// The finger stays parented to the panel, so the offsets are added to the
					// child's world position. For example, a child at (400, 300, 0) gives a slide
					// from (470, 180, 0) to (570, 80, 0).
					Vector3 pos = UnlockTreasureObj.transform.GetChild(0).position;
					Vector3 from = pos + new Vector3(70, -120, 0);
					Vector3 to = pos + new Vector3(170, -220, 0);
					fingerAnimation.InitInfo(from, to, 1, Vector3.zero, 0);
					fingerAnimation.Show();
                break;
            case GuideStep.OpenTreasure:
				BgImage.SetActive(true);
                OpenTreasureObj.SetActive(true);
				Vector3 pos2 = OpenTreasureObj.transform.GetChild(0).position;
				Vector3 from2 = pos2 + new Vector3(70, -120, 0);
				Vector3 to2 = pos2 + new Vector3(170, -220, 0);
				fingerAnimation.InitInfo(from2, to2, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("宝箱本来需要等待一会儿才能打开，但这次我们先试试立刻打开！", Vector2.zero);
                break;
            case GuideStep.EnterCityPage:
				GuideStepCount = 19;
				BgImage.SetActive(true);
                EnterCityPageObj.SetActive(true);
				fingerAnimation.transform.SetParent(EnterCityPageObj.transform);
				// The finger is reparented under EnterCityPageObj, so child 0's localPosition and
				// the offsets share that object's space. The Vector3 argument (0, 0, 120) replaces
				// the zero vector used by most other steps.
				Vector3 pos3 = EnterCityPageObj.transform.GetChild(0).localPosition;
				Vector3 from3 = pos3 + new Vector3(50, 150, 0);
				Vector3 to3 = pos3 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from3, to3, 1, new Vector3(0,0,120), 0);
				fingerAnimation.Show();
                SetShowTips("获得了能量币了呢，现在我们可以修复被破坏的城市了，点击城市界面", Vector2.zero);
                break;
			case GuideStep.CityPageUpgrade:
				BgImage.SetActive(true);
                CityPageUpgradeObj.SetActive(true);
				// The finger goes under the first grandchild. The anchor is that grandchild's own
				// child 0, whose localPosition is in the grandchild's space and so matches the
				// finger's new parent.
				fingerAnimation.transform.SetParent(CityPageUpgradeObj.transform.GetChild(0).GetChild(0));
				Vector3 pos4 = CityPageUpgradeObj.transform.GetChild(0).GetChild(0).GetChild(0).localPosition;
				Vector3 from4 = pos4 + new Vector3(50, -80, 0);
				Vector3 to4 = pos4 + new Vector3(150, -180, 0);
				fingerAnimation.InitInfo(from4, to4, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("我们来试试修复这一个建筑物吧", Vector2.zero);
				break;
			case GuideStep.CityUpgradeFinish:
				BgImage.SetActive(true);
				CityUpgradeFinishObj.SetActive(true);
				fingerAnimation.transform.SetParent(CityUpgradeFinishObj.transform.GetChild(0).GetChild(0));
				// There is no anchor object here: the offsets are measured from the origin of the
				// finger's new parent.
				Vector3 pos5 = Vector2.zero;
				Vector3 from5 = pos5 + new Vector3(50, -80, 0);
				Vector3 to5 = pos5 + new Vector3(150, -180, 0);
				fingerAnimation.InitInfo(from5, to5, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("修复建筑物后，我们会获得更高的积分；并且修复整个城市后，会解锁下一个角色和城市哦", Vector2.zero);
				// Requires children named MultiText and CountText under that grandchild.
				// Transform.Find returns null when a child is missing, and GetComponent on null
				// throws, which ends Show before the counter is recorded.
				TextMeshProUGUI multiText = CityUpgradeFinishObj.transform.GetChild(0).GetChild(0).Find("MultiText").GetComponent<TextMeshProUGUI>();
				// Displays the multiplier as, for example, "x2", and the recorded score, both read
				// from PlayerData at the moment this step opens.
				multiText.text = "x" + PlayerData.Instance.ScoreMultiple;
				TextMeshProUGUI countText = CityUpgradeFinishObj.transform.GetChild(0).GetChild(0).Find("CountText").GetComponent<TextMeshProUGUI>();
				countText.text = PlayerData.Instance.ScoreRecord.ToString();
				break;
            case GuideStep.EnterMainPage:
				BgImage.SetActive(true);
                EnterMainPageObj.SetActive(true);
				fingerAnimation.transform.SetParent(EnterMainPageObj.transform);
				Vector3 pos6 = EnterMainPageObj.transform.GetChild(0).localPosition;
				Vector3 from6 = pos6 + new Vector3(50, 150, 0);
				Vector3 to6 = pos6 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from6, to6, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				break;
            case GuideStep.MainPageStart:
				BgImage.SetActive(true);
                MainPageStartObj.SetActive(true);
				fingerAnimation.transform.SetParent(MainPageStartObj.transform);
				Vector3 pos7 = MainPageStartObj.transform.GetChild(0).localPosition;
				Vector3 from7 = pos7 + new Vector3(50, -60, 0);
				Vector3 to7 = pos7 + new Vector3(150, -160, 0);
				fingerAnimation.InitInfo(from7, to7, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("点击这里可以再次进入跑酷世界中，让我们再获得更多能量币吧！", Vector2.zero);
				break;
            case GuideStep.SecondEnterScorePanel:
				SecondEnterScorePanelObj.SetActive(true);
				BgImage.SetActive(true);
                SetShowTips("这次成绩超棒的！好像有新的任务完成了呢", new Vector3(0, 127, 0));
				break;
			case GuideStep.EnterTaskPage:
				// The counter is set to 25 so that the task steps record 25 and then 26. Counter
				// 26 (TaskPageGet) sends event_9.
				GuideStepCount = 25;
				BgImage.SetActive(true);
				EnterTaskPageObj.SetActive(true);
				fingerAnimation.transform.SetParent(EnterTaskPageObj.transform);
				Vector3 pos8 = EnterTaskPageObj.transform.GetChild(0).localPosition;
				Vector3 from8 = pos8 + new Vector3(50, 150, 0);
				Vector3 to8 = pos8 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from8, to8, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				SetShowTips("快看！这里有任务奖励可以领取了", Vector2.zero);
				break;
			case GuideStep.TaskPageGet:
				BgImage.SetActive(true);
				TaskPageGetObj.SetActive(true);
				fingerAnimation.transform.SetParent(TaskPageGetObj.transform.GetChild(0).GetChild(0).GetChild(0));
				Vector3 pos9 = TaskPageGetObj.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).localPosition;
				Vector3 from9 = pos9 + new Vector3(50, -80, 0);
				Vector3 to9 = pos9 + new Vector3(150, -180, 0);
				fingerAnimation.InitInfo(from9, to9, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("恭喜你！你完成了第一个挑战任务，来领取奖励吧", Vector2.zero);
				break;
			case GuideStep.EnterEquipPage:
				// The counter is set to 27, which is stored and also reported as event_10 below.
				GuideStepCount = 27;
				BgImage.SetActive(true);
				EnterEquipPageObj.SetActive(true);
				fingerAnimation.transform.SetParent(EnterEquipPageObj.transform);
				Vector3 pos19 = EnterEquipPageObj.transform.GetChild(0).localPosition;
				Vector3 from19 = pos19 + new Vector3(-150, 250, 0);
				Vector3 to19 = pos19 + new Vector3(-50, 150, 0);
				fingerAnimation.InitInfo(from19, to19, 1, new Vector3(0, 0, -170), 0);
				fingerAnimation.Show();
				break;
			case GuideStep.EquipTips:
				BgImage.SetActive(true);
				EquipTips.SetActive(true);
				fingerAnimation.transform.SetParent(EquipTips.transform.GetChild(0).GetChild(0));
				Vector3 pos20 = Vector3.zero;
				Vector3 from20 = pos20 + new Vector3(50, -50, 0);
				Vector3 to20 = pos20 + new Vector3(150, -150, 0);
				fingerAnimation.InitInfo(from20, to20, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("升级大都会达到3次，解锁宝箱秘境，从奖励空间中拾取装备宝箱获得碎片合成。", new Vector3(0, -450, 0));
				break;
			case GuideStep.EquipItem:
				BgImage.SetActive(true);
				EquipItem.SetActive(true);
				fingerAnimation.transform.SetParent(EquipItem.transform);
				Vector3 pos21 = EquipItem.transform.GetChild(0).localPosition;
				Vector3 from21 = pos21 + new Vector3(-300, -50, 0);
				Vector3 to21 = pos21 + new Vector3(-200, -150, 0);
				fingerAnimation.InitInfo(from21, to21, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("集齐装备碎片后即可合成解锁装备。", new Vector3(0, 50, 0));
				break;
			case GuideStep.EnterRolePage:
				// Shown in order, EnterRolePage records 30, ChangeRole 31 and ChangeRoleSelect 32.
				GuideStepCount = 30;
				BgImage.SetActive(true);
				EnterRolePageObj.SetActive(true);
				fingerAnimation.transform.SetParent(EnterRolePageObj.transform);
				Vector3 pos10 = EnterRolePageObj.transform.GetChild(0).localPosition;
				Vector3 from10 = pos10 + new Vector3(50, 150, 0);
				Vector3 to10 = pos10 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from10, to10, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				SetShowTips("完整修复大都会获得新角色，快来切换新角色吧。", Vector2.zero);
				break;
			case GuideStep.ChangeRole:
				ChangeRoleObj.SetActive(true);
				fingerAnimation.transform.SetParent(ChangeRoleObj.transform);
				Vector3 pos11 = ChangeRoleObj.transform.GetChild(1).localPosition;
				Vector3 from11 = pos11 + new Vector3(20, -20, 0);
				Vector3 to11 = pos11 + new Vector3(120, -120, 0);
				fingerAnimation.InitInfo(from11, to11, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				break;
			case GuideStep.ChangeRoleSelect:
				BgImage.SetActive(true);
				ChangrRoleSelectObj.SetActive(true);
				fingerAnimation.transform.SetParent(ChangrRoleSelectObj.transform);
				Vector3 pos12 = ChangrRoleSelectObj.transform.GetChild(0).localPosition;
				Vector3 from12 = pos12 + new Vector3(50, -50, 0);
				Vector3 to12 = pos12 + new Vector3(150, -150, 0);
				fingerAnimation.InitInfo(from12, to12, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				break;
			case GuideStep.RoleUpRewardTip:
				// The role-upgrade sequence starts at 33, and the steps shown after it record 34,
				// 35 and so on.
				GuideStepCount = 33;
				RoleUpRewardTip.SetActive(true);
				// The finger is not reparented in this step, so these offsets are relative to the
				// panel's own origin.
				Vector3 pos13 = Vector3.zero;
				Vector3 from13 = pos13 + new Vector3(50, -50, 0);
				Vector3 to13 = pos13 + new Vector3(150, -150, 0);
				fingerAnimation.InitInfo(from13, to13, 1, Vector3.zero, 0);
				fingerAnimation.Show();
				SetShowTips("我们获得了一个觉醒胶囊！", new Vector3(0,-450,0));
				break;
			case GuideStep.RoleUpEnterRolePage:
				RoleUpEnterRolePage.SetActive(true);
				BgImage.SetActive(true);
				fingerAnimation.transform.SetParent(RoleUpEnterRolePage.transform);
				// The anchor is EnterRolePageObj's child 0, the same point the EnterRolePage step
				// uses, but the finger is parented under RoleUpEnterRolePage.
				Vector3 pos14 = EnterRolePageObj.transform.GetChild(0).localPosition;
				Vector3 from14 = pos14 + new Vector3(50, 150, 0);
				Vector3 to14 = pos14 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from14, to14, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				SetShowTips("终于可以觉醒超人了，快来试试！", Vector2.zero);
				break;
			case GuideStep.EnterRoleUpPanel:
				EnterRoleUpPanel.SetActive(true);
				BgImage.SetActive(true);
				fingerAnimation.transform.SetParent(EnterRoleUpPanel.transform.GetChild(0).GetChild(0).GetChild(0));
				Vector3 pos15 = Vector2.zero;
				Vector3 from15 = pos15 + new Vector3(50, 150, 0);
				Vector3 to15 = pos15 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from15, to15, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				break;
			case GuideStep.RoleUp:
				RoleUp.SetActive(true);
				BgImage.SetActive(true);
				fingerAnimation.transform.SetParent(RoleUp.transform.GetChild(0).GetChild(0));
				Vector3 pos16 = Vector2.zero;
				Vector3 from16 = pos16 + new Vector3(50, 60, 0);
				Vector3 to16 = pos16 + new Vector3(150, 180, 0);
				fingerAnimation.InitInfo(from16, to16, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				SetShowTips("点下这个按钮完成超人觉醒，给超人带来巨大的能量和效果！", Vector2.zero);
				break;
			// A text-only step with no finger; it advances through RoleLevelTipClick.
			case GuideStep.RoleLevelTip:
				RoleLevelTip.SetActive(true);
				BgImage.SetActive(true);
				SetShowTips("超人需要多次觉醒，觉醒的等级加成所有超人通用！", Vector2.zero);
				break;
			case GuideStep.RoleUpBack:
				RoleUpBack.SetActive(true);
				BgImage.SetActive(true);
				fingerAnimation.transform.SetParent(RoleUpBack.transform.GetChild(0));
				Vector3 pos17 = Vector2.zero;
				Vector3 from17 = pos17 + new Vector3(250, -200, 0);
				Vector3 to17 = pos17 + new Vector3(150, -50, 0);
				fingerAnimation.InitInfo(from17, to17, 1, new Vector3(0, 0, 0), 0);
				fingerAnimation.Show();
				SetShowTips("每个超人的都有特殊的觉醒效果，快来看看吧！", Vector2.zero);
				break;
			case GuideStep.RoleUpTip:
				RoleUpTip.SetActive(true);
				BgImage.SetActive(true);
				fingerAnimation.transform.SetParent(RoleUpTip.transform.GetChild(1));
				Vector3 pos18 = Vector2.zero;
				Vector3 from18 = pos18 + new Vector3(50, 150, 0);
				Vector3 to18 = pos18 + new Vector3(150, 280, 0);
				fingerAnimation.InitInfo(from18, to18, 1, new Vector3(0, 0, 120), 0);
				fingerAnimation.Show();
				SetShowTips("这里是超人的具体觉醒属性，觉醒等级越高，属性越强。快去收集更多的觉醒胶囊帮超人觉醒吧！", Vector2.zero);
				break;
        }

		// FirstEnterStartGame restarts the counter at 1 after the switch, so it reports and
		// records 1 (event_2) whatever the earlier value was.
		if (step == GuideStep.FirstEnterStartGame) {
			GuideStepCount = 1;
		}
		// Each counter value is reported and recorded only the first time it is reached. On a
		// replay the events are skipped, but the counter still advances below.
		if (!PlayerGuideData.Instance.IsFinishGuideStep(GuideStepCount)) {
			CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.Guide, new string[] {"Name", GuideInfoData.Instance.GetGuideInfo(GuideStepCount)});
			// Only these counter values send the extra TrackType event. For example, 14 sends
			// event_3 and 20 sends event_6; every other value sends only the Guide event above.
			switch (GuideStepCount) {
			case 1:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_2.ToString ()
				});			
				break;
			case 14:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_3.ToString ()
				});			
				break;
			case 15:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_4.ToString ()
				});			
				break;				
			case 16:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_5.ToString ()
				});
				break;	
			case 20:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_6.ToString ()
				});
				break;
			case 22:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_7.ToString ()
				});
				break;
			case 24:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_8.ToString ()
				});
				break;
			case 26:
				CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ReYun, new string[]{ 
					"TrackType", CollectInfoEvent.TrackType.event_9.ToString()
				});
			break;
				case 27:
				CollectInfoEvent.SendEvent (CollectInfoEvent.EventType.ReYun, new string[] {
					"TrackType", CollectInfoEvent.TrackType.event_10.ToString ()
				});
				break;
			}

			PlayerGuideData.Instance.AddFinishGuideStep(GuideStepCount);
		}
		// The counter advances after recording, so the next step without a fixed value uses the
		// following number. For example, after EnterCityPage records 19, CityPageUpgrade records
		// 20 and sends event_6.
		GuideStepCount++;
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, and after it the start step is closed.
	/// </summary>
	private IEnumerator IEHide()
	{
		yield return new WaitForSeconds(0.5f);
		Hide(GuideStep.GameStartOperation);
	}

	/// <summary>
	/// First turns off the step's own overlay, then the shared pieces any step may have used: tip
	/// bubble, background and finger. Last, CurGuideStep is cleared to Null so Update stops polling
	/// swipes. A step without a case here still gets the shared cleanup.
	/// </summary>
	public void Hide(GuideStep step)
	{
		switch (step)
		{
			case GuideStep.FirstEnterStartGame:
				FirstEnterStartGameGo.SetActive(false);
				break;
			case GuideStep.GameStartOperation:
				GameStartOperationObj.SetActive(false);
				break;
			case GuideStep.GameUpOperation:
				GameUpOperationObj.SetActive(false);
				break;
			case GuideStep.GameDownOperation:
				GameDownOperationObj.SetActive(false);
				break;
			case GuideStep.GameLeftOperation:
				GameLeftOperationObj.SetActive(false);
				break;
			case GuideStep.GameRightOperation:
				GameRightOperationObj.SetActive(false);
				break;
			case GuideStep.HitMonsterTip:
				HitMonsterTipObj.SetActive(false);
				break;
            case GuideStep.FirstEnterScorePanel:
				FirstEnterScorePanelObj.SetActive(false);
				break;
            case GuideStep.EnterTreasure:
                EnterTreasureObj.SetActive(false);
                break;
            case GuideStep.UnlockTreasure:
                UnlockTreasureObj.SetActive(false);
                break;
            case GuideStep.OpenTreasure:
                OpenTreasureObj.SetActive(false);
                break;
            case GuideStep.EnterCityPage:
                EnterCityPageObj.SetActive(false);
				break;
            case GuideStep.CityPageUpgrade:
				CityPageUpgradeObj.SetActive(false);
				break;
			case GuideStep.CityUpgradeFinish:
				CityUpgradeFinishObj.SetActive(false);
				break;
            case GuideStep.EnterMainPage:
				EnterMainPageObj.SetActive(false);
                break;
            case GuideStep.MainPageStart:
				MainPageStartObj.SetActive(false);
                break;
            case GuideStep.SecondEnterScorePanel:
				SecondEnterScorePanelObj.SetActive(false);
                break;
			case GuideStep.EnterTaskPage:
				EnterTaskPageObj.SetActive(false);
				break;
			case GuideStep.TaskPageGet:
				TaskPageGetObj.SetActive(false);
				break;
			case GuideStep.EnterRolePage:
				EnterRolePageObj.SetActive(false);
				break;
			case GuideStep.ChangeRole:
				ChangeRoleObj.SetActive(false);
				break;
			case GuideStep.ChangeRoleSelect:
				ChangrRoleSelectObj.SetActive(false);
				break;
			case GuideStep.EnterEquipPage:
				EnterEquipPageObj.SetActive(false);
				break;
			case GuideStep.EquipTips:
				EquipTips.SetActive(false);
				break;
			case GuideStep.EquipItem:
				EquipItem.SetActive(false);
				break;
			case GuideStep.RoleUpRewardTip:
				RoleUpRewardTip.SetActive(false);
				break;
			case GuideStep.RoleUpEnterRolePage:
				RoleUpEnterRolePage.SetActive(false);
				break;
			case GuideStep.EnterRoleUpPanel:
				EnterRoleUpPanel.SetActive(false);
				break;
			case GuideStep.RoleUp:
				RoleUp.SetActive(false);
				break;
			case GuideStep.RoleLevelTip:
				RoleLevelTip.SetActive(false);
				break;
			case GuideStep.RoleUpBack:
				RoleUpBack.SetActive(false);
				break;
			case GuideStep.RoleUpTip:
				RoleUpTip.SetActive(false);
				break;
		}

		HideTips();
		BgImage.SetActive(false);
        fingerAnimation.Hide();

        CurGuideStep = GuideStep.Null;
	}

	/// <summary>
	/// Resumes play by setting GameTime's time scale back to 1 and clearing GameData's pause flag,
	/// then closes the overlay.
	/// </summary>
	public void OnHitMonsterTipClick()
	{
		GameTime.Instance.TimeScale = 1;
		GameData.Instance.IsPause = false;
		Hide(GuideStep.HitMonsterTip);
	}

    /// <summary>
    /// The same resume sequence as OnHitMonsterTipClick, for the opening welcome step.
    /// </summary>
    public void OnFirstEnterStartGameClick()
    {
		GameTime.Instance.TimeScale = 1;
		GameData.Instance.IsPause = false;
        Hide(GuideStep.FirstEnterStartGame);
    }

    /// <summary>
    /// Leaves the score panel through its home button and chains straight into EnterTreasure. Hide
    /// must run before Show because Hide turns BgImage off and clears CurGuideStep, which would
    /// otherwise undo what Show just set.
    /// </summary>
    public void OnFirstEnterScorClick()
    {
        PlayerGuideData.Instance.IsFirstEnterGame = false;
		ScorePanel.Instance.HomeOnClick();
		Hide(GuideStep.FirstEnterScorePanel);
		Show(GuideStep.EnterTreasure);
    }

	/// <summary>
	/// The same pattern as OnFirstEnterScorClick. The next step, EnterTaskPage, resets the counter
	/// to 25.
	/// </summary>
	public void OnSecondEnterScorePanelClick()
	{
		PlayerGuideData.Instance.IsMainPageStart = false;
		Hide(GuideStep.SecondEnterScorePanel);
		ScorePanel.Instance.HomeOnClick();
		Show(GuideStep.EnterTaskPage);
	}

    /// <summary>
    /// Forwards the click to the first entry of TreasureBox.boxItems; this handler shows no next
    /// step itself.
    /// </summary>
    public void EnterTreasureOnClick()
    {
        Hide(GuideStep.EnterTreasure);
		TreasureBox.Instance.boxItems[0].OnTreasureClick();
    }

    /// <summary>
    /// Performs the real unlock, clears the unlock guide flag, then moves on to OpenTreasure.
    /// </summary>
    public void UnlockTreasureOnClick()
    {
        Hide(GuideStep.UnlockTreasure);
		TreasurePanel.Instance.OnUnlockClick();
		PlayerGuideData.Instance.IsUnlockTreasure = false;
		Show(GuideStep.OpenTreasure);
    }

    /// <summary>
    /// The treasure chain stops here: the real open is performed and its guide flag cleared, and
    /// this panel shows no next step.
    /// </summary>
    public void OpenTreasureOnClick()
    {
        Hide(GuideStep.OpenTreasure);
		TreasurePanel.Instance.OnOpenClick();
		PlayerGuideData.Instance.IsOpenTreasure = false;
    }

    /// <summary>
    /// Switches to the city page and blocks UI raycasts so no clicks land while the page appears;
    /// IECityPageUpgrade restores them after 0.7 seconds. The coroutine first resumes only after
    /// its wait, so it does not matter that it starts before the raycasts are disabled.
    /// </summary>
    public void EnterCityPageOnClick()
    {
        Hide(GuideStep.EnterCityPage);
		BottomPage.Instance.CityPageOnClick();
		StartCoroutine("IECityPageUpgrade");
		UIManager.Instance.SetGraphicRaycasterState(false);
    }

	/// <summary>
	/// The upgrade step is shown only after the delay, and only then are raycasts turned back on.
	/// </summary>
	private IEnumerator IECityPageUpgrade()
	{
		yield return new WaitForSeconds(0.7f);
		Show(GuideStep.CityPageUpgrade);
		UIManager.Instance.SetGraphicRaycasterState(true);
	}

	/// <summary>
	/// Clears the city-upgrade flag and leads back to the main page step.
	/// </summary>
	public void OnCityUpgradeFinishClick()
	{
		Hide(GuideStep.CityUpgradeFinish);
		PlayerGuideData.Instance.IsCityPageUpgrade = false;
		Show(GuideStep.EnterMainPage);
	}

	/// <summary>
	/// Waits 8.2 seconds of scaled time and then ends without further action.
	/// </summary>
	private IEnumerator IECityUpgradeFinish()
	{
		yield return new WaitForSeconds(8.2f);
	}

    public void CityPageUpgradeOnClick()
    {
        Hide(GuideStep.CityPageUpgrade);
		CityPage.Instance.GuideUpgradeOnClick();
		UIManager.Instance.SetGraphicRaycasterState(false);
		StartCoroutine("IECityUpgradeFinish");
    }

    /// <summary>
    /// Switches the bottom bar to the main page before showing MainPageStart, so its highlight
    /// opens on that page.
    /// </summary>
    public void EnterMainPageOnClick()
    {
		Hide(GuideStep.EnterMainPage);
		BottomPage.Instance.MainPageOnClick();
		Show(GuideStep.MainPageStart);
    }

    /// <summary>
    /// Starts a new run from the main page; no next step is shown from here.
    /// </summary>
    public void MainPageStartOnClick()
    {
        Hide(GuideStep.MainPageStart);
		MainPage.Instance.StartOnClick();
    }

	/// <summary>
	/// The same pattern as EnterCityPageOnClick, but IETaskPageGet waits 0.5 seconds before
	/// TaskPageGet appears.
	/// </summary>
	public void EnterTaskPageOnClick()
	{
		Hide(GuideStep.EnterTaskPage);
		BottomPage.Instance.TaskPageOnClick();
		StartCoroutine("IETaskPageGet");
		UIManager.Instance.SetGraphicRaycasterState(false);
	}

	private IEnumerator IETaskPageGet()
	{
		yield return new WaitForSeconds(0.5f);
		Show(GuideStep.TaskPageGet);
		UIManager.Instance.SetGraphicRaycasterState(true);
	}

	/// <summary>
	/// Claims the task reward through MainLinePage and clears the task guide flag, which ends the
	/// task chain.
	/// </summary>
	public void TaskPageGetOnClick()
	{
		Hide(GuideStep.TaskPageGet);
		MainLinePage.Instance.GetOnClick();
		PlayerGuideData.Instance.IsTaskPageGet = false;
	}

	/// <summary>
	/// Here the page switch happens before Hide, whereas most handlers hide first. Either way Show
	/// runs last, so its state is kept.
	/// </summary>
	public void EnterRolePageOnClick()
	{
		BottomPage.Instance.RolePageOnClick();
		Hide(GuideStep.EnterRolePage);
		Show(GuideStep.ChangeRole);
	}

	/// <summary>
	/// Selects the second role on RolePage and closes the step without showing another one.
	/// </summary>
	public void ChangeRoleOnClick()
	{
		RolePage.Instance.Role2OnClick();
		Hide(GuideStep.ChangeRole);
	}

    public void ChangeRoleSelectOnClick()
    {
        Hide(GuideStep.ChangeRoleSelect);
		RolePage.Instance.SelectOnClick();
		PlayerGuideData.Instance.IsRolePageChange = false;
    }

	/// <summary>
	/// Opens the equipment page. EquipTips and EquipItem then follow in that order, and
	/// EquipItemClick ends the chain and clears the equipment flag.
	/// </summary>
	public void EnterEquipPageOnClick()
	{
		BottomPage.Instance.EquipPageOnClick();
		Hide(GuideStep.EnterEquipPage);
		Show(GuideStep.EquipTips);
	}

	public void EquipTipsClick()
	{
		Hide(GuideStep.EquipTips);
		Show(GuideStep.EquipItem);
	}

	public void EquipItemClick()
	{
		Hide(GuideStep.EquipItem);
		PlayerGuideData.Instance.IsEquipUpgrade = false;
		GuideTxtGo.SetActive(false);
	}

	/// <summary>
	/// Closes the reward popup, then points to the role page for the upgrade sequence.
	/// </summary>
	public void RoleUpRewardTipClick()
	{
		RewardPanel.Instance.OnCloseClick();
		Hide(GuideStep.RoleUpRewardTip);
		Show(GuideStep.RoleUpEnterRolePage);
	}

	public void RoleUpEnterRolePageClick()
	{
		Hide(GuideStep.RoleUpEnterRolePage);
		BottomPage.Instance.RolePageOnClick();
		Show(GuideStep.EnterRoleUpPanel);
	}

	/// <summary>
	/// Opens RoleUpgradePanel through UIManager before showing the RoleUp step, whose click calls
	/// that panel's OnUpgradeClick.
	/// </summary>
	public void EnterRoleUpPanelClick()
	{
		Hide(GuideStep.EnterRoleUpPanel);
		UIManager.Instance.ShowPanel(PanelType.RoleUpgradePanel);
		Show(GuideStep.RoleUp);
	}

	/// <summary>
	/// Performs the upgrade and moves on to RoleLevelTip; the role-upgrade flag is cleared after
	/// the next step is shown.
	/// </summary>
	public void RoleUpClick()
	{
		Hide(GuideStep.RoleUp);
		RoleUpgradePanel.Instance.OnUpgradeClick();
		Show(GuideStep.RoleLevelTip);
		PlayerGuideData.Instance.IsRoleUpgrade = false;
	}

	public void RoleLevelTipClick()
	{
		Hide(GuideStep.RoleLevelTip);
		Show(GuideStep.RoleUpBack);
	}

	/// <summary>
	/// Closes the upgrade panel and shows the final tip; RoleUpTipClick ends the role-upgrade
	/// chain.
	/// </summary>
	public void RoleUpBackClick()
	{
		Hide(GuideStep.RoleUpBack);
		RoleUpgradePanel.Instance.OnCloseClick();
		Show(GuideStep.RoleUpTip);
	}

	public void RoleUpTipClick()
	{
		Hide(GuideStep.RoleUpTip);
	}

    /// <summary>
    /// A plain accessor. Steps with a fixed value in Show overwrite it, so a value written from
    /// outside lasts only until the next such step.
    /// </summary>
    public int GuideStepCount
    {
        get { return guideStepCount; }
        set { guideStepCount = value; }
    }


    /// <summary>
    /// State that MouseInput keeps across frames: the press position, whether a press can still
    /// become a swipe or a click, and a dead zone of 2 pixels.
    /// </summary>
    PlayerInputType inputType;
    bool activeInput;

    Vector3 currentPos;
    Vector3 moveDeltaPos = Vector3.zero;
    float minTouch = 2.0f;

	/// <summary>
	/// Null whenever no step is open; Update reads it every frame to decide whether to poll input.
	/// </summary>
	public GuideStep CurGuideStep
	{
		get {
			return curGuideStep;
		}
		set {
			curGuideStep = value;
		}
	}

	/// <summary>
	/// Runs every frame but acts only during the four swipe steps; any other value, including Null,
	/// returns at once.
	/// </summary>
	private void Update()
    {
		GuideStep curStep = CurGuideStep; 
		switch (curStep)
		{  
			case GuideStep.GameLeftOperation:
				guideInputType = PlayerInputType.Left;
				break;
			case GuideStep.GameRightOperation:
				guideInputType = PlayerInputType.Right;
				break;
			case GuideStep.GameUpOperation:
				guideInputType = PlayerInputType.Up;
				break;
			case GuideStep.GameDownOperation:
				guideInputType = PlayerInputType.Down;
				break;
			default:
				return;
		}

		// A wrong direction or a Click is ignored, and the step stays open until the matching
		// swipe arrives.
		PlayerInputType tempType = MouseInput();  
		if(tempType == PlayerInputType.Null)
			return;

		// On the matching swipe, play resumes, the same direction is passed to the player's input
		// controller as GuidePlayerInput, and the step closes.
		if (guideInputType == tempType)
		{
			GameTime.Instance.TimeScale = 1;
			GameData.Instance.IsPause = false;
			PlayerController.Instance.playerInputController.GuidePlayerInput = tempType;
			Hide(CurGuideStep);
		}
    }

    /// <summary>
    /// Turns mouse or single-touch drags into at most one direction per press. A press records the
    /// start point. While the button is held, a move with squared length under 4 returns Null;
    /// otherwise the axis with the largest positive dot product wins and the press is disarmed.
    /// Releasing while still armed counts as a Click.
    /// </summary>
    private PlayerInputType MouseInput()
    {
        inputType = PlayerInputType.Null;
        //Touch Screen事件  
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }
        if (Input.GetMouseButton(0) && activeInput)
        {
            //移动距离小于阀值，则不处理  
            moveDeltaPos = Input.mousePosition - currentPos;
            if (moveDeltaPos.sqrMagnitude < minTouch * minTouch)
            {
                inputType = PlayerInputType.Null;
                return inputType;
            }

            // Strict > means the earlier axis wins a tie. A drag of (10, -30) gives up -30 and
            // down 30, so Down; left -10 and right 10 do not beat 30, so Down is returned. A drag
            // of (20, 20) ties up and right at 20 and returns Up.
            float maxCos = 0;
            //determine: UP  
            float angle = Vector3.Dot(moveDeltaPos, Vector3.up);
            if (angle > maxCos)
            {
                maxCos = angle;
                inputType = PlayerInputType.Up;
                activeInput = false;
            }
            angle = Vector3.Dot(moveDeltaPos, Vector3.down);
            if (angle > maxCos)
            {
                maxCos = angle;
                inputType = PlayerInputType.Down;
                activeInput = false;
            }
            angle = Vector3.Dot(moveDeltaPos, Vector3.left);
            if (angle > maxCos)
            {
                maxCos = angle;
                inputType = PlayerInputType.Left;
                activeInput = false;
            }
            angle = Vector3.Dot(moveDeltaPos, Vector3.right);
            if (angle > maxCos)
            {
                maxCos = angle;
                inputType = PlayerInputType.Right;
                activeInput = false;
            }
        }
        // A release after a swipe was already detected yields no Click, because activeInput was
        // cleared when the swipe was chosen.
        if (Input.GetMouseButtonUp(0))
        {
            if (activeInput)
            {
                inputType = PlayerInputType.Click;
            }
            activeInput = false;
        }
        return inputType;
    }

}
