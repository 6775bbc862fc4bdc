/*
 * Decides whether ads may run, dispatches ad requests, and records ad analytics. ShowAD turns down
 * every request until SetReady has been called. After that it either reports success at once when
 * BuildSetting.adDefaultEnable is on, or passes the request to the ADInterface singleton. The
 * statistics methods send the player's city total level from PlayerData through CollectInfoEvent,
 * and every finished ad also counts toward achievements and daily tasks.
 */
using System;

public class AdManager : MonoSingletonBase<AdManager>
{
    /// <summary>
    /// False until SetReady is called, and it is never reset here; while it is false, ShowAD fails
    /// every request at once.
    /// </summary>
    bool isReady;

    public override void Init()
    {
    }

    public bool IsShowAdIcon
    {
        get
        {
            return BuildSetting.Instance.IsShowAdIcon;
        }
    }

    public void SetReady()
    {
        isReady = true;
    }

    /// <summary>
    /// Returns true for any type and spot, without checking BuildSetting or ADInterface, unlike the
    /// single-argument overload below.
    /// </summary>
    public bool IsEnable(ADType adType, ADSpot adSpot)
    {
        return true;
    }

    /// <summary>
    /// The BuildSetting switch is checked first, so when adEnable is off ADInterface is never asked
    /// about the spot.
    /// </summary>
    public bool IsEnable(ADSpot adSpot)
    {
        if (!BuildSetting.Instance.adEnable)
        {
            return false;
        }
        return MonoSingletonBase<ADInterface>.Instance.IsADEnable(adSpot);
    }

    public void ShowAD(ADType adType, ADSpot adSpot, Action<bool> callback = null, bool isAuto = false)
    {
        // Before SetReady, a callback is told false and nothing reaches ADInterface; a call
        // without a callback simply does nothing.
        if(!isReady)
        {
            if(callback != null)
            {
                callback(false);
            }
            return;
        }
        // 评测唯一界面
        if (BuildSetting.Instance.adDefaultEnable)
        {
            // With adDefaultEnable on, the caller is told the ad succeeded even though no ad was
            // shown.
            if (callback != null)
                callback(true);
            return;
        }
        // Passing a callback selects the video path, whose result comes back through ADInterface;
        // without one the plain ad event is sent and the caller gets no result.
        if (callback != null) {
            MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(adType, adSpot, callback);
        }
        else
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(adType, adSpot);
        }
    }

    public void AdShowStatistics(CollectInfoEvent.EventType evt)
    {
        // The pair show/level is formatted by CollectInfoEvent as show-<level>, for example
        // show-12.
        string cityTotalLevelStr = SingletonBase<PlayerData>.Instance.GetCityTotalLevel().ToString();
        CollectInfoEvent.SendEvent(evt, new string[] { "show", cityTotalLevelStr });
    }

    public void AdSuccessStatistics(string adTypeStr)
    {
        string cityTotalLevelStr = SingletonBase<PlayerData>.Instance.GetCityTotalLevel().ToString();
        // The name is matched to ADSpot ignoring case, so videoskill gives VideoSkill; a name that
        // matches no member makes Enum.Parse throw, and then neither the event nor the counts
        // below are recorded.
        var adType = (ADSpot)Enum.Parse(typeof(ADSpot), adTypeStr, true);
        switch (adType)
        {
            case ADSpot.VideoSkill:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_StartAircraft_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoTurnTable:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_turntable_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoGetEnergy:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughEnergy_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoGetJewel:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughJewel_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoGetCrystal:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_NoEnoughCrystal_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoTreasureUnLock:
                break;
            case ADSpot.VideoCityGetEnergy:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_CityNoEnoughEnergy_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoCityGetCrystal:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_CityNoEnoughCrystal_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
            case ADSpot.VideoMaxTreasure:
                // This spot reports the current sky treasure type's name under a Type key, not the
                // city level.
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestIsFull_Finish, new string[] { "Type", TreasureSetting.Instance.GetTreasureSetting((int)SingletonBase<GameData>.Instance.SkyTreasureType).treasureName });
                break;
            case ADSpot.VideoPacket:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Award_Finish, new string[] { "finish", cityTotalLevelStr });
                break;
        }
        // Every spot that parses reaches this point, including VideoTreasureUnLock and any spot
        // without a case, and adds one to both ad counters.
        SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.AdsCount, 1);
        SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.AdsCount, 1);
    }

}
