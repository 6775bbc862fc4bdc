/*
 * Exercises daily tasks, the main-line task chain, achievements, the offline reward and the
 * tutorial guide. Each test launches to the home screen, then sets counters, targets or stored
 * times on the player-data singletons directly instead of playing runs. It then drives the panels
 * through their click handlers and checks both the data and the texts shown. New days and time
 * away are simulated by moving stored dates back. The tests that quit and Restart check what each
 * system saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Daily tasks, main-line tasks, achievements, offline reward, tutorial.</summary>
public class TaskTests : GameHarness
{
    [Fact]
    public void DailyTasksProgressAreClaimedRerolledAndRenewedEachDay()
    {
        LaunchToHome();
        PlayerDailyTaskData daily = SingletonBase<PlayerDailyTaskData>.Instance;
        PlayerData player = SingletonBase<PlayerData>.Instance;
        // A first launch creates three quests dated today.
        Assert.Equal(3, daily.dailyTaskData.taskList.Count);
        Assert.Equal(DateTime.Today, daily.CreateTime.Date);
        // A record of 500 becomes the target of the new-record quest below.
        player.ScoreRecord = 500;
        MainPage.Instance.TaskOnClick();
        Engine.RunFor(1f);
        DailyTaskPanel panel = Object.FindObjectOfType<DailyTaskPanel>();

        // A million jewels covers any number of rerolls.
        player.SetPropNum(PropType.Jewel, 1000000);
        // Seeding makes the rerolls repeatable, including reaching the new-record quest within 15
        // tries.
        Engine.Seed(3);
        // The slots are handled in order. Claiming one moves TaskIndex, and with it the panel, to
        // the next slot.
        for (int slot = 0; slot < 3; slot++)
        {
            DailyTaskType type = DailyTaskSetting.Instance.GetTaskType(daily.GetTaskId(slot));
            if (slot == 1)
            {
                // A reroll costs the shown price and changes the quest type; the next one costs more.
                int price = int.Parse(panel.refreshCountTxt.text);
                // The price is read from the panel's text, and the reroll must deduct exactly that
                // amount.
                panel.RefreshOnClick();
                Assert.Equal(1000000 - price, player.GetPropNum(PropType.Jewel));
                Assert.NotEqual(type, DailyTaskSetting.Instance.GetTaskType(daily.GetTaskId(slot)));
                Assert.Equal(1, daily.RefreshCount);
                Assert.True(int.Parse(panel.refreshCountTxt.text) > price);
            }
            if (slot == 2)
            {
                // Reroll the last quest into a new-record quest: its text names the city it is set in.
                for (int i = 0; i < 15 && DailyTaskSetting.Instance.GetTaskType(daily.GetTaskId(slot)) != DailyTaskType.NewHighRecord; i++)
                    panel.RefreshOnClick();
                Assert.Equal(DailyTaskType.NewHighRecord, DailyTaskSetting.Instance.GetTaskType(daily.GetTaskId(slot)));
                // The description includes the name of city 1.
                Assert.Contains(SingletonBase<CityInfoData>.Instance.GetName(1), panel.descText.text);
            }
            type = DailyTaskSetting.Instance.GetTaskType(daily.GetTaskId(slot));
            // A new-record quest targets the record set above. The others take their target from
            // the task table.
            int target = type == DailyTaskType.NewHighRecord ? 500 : daily.GetTargetCount(slot);
            // A quest drawn twice shares its progress.
            Assert.Equal(daily.GetTaskCount(slot) >= target, panel.btnGet.activeSelf);
            // Reporting the target's worth of progress for the quest's type fills the slot. The
            // progress text reads count/target, and the claim button shows.
            SingletonBase<DailyTaskCheckManager>.Instance.Check(type, target);
            Assert.Equal(daily.GetTaskCount(slot) + "/" + target, panel.progressText.text);
            Assert.True(daily.GetTaskCount(slot) >= target);
            Assert.True(panel.btnGet.activeSelf);

            int energy = player.GetPropNum(PropType.Energy);
            // The first reward of group 1 for this slot. Slots count from 1 in the table.
            int reward = DailyTaskSetting.Instance.GetDailyTaskReward(1, slot + 1)[0].propCount;
            // Claiming grants the energy at once, before any frame. The reward panel then opens,
            // and after it closes TaskIndex reaches slot + 1.
            panel.GetOnClick();
            Assert.Equal(energy + reward, player.GetPropNum(PropType.Energy));
            Engine.RunFor(1f);
            RewardPanel.Instance.CloseOnClick();
            Engine.RunFor(1f);
            Assert.Equal(slot + 1, daily.TaskIndex);
        }
        // With all three quests claimed, the finished mark replaces the claim button.
        Assert.True(panel.finishGo.activeSelf);
        Assert.False(panel.btnGet.activeSelf);

        // The next day brings three new quests and the reroll price starts over.
        panel.CloseOnClick();
        Engine.RunFor(1f);
        // Moving CreateTime back a day makes the next opening start a new day: TaskIndex and
        // RefreshCount return to 0, and three quests dated today are created.
        daily.CreateTime = DateTime.Now.AddDays(-1);
        MainPage.Instance.TaskOnClick();
        Engine.RunFor(1f);
        Assert.Equal(0, daily.TaskIndex);
        Assert.Equal(0, daily.RefreshCount);
        Assert.Equal(3, daily.dailyTaskData.taskList.Count);
        Assert.Equal(DateTime.Today, daily.CreateTime.Date);
        Assert.False(panel.finishGo.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MainLineTaskProgressesAndItsClaimMovesToTheNext()
    {
        LaunchToHome();
        PlayerTaskData task = SingletonBase<PlayerTaskData>.Instance;
        PlayerData player = SingletonBase<PlayerData>.Instance;
        // A new player starts at task 1, whose target of 1 shows as 0/1.
        Assert.Equal(1, task.TaskId);
        BottomPage.Instance.TaskPageOnClick();
        Engine.RunFor(1f);
        MainLinePage page = MainLinePage.Instance;
        Assert.Equal("0/1", page.progressText.text);
        Assert.True(page.btnGo.activeSelf);
        Assert.False(page.btnGet.activeSelf);

        // Go leads to the home screen with the hand on the start button.
        page.GoOnClick();
        // Go switches to the main page and puts the tutorial hand on the start button.
        Engine.RunFor(1f);
        Assert.Equal(HomePageType.MainPage, HomePanel.Instance.GetCurHomePageType());
        Assert.Same(MainPage.Instance.btnStart.transform, HandPanel.Instance.handTran.parent);

        // The end of a run counts it.
        SingletonBase<GameData>.Instance.CheckTask();
        // Opening the page again refreshes it after CheckTask counted the run.
        BottomPage.Instance.TaskPageOnClick();
        Engine.RunFor(1f);
        Assert.Equal("1/1", page.progressText.text);
        Assert.True(page.btnGet.activeSelf);

        int energy = player.GetPropNum(PropType.Energy);
        // Claiming grants task 1's reward in energy, opens the reward panel and moves to task 2,
        // whose target is 100.
        page.GetOnClick();
        Engine.RunFor(2f);
        Assert.Equal(energy + SingletonBase<TaskData>.Instance.GetRewardCount(1), player.GetPropNum(PropType.Energy));
        Assert.Contains(PanelType.RewardPanel, UIManager.Instance.OpenPanels);
        Assert.Equal(2, task.TaskId);
        Assert.Equal("累计收集100个能量币", page.descText.text);
        Assert.Equal("0/100", page.progressText.text);
        Assert.True(page.btnGo.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MainLineClaimCrossesIntoTheNextTierAndFinishesAfterTheLast()
    {
        LaunchToHome();
        PlayerTaskData task = SingletonBase<PlayerTaskData>.Instance;
        TaskData table = SingletonBase<TaskData>.Instance;
        // Task 10 is set as already complete, with its count equal to its target.
        task.TaskId = 10;
        task.TaskCount = table.GetTargetCount(10);
        BottomPage.Instance.TaskPageOnClick();
        Engine.RunFor(1f);
        MainLinePage page = MainLinePage.Instance;
        // Claiming moves on to task 11, with its progress back at 0.
        page.GetOnClick();
        Engine.RunFor(2f);
        Assert.Equal(11, task.TaskId);
        Assert.Equal("0/" + table.GetTargetCount(11), page.progressText.text);

        // The last task is a city to repair: reaching the next city completes it.
        task.TaskId = table.GetDataRow();
        // The last row's task is met by reaching MaxCityIndex 2. SetData refreshes the page
        // without reopening it.
        SingletonBase<PlayerData>.Instance.MaxCityIndex = 2;
        page.SetData();
        Assert.True(page.btnGet.activeSelf);
        page.GetOnClick();
        Engine.RunFor(2f);
        // Claiming the last task finishes the chain, and the page shows its finished mark.
        Assert.True(task.FinishAll());
        Assert.True(page.finishGo.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AchievementProgressIsCountedTiersAreClaimedAndTheLevelRises()
    {
        LaunchToHome();
        PlayerAchievementData ach = SingletonBase<PlayerAchievementData>.Instance;
        PlayerData player = SingletonBase<PlayerData>.Instance;
        GameData game = SingletonBase<GameData>.Instance;
        // Five runs end, the last with 20 monsters hit.
        for (int i = 0; i < 5; i++)
        {
            // Each CheckTask call counts one run and adds HitMonster to the kills, so only the
            // fifth call adds 20: RunCount is 5 and KillCount is 20.
            game.HitMonster = i == 4 ? 20 : 0;
            game.CheckTask();
        }
        Assert.Equal(5, ach.GetCount("RunCount"));
        Assert.Equal(20, ach.GetCount("KillCount"));
        // A run's new record (ScorePanel) counts towards the score achievement; a building's
        // upgrade, which raises the score multiple, does not.
        SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.HistoryScore, 2722);
        // The upgrade leaves the score achievement at the 2722 reported just before it.
        player.UpgradeBuilding(0, 0);
        BottomPage.Instance.TaskPageOnClick();
        Engine.RunFor(1f);
        TaskPage.Instance.AchievementOnClick();
        Engine.RunFor(1f);
        // Items are found by Index: 1 is the run count, 2 the kills and 8 the score.
        AchievementItem run = Object.FindObjectsOfType<AchievementItem>().First(i => i.Index == 1);
        AchievementItem kill = Object.FindObjectsOfType<AchievementItem>().First(i => i.Index == 2);
        Assert.Equal("5/5", run.progressText.text);
        Assert.Equal("2722/2000", Object.FindObjectsOfType<AchievementItem>().First(i => i.Index == 8).progressText.text);
        Assert.True(run.btnGet.activeSelf);

        int energy = player.GetPropNum(PropType.Energy);
        // The run claim grants 200 energy, raises that achievement to level 1 and adds 10
        // experience. The item's next tier then shows 5/20 with no claim button.
        run.GetOnClick();
        Assert.Equal(energy + 200, player.GetPropNum(PropType.Energy));
        Assert.Equal(1, ach.GetLevel("RunCount"));
        Assert.Equal(10, ach.Experience);
        Assert.Equal(1, ach.Level);
        Engine.RunFor(1f);
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);
        Assert.Equal("5/20", run.progressText.text);
        Assert.False(run.btnGet.activeSelf);

        // The second claim brings the experience to the first level's 20: the level rises with its award.
        energy = player.GetPropNum(PropType.Energy);
        // The kill claim adds another 10 experience, reaching level 1's threshold of 20. The level
        // rises to 2, and both the 200 and level 1's award are granted.
        kill.GetOnClick();
        Assert.Equal(20, ach.Experience);
        Assert.Equal(2, ach.Level);
        Assert.Equal(energy + 200 + SingletonBase<AchievementExperienceData>.Instance.GetRewardCount(1), player.GetPropNum(PropType.Energy));
        Assert.Equal("成就等级：2", AchievementPage.Instance.levelText.text);
        Engine.RunFor(1f);
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);
        // Two reward panels were queued, one for the claim and one for the level, so each needs
        // its own close.
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(1f);
        Assert.DoesNotContain(PanelType.RewardPanel, UIManager.Instance.OpenPanels);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimeAwayYieldsAnOfflineRewardThatIsClaimedOnce()
    {
        LaunchToHome();
        // A fresh launch has no time away, so no offline reward is offered.
        Assert.DoesNotContain(PanelType.OfflinePanel, UIManager.Instance.OpenPanels);
        // The offline reward below is 156 energy and 4 jewels with this record in place.
        SingletonBase<PlayerData>.Instance.ScoreRecord = 3000;
        Engine.Quit();

        // An hour away.
        Restart();
        // The quit time is set after Restart but before the launch that reads it.
        SingletonBase<PlayerData>.Instance.LastQuitTime = DateTime.Now.AddHours(-1);
        LaunchToHome();
        PlayerData player = SingletonBase<PlayerData>.Instance;
        Assert.Equal(PanelType.OfflinePanel, UIManager.Instance.CurPanelType);
        OfflinePanel panel = Object.FindObjectOfType<OfflinePanel>();
        Assert.StartsWith("1小时00分", panel.timeTxt.text);
        int energy = player.GetPropNum(PropType.Energy);
        int jewel = player.GetPropNum(PropType.Jewel);
        // Claiming grants both props at once, before any frame.
        panel.OnGetClick();
        Assert.Equal(energy + 156, player.GetPropNum(PropType.Energy));
        Assert.Equal(jewel + 4, player.GetPropNum(PropType.Jewel));
        Engine.RunFor(1f);
        RewardPanel.Instance.CloseOnClick();
        Engine.RunFor(2f);
        Assert.DoesNotContain(PanelType.OfflinePanel, UIManager.Instance.OpenPanels);
        Assert.Empty(Engine.Exceptions);

        // Back within a minute: no new reward.
        Engine.Quit();
        // Relaunching straight away gives almost no time away: no panel appears, and the claimed
        // energy was saved.
        Restart();
        LaunchToHome();
        Assert.DoesNotContain(PanelType.OfflinePanel, UIManager.Instance.OpenPanels);
        Assert.Equal(energy + 156, SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TutorialStepsAdvanceAndAreSavedAsDone()
    {
        LaunchToHome();
        PlayerGuideData guide = SingletonBase<PlayerGuideData>.Instance;
        PlayerData player = SingletonBase<PlayerData>.Instance;
        GuidePanel panel = MonoSingletonBase<GuidePanel>.Instance;
        // A fresh player still has the city-upgrade guide pending.
        Assert.True(guide.IsCityPageUpgrade);
        // The energy makes the guided upgrade affordable.
        player.AddPropNum(PropType.Energy, 100000);
        int level = player.GetBuildingLevel(0, 0);

        // After the first chest the guide leads to the city, one building's upgrade, and back home.
        panel.Show(GuideStep.EnterCityPage);
        Assert.True(panel.EnterCityPageObj.activeSelf);
        panel.EnterCityPageOnClick();
        Assert.False(panel.EnterCityPageObj.activeSelf);
        Engine.RunFor(1f);
        Assert.Equal(HomePageType.CityPage, HomePanel.Instance.GetCurHomePageType());
        Assert.Equal(GuideStep.CityPageUpgrade, panel.CurGuideStep);
        // Starting the upgrade clears the step while building runs. After 12 seconds the level has
        // risen, and the finish step shows.
        panel.CityPageUpgradeOnClick();
        Assert.Equal(GuideStep.Null, panel.CurGuideStep);
        Engine.RunFor(12f);
        Assert.Equal(level + 1, player.GetBuildingLevel(0, 0));
        Assert.Equal(GuideStep.CityUpgradeFinish, panel.CurGuideStep);
        // The finish click clears IsCityPageUpgrade and leads to the main-page steps.
        panel.OnCityUpgradeFinishClick();
        Assert.False(guide.IsCityPageUpgrade);
        Assert.Equal(GuideStep.EnterMainPage, panel.CurGuideStep);
        panel.EnterMainPageOnClick();
        Assert.Equal(HomePageType.MainPage, HomePanel.Instance.GetCurHomePageType());
        Assert.Equal(GuideStep.MainPageStart, panel.CurGuideStep);

        // The third role (announced when the third city unlocks) brings a capsule and the
        // awakening guide, whose steps lead through one awakening.
        player.MaxCityIndex = 2;
        // With the third city unlocked, closing the new-role panel starts the awakening guide at
        // its reward tip.
        UIManager.Instance.ShowPanel(PanelType.NewRolePanel);
        Engine.RunFor(3f);
        UnityEngine.Object.FindObjectOfType<NewRolePanel>().OnCloseClick();
        Engine.RunFor(1f);
        Assert.Equal(GuideStep.RoleUpRewardTip, panel.CurGuideStep);
        // The awakening steps are taken in guide order and end with RoleEffectLevel at 1.
        panel.RoleUpRewardTipClick();
        panel.RoleUpEnterRolePageClick();
        Engine.RunFor(1f);
        panel.EnterRoleUpPanelClick();
        Engine.RunFor(1f);
        panel.RoleUpClick();
        panel.RoleLevelTipClick();
        panel.RoleUpBackClick();
        panel.RoleUpTipClick();
        Assert.Equal(1, player.RoleEffectLevel);
        Assert.Empty(Engine.Exceptions);

        Engine.Quit();
        Restart();
        LaunchToHome();
        guide = SingletonBase<PlayerGuideData>.Instance;
        Assert.False(guide.IsCityPageUpgrade);
        // Range(19, 5) covers steps 19 to 23, all saved as done. Step 24 is not.
        Assert.All(Enumerable.Range(19, 5), step => Assert.True(guide.IsFinishGuideStep(step)));
        Assert.False(guide.IsFinishGuideStep(24));
        Assert.False(guide.IsRoleUpgrade);
        // Range(33, 7) covers steps 33 to 39, the awakening guide's steps, all saved as done.
        Assert.All(Enumerable.Range(33, 7), step => Assert.True(guide.IsFinishGuideStep(step)));
        // After the relaunch, no guide step is shown.
        Assert.Equal(GuideStep.Null, MonoSingletonBase<GuidePanel>.Instance.CurGuideStep);
        Assert.Empty(Engine.Exceptions);
    }
}
