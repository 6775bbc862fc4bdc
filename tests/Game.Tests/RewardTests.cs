/*
 * Each test starts from the home screen or a run and acts through the panels' click handlers. It
 * then checks TreasureMgr, PlayerData, PlayerCashTurnTableData or PlayerFreeToyData, often again
 * after Quit, Restart and LaunchToHome. Random draws are predicted by seeding, doing the weighted
 * pick in the test, then seeding again before the game spins. Wealth and TapChest are shared
 * helpers, and TapChest expects TreasurePanel on top after a second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Treasure chests, the lucky wheel, the cash wheel and the free toy lottery.</summary>
public class RewardTests : GameHarness
{
    static PlayerData Data => SingletonBase<PlayerData>.Instance;

    /// <summary>
    /// Only compared before and after an award, so any award of these four props shows up as a
    /// rise, whichever prop it was.
    /// </summary>
    static int Wealth() => Data.GetPropNum(PropType.Energy) + Data.GetPropNum(PropType.Crystal) + Data.GetPropNum(PropType.Jewel)
        + Data.GetPropNum(PropType.Capsule);

    /// <summary>Taps the chest's slot on the home screen, which opens TreasurePanel for it.</summary>
    static TreasurePanel TapChest(int slot)
    {
        // Running one second lets the panel finish opening before its buttons are used.
        TreasureBox.Instance.boxItems[slot].OnTreasureClick();
        Engine.RunFor(1f);
        Assert.Equal(PanelType.TreasurePanel, UIManager.Instance.CurPanelType);
        return TreasurePanel.Instance;
    }

    [Fact]
    public void AChestIsAddedUnlocksOpensAndItsAwardsAreSaved()
    {
        LaunchToHome();
        PlayerGuideData.Instance.IsUnlockTreasure = false;
        PlayerGuideData.Instance.IsOpenTreasure = false;
        TreasureMgr mgr = TreasureMgr.Instance;

        // A silver chest from a run unlocks over its half hour.
        int silver = mgr.AddTreasure((int)TreasureType.Silver);
        // AddTreasure returns the slot index, which indexes both GetTreasureDataInfos and the home
        // screen's boxItems; a new chest starts in UnLock.
        TreasureDataInfo info = mgr.GetTreasureDataInfos()[silver];
        Assert.Equal(TreasureState.UnLock, info.state);
        TapChest(silver).OnUnlockClick();
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.RemianingTime, info.state);
        Assert.DoesNotContain(PanelType.TreasurePanel, UIManager.Instance.OpenPanels);
        // remainingTime is a moment that gets moved earlier, 1000 s and then 800 s, 1800 s in all,
        // the half hour. After the first shift the chest still counts down; after the second it is
        // ready.
        info.remainingTime = info.remainingTime.AddSeconds(-1000);
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.RemianingTime, info.state);
        info.remainingTime = info.remainingTime.AddSeconds(-800);
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.Get, info.state);
        int before = Wealth();
        TapChest(silver).OnGetClick();
        Engine.RunFor(5f);
        Assert.Equal(PanelType.OpenTreasurePanel, UIManager.Instance.CurPanelType);
        // The opened chest no longer holds a slot, which leaves four empty.
        Assert.Equal(4, mgr.GetEmptyCount());
        Assert.True(Wealth() > before);

        // A gold chest opens at once after an ad; the award comes once the free-draw popup closes.
        int gold = mgr.AddTreasure((int)TreasureType.Gold);
        info = mgr.GetTreasureDataInfos()[gold];
        // The first tap only unlocks, so the panel then offers opening now. With an ad,
        // OnOpenClick makes the chest Get at once and shows GetRollChangePanel.
        TapChest(gold).OnUnlockClick();
        Engine.RunFor(1f);
        TapChest(gold).OnOpenClick();
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.Get, info.state);
        Assert.Equal(PanelType.GetRollChangePanel, UIManager.Instance.CurPanelType);
        // Wealth is read while the popup is still open, so the rise below shows that the award
        // waits for the popup to close.
        before = Wealth();
        GetRollChangePanel.Instance.OnCloseClick();
        Engine.RunFor(5f);
        Assert.Equal(4, mgr.GetEmptyCount());
        int after = Wealth();
        Assert.True(after > before);

        Engine.Quit();
        Restart();
        LaunchToHome();
        // After the relaunch the total equals the one before quitting, so the awards were saved.
        Assert.Equal(after, Wealth());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheChestBarCountsDownOneAtATimeChargesGemsAndRefusesAChestWhenFull()
    {
        LaunchToHome();
        PlayerGuideData.Instance.IsUnlockTreasure = false;
        PlayerGuideData.Instance.IsOpenTreasure = false;
        TreasureMgr mgr = TreasureMgr.Instance;

        // With no ad to offer, opening at once costs gems, and is refused without them.
        AdService.VideoReady = false;
        int first = mgr.AddTreasure((int)TreasureType.Gold);
        TapChest(first).OnUnlockClick();
        Engine.RunFor(1f);
        int cost = TreasureSetting.Instance.GetTreasureSetting((int)TreasureType.Gold).openNowCost;
        // This leaves exactly one gem short of the cost: with 50 gems and a cost of 20, 31 are
        // taken and 19 remain.
        Data.ReducePropNum(PropType.Jewel, Data.GetPropNum(PropType.Jewel) - cost + 1);
        TapChest(first).OnOpenClick();
        Engine.RunFor(1f);
        // The refusal shows TipsPanel and neither changes the chest nor takes any gems.
        Assert.Equal(PanelType.TipsPanel, UIManager.Instance.CurPanelType);
        Assert.Equal(TreasureState.RemianingTime, mgr.GetTreasureDataInfos()[first].state);
        Assert.Equal(cost - 1, Data.GetPropNum(PropType.Jewel));
        UIManager.Instance.HidePanel(PanelType.TipsPanel);
        // One more gem makes the balance equal the cost, and opening takes all of it: 20 - 20 = 0.
        Data.AddPropNum(PropType.Jewel, 1);
        TreasurePanel.Instance.OnOpenClick();
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.Get, mgr.GetTreasureDataInfos()[first].state);
        Assert.Equal(0, Data.GetPropNum(PropType.Jewel));
        // Ads are made available again for the rest of the test.
        AdService.VideoReady = true;

        // While one chest counts down, the next one starts only through an ad.
        int second = mgr.AddTreasure((int)TreasureType.Gold);
        TapChest(second).OnUnlockClick();
        Engine.RunFor(1f);
        int third = mgr.AddTreasure((int)TreasureType.Gold);
        // With the second chest counting down, the third chest's panel offers only the ad unlock
        // button.
        TreasurePanel panel = TapChest(third);
        Assert.True(panel.adUnLockBtn.activeSelf);
        Assert.False(panel.unLockBtn.activeSelf);
        // An unwatched video leaves the chest in UnLock; only a watched one starts its countdown,
        // so the second and third chests then count down together.
        AdService.VideoWatched = false;
        panel.OnUnlockClick();
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.UnLock, mgr.GetTreasureDataInfos()[third].state);
        AdService.VideoWatched = true;
        panel.OnUnlockClick();
        Engine.RunFor(1f);
        Assert.Equal(TreasureState.RemianingTime, mgr.GetTreasureDataInfos()[third].state);
        while (UIManager.Instance.CurPanelType != PanelType.HomePanel) UIManager.Instance.HidePanel(UIManager.Instance.CurPanelType);

        // A full bar takes no more chests; the offer opens the chest at once after an ad.
        while (mgr.GetEmptyCount() > 0) mgr.AddTreasure((int)TreasureType.Silver);
        // A full bar makes AddTreasure return -1 instead of a slot index.
        Assert.Equal(-1, mgr.AddTreasure((int)TreasureType.Gold));
        // The offer panel is set up for a gold chest before it is shown. The ad path goes through
        // GetRollChangePanel to OpenTreasurePanel, and the bar stays full because the offered
        // chest never takes a slot.
        MaxTreasurePanel.Instance.InitData((int)TreasureType.Gold);
        UIManager.Instance.ShowPanel(PanelType.MaxTreasurePanel);
        Engine.RunFor(1f);
        int before = Wealth();
        MaxTreasurePanel.Instance.OnAdClick();
        Engine.RunFor(1f);
        GetRollChangePanel.Instance.OnCloseClick();
        Engine.RunFor(2f);
        Assert.Equal(PanelType.OpenTreasurePanel, UIManager.Instance.CurPanelType);
        Assert.True(Wealth() > before);
        Assert.Equal(0, mgr.GetEmptyCount());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheLuckyWheelAtACheckpointPicksByWeightStopsOnThePrizeAndGrantsIt()
    {
        StartRun();
        Drive(() => Open(PanelType.TurnTablePanel));
        Assert.True(SingletonBase<GameData>.Instance.IsPause);
        TurnTable wheel = TurnTablePanel.Instance.turnTable;
        var awards = TurnTableSetting.Instance.GetTurnTableData((int)TurnTableType.CheckpointTurnTable).turnTableAwardCities[Data.MaxCityIndex].turnTableAwards;

        // The weighted draw the spin will make with this seed.
        Engine.Seed(11);
        // Random.value is scaled to the sum of the weights, then each slot's weight is subtracted
        // until the remainder is below that slot's weight. With weights 10, 30 and 60 and a value
        // of 0.35, the point is 35; it drops to 25 after slot 0, and 25 < 30 picks slot 1.
        float point = UnityEngine.Random.value * awards.Sum(a => a.pb);
        int slot = 0;
        while (point >= awards[slot].pb) point -= awards[slot++].pb;
        // With seed 11 the pick must land on a crystal slot, so the prize can be traced in the
        // crystal count below.
        Assert.Equal(PropType.Crystal, awards[slot].propType);
        int crystal = Data.GetPropNum(PropType.Crystal);

        // Reseeding gives the spin the same first Random.value. Its draw matches the one above
        // only if that value is the first one it takes.
        Engine.Seed(11);
        wheel.OnTurnClick();
        Engine.RunFor(10f);

        // The wheel has six slots of 60 degrees each. The pointer's z angle divided by 60 and
        // rounded gives the slot, and % 6 folds 360 degrees back to slot 0.
        Assert.Equal(slot, Mathf.RoundToInt(wheel.pointer.eulerAngles.z / 60f) % 6);
        Assert.Equal(awards[slot].desc, wheel.turnTableItems[slot].descTxt.text);
        Assert.Equal(PanelType.RewardPanel, UIManager.Instance.CurPanelType);
        Assert.Equal(awards[slot].count.ToString(), RewardPanel.Instance.rewardList[0].countText.text);
        // The crystals are already added when RewardPanel shows, not when it closes.
        Assert.Equal(crystal + awards[slot].count, Data.GetPropNum(PropType.Crystal));
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);
        // Closing the reward also closes the wheel panel.
        Assert.DoesNotContain(PanelType.TurnTablePanel, UIManager.Instance.OpenPanels);
        Assert.Empty(Engine.Exceptions);
    }

    static PlayerCashTurnTableData Cash => SingletonBase<PlayerCashTurnTableData>.Instance;

    /// <summary>Takes the cash prize with the button its panel shows (a plain take, or an ad for a double or triple).</summary>
    static void TakeCashPrize(CashReward1Panel panel)
    {
        // The buttons are checked in order, so the plain take is chosen if more than one of them
        // is shown.
        if (panel.btn1.activeSelf) panel.OnGet();
        else if (panel.btn2.activeSelf) panel.OnTwoTimeGet();
        else panel.OnThreeTimeGet();
        Engine.RunFor(1f);
    }

    [Fact]
    public void TheCashWheelCountsSpinsKeepsPrizesAndRecordsAndOpensItsBoxes()
    {
        LaunchToHome();
        MainPage.Instance.OnCashTurnTableClick();
        Engine.RunFor(1f);
        CashTurnTablePanel panel = CashTurnTablePanel.Instance;
        // At launch the label must read exactly this no-spins-left text, so the first TurnClick
        // meets the time-out panel.
        Assert.Equal("剩余0次", panel.leftTimeTxt.text);
        var slots = CashTurnTableSetting.Instance.cashRewardLottery;

        for (int spin = 1; spin <= 12; spin++)
        {
            panel.TurnClick();
            Engine.RunFor(1f);
            // Spins run out at spins 1, 6 and 11. The total starts at 0 and each ad adds five, so
            // it is 5 after spin 1, 10 after spin 6 and 15 after spin 11.
            if (UIManager.Instance.CurPanelType == PanelType.CashTurnTimeOutTipsPanel)
            {
                // Out of spins: an ad gives five more.
                Assert.Equal(spin, Cash.LotteryTotalCount + 1);
                CashTurnTimeOutTipsPanel.Instance.OnAdClick();
                Engine.RunFor(1f);
                Assert.Equal(spin + 4, Cash.LotteryTotalCount);
                // The refused spin is taken again after the ad.
                panel.TurnClick();
            }
            Engine.RunFor(8f);
            Assert.Equal(spin, Cash.UselotteryCount);
            Assert.Equal(PanelType.CashReward1Panel, UIManager.Instance.CurPanelType);
            // Each taken prize adds exactly one record, and its kind must match the slot under the
            // pointer.
            int records = Cash.GetRewardRecords().Count;
            TakeCashPrize(CashReward1Panel.Instance);
            Assert.Equal(records + 1, Cash.GetRewardRecords().Count);
            PropType prize = Cash.GetRewardRecords().Last().propType;
            Assert.Equal(prize, slots[Mathf.RoundToInt(panel.cashTurnTable.pointer.eulerAngles.z / 60f) % 6].propType);

            if (spin == 5 || spin == 10)
            {
                // The box of 5 (then of 10) spins is ready; it opens once and adds two prizes.
                bool second = spin == 10;
                // In each box state array, index 1 is the ready look and index 2 is the opened
                // look.
                Assert.True((second ? panel.box2State : panel.box1State)[1].gameObject.activeSelf);
                if (second) panel.OnBox2Click(); else panel.OnBox1Click();
                Engine.RunFor(1f);
                Assert.Equal(PanelType.CashReward2Panel, UIManager.Instance.CurPanelType);
                CashReward2Panel.Instance.OnGet();
                Engine.RunFor(1f);
                Assert.True(second ? Cash.IsOpenBox2 : Cash.IsOpenBox1);
                Assert.True((second ? panel.box2State : panel.box1State)[2].gameObject.activeSelf);
                // A box adds two records on top of the spin's one.
                Assert.Equal(records + 3, Cash.GetRewardRecords().Count);
            }
        }

        // Twelve spins a day: no more today, even with spins left.
        Assert.Equal(3, Cash.LotteryTotalCount - Cash.UselotteryCount);
        // 15 spins granted and 12 used leave 3, yet the blocked button shows. A further click
        // brings up the time-out panel without its ad offer.
        Assert.True(panel.turnBtnNo.activeSelf);
        panel.TurnClick();
        Engine.RunFor(9f);
        Assert.Equal(12, Cash.UselotteryCount);
        Assert.Equal(PanelType.CashTurnTimeOutTipsPanel, UIManager.Instance.CurPanelType);
        Assert.False(CashTurnTimeOutTipsPanel.Instance.adGo.activeSelf);
        CashTurnTimeOutTipsPanel.Instance.OnCloseClick();

        // The prizes won add up in the progress of each prize, and the records list them.
        var kept = Cash.GetRewardRecords();
        // 12 spin records plus two per box: 12 + 2 + 2 = 16.
        Assert.Equal(16, kept.Count);
        // Each prize kind's progress equals the sum of the counts in its records.
        foreach (var kind in kept.GroupBy(r => r.propType))
            Assert.Equal(kind.Sum(r => r.count), Cash.GetRewardProgressCount(kind.Key));
        panel.OnRecordClick();
        Engine.RunFor(1f);
        Assert.Equal(PanelType.CashTurnTableRecordPanel, UIManager.Instance.CurPanelType);
        // The record panel lists its rows in record order, each named after the current loop's
        // reward for that kind.
        Assert.Equal(kept.Select(r => CashTurnTableSetting.Instance.GetCurLoopCashReward(r.propType).name),
            UnityEngine.Object.FindObjectOfType<CashTurnTableRecordPanel>().cashTurns.Select(row => row.nameTxt.text));

        Engine.Quit();
        Restart();
        LaunchToHome();
        // The records and the day's used count survive a relaunch on the same day.
        Assert.Equal(16, Cash.GetRewardRecords().Count);
        Assert.Equal(12, Cash.UselotteryCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCashWheelPassesOverNearlyCollectedPrizesAndItsBoxesOpenWhenAllAreCollected()
    {
        LaunchToHome();
        // Every prize but the last is at 47 of 52 (over 0.8667 of it), so no draw may give one.
        var slots = CashTurnTableSetting.Instance.cashRewardLottery;
        // 47/52 is about 0.904, over the 0.8667 limit, for five of the six slots. Slot 5 stays low
        // and is the only prize a draw can give.
        foreach (var slot in slots.Take(5)) Cash.AddRewardProgressCount(slot.propType, 47);
        PropType left = slots[5].propType;
        // Five spins are granted directly, so the first click spins without an ad.
        Cash.LotteryTotalCount = 5;
        MainPage.Instance.OnCashTurnTableClick();
        Engine.RunFor(1f);
        CashTurnTablePanel panel = CashTurnTablePanel.Instance;
        Engine.Seed(3);
        panel.TurnClick();
        Engine.RunFor(9f);
        TakeCashPrize(CashReward1Panel.Instance);
        Assert.Equal(left, Cash.GetRewardRecords().Last().propType);
        int progress = Cash.GetRewardProgressCount(left);
        // The lucky-reward panel draws when it is shown. With the same seed, and the other prizes
        // still nearly collected, it adds one to the remaining prize.
        Engine.Seed(3);
        UIManager.Instance.ShowPanel(PanelType.CashLuckyRewardPanel);
        Engine.RunFor(1f);
        Assert.Equal(progress + 1, Cash.GetRewardProgressCount(left));
        UnityEngine.Object.FindObjectOfType<CashLuckyRewardPanel>().OnCloseClick();
        Engine.RunFor(1f);

        // With every prize collected, the box of 5 spins still opens.
        foreach (var slot in slots) Cash.AddRewardProgressCount(slot.propType, 52);
        // Setting five used spins makes box 1 due without any spinning.
        Cash.UselotteryCount = 5;
        panel.OnBox1Click();
        Engine.RunFor(1f);
        Assert.Equal(PanelType.CashReward2Panel, UIManager.Instance.CurPanelType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCashWheelsDayCountsResetDailyAndItsPrizesWeekly()
    {
        LaunchToHome();
        DateTime week = Cash.CleanWeek;
        // CleanWeek must fall within the seven days before now.
        Assert.InRange((DateTime.Now - week).TotalDays, 0, 7);
        Cash.UselotteryCount = 12;
        Cash.LotteryTotalCount = 15;
        Cash.IsOpenBox1 = Cash.IsOpenBox2 = true;
        // Every day-scoped field is set to a nonzero value, and one prize kind gets 3 progress, so
        // the relaunches can show which values reset.
        Cash.WatchAdCount = Cash.GameEndCount = 5;
        Cash.AddRewardProgressCount(PropType.CashReawrd1, 3);
        void Relaunch() { Engine.Quit(); Restart(); LaunchToHome(); }

        // The same day keeps everything.
        Relaunch();
        // The six values are compared as tuples, element by element, in a single assert.
        Assert.Equal((12, 15, true, true, 5, 5), (Cash.UselotteryCount, Cash.LotteryTotalCount, Cash.IsOpenBox1, Cash.IsOpenBox2, Cash.WatchAdCount, Cash.GameEndCount));
        Assert.Equal(3, Cash.GetRewardProgressCount(PropType.CashReawrd1));

        // On a later day (here a month on, the same day of the month) the day's spins, boxes and
        // popup counts start again; the week's prizes stay.
        Cash.cashTurnTableData.cleanDay = DateTime.Now.AddMonths(-1);
        // The day check is not by day of the month alone: the same day a month back still resets.
        Relaunch();
        Assert.Equal((0, 0, false, false, 0, 0), (Cash.UselotteryCount, Cash.LotteryTotalCount, Cash.IsOpenBox1, Cash.IsOpenBox2, Cash.WatchAdCount, Cash.GameEndCount));
        // The reset moves CleanDay to today.
        Assert.Equal(DateTime.Now.Date, Cash.CleanDay.Date);
        Assert.Equal(3, Cash.GetRewardProgressCount(PropType.CashReawrd1));
        // The single record left is the one that came with the progress of 3; a day reset keeps
        // records.
        Assert.Single(Cash.GetRewardRecords());

        // Two weeks on, the prizes and records start again and the week moves on in whole weeks.
        Cash.CleanWeek = week.AddDays(-14);
        Relaunch();
        // Moving the week back 14 days and relaunching brings CleanWeek back to its old value in
        // two 7-day steps: week - 14 + 7 + 7.
        Assert.Equal(week, Cash.CleanWeek);
        Assert.Equal(0, Cash.GetRewardProgressCount(PropType.CashReawrd1));
        // A week reset clears both progress and records.
        Assert.Empty(Cash.GetRewardRecords());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AFreeToyDrawAddsPiecesAndEnoughPiecesExchangeForTheToy()
    {
        LaunchToHome();
        PlayerFreeToyData toyData = SingletonBase<PlayerFreeToyData>.Instance;
        int draws = toyData.DrawCount;
        // Showing GetRollChangePanel grants one free draw as it opens.
        UIManager.Instance.ShowPanel(PanelType.GetRollChangePanel);
        Engine.RunFor(1f);
        Assert.Equal(draws + 1, toyData.DrawCount);
        GetRollChangePanel.Instance.GoBtnClick();
        Engine.RunFor(1f);
        Assert.Equal(PanelType.FreeToyPanel, UIManager.Instance.CurPanelType);
        FreeToyPanel panel = FreeToyPanel.Instance;
        Assert.True(panel.goBtnNormal.activeSelf);

        // The weighted draw the wheel will make with this seed.
        var slots = FreeToySetting.Instance.freeToyLotteries;
        Engine.Seed(11);
        // This is the same weighted pick as in the lucky wheel test, over the toy lottery's
        // weights.
        float point = UnityEngine.Random.value * slots.Sum(a => a.pb);
        int slot = 0;
        while (point >= slots[slot].pb) point -= slots[slot++].pb;
        FreeToyType toy = slots[slot].freeToyType;
        // The seed must pick a slot that carries a toy; a None slot would give no pieces to check.
        Assert.NotEqual(FreeToyType.None, toy);

        Engine.Seed(11);
        panel.OnLotteryBtnClick();
        Engine.RunFor(3f);
        // The lottery spends the draw the popup gave, so the count is back where it was before.
        Assert.Equal(draws, toyData.DrawCount);
        Assert.True(panel.freeToyLotteries[slot].lightImg.activeSelf);
        // Progress equals the slot's count, which means the toy had no pieces before.
        Assert.Equal(slots[slot].count, toyData.GetToyProgressCount(toy));
        Assert.Equal(PanelType.RewardPanel, UIManager.Instance.CurPanelType);
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);

        // Too few pieces: the exchange is refused with a tip.
        FreeToy goal = FreeToySetting.Instance.GetFreeToy(toy);
        FreeToyItem item = panel.freeToyItems[FreeToySetting.Instance.freeToys.IndexOf(goal)];
        // The item is found by the toy's index in freeToys, and its text shows progress over the
        // needed count.
        Assert.Equal($"{slots[slot].count}/{goal.count}", item.countTxt.text);
        item.OnExchangeBtnClick();
        Engine.RunFor(1f);
        Assert.Equal(PanelType.FreeToyTipsPanel, UIManager.Instance.CurPanelType);
        Assert.Equal(slots[slot].count, toyData.GetToyProgressCount(toy));
        FreeToyTipsPanel.Instance.OnCloseClick();

        // With one piece more than the toy needs, the exchange takes the toy's count and keeps the rest.
        toyData.AddToyProgressCount(toy, goal.count + 1 - slots[slot].count);
        item.OnExchangeBtnClick();
        Engine.RunFor(1f);
        Assert.Equal(1, toyData.GetToyProgressCount(toy));
        Assert.Equal($"1/{goal.count}", item.countTxt.text);
        Assert.NotEqual(PanelType.FreeToyTipsPanel, UIManager.Instance.CurPanelType);
        Assert.Empty(Engine.Exceptions);
    }
}
