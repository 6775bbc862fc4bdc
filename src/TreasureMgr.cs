/*
 * Manages a fixed row of treasure-chest slots stored in the player's treasure data. Each slot
 * moves through states: None or Buy (empty), Lock or UnLock (waiting), RemianingTime (counting
 * down) and Get (ready), and opening a slot pays out rewards. Most state changes go through
 * ChangeState, which notifies refreshTreasureDataInfo for non-empty slots and saves
 * PlayerTreasureData. RefreshAll then re-derives the ad flags, offers a Buy slot when the whole
 * row is empty, and locks or unlocks waiting chests against the limit on chests counting down at
 * once. A LateUpdate timer finishes expired countdowns, while the click handlers buy, unlock,
 * speed up or open chests with rewarded video ads or Jewel currency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton component; Awake runs Init, so the slot row is loaded and reconciled before the first
/// LateUpdate poll.
/// </summary>
public class TreasureMgr : MonoSingletonBase<TreasureMgr> {

    /// <summary>
    /// Cached in Init from PlayerTreasureData; its treasureDataParams list is the slot row that
    /// every method here reads and edits in place.
    /// </summary>
    TreasureDataParam treasureData;
    TreasureSetting treasureSetting;

    /// <summary>
    /// Only stored and returned by the two accessors below; no treasure logic in this class reads
    /// it.
    /// </summary>
    TreasureDataInfo selectedTreasure;

    /// <summary>
    /// Seconds between countdown polls in LateUpdate.
    /// </summary>
    const float updateInterval = 0.8f;
    float curUpdateInterval = 0;

    /// <summary>
    /// Raised with a single slot from Refresh and from CheckAdUnlock, so listeners can redraw that
    /// slot.
    /// </summary>
    public event RefreshTreasureDataInfo refreshTreasureDataInfo;
    public delegate void RefreshTreasureDataInfo(TreasureDataInfo treasureDataInfo);
    public event TreasureStateChange treasureStateChange;
    public delegate void TreasureStateChange();
    public event OnGetAward onGetAward;
    public delegate void OnGetAward();

    /// <summary>
    /// treasureData must be assigned before RefreshAll, because CheckAd and the counting helpers
    /// dereference it without a null check.
    /// </summary>
    public override void Init() {
        treasureData = PlayerTreasureData.Instance.treasureDataParam;
        treasureSetting = TreasureSetting.Instance;
        RefreshAll();
        CheckAutoOpen();
    }

    public void SetSelectedTreasure(TreasureDataInfo treasureDataInfo) {
        selectedTreasure = treasureDataInfo;
    }

    public TreasureDataInfo GetSelectedTreasure() {
        return selectedTreasure;
    }

    private void Awake() {
        Init();
    }

    private void LateUpdate() {
        // The counter resets to zero instead of subtracting the interval, so leftover time is
        // dropped. At 60 fps the check first passes on frame 49 (about 0.817 s), because it needs
        // strictly more than 0.8.
        curUpdateInterval += Time.deltaTime;
        if (curUpdateInterval > updateInterval) {
            UpdateState();
            curUpdateInterval = 0;
        }

        // Pressing X adds a Gold chest and pressing Z shows GetRollChangePanel.
        if (Input.GetKeyDown(KeyCode.X)) {
            AddTreasure((int)TreasureType.Gold);
        }

        if (Input.GetKeyDown(KeyCode.Z)) {
            UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
        }
    }

    /// <summary>
    /// 尝试自动开启宝箱
    /// </summary>
    public void CheckAutoOpen() {
        // Auto-opening only happens while the month card is active.
        if (!PlayerShopData.Instance.IsMonthCardActive()) {
            return;
        }
        
        // Starts the first UnLock slot in list order when fewer chests are counting down than
        // GetSameTimeOpenCount allows. OnUnlockClick ends in RefreshAll, which calls back here, so
        // unlocking continues slot by slot while the limit leaves room.
        if (GetTreasureCount(TreasureState.RemianingTime) < GetSameTimeOpenCount()) {
            TreasureDataInfo treasureDataInfo = GetTreasureDataInfo(TreasureState.UnLock);
            if (treasureDataInfo != null) {
                OnUnlockClick(treasureDataInfo, null);
            }
        }
    }

    /// <summary>
    /// 获取用户拥有的所有宝箱信息
    /// </summary>
    /// <returns></returns>
    public List<TreasureDataInfo> GetTreasureDataInfos() {
        // Returns null before Init has run. Otherwise it returns the stored list itself, so
        // callers that edit it change the saved slots.
        if (treasureData == null) {
            return null;
        }
        return treasureData.treasureDataParams;
    }

    private void UpdateState() {
        // Nothing to poll until the treasure data and its slot list exist.
        if (treasureData == null || treasureData.treasureDataParams == null) {
            return;
        }

        List<TreasureDataInfo> treasureDataParams = treasureData.treasureDataParams;
        for (int i = 0; i < treasureDataParams.Count; i++) {
            if (treasureDataParams[i].state == TreasureState.RemianingTime) {
                // remainingTime holds the countdown start, so the time left equals the configured
                // duration minus the wall-clock seconds since that start. For example, a duration
                // of 3600 s started 1000 s ago leaves 2600 s. Because DateTime.Now is used, time
                // spent with the app closed also counts.
                treasureDataParams[i].totalRemainingTime = 
                    treasureSetting.GetTreasureRemainingTime(treasureDataParams[i].itemId) - 
                    (float)(DateTime.Now - treasureDataParams[i].remainingTime).TotalSeconds;

                // On expiry the start stamp is cleared, the slot moves to Get and the row is
                // reconciled, which lets another waiting chest start. The slot is then flagged
                // natureUnlock, which OnGetAwardClick later passes to the reward panel.
                if (treasureDataParams[i].totalRemainingTime <= 0) {
                    treasureDataParams[i].remainingTime = DateTime.MinValue;
                    ChangeState(treasureDataParams[i], TreasureState.Get);
                    RefreshAll();
                    CheckAutoOpen();
                    treasureDataParams[i].natureUnlock = true;
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open_Natural,
                        "Name", TreasureSetting.Instance.GetTreasureSetting(treasureDataParams[i].itemId).treasureName);
                }
            }
            else if (treasureDataParams[i].state == TreasureState.Lock || treasureDataParams[i].state == TreasureState.UnLock) {
                // Waiting slots trigger a full RefreshAll on every poll, once per such slot. This
                // keeps their lock state and ad flags in step with the running count and with ad
                // availability.
                RefreshAll();
            }
        }
    }

    /// <summary>
    /// Every purchase adds a Silver chest, whatever slot is clicked. CheckEmpty sets the Buy slot's
    /// itemId to Silver, so the Jewel price comes from the Silver settings.
    /// </summary>
    public void OnBuyClick(TreasureDataInfo treasureDataInfo, Action<bool> buyCallBack) {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Buy_ADClick, "Name", "普通宝箱");
        // buyAd is set by CheckAd. The ad path passes the ad result to the callback and counts a
        // watched ad toward adGetTreasureLimit only on success.
        if (treasureDataInfo.buyAd) {
            AdManager.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoTreasureBuy, (isSuccess) => {
                if (isSuccess) {
                    AddTreasure((int)TreasureType.Silver);
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Buy_AD, "Name", "普通宝箱");
                    PlayerData.Instance.playerData.adInfo.VideoTreasureBuy++;
                }
                buyCallBack?.Invoke(isSuccess);
            });
        }
        else {
            // Jewel path: the chest is granted only when the balance covers buyCost (equal is
            // enough). Otherwise the Jewel tips panel is shown and the callback gets false.
            int num = PlayerData.Instance.GetPropNum(PropType.Jewel);
            TreasureSettingStruct ts = TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId);
            if (num >= ts.buyCost) {
                PlayerData.Instance.ReducePropNum(PropType.Jewel, ts.buyCost);
                AddTreasure((int)TreasureType.Silver);
                buyCallBack?.Invoke(true);
            }
            else {
                Debug.LogWarning("稀有货币不足");
                TipsPanel.Instance.InitData(PropType.Jewel);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                buyCallBack?.Invoke(false);
            }
        }
    }

    public void OnUnlockClick(TreasureDataInfo treasureDataInfo, Action<bool> unLockCallBack) {
        // unlockAd is set true by CheckAdUnlock when the running limit is already reached, so
        // starting one more chest costs a rewarded ad.
        if (treasureDataInfo.unlockAd) {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestUnlock_Click, "click", TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).treasureName);
            AdManager.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoTreasureUnLock, (isSuccess) => {
                if (isSuccess) {
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestUnlock_Finish, "finish", TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).treasureName);
                    // Starting the countdown means stamping the current time as its start;
                    // UpdateState measures elapsed time from this stamp.
                    treasureDataInfo.remainingTime = DateTime.Now;
                    ChangeState(treasureDataInfo ,TreasureState.RemianingTime);
                    if (unLockCallBack != null) {
                        unLockCallBack.Invoke(true);
                    }

                    // After an ad unlock, free-toy builds show GetRollChangePanel. Cash-turntable
                    // builds instead set RewardPanel's close action: it shows CashLuckyRewardPanel
                    // while WatchAdCount is below 5 (counts 0 to 4, raising it each time), and
                    // GoCashTurnTablePanel from the sixth time on.
                    if (BuildSetting.Instance.isOpenFreeToy)
                    {
                        UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                    }
                    else if (isSuccess && BuildSetting.Instance.isOpenCashTurnTable)
                    {
                        RewardPanel.Instance.OnClose = () =>
                        {
                            if (PlayerCashTurnTableData.Instance.WatchAdCount < 5)
                            {
                                PlayerCashTurnTableData.Instance.WatchAdCount += 1;
                                UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
                            }
                            else
                            {
                                UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
                            }
                        };

                    }

                }
            });
        }
        else {
            // Free unlock: the countdown starts immediately and the callback reports success.
            treasureDataInfo.remainingTime = DateTime.Now;
            ChangeState(treasureDataInfo, TreasureState.RemianingTime);

            if (unLockCallBack != null) {
                unLockCallBack.Invoke(true);
            }
        }

        // These lines run as soon as the chosen branch returns, so in the ad branch they do not
        // wait for the ad callback.
        if (PlayerGuideData.Instance.IsEnterTreasure == false) {
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Unlock, "Name", TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).treasureName);
        }
        RefreshAll();
    }

    public void OnOpenClick(TreasureDataInfo treasureDataInfo, Action<bool, bool> openCallBack) {
        // During the treasure guide (IsEnterTreasure true) the chest finishes immediately at no
        // cost and its reward is paid out at once.
        if (PlayerGuideData.Instance.IsEnterTreasure) {
            treasureDataInfo.remainingTime = DateTime.MinValue;
            ChangeState(treasureDataInfo, TreasureState.Get);
            RefreshAll();
            openCallBack(true, true);
            OnGetAwardClick(treasureDataInfo, null);
            return;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open_ADClick, "Name", TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).treasureName);
        // getAd mirrors whether the VideoTreasureOpen ad spot is enabled, as set by CheckAd.
        if (treasureDataInfo.getAd) {
            AdManager.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.VideoTreasureOpen, (isSuccess) => {
                if (isSuccess) {
                    // The ad moves the countdown start earlier by adReduceTime plus the shop
                    // bonus. For example, with a 3600 s chest started 600 s ago and a 900 s
                    // reduction, elapsed time becomes 1500 s and 2100 s remain.
                    int ad = treasureSetting.adReduceTime + PlayerShopData.Instance.GetTreasureADReduceTime();
                    treasureDataInfo.remainingTime = treasureDataInfo.remainingTime.AddSeconds(-ad);
                    treasureDataInfo.totalRemainingTime = treasureSetting.GetTreasureRemainingTime(treasureDataInfo.itemId) -
                    (float)(DateTime.Now - treasureDataInfo.remainingTime).TotalSeconds;
                    // The slot finishes and openCallBack runs only if the reduction used up the
                    // remaining time; otherwise the chest keeps counting with its earlier start.
                    if (treasureDataInfo.totalRemainingTime <= 0) {
                        treasureDataInfo.remainingTime = DateTime.MinValue;
                        ChangeState(treasureDataInfo, TreasureState.Get);
                        RefreshAll();
                        CheckAutoOpen();
                        openCallBack(true, true);
                        // The reward is paid through the panel chosen by build settings, each
                        // given OnGetAwardClick as its continuation. The cash turntable uses the
                        // same 5-watch threshold as the unlock flow; with neither option the
                        // reward is paid directly.
                        if (BuildSetting.Instance.isOpenFreeToy) {
                            GetRollChangePanel.Instance.InitData(() => {
                                OnGetAwardClick(treasureDataInfo, null);
                            }, true);
                            UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
                        } else if (BuildSetting.Instance.isOpenCashTurnTable) {
                            if (PlayerCashTurnTableData.Instance.WatchAdCount < 5) {
                                PlayerCashTurnTableData.Instance.WatchAdCount += 1;
                                CashLuckyRewardPanel.Instance.InitData(() => {
                                    OnGetAwardClick(treasureDataInfo, null);
                                }, true);
                                UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
                            } else {
                                GoCashTurnTablePanel.Instance.InitData(() => {
                                    OnGetAwardClick(treasureDataInfo, null);
                                }, true);
                                UIManager.Instance.ShowPanel(PanelType.GoCashTurnTablePanel);
                            }
                        } else {
                            OnGetAwardClick(treasureDataInfo, null);
                        }
                        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open_AD, "Name", TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).treasureName);
                    }
                }
            });
        }
        else {
            // Paying openNowCost Jewels moves the slot to Get but pays nothing yet; the reward
            // waits for a later OnGetAwardClick.
            int num = PlayerData.Instance.GetPropNum(PropType.Jewel);
            TreasureSettingStruct ts = TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId);
            if (num >= ts.openNowCost) {
                PlayerData.Instance.ReducePropNum(PropType.Jewel, ts.openNowCost);
                ChangeState(treasureDataInfo, TreasureState.Get);
                openCallBack(true, true);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open_Money, "Name", TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId).treasureName);
            }
            else {
                Debug.LogWarning("稀有货币不足");
                TipsPanel.Instance.InitData(PropType.Jewel);
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                openCallBack(false, false);
            }
        }
        RefreshAll();
    }

    public void OnGetAwardClick(TreasureDataInfo treasureDataInfo, Action getCallBack) {
        // natureUnlock is read before the slot's Init is called, so the reward panel receives the
        // value the chest finished with.
        bool _natureUnlock = treasureDataInfo.natureUnlock;
        treasureDataInfo.Init();
        // Moving to None empties the slot, so GetEmptyCount counts it again and AddTreasure can
        // reuse it.
        ChangeState(treasureDataInfo, TreasureState.None);

        TreasureSettingStruct treasureSettingStruct = TreasureSetting.Instance.GetTreasureSetting(treasureDataInfo.itemId);
        List<TreasureAward> treasureAwards = treasureSettingStruct.treasureAwards;
        List<float> probs = new List<float>();
        for (int i= 0;i < treasureAwards.Count; i++)
        {
            probs.Add(treasureAwards[i].pb);
        }

        // Picks one reward set by weight from the pb value of each configured award (see GetRand).
        int rand = GetRand(probs);

        List<PropType> propTypes = new List<PropType>(treasureAwards[rand].propTypes);
        List<int> propCounts = new List<int>();
        // Reward amounts are looked up by city, one above MaxCityIndex.
        int cityIndx = PlayerData.Instance.MaxCityIndex + 1;
        List<TreasureAwardCity> treasureAwardCity = treasureSettingStruct.treasureAwardCity;
        bool equip = false; // 宝箱配置为装备宝箱时 不能同时出现装备
        for (int i = 0; i < propTypes.Count; i++)
        {
            var awardCountsRang = treasureSettingStruct.GetAwardCounts(cityIndx, propTypes[i]);
            // Each award type has a list of possible counts for the city, and one entry is chosen
            // uniformly.
            int randIndex = (int)(UnityEngine.Random.value * awardCountsRang.Count);
            var propValue = awardCountsRang[randIndex];
            // An equipment clip counts as this chest's equipment drop, and it resets the
            // Gold-chest pity counter checked below.
            if (propTypes[i] == PropType.Equip_Clip) {
                equip = true;
                PlayerTreasureData.Instance.treasureDataParam.accruingTime = 0;
                // Drawable clip ids come as strings. An id is removed when its GetIndex equals the
                // plane or wing position (1-based) followed by a clip entry; for example, the
                // first plane holding clip 3 gives "13". Ids up to 16 are checked against planes
                // and ids above 16 against wings.
                var list = EquipClipData.Instance.CanDrawIds();
                var machineList = PlayerEquipData.Instance.equipData.planeList;
                for (int k1 = 0; k1 < machineList.Count; k1++) {
                    for (int k2 = 0; k2 < machineList[k1].clipList.Count; k2++) {
                        for (int z = 0; z < list.Count; z++) {
                            var lastId = int.Parse(list[z]);
                            if (EquipClipData.Instance.GetIndex(lastId) == string.Format("{0}{1}", k1 + 1, machineList[k1].clipList[k2]) && lastId <= 16) {
                                list.Remove(list[z]);
                            }
                        }
                    }
                }
                var machineList2 = PlayerEquipData.Instance.equipData.wingList;
                for (int k1 = 0; k1 < machineList2.Count; k1++) {
                    for (int k2 = 0; k2 < machineList2[k1].clipList.Count; k2++) {
                        for (int z = 0; z < list.Count; z++) {
                            var lastId = int.Parse(list[z]);
                            if (EquipClipData.Instance.GetIndex(lastId) == string.Format("{0}{1}", k1 + 1, machineList2[k1].clipList[k2]) && lastId > 16) {
                                list.Remove(list[z]);
                            }
                        }
                    }
                }
                // With no clip left to draw, this award type is dropped, and i is stepped back so
                // the element that shifted into position i is still processed.
                if (list.Count < 1) {
                    propTypes.Remove(propTypes[i]);
                    i--;
                    continue;
                }
                // The chosen clip id is parsed and cast directly to a PropType, and exactly one is
                // granted.
                propTypes[i] = (PropType)int.Parse(list[UnityEngine.Random.Range(0, list.Count)]);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "宝箱获取");
                PlayerData.Instance.AddPropNum(propTypes[i], 1);
                propCounts.Add(1);
            }
            else
            {
                PlayerData.Instance.AddPropNum(propTypes[i], propValue);
                propCounts.Add(propValue);
            }
        }

        // Pity counter: every Gold chest that gave no equipment raises accruingTime. When it
        // passes 2, on the third such opening (0→1→2→3), it resets and a bonus clip is drawn by
        // the same filtering.
        if (treasureDataInfo.itemId == (int)TreasureType.Gold && !equip) {
            PlayerTreasureData.Instance.treasureDataParam.accruingTime++;
            if (PlayerTreasureData.Instance.treasureDataParam.accruingTime > 2) {
                PlayerTreasureData.Instance.treasureDataParam.accruingTime = 0;
                var list = EquipClipData.Instance.CanDrawIds();
                var machineList = PlayerEquipData.Instance.equipData.planeList;
                for (int k1 = 0; k1 < machineList.Count; k1++) {
                    for (int k2 = 0; k2 < machineList[k1].clipList.Count; k2++) {
                        for (int z = 0; z < list.Count; z++) {
                            var lastId = int.Parse(list[z]);
                            if (EquipClipData.Instance.GetIndex(lastId) == string.Format("{0}{1}", k1 + 1, machineList[k1].clipList[k2]) && lastId <= 16) {
                                list.Remove(list[z]);
                            }
                        }
                    }
                }
                var machineList2 = PlayerEquipData.Instance.equipData.wingList;
                for (int k1 = 0; k1 < machineList2.Count; k1++) {
                    for (int k2 = 0; k2 < machineList2[k1].clipList.Count; k2++) {
                        for (int z = 0; z < list.Count; z++) {
                            var lastId = int.Parse(list[z]);
                            if (EquipClipData.Instance.GetIndex(lastId) == string.Format("{0}{1}", k1 + 1, machineList2[k1].clipList[k2]) && lastId > 16) {
                                list.Remove(list[z]);
                            }
                        }
                    }
                }
                // The bonus clip is granted only if a drawable one remains, and it is added to the
                // lists shown in the panel.
                if (list.Count > 0) {
                    var propTypes2 = (PropType)int.Parse(list[UnityEngine.Random.Range(0, list.Count)]);
                    PlayerData.Instance.AddPropNum(propTypes2, 1);
                    CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.EquipUnitGet, "type", "宝箱获取");
                    propTypes.Add(propTypes2);
                    propCounts.Add(1);
                }
            }
        }

        // propTypes and propCounts are parallel, so index i in both describes one granted reward.
        // The props were already added to PlayerData above.
        OpenTreasurePanel.Instance.InitData(treasureDataInfo.itemId, propTypes, propCounts, _natureUnlock);
        UIManager.Instance.ShowPanel(PanelType.OpenTreasurePanel);

        if (getCallBack != null) {
            getCallBack();
        }

        // Progress counters per chest type. Gold and XR chests both count toward OpenTreasure2.
        switch (treasureDataInfo.itemId) {
            case (int)TreasureType.Silver:
                SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.OpenTreasure1, 1);
                SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.OpenCommonCount, 1);
                break;
            case (int)TreasureType.Gold:
                SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.OpenEquipCount, 1);
                SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.OpenTreasure2, 1);
                break;
            case (int)TreasureType.XR:
                SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.OpenRoleCount, 1);
                SingletonBase<DailyTaskCheckManager>.Instance.Check(DailyTaskType.OpenTreasure2, 1);
                break;
        }
        SingletonBase<TaskCheckManager>.Instance.Check(TaskType.OpenTreasure, 1);

        RefreshAll();
    }

    private void CheckEmpty() {
        // Runs only when every slot is None or Buy. It then turns slot 0 into a Silver Buy offer
        // and plays its box animation when a TreasureBox instance exists.
        if (GetEmptyCount() == treasureSetting.maxTreasureCount) {
            TreasureDataInfo treasureDataInfo = GetTreasureDataInfo(0);
            treasureDataInfo.itemId = (int)TreasureType.Silver;
            ChangeState(treasureDataInfo, TreasureState.Buy);
            if (TreasureBox.Instance != null && treasureDataInfo != null) {
                TreasureBox.Instance.PlayBoxAnim(treasureDataInfo);
            }
        }
    }

    private void Refresh(TreasureDataInfo treasureDataInfo) {
        // itemId 0 marks a slot with no chest, and listeners are not told about it.
        if (treasureDataInfo.itemId == 0) {
            return;
        }
        if (refreshTreasureDataInfo == null) {
            return;
        }
        refreshTreasureDataInfo(treasureDataInfo);
    }

    public int GetSameTimeOpenCount() {
        // One chest may count down at a time, plus any extra slots granted through the shop.
        return 1 + PlayerShopData.Instance.TreasureOpenCount();
    }

    private void CheckAdUnlock() {
        List<TreasureDataInfo> treasureDataParams = treasureData.treasureDataParams;
        // Running below the limit: every waiting chest is unlocked without an ad, and every slot
        // is sent to listeners.
        if (GetTreasureCount(TreasureState.RemianingTime) < GetSameTimeOpenCount()) {
            for (int i = 0; i < treasureDataParams.Count; i++) {
                if (treasureDataParams[i].state == TreasureState.Lock) {
                    ChangeState(treasureDataParams[i], TreasureState.UnLock);
                }

                if (treasureDataParams[i].state == TreasureState.UnLock) {
                    treasureDataParams[i].unlockAd = false;
                }

                if (refreshTreasureDataInfo != null) {
                    refreshTreasureDataInfo(treasureDataParams[i]);
                }

            }
        }
        else if (GetTreasureCount(TreasureState.RemianingTime) == GetSameTimeOpenCount()) {
            for (int i = 0; i < treasureDataParams.Count; i++) {
                if (treasureDataParams[i].state == TreasureState.Lock) {
                    ChangeState(treasureDataParams[i], TreasureState.UnLock);
                }

                if (treasureDataParams[i].state == TreasureState.UnLock) {
                    treasureDataParams[i].unlockAd = true;
                }

                if (refreshTreasureDataInfo != null) {
                    refreshTreasureDataInfo(treasureDataParams[i]);
                }

            }
        }
        else {
            // Running above the limit, for example after an ad unlock with a limit of 1: UnLock
            // chests drop back to Lock, with the ad turned off, until a countdown ends.
            for (int i = 0; i < treasureDataParams.Count; i++) {
                if (treasureDataParams[i].state == TreasureState.UnLock) {
                    treasureDataParams[i].unlockAd = false;
                    ChangeState(treasureDataParams[i], TreasureState.Lock);
                }
            }
        }
    }

    private bool IsCanUnlock() {
        // True only when no chest is counting down.
        if (GetTreasureCount(TreasureState.RemianingTime) > 0) {
            return false;
        }
        return true;
    }


    private void ChangeState(TreasureDataInfo treasureDataInfo, TreasureState state) {
        // Setting the same state again does nothing: no listener call and no save.
        if (treasureDataInfo.state == state) return;
        treasureDataInfo.state = state;
        Refresh(treasureDataInfo);
        PlayerTreasureData.Instance.SaveData();
    }

    private void RefreshAll() {
        // Order matters. The ad flags are set first, an empty row gets its Buy slot, and lock
        // states are settled so that CheckAutoOpen sees unlockAd false before it unlocks.
        CheckAd();
        CheckEmpty();
        CheckAdUnlock();
        CheckAutoOpen();
    }

    private void CheckAd() {
        foreach (TreasureDataInfo itemData in treasureData.treasureDataParams) {

            // buyAd is true only while fewer ads than adGetTreasureLimit have been used for buying
            // and the ad spot is enabled. For example, with a limit of 5, the sixth purchase falls
            // back to Jewels.
            int videoTreasureBuy = PlayerData.Instance.playerData.adInfo.VideoTreasureBuy;
            int adGetTreasureLimit = BuildSetting.Instance.adGetTreasureLimit;
            if (videoTreasureBuy < adGetTreasureLimit &&
                AdManager.Instance.IsEnable(ADSpot.VideoTreasureBuy)) {
                itemData.buyAd = true;
            }
            else {
                itemData.buyAd = false;
            }

            itemData.getAd = AdManager.Instance.IsEnable(ADSpot.VideoTreasureOpen);
        }
    }

    private TreasureDataInfo GetTreasureDataInfo(int index) {
        // Looks a slot up by its position in the row.
        if (index > treasureSetting.maxTreasureCount) {
            return null;
        }
        return treasureData.treasureDataParams[index];
    }

    private TreasureDataInfo GetTreasureDataInfo(TreasureState state) {
        // Returns the first slot in list order with the given state, or null if none has it.
        foreach (TreasureDataInfo itemData in treasureData.treasureDataParams) {
            if (itemData.state == state) {
                return itemData;
            }
        }
        return null;
    }

    public int AddTreasure(int itemId) {
        // Returns -1 and adds nothing when every slot is occupied.
        if (GetEmptyCount() < 1) {
            Debug.LogError("宝箱栏已满");
            return -1;
        }

        TreasureType tt = (TreasureType)itemId;
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Prop, "Type", tt.ToString());
        List<TreasureDataInfo> treasureDataParams = treasureData.treasureDataParams;
        int r = -1;
        for (int i = 0; i < treasureDataParams.Count; i++) {
            // Fills the first None or Buy slot, replacing a Buy offer if one is present. The state
            // is written directly rather than through ChangeState, and the RefreshAll below then
            // locks it if the running limit is exceeded.
            if (treasureDataParams[i].state == TreasureState.None || treasureDataParams[i].state == TreasureState.Buy) {
                treasureDataParams[i].itemId = itemId;
                treasureDataParams[i].state = TreasureState.UnLock;
                r = i;
                break;
            }
        }
        SingletonBase<TaskCheckManager>.Instance.Check(TaskType.ColletTreasure, 1);
        switch (itemId) {
            case (int)TreasureType.Silver:
                SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.CommonBoxCount, 1);
                break;
            case (int)TreasureType.Gold:
                SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.EquipBoxCount, 1);
                break;
            case (int)TreasureType.XR:
                SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.RoleBoxCount, 1);
                break;
        }

        RefreshAll();
        // Returns the index of the filled slot.
        return r;
    }

    /// <summary>
    /// 获取对应宝箱个数
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public int GetTreasureCount(TreasureState state) {
        // Counts slots in exactly this state.
        List<TreasureDataInfo> treasureDataParams = treasureData.treasureDataParams;
        int count = 0;
        for (int i = 0; i < treasureDataParams.Count; i++) {
            if (treasureDataParams[i].state == state) {
                count++;
            }
        }
        return count;
    }

    public int GetEmptyCount() {
        // Buy slots count as empty, since they hold only a purchase offer that AddTreasure may
        // overwrite.
        List<TreasureDataInfo> treasureDataParams = treasureData.treasureDataParams;
        int count = 0;
        for (int i = 0; i < treasureDataParams.Count; i++) {
            if (treasureDataParams[i].state == TreasureState.None || treasureDataParams[i].state == TreasureState.Buy) {
                count++;
            }
        }
        return count;
    }

    private void OnApplicationPause(bool isPause) {
        // Saves when the app is paused; a failed save is only logged.
        try {
            if (isPause) {
                PlayerTreasureData.Instance.SaveData();
            }
        }
        catch (Exception ex) {
            Debug.LogError(ex.Message);
        }
    }

    private void OnApplicationQuit() {
        try {
            // Saves on quit; a failed save is only logged.
            PlayerTreasureData.Instance.SaveData();
        }
        catch (Exception ex) {
            Debug.LogError(ex.Message);
        }
    }

    /// <summary>
    /// 根据概率获得List中的某个值
    /// </summary>
    /// <param name="probs"></param>
    /// <returns></returns>
    public static int GetRand(List<float> probs) {
        // Roulette selection. A point is drawn in [0, total] and each weight is subtracted until
        // the point falls inside one. For example, weights [0.5, 0.3, 0.2] with a point of 0.65
        // skip index 0 (leaving 0.15) and return index 1.
        float total = 0;
        for (int i = 0; i < probs.Count; i++) {
            total += probs[i];
        }
        float randomPoint = UnityEngine.Random.value * total;
        for (int i = 0; i < probs.Count; i++) {
            if (randomPoint < probs[i]) {
                return i;
            }
            else {
                randomPoint -= probs[i];
            }
        }
        // Reached when the point equals the total or rounding leaves a remainder, and the last
        // index is returned. An empty list yields -1.
        return probs.Count - 1;
    }
}
