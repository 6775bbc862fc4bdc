/*
 * Drives the home-screen services end to end through GameHarness. Each test launches to the home
 * screen, opens panels by tap or by calling their click handlers, and advances frames with Engine
 * before asserting on the player-data singletons, panel fields and UIManager's open panels.
 * Purchases go through StoreStandIn, whose NextPurchasePaid flag is set before each purchase meant
 * to be paid. The leaderboard talks to a local server whose address reaches HttpTool through an
 * environment variable. Several tests quit and Restart to check that state was saved, reading the
 * singletons again afterwards, and each test ends by asserting that Engine recorded no exceptions.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Sign-in, shop, leaderboard, settings, resources by ad, localised text.</summary>
public class ServiceTests : GameHarness
{
    /// <summary>
    /// Returns the first active object of type T in the scene. Panels are fetched this way after
    /// they open, because the tests hold no reference to them.
    /// </summary>
    static T Live<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Only asserts that the panel is among the open ones. It opens nothing.
    /// </summary>
    static void Open(PanelType panel) => Assert.Contains(panel, UIManager.Instance.OpenPanels);

    /// <summary>Steps frames with short sleeps until a reply from another thread has been handled.</summary>
    static void WaitFor(Func<bool> done)
    {
        // Allows at most 300 rounds of one frame plus a 10 ms sleep, about three seconds of wall
        // time. A reply that never comes therefore fails the final assertion instead of hanging
        // the test.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Engine.Step();
            // The sleep gives the other thread time to deliver its reply before the next frame
            // polls for it.
            Thread.Sleep(10);
        }
        // Checked again after the loop so that running out of rounds fails here.
        Assert.True(done());
    }

    [Fact]
    public void SignInGrantsTheDaysAwardOnceADay()
    {
        LaunchToHome();
        PlayerData data = SingletonBase<PlayerData>.Instance;
        // The first sign-in week. day1 holds the count of day one's prop before signing, so the
        // award can be checked as a difference.
        var week = SignWeekSetting.Instance.GetSignWeekSettings(1);
        int day1 = data.GetPropNum(week[0].propType);

        MainPage.Instance.SignOnClick();
        Engine.RunFor(1f);
        // The first tap signs day one: its prop rises by awardCount and the reward panel opens.
        GameHost.Tap("SignWeekPanel.OnClick");
        Engine.RunFor(1f);
        Assert.Equal(day1 + week[0].awardCount, data.GetPropNum(week[0].propType));
        Open(PanelType.RewardPanel);

        // A second tap on the same day leaves the count unchanged, so a day's award is granted
        // only once.
        GameHost.Tap("SignWeekPanel.OnClick");
        Engine.RunFor(1f);
        Assert.Equal(day1 + week[0].awardCount, data.GetPropNum(week[0].propType));

        // The next day (the last sign moved back a day), after a new launch: day 2 is granted.
        var param = SingletonBase<PlayerSignWeekData>.Instance.signWeekDataParam;
        // Moving lastSignTime back by 1.1 days, not exactly one, puts it more than a full day in
        // the past however long the test itself takes.
        param.lastSignTime = param.lastSignTime.AddDays(-1.1);
        // SaveData stores the moved time. Without it, the new launch would load the original sign
        // time and offer no day two.
        SingletonBase<PlayerSignWeekData>.Instance.SaveData();
        Engine.Quit();
        Restart();
        LaunchToHome();
        // Read again after the restart, as are the other singletons after each Restart in these
        // tests.
        data = SingletonBase<PlayerData>.Instance;
        int day2 = data.GetPropNum(week[1].propType);
        MainPage.Instance.SignOnClick();
        Engine.RunFor(1f);
        // The second item's yellow background marks day two as the one to sign.
        Assert.True(Live<SignWeekPanel>().signWeekItems[1].ItemYellowBg.activeSelf);
        GameHost.Tap("SignWeekPanel.OnClick");
        Engine.RunFor(1f);
        Assert.Equal(day2 + week[1].awardCount, data.GetPropNum(week[1].propType));
        // lastSignDayId now records day two as the last signed.
        Assert.Equal(2, SingletonBase<PlayerSignWeekData>.Instance.signWeekDataParam.lastSignDayId);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShopGrantsAGiftOnlyWhenThePurchaseIsPaid()
    {
        LaunchToHome();
        PlayerData data = SingletonBase<PlayerData>.Instance;
        TopPage.Instance.ShopOnClick();
        Engine.RunFor(1f);
        // Item 1 of the panel is matched with shopSettingStructs[1], so the panel's items follow
        // the table's order.
        ShopItem item = Live<ShopPanel>().shopItems[1];
        ShopGift gift = ShopSettingData.Instance.shopSettingStructs[1];
        // Counts of every award's prop before buying, kept in shopAwards order.
        int[] before = gift.shopAwards.Select(a => data.GetPropNum(a.propType)).ToArray();

        // NextPurchasePaid is not set, so this purchase is unpaid: no prop changes, buyTims stays
        // 0, and the store records exactly one purchase, with paid false.
        item.OnBuyClick();
        Engine.RunFor(1f);
        Assert.Equal(before, gift.shopAwards.Select(a => data.GetPropNum(a.propType)));
        Assert.Equal(0, SingletonBase<PlayerShopData>.Instance.GetGiftDate(gift.id).buyTims);
        Assert.False(StoreStandIn.Purchases.Single().paid);

        // The next purchase is paid. Each award adds its count, for example 5 of a prop held 10
        // becomes 15, and buyTims rises to 1.
        StoreStandIn.NextPurchasePaid = true;
        item.OnBuyClick();
        Engine.RunFor(1f);
        Assert.Equal(before.Select((n, i) => n + gift.shopAwards[i].count), gift.shopAwards.Select(a => data.GetPropNum(a.propType)));
        Assert.Equal(1, SingletonBase<PlayerShopData>.Instance.GetGiftDate(gift.id).buyTims);

        // After quitting and relaunching, buyTims is still 1, so the paid gift was saved.
        Engine.Quit();
        Restart();
        LaunchToHome();
        Assert.Equal(1, SingletonBase<PlayerShopData>.Instance.GetGiftDate(gift.id).buyTims);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MonthCardAndBuyLimit()
    {
        LaunchToHome();
        PlayerData data = SingletonBase<PlayerData>.Instance;
        PlayerShopData shop = SingletonBase<PlayerShopData>.Instance;
        TopPage.Instance.ShopOnClick();
        Engine.RunFor(1f);
        // The first month-card tap is unpaid, so the card stays inactive.
        GameHost.Tap("ShopPanel.OnMonthCardGifBuy");
        Engine.RunFor(1f);
        Assert.False(shop.IsMonthCardActive());

        StoreStandIn.NextPurchasePaid = true;
        GameHost.Tap("ShopPanel.OnMonthCardGifBuy");
        Engine.RunFor(1f);
        // Once the card is active, buyBtn shows that the card's award can be claimed.
        Assert.True(shop.IsMonthCardActive());
        Assert.True(Live<ShopPanel>().buyBtn.gameObject.activeSelf);
        ShopAward award = ShopSettingData.Instance.monthCard.shopAwards[0];
        int count = data.GetPropNum(award.propType);
        // With the card active, the same handler claims shopAwards[0]. Two taps add its count only
        // once and then hide buyBtn.
        GameHost.Tap("ShopPanel.OnMonthCardGifBuy");
        GameHost.Tap("ShopPanel.OnMonthCardGifBuy");
        Engine.RunFor(1f);
        Assert.Equal(count + award.count, data.GetPropNum(award.propType));
        Assert.False(Live<ShopPanel>().buyBtn.gameObject.activeSelf);

        // A gift with a limit of one: the second purchase does not reach the store.
        ShopItem limited = Live<ShopPanel>().shopItems[0];
        // Both clicks on the limited gift have the flag set, but only the first reaches the store.
        // buyTims ends at 1, and the store holds three purchases: the unpaid card, the paid card
        // and this gift.
        StoreStandIn.NextPurchasePaid = true;
        limited.OnBuyClick();
        Engine.RunFor(1f);
        StoreStandIn.NextPurchasePaid = true;
        limited.OnBuyClick();
        Engine.RunFor(1f);
        Assert.Equal(1, shop.GetGiftDate(ShopSettingData.Instance.shopSettingStructs[0].id).buyTims);
        // Buying this gift is what makes IsAutoFly true.
        Assert.True(shop.IsAutoFly());
        Assert.Equal(3, StoreStandIn.Purchases.Count);

        // That gift is the flight: a run's start (past the tutorial) flies with no offer.
        SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame = false;
        // The tutorial flag is cleared first, because the first entry takes another path. The run
        // then starts in the aircraft, and no AutoFlyPanel offer is shown.
        MainPage.Instance.StartOnClick();
        Engine.RunFor(2f);
        Assert.True(SingletonBase<GameData>.Instance.IsAircraft);
        Assert.DoesNotContain(PanelType.AutoFlyPanel, UIManager.Instance.OpenPanels);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LeaderboardSendsTheScoreAndShowsTheRanks()
    {
        // The using declaration disposes the server at the end of the method. Start returns the
        // address stored under HttpTool.ServerUrlKey.
        using var server = new GameServerStandIn();
        Environment.SetEnvironmentVariable(HttpTool.ServerUrlKey, server.Start());
        try
        {
            LaunchToHome();
            string package = SingletonBase<DeviceTool>.Instance.GetPackageName();
            // Another player with 90000 points is seeded, so the test player's 1234 ranks second.
            server.SetPlayer(package, "someone-else", "Ace", 90000);
            // This record is the score sent once a nickname is accepted.
            SingletonBase<PlayerData>.Instance.ScoreRecord = 1234;

            // No nickname yet: the server does not know the player, so the nickname panel asks for one.
            MainPage.Instance.RankOnClick();
            // The server replies on another thread, so frames are stepped until the nickname panel
            // opens.
            WaitFor(() => UIManager.Instance.OpenPanels.Contains(PanelType.NickNamePanel));
            Engine.RunFor(0.5f);
            NickNamePanel nick = Live<NickNamePanel>();
            // Three refused names: blank, a reserved word and a banned one. Each leaves an error
            // tip and no stored nickname.
            foreach (string refused in new[] { "  ", "admin", "fuck1" })
            {
                nick.nickName.text = refused;
                nick.SureOnClick();
                Assert.NotEmpty(nick.errorTip.text);
                Assert.Empty(SingletonBase<PlayerData>.Instance.NickName);
            }
            // Only the seeded player exists, so no refused name reached the server.
            Assert.Single(server.Players);

            nick.nickName.text = "Tom";
            // An accepted name is sent with the record, and the server registers Tom with 1234.
            nick.SureOnClick();
            RankPanel rank = RankPanel.Instance;
            WaitFor(() => rank.RankContent.activeSelf);
            Assert.Equal("Tom", SingletonBase<PlayerData>.Instance.NickName);
            Assert.Equal(1234, server.Players.Single(p => p.nickName == "Tom").score);
            // Tom's own line shows rank 2, below Ace's 90000.
            Assert.Equal("2", rank.rankText.text);
            Assert.Equal("Tom", rank.nameText.text);
            Assert.Equal("1234", rank.scoreText.text);
            var rows = rank.dynamicList.content.GetComponentsInChildren<RankItem>();
            // The list holds two rows, ranked 1 and 2, and the first row's name text contains Ace.
            Assert.Equal(new[] { "1", "2" }, rows.Select(r => r.rankText.text));
            Assert.Contains("Ace", rows[0].nameText.text);

            GameHost.Tap("RankPanel.RuleOnClick");
            Engine.RunFor(1f);
            Open(PanelType.RankRulePanel);
            // The first row of the rule panel is named after DanData's first entry.
            Assert.Equal(SingletonBase<DanData>.Instance.GetName(1), Live<RankRulePanel>().itemList[0].nameText.text);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // Clears the address even when an assertion fails, so tests that run later do not use
            // this server's address.
            Environment.SetEnvironmentVariable(HttpTool.ServerUrlKey, null);
        }
    }

    [Fact]
    public void SettingsReachAudioAndQualityAndAreSaved()
    {
        LaunchToHome();
        TopPage.Instance.SettingOnClick();
        Engine.RunFor(1f);
        SettingPanel panel = Live<SettingPanel>();
        // Music starts on for a fresh player.
        Assert.True(panel.musicToggle.isOn);
        // Setting isOn fires the toggle's listener at once, so the volume is already 0 without a
        // frame step.
        panel.musicToggle.isOn = false;
        Assert.Equal(0f, AudioManager.Instance.MusicVolume);
        panel.soundToggle.isOn = false;
        panel.lowToggle.isOn = true;
        Assert.True(SingletonBase<QualitySetting>.Instance.IsLowQuality);
        // With sound off, the close tap adds no entry to playedSounds.
        int played = AudioManager.Instance.playedSounds.Count;
        GameHost.Tap("SettingPanel.CloseOnClick");
        Assert.Equal(played, AudioManager.Instance.playedSounds.Count);
        Engine.Quit();

        // The asserts after the relaunch show that both audio choices and low quality were saved
        // and restored into the toggles.
        Restart();
        LaunchToHome();
        Assert.Equal(0f, AudioManager.Instance.MusicVolume);
        Assert.False(AudioManager.Instance.IsMusicAudible);
        Assert.True(SingletonBase<QualitySetting>.Instance.IsLowQuality);
        TopPage.Instance.SettingOnClick();
        Engine.RunFor(1f);
        panel = Live<SettingPanel>();
        Assert.False(panel.musicToggle.isOn);
        Assert.False(panel.soundToggle.isOn);
        Assert.True(panel.lowToggle.isOn);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AdGrantsTheResourceWithinTheDailyLimit()
    {
        LaunchToHome();
        PlayerData data = SingletonBase<PlayerData>.Instance;
        // Energy per video depends on the player's MaxCityIndex. limit is the number of rewarded
        // videos allowed per day.
        int add = BuildSetting.Instance.adGetEnergyCouns[data.MaxCityIndex];
        int limit = BuildSetting.Instance.adGetResLimit;
        // Each watched video grants the energy, up to the day's limit; then the ad is refused.
        void WatchUpToTheLimit()
        {
            int energy = data.GetPropNum(PropType.Energy), videos = AdService.Shown.Count;
            TipsPanel tips = null;
            // The loop runs limit + 1 times. For example, with a limit of 3, rounds 0 to 2 each
            // watch a video and add `add`, and round 3 only opens the panel and breaks.
            for (int i = 0; i <= limit; i++)
            {
                TopPage.Instance.EnergyOnClick();
                Engine.RunFor(1f);
                tips = Live<TipsPanel>();
                if (i == limit) break;
                Assert.True(tips.adGo.activeSelf);
                tips.OnAdClick();
                Engine.RunFor(0.5f);
                // After i + 1 videos, energy has risen by add × (i + 1).
                Assert.Equal(energy + add * (i + 1), data.GetPropNum(PropType.Energy));
                Open(PanelType.RewardPanel);
            }
            Assert.False(tips.adGo.activeSelf);
            Assert.True(tips.noAdGo.activeSelf);
            // Skip(videos) counts only the rewarded videos shown since this call began.
            Assert.Equal(limit, AdService.Shown.Skip(videos).Count(s => s.kind == "RewardedVideo"));
            // Closes the tips panel so the next opening starts fresh.
            tips.OnCloseClick();
            Engine.RunFor(1f);
        }
        WatchUpToTheLimit();

        // The next day's launch offers the ad again. A video closed early grants nothing and
        // closes the panel; the limit holds after the reset.
        data.playerData.adInfo.lastLoginTime = DateTime.Now.AddDays(-1);
        // SaveData stores the earlier login time, so the relaunch sees a new day and offers the ad
        // again.
        data.SaveData();
        Restart();
        LaunchToHome();
        data = SingletonBase<PlayerData>.Instance;
        int before = data.GetPropNum(PropType.Energy);
        TopPage.Instance.EnergyOnClick();
        Engine.RunFor(1f);
        Assert.True(Live<TipsPanel>().adGo.activeSelf);
        // A video closed early grants no energy and closes TipsPanel.
        AdService.VideoWatched = false;
        Live<TipsPanel>().OnAdClick();
        Engine.RunFor(1f);
        Assert.Equal(before, data.GetPropNum(PropType.Energy));
        Assert.DoesNotContain(PanelType.TipsPanel, UIManager.Instance.OpenPanels);
        // The second full round still grants limit videos, so the early-closed video did not count
        // against the day's limit.
        AdService.VideoWatched = true;
        WatchUpToTheLimit();

        // The packet on the home screen grants crystals twice, then hides.
        int crystal = data.GetPropNum(PropType.Crystal);
        PacketManager packet = MainPage.Instance.packetManager;
        packet.PacketOnClick();
        Engine.RunFor(0.5f);
        // The first packet claim grants MaxCityIndex × 10 + 60 crystals, for example 70 with
        // MaxCityIndex 1.
        Assert.Equal(crystal + data.MaxCityIndex * 10 + 60, data.GetPropNum(PropType.Crystal));
        Assert.True(packet.gameObject.activeSelf);
        packet.PacketOnClick();
        Engine.RunFor(0.5f);
        // After the second claim, PacketCount is 2 and the packet hides itself.
        Assert.Equal(2, data.PacketCount);
        Assert.False(packet.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LocalisedTextShowsTheChosenLanguage()
    {
        // Reads the Text component on the child at path under owner.
        static string Label(Component owner, string path) => owner.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        LaunchToHome();
        // The default language shows the Chinese label on the start button.
        Assert.Equal("开始飞行", Label(MainPage.Instance.btnStart.transform, "Text"));

        // Another language in the build's settings: the home screen and settings panel show it.
        BuildSetting.Instance.languageType = LanguageType.English;
        // The finally block restores Chinese in the build settings, so later launches start in the
        // default language.
        try
        {
            // The relaunch applies the language chosen in BuildSetting.
            Restart();
            LaunchToHome();
            Assert.Equal("Start", Label(MainPage.Instance.btnStart.transform, "Text"));
            TopPage.Instance.SettingOnClick();
            Engine.RunFor(1f);
            Assert.Equal("Music", Label(Live<SettingPanel>().musicToggle, "Label"));
        }
        finally
        {
            BuildSetting.Instance.languageType = LanguageType.Chinese;
        }
        Assert.Empty(Engine.Exceptions);
    }
}
