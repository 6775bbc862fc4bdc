/*
 * Holds the player's saved progress. The constructor loads a JSON record into PlayerDataParam, and
 * when the city list is empty it seeds city and building levels from CityUpgradeData. Properties
 * and methods read and write that record directly. Setters for props, score, monster hits, role
 * and city indexes raise the matching Action so listeners can react, and ClearEvent drops those
 * subscribers. UpgradeBuilding ties building levels to city unlocks, the score multiplier,
 * analytics events and task and achievement checks. SaveData serializes this record and then asks
 * several other singleton data holders to save theirs.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DG.Tweening;

public class PlayerData : IJsonData<PlayerData>
{
    //加载JSON数据存为类
    public PlayerDataParam playerData;

    public PlayerData()
    {
        // InitData supplies the stored JSON text; the rest of the constructor dereferences
        // playerData.cityInfo and playerData.playerInfo, so the text must deserialize to an object
        // with those sections present.
        string json = InitData("PlayerData", true, false);
        playerData = JsonConvert.DeserializeObject<PlayerDataParam>(json);

        //班克城市初始数据
        if (playerData.cityInfo.CityList.Count == 0)
        {
            // Seeds one CityData per city with every building at level 0; for example, 5 cities
            // with 4 buildings each give 5 entries of [0,0,0,0]. This runs only when the list is
            // empty, so a saved layout is never overwritten.
            int cityTotalCount = CityUpgradeData.Instance.GetCityCount();
            for (int i = 0; i < cityTotalCount; i++)
            {
                CityData tmpCityData = new CityData();
                tmpCityData.totalLevel = 0;
                int buildingTotalCount = CityUpgradeData.Instance.GetBuildingCount(i);
                for (int j = 0; j < buildingTotalCount; j++)
                {
                    tmpCityData.buildingList.Add(0);
                }
                playerData.cityInfo.CityList.Add(tmpCityData);
            }
        }
        // First-launch analytics fire here and the flag is cleared in memory; it stays cleared on
        // the next launch only once SaveData has written it.
        if (playerData.playerInfo.isFirstEnterGame==true)
        {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.FirstPlayGameAndStart);
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ReYun,"TrackType", CollectInfoEvent.TrackType.event_1.ToString());
            playerData.playerInfo.isFirstEnterGame = false;
        }
    }

    #region 属性变化 Action

    /// <summary>
    /// Each Action receives the new value after the backing field is written. Subscribers attach
    /// with += and ClearEvent sets every one of these back to null.
    /// </summary>
    public System.Action<int> EnergyChange;
    public System.Action<int> CrystalChange;
    public System.Action<int> JewelChange;
    public System.Action<int> CapsuleChange;
    public System.Action<int> ScoreMultipleChange;
    public System.Action<int> ScoreRecordChange;
    public System.Action<int> MonsterChange;

    public System.Action<int> CurRoleIdChange;
    public System.Action<int> CurCityIndexChange;
    public System.Action<int> MaxCityIndexChange;

    #endregion


    #region 玩家信息 Player Info
    public string NickName
    {
        get { return playerData.playerInfo.NickName; }
        set { playerData.playerInfo.NickName = value; }
    }

    //上一次游戏得分
    public int ScoreRecord
    {
        get { return playerData.scoreInfo.ScoreRecord; }
        // The event fires on every assignment, even when the value is unchanged.
        set
        {
            playerData.scoreInfo.ScoreRecord = value;
            ScoreRecordChange?.Invoke(value);
        }
    }
    //得分倍数
    public int ScoreMultiple
    {
        get { return playerData.scoreInfo.ScoreMultiple; }
        set
        {
            playerData.scoreInfo.ScoreMultiple = value;
            ScoreMultipleChange?.Invoke(value);
        }
    }

    //命中小怪物数量
    public int HitMonster
    {
        get { return playerData.monsterInfo.HitMonster; }
        set
        {
            playerData.monsterInfo.HitMonster = value;
            MonsterChange?.Invoke(value);
        }
    }

    //当前玩家角色ID号
    public int CurRoleId
    {
        get { return playerData.roleInfo.CurRoleId; }
        set
        {
            playerData.roleInfo.CurRoleId = value;
            CurRoleIdChange?.Invoke(value);
        }
    }

    public int RoleEffectLevel
    {
        get{ return playerData.roleInfo.RoleEffectLevel; }
        set { playerData.roleInfo.RoleEffectLevel = value; }
    }
    /// <summary>
    /// 幸运转盘次数检查
    /// </summary>
    public int Level_CheckAdd
    {
        get { return playerData.turnTableInfo.level_CheckAdd; }
        set { playerData.turnTableInfo.level_CheckAdd = value; }
    }

    public int Level_CheckRewardSucceed
    {
        get { return playerData.turnTableInfo.level_CheckRewardSucceed; }
        set { playerData.turnTableInfo.level_CheckRewardSucceed = value; }
    }
    #endregion

    #region 玩家道具 Player Prop

    /// <summary>
    /// Only Energy, Crystal, Jewel and Capsule are stored in propInfo; any other PropType,
    /// including the clip types that AddPropNum routes elsewhere, returns 0.
    /// </summary>
    public int GetPropNum(PropType propType)
    {
        int count=0;
        switch (propType)
        {
            case PropType.Energy:
                count = playerData.propInfo.Energy;
                break;
            case PropType.Crystal:
                count = playerData.propInfo.Crystal;
                break;
            case PropType.Jewel:
                count = playerData.propInfo.Jewel;
                break;
            case PropType.Capsule:
                count = playerData.propInfo.Capsule;
                break;
        }
        return count;
    }

    public int GetHitMonsterNum()
    {
        return HitMonster;
    }
    /// <summary>
    /// Goes through the HitMonster setter, so MonsterChange fires with the new total rather than
    /// with hitNum.
    /// </summary>
    public void AddHitMonsterNum(int hitNum)
    {
        HitMonster += hitNum;
    }

    /// <summary>
    /// The total is not clamped; reducing 3 hits by 5 stores -2 and MonsterChange receives -2.
    /// </summary>
    public void ReduceHitMonsterNum(int hitNum)
    {
        HitMonster -= hitNum;
    }

    /// <summary>
    /// Compares against GetPropNum, so for any type outside the four stored ones the count is 0 and
    /// only a request of 0 or less returns true.
    /// </summary>
    public bool HasProp(PropType propType,int count)
    {
        int havePropCount = GetPropNum(propType);
        return havePropCount >= count;
    }

    /// <summary>
    /// Casts the raw int to PropType without a range check, then behaves exactly like the enum
    /// overload.
    /// </summary>
    public bool HasProp(int propType, int count)
    {
        int havePropCount = GetPropNum((PropType)propType);
        return havePropCount >= count;
    }

    public void AddPropNum(PropType propType, int addCount)
    {
        // Clip types are detected by enum range, so this relies on the Plane_Clip and Wing_Clip
        // members being declared contiguously.
        if (propType >= PropType.Plane_Clip_1_1 && propType <= PropType.Plane_Clip_4_3)
        {
            // Only for Plane_Clip_a_b members: the digit at index 11 of the enum member's name (a,
            // the plane) and the digit at index 13 (b, the clip) go to AddPlaneClip. Each is read as one
            // character, so renaming these enum members or using two-digit values changes what is
            // parsed.
            int chipType = int.Parse(propType.ToString().Substring(11, 1));
            int planeId = int.Parse(propType.ToString().Substring(13, 1));

            SingletonBase<PlayerEquipData>.Instance.AddPlaneClip(chipType, planeId);
            return;
        }
        if (propType >= PropType.Wing_Clip_1_1 && propType <= PropType.Wing_Clip_3_3)
        {
            // Same scheme for Wing_Clip_a_b members, with the digits at indexes 10 and 12 of the name.
            // Chips go to PlayerEquipData and never touch propInfo, so no change event fires here.
            int chipType = int.Parse(propType.ToString().Substring(10, 1));
            int planeId = int.Parse(propType.ToString().Substring(12, 1));

            SingletonBase<PlayerEquipData>.Instance.AddWingClip(chipType, planeId);
            return;
        }

        // Other types are read and rewritten so the matching event fires; for example, Crystal 10
        // with addCount 5 calls SetPropNum(Crystal, 15) and CrystalChange receives 15.
        int oldCount = GetPropNum(propType);
        SetPropNum(propType, oldCount + addCount);
       
    }

    /// <summary>
    /// Nothing keeps the count at or above zero; Jewel 3 reduced by 5 stores -2 and JewelChange
    /// receives -2.
    /// </summary>
    public void ReducePropNum(PropType propType, int reduceCount)
    {
        int oldCount = GetPropNum(propType);
        SetPropNum(propType, oldCount - reduceCount);
    }

    /// <summary>
    /// Overwrites rather than adds. Types other than the four listed are ignored without storing
    /// anything or firing an event.
    /// </summary>
    public void SetPropNum(PropType propType, int propCount)
    {
        switch (propType)
        {
            case PropType.Energy:
                playerData.propInfo.Energy = propCount;
                EnergyChange?.Invoke(propCount);
                break;
            case PropType.Crystal:
                playerData.propInfo.Crystal = propCount;
                CrystalChange?.Invoke(propCount);
                break;
            case PropType.Jewel:
                playerData.propInfo.Jewel = propCount;
                JewelChange?.Invoke(propCount);
                break;
            case PropType.Capsule:
                playerData.propInfo.Capsule = propCount;
                CapsuleChange?.Invoke(propCount);
                break;
        }
    }

    #endregion

    #region 班克城市 Bank City

    public int CurCityIndex
    {
        get { return playerData.cityInfo.CurCityIndex; }
        set
        {
            // The stored index is clamped to 0..4, but the event gets the value as passed; setting
            // 7 stores 4 while CurCityIndexChange receives 7.
            playerData.cityInfo.CurCityIndex = UnityEngine.Mathf.Clamp(value, 0, 4);
            CurCityIndexChange?.Invoke(value);
        }
    }

    public int MaxCityIndex
    {
        get { return playerData.cityInfo.MaxCityIndex; }
        set
        {
            // Same clamp to 0..4 as CurCityIndex, with the unclamped value sent to
            // MaxCityIndexChange.
            playerData.cityInfo.MaxCityIndex = UnityEngine.Mathf.Clamp(value, 0, 4);
            MaxCityIndexChange?.Invoke(value);
        }
    }

    /// <summary>
    /// Returns the live list, so edits by the caller change the data that SaveData writes.
    /// </summary>
    public List<CityData> GetCityList()
    {
        return playerData.cityInfo.CityList;
    }

    public int GetCityTotalLevel()
    {
        int totalLevel = 0;
        for (int i = 0; i < playerData.cityInfo.CityList.Count; i++)
        {
            totalLevel += playerData.cityInfo.CityList[i].totalLevel;
        }
        return totalLevel;
    }

    /// <summary>
    /// Each UpgradeBuilding adds 1 to one city's totalLevel, so equipment unlocks after 3 building
    /// upgrades counted across all cities.
    /// </summary>
    public bool IsEquipUnLock()
    {
        return GetCityTotalLevel() >= 3;
    }

    public bool IsRoleUpgradeUnLock()
    {
        // True once MaxCityIndex is 2, the third city by zero-based index.
        return MaxCityIndex >= 2;
    }

    public int GetBuildingLevel(int cityIndex, int buildingIndex)
    {
        // Indexes are not checked; an out-of-range city or building index makes List throw
        // ArgumentOutOfRangeException.
        return playerData.cityInfo.CityList[cityIndex].buildingList[buildingIndex];
    }

    /// <summary>
    /// Raises the building and its city's total by 1. When that city's total reaches the total
    /// level CityUpgradeData gives for it, and MaxCityIndex is below 4, the next city unlocks. For
    /// example, if city 0 needs 10 and sits at 9, this call makes it 10 and MaxCityIndex goes from
    /// 0 to 1.
    /// </summary>
    public void UpgradeBuilding(int cityIndex, int buildingIndex)
    {
        playerData.cityInfo.CityList[cityIndex].buildingList[buildingIndex] += 1;
        playerData.cityInfo.CityList[cityIndex].totalLevel += 1;
        // The check uses the upgraded city's own total, whichever city cityIndex names.
        if (playerData.cityInfo.CityList[cityIndex].totalLevel >= CityUpgradeData.Instance.GetTotalLevel(cityIndex) 
            && MaxCityIndex < 4)
        {
            MaxCityIndex += 1;
            // The counter is reset before the increment below, so right after an unlock
            // CurCityUpgradeCount reads 1, which counts this upgrade.
            this.playerData.cityInfo.CurCityUpgradeCount = 0;
            // The unlocked city is reported as a 1-based ID, so MaxCityIndex 1 is sent as "2".
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UnlockBase, "ID", (this.MaxCityIndex+1).ToString());
            // Only the unlocks of index 1 and index 2 send an extra tracking event.
            switch (MaxCityIndex)
            {
                case 1:
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ReYun, "TrackType", CollectInfoEvent.TrackType.event_11.ToString());
                    break;
                case 2:
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ReYun, "TrackType", CollectInfoEvent.TrackType.event_12.ToString());
                    break;
            }
        }
        // Every upgrade raises the multiplier by 1 through the setter, which fires
        // ScoreMultipleChange; the MaxScore achievement check below receives this new value.
        ScoreMultiple += 1;
        this.playerData.cityInfo.CurCityUpgradeCount++;
        // These checks run on every upgrade, whether or not a city was unlocked.
        SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.CityUpgrade, 1);
        SingletonBase<TaskCheckManager>.Instance.Check(TaskType.CityUpgrade);
        SingletonBase<TaskCheckManager>.Instance.Check(TaskType.CityMaxUpgrade);

        //检测成就
        SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.MaxScore,ScoreMultiple);
        SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.CityUpgradeCount,1);
    }

    #endregion

    #region 开我开国节 Kai Guo

    public List<string> GetExchangeCodeList()
    {
        // Returns the live list; callers adding to it change the saved data.
        return playerData.playerInfo.ExchangeCodeList;
    }

    public void AddExchangeCode(string code)
    {
        // No duplicate check is made, so the same code can be stored twice.
        playerData.playerInfo.ExchangeCodeList.Add(code);
    }

    #endregion

    #region 热云数据统计

    /// <summary>
    /// These counters and LoginTime are plain pass-throughs with no change events; they are kept
    /// only when SaveData writes the record.
    /// </summary>
    public int GameCount
    {
         get
         {
             return playerData.playerInfo.gameCount ;
         }
         set
         {
             playerData.playerInfo.gameCount = value;
         }
    }
    public int SkyGameCount
    {
        get
        {
            return playerData.playerInfo.skyGameCount;
        }
        set
        {
            playerData.playerInfo.skyGameCount = value;
        }
    }
    public int DoorCount
    {
        get
        {
            return playerData.playerInfo.doorCount;
        }
        set
        {
            playerData.playerInfo.doorCount = value;
        }
    }
    public int SkyCount
    {
        get
        {
            return playerData.playerInfo.skyCount;
        }
        set
        {
            playerData.playerInfo.skyCount = value;
        }
    }
    public int DeadCount
    {
        get
        {
            return playerData.playerInfo.deadCount;
        }
        set
        {
            playerData.playerInfo.deadCount = value;
        }
    }
    public int PacketCount
    {
        get
        {
            return playerData.playerInfo.packetCount;
        }
        set
        {
            playerData.playerInfo.packetCount = value;
        }
    }
    public DateTime LoginTime
    {
        get
        {
            return playerData.playerInfo.loginTime;
        }
        set
        {
            playerData.playerInfo.loginTime = value;
        }
    }

    #endregion

    #region 上次退出时间

    public DateTime LastQuitTime
    {
        get
        {
            // Reads DateTime.MinValue until a SaveData call has stamped it.
            return playerData.offlineInfo.lastQuitTime;
        }
        set
        {
            playerData.offlineInfo.lastQuitTime = value;
        }
    }

    #endregion


    #region 玩家道具
    /// <summary>
    /// 成就系统，观看视频翻倍后次数清零
    /// </summary>
    public int VideoGetAchievementAward
    {
        get { return playerData.adInfo.VideoGetAchievementAward; }
        set { playerData.adInfo.VideoGetAchievementAward = value; }
    }
    #endregion

    #region 清除缓存数据
    public void ClearEvent()
    {     
        // Nulls all ten Actions declared above, then has PlayerTaskData clear its own events.
        CurRoleIdChange = null;
        CurCityIndexChange = null;
        MaxCityIndexChange = null;
        EnergyChange = null;
        CrystalChange = null;
        JewelChange = null;
        CapsuleChange = null;
        ScoreMultipleChange = null;
        MonsterChange = null;
        ScoreRecordChange = null;
        SingletonBase<PlayerTaskData>.Instance.ClearEvent();
    }

    #endregion

    #region 保存数据
    public void SaveData()
    {
        // The quit time is stamped before serialization so it goes into the JSON. It is written
        // through SingletonBase<PlayerData>.Instance, so it lands in this record only when this
        // object is that instance.
        SingletonBase<PlayerData>.Instance.LastQuitTime = DateTime.Now;
        SaveData(JsonConvert.SerializeObject(playerData));
        // After this record, each of the other data holders saves its own data in the order
        // listed.
        SingletonBase<PlayerEquipData>.Instance.SaveData();
        SingletonBase<PlayerAchievementData>.Instance.SaveData();
        SingletonBase<PlayerTaskData>.Instance.SaveData();
        SingletonBase<PlayerSettingData>.Instance.SaveData();
        SingletonBase<PlayerGuideData>.Instance.SaveData();
        SingletonBase<PlayerDailyTaskData>.Instance.SaveData();

        SingletonBase<PlayerTreasureData>.Instance.SaveData();
        SingletonBase<PlayerFreeToyData>.Instance.SaveData();
        SingletonBase<PlayerCashTurnTableData>.Instance.SaveData();
    }
    #endregion

    #region 广告增加数量
    public void AddResAdTimes(PropType propType, int times = 1)
    {
        // Counts one rewarded-video grant for Energy, Crystal or Jewel; Capsule and every other
        // type leave adInfo unchanged.
        switch (propType)
        {
            case PropType.Energy:
                playerData.adInfo.VideoGetEnergy++;
                break;
            case PropType.Crystal:
                playerData.adInfo.VideoGetCrystal++;
                break;
            case PropType.Jewel:
                playerData.adInfo.VideoGetJewel++;
                break;

        }
    }

    public DateTime LastSceneVideoADTime {
        get {
            return playerData.adInfo.lastSceneVideoADTime;
        }
        set {
            playerData.adInfo.lastSceneVideoADTime = value;
        }
    }
    #endregion
}
#region 实体类

/// <summary>
/// A single reward entry: which prop, how many, and when.
/// </summary>
public class RewardRecord
{
    public PropType propType;
    public int count;
    public DateTime time;
}
/// <summary>
/// The serialized root. Json.NET runs this constructor and overwrites only the keys it finds, so
/// sections missing from the JSON keep these fresh instances.
/// </summary>
public class PlayerDataParam
{
    public PlayerInfo playerInfo = new PlayerInfo();
    public CityInfo cityInfo = new CityInfo();
    public RoleInfo roleInfo = new RoleInfo();
    public PropInfo propInfo = new PropInfo();
    public ScoreInfo scoreInfo = new ScoreInfo();
    public MonsterInfo monsterInfo = new MonsterInfo();
    public RebornInfo rebornInfo = new RebornInfo();
    public ADInfo adInfo = new ADInfo();
    public TurnTableInfo turnTableInfo = new TurnTableInfo();
    public OfflineInfo offlineInfo = new OfflineInfo();
}
public class OfflineInfo
{
    /// <summary>
    /// MinValue marks that no quit time has been recorded yet.
    /// </summary>
    public DateTime lastQuitTime = DateTime.MinValue;
}
public class TurnTableInfo
{
    public int level_CheckAdd = 0;
    public int level_CheckRewardSucceed = 0;
}
public class RebornInfo
{
    public DateTime lastEnterTime;
    public int costRebornTime;
    public int loginTime = 1;
    /// <summary>
    /// Compares the calendar dates of local time. An unset lastEnterTime is year 1, so the first
    /// call on a new record always counts as a new day: lastEnterTime becomes now, costRebornTime
    /// becomes 0 and loginTime goes from 1 to 2.
    /// </summary>
    public void CheckNewDay()
    {
        //检查新的一天，清除每日复活次数
        if (DateTime.Now.Year != lastEnterTime.Year || DateTime.Now.Month != lastEnterTime.Month || DateTime.Now.Day != lastEnterTime.Day)
        {
            lastEnterTime = DateTime.Now;
            costRebornTime = 0;
            loginTime++;
        }
    }
}
public class PlayerInfo
{
    public int gameCount=0;
    public int skyGameCount = 0;
    public int doorCount = 0;
    public int skyCount = 0;
    public int deadCount = 0;
    public int packetCount = 0;

    public string NickName = string.Empty;
    public List<string> ExchangeCodeList = new List<string>();
    /// <summary>
    /// Starts true on a new record; the PlayerData constructor clears it after sending the
    /// first-launch events.
    /// </summary>
    public bool isFirstEnterGame = true;
    public bool isFirstPlayGameAndLoadAllUIPanel = true;
    public DateTime loginTime = DateTime.MinValue;
}

public class RoleInfo
{
    public int RoleEffectLevel = 0;
    /// <summary>
    /// A new record starts with role ID 1.
    /// </summary>
    public int CurRoleId = 1;
}

public class ScoreInfo
{
    public int ScoreRecord = 0;
    /// <summary>
    /// Starts at 1, and every UpgradeBuilding call adds 1.
    /// </summary>
    public int ScoreMultiple = 1;
}

public class MachineInfo
{
    public List<int> clipList = new List<int>();
    public int level = -1;
}
#endregion
