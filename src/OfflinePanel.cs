/*
 * Shows offline earnings. The time since LastQuitTime, capped at maxOfflineTime minutes, is scaled
 * by a dan factor and a city factor into energy and jewel amounts. Show computes and displays
 * these amounts and caches them in fields. OnGetClick then pays them out through PlayerData and
 * RewardPanel, and the ad-backed double option pays twice as much. Native ads are requested on
 * show and hide.
 */
using System;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;

public class OfflinePanel : BasePanel
{
	/// <summary>
	/// The cap is in minutes; 240 matches the fixed "4 hours" text shown when the cap is reached.
	/// </summary>
	public static int maxOfflineTime = 240;		//最大离线时间

	/// <summary>
	/// Indexed by dan minus one, so dan 1 gets a factor of 0 and earns no offline reward at all.
	/// </summary>
	public static List<float> danFactors = new List<float>() { 0, 1, 1.5f, 2, 2.5f, 3 };
	/// <summary>
	/// Indexed directly by MaxCityIndex, so only indices 0 to 4 are valid.
	/// </summary>
	public static List<float> cityFactors = new List<float>() { 1, 2.3809524f, 2.6785715f, 2.9761906f, 3.3482144f};

	public List<RewardItem> rewardItems;
	public TextMeshProUGUI timeTxt;         //时间.
	public UnityEngine.UI.Image danIcon;    //段位图标
	public TextMeshProUGUI danNameTxt;      //段位名称
	public TextMeshProUGUI danAddTxt;		//段位增益

	private bool isMaxOfflineTime;		    //是否是最大离线时长
	private int energy;						//活力值.
	private int jewel;						//钻石.

	public override void Init()
	{
		base.Init();
	}

	public override void Show()
	{
		base.Show();
		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.OfflinePanelStart);

		//获得段位加成加成
		int curDan = SingletonBase<DanData>.Instance.GetDanIndex(SingletonBase<PlayerData>.Instance.ScoreRecord);
		float danAdd = danFactors[curDan - 1];

        //段位
        danIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, SingletonBase<DanData>.Instance.GetSpriteName(curDan));
		danIcon.SetNativeSize();
		danNameTxt.text = SingletonBase<DanData>.Instance.GetName(curDan);
		danAddTxt.text = (int)(danFactors[curDan - 1] * 100) + "%";

		int curCity = SingletonBase<PlayerData>.Instance.MaxCityIndex;
		float shareMulti = cityFactors[curCity];      //分流倍数
		//获得离线时间
		TimeSpan ts = DateTime.Now - SingletonBase<PlayerData>.Instance.LastQuitTime;
        // Cut to whole minutes before the cap check and the reward math.
        int minCount = (int)ts.TotalMinutes;

		//时间.
		if (minCount < maxOfflineTime)
		{
			// Example: 3725 seconds gives hour 1, min 2 and sec 5, and minutes and seconds are
			// padded to two digits.
			int secondCount = (int)ts.TotalSeconds;
			int hour = secondCount / 3600;
			int min = (secondCount % 3600) / 60;
			int sec = ((secondCount % 3600) % 60);
			string hourStr = hour.ToString();
			string minStr = min.ToString().PadLeft(2, '0');
			string sceStr = sec.ToString().PadLeft(2, '0');
			timeTxt.text = String.Format("{0}小时{1}分{2}秒", hourStr, minStr, sceStr);
			isMaxOfflineTime = false;
        }
		else
		{
			//大于最大离线时长
			minCount = maxOfflineTime;
			timeTxt.text = "4小时0分0秒";
			isMaxOfflineTime = true;
		}

		// Example: 120 minutes, city factor 1 and dan factor 2 give energy (int)(12 × 26 × 1 × 2)
		// = 624 and jewel (int)(12 × 0.67 × 2) = 16.
		energy =(int)( minCount / 10f * 26f * shareMulti * danAdd);
		jewel = (int) (minCount / 10f * 0.67f * shareMulti * danAdd);

		rewardItems[0].Init((int)PropType.Energy, energy);
		// The jewel slot is hidden when the rounded-down jewel amount is 0.
		rewardItems[1].gameObject.SetActive(jewel > 0);
		rewardItems[1].Init((int)PropType.Jewel, jewel);
	}

	public override void Hide()
	{
		base.Hide();
		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.OfflinePanelEnd);
	}
	
	/// <summary>
	/// 领取离线时奖励.
	/// </summary>
	public void OnGetClick()
	{
		SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, energy);
		SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Jewel, jewel);
		// RewardPanel gets one entry or two, depending on whether any jewels were earned.
		if (jewel > 0)
        {
			RewardPanel.Instance.InitData(new[] { PropType.Energy, PropType.Jewel }, new[] { energy, jewel });
		}
		else
        {
			RewardPanel.Instance.InitData((int)PropType.Energy, energy);
		}
		UIManager.Instance.ShowPanel(PanelType.RewardPanel);
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.OfflineTime, new string[2] { "Max", isMaxOfflineTime.ToString() });
	}

	/// <summary>
	/// 关闭界面.
	/// </summary>
	public override void Resume()
	{
        base.Resume();
        OnCloseClick();
    }
	
	/// <summary>
	/// 离线界面双倍按钮.
	/// </summary>
	public void OnDoubleGetClick()
	{
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_DoubleOfflineAward_Click, new string[2] { "Max", isMaxOfflineTime.ToString() });
		// The reward is paid only when the video ad reports success. The RewardPanel close handler
		// is set before GetReward opens that panel.
		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoOffline, (isSuccess) =>
		{
			if (isSuccess)
			{
                if (BuildSetting.Instance.isOpenFreeToy)
                {
					RewardPanel.Instance.OnClose = () => { UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel); };
                }
                else if (BuildSetting.Instance.isOpenCashTurnTable)
                {
                    RewardPanel.Instance.OnClose = () =>
                    {
						// While WatchAdCount is below 5, closing shows the lucky reward panel and
						// raises the count; from 5 on, the turntable panel is shown instead.
						if(SingletonBase<PlayerCashTurnTableData>.Instance.WatchAdCount < 5)
                        {
							SingletonBase<PlayerCashTurnTableData>.Instance.WatchAdCount++;
							UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
						}
						else
                        {
							UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
						}
					};
				}
				GetReward();
				CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_DoubleOfflineAward_Finish, new string[2] { "Max", isMaxOfflineTime.ToString() });
			}
		});
	}
    private void GetReward()
    {
		// Doubles the cached amounts in place, so the payout is twice the base and the fields keep
		// the doubled values.
		energy *= 2;
		jewel *= 2;
		SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, energy);
		SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Jewel, jewel);
		if (jewel > 0)
		{
			RewardPanel.Instance.InitData(new[] { PropType.Energy, PropType.Jewel }, new[] { energy, jewel });
		}
		else
		{
			RewardPanel.Instance.InitData((int)PropType.Energy, energy);
		}
		UIManager.Instance.ShowPanel(PanelType.RewardPanel);
	}
}
