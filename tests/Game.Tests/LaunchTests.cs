/*
 * Launching should reach the home page with the loading panel hidden, and the top bar and main
 * page should show the saved counts. A second test changes energy and the music setting, quits,
 * and relaunches over the same data folder to check that both come back.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The launch to the home screen, and what a session saves.</summary>
public class LaunchTests : GameHarness
{
    [Fact]
    public void LaunchShowsHomeWithTheSavedValues()
    {
        LaunchToHome();

        Assert.Empty(Engine.Exceptions);
        Assert.Contains(PanelType.HomePanel, UIManager.Instance.OpenPanels);
        Assert.Equal(HomePageType.MainPage, HomePanel.Instance.GetCurHomePageType());
        Assert.True(MainPage.Instance.gameObject.activeInHierarchy);
        Assert.False(MonoSingletonBase<LoadingPanel>.Instance.gameObject.activeSelf);
        PlayerData data = SingletonBase<PlayerData>.Instance;
        // Each label is compared with the plain integer ToString of its count, so any number
        // formatting on the top bar would fail these checks.
        Assert.Equal(data.GetPropNum(PropType.Energy).ToString(), TopPage.Instance.energyText.text);
        Assert.Equal(data.GetPropNum(PropType.Crystal).ToString(), TopPage.Instance.crystalText.text);
        Assert.Equal(data.GetPropNum(PropType.Jewel).ToString(), TopPage.Instance.jewelText.text);
        Assert.Equal(data.ScoreRecord.ToString(), MainPage.Instance.scoreRecordText.text);
    }

    [Fact]
    public void WhatASessionSavesIsThereAtTheNextLaunch()
    {
        LaunchToHome();
        PlayerData data = SingletonBase<PlayerData>.Instance;
        // The expected total is worked out before AddPropNum is called: 500 saved energy expects
        // 1734 after the relaunch.
        int energy = data.GetPropNum(PropType.Energy) + 1234;
        data.AddPropNum(PropType.Energy, 1234);
        SingletonBase<PlayerSettingData>.Instance.MusicState = false;
        Engine.Quit();
        // Quit must have written at least one file into the harness data folder, which the
        // relaunch below reads back.
        Assert.True(Directory.GetFiles(dataPath).Length > 0);

        Restart();
        LaunchToHome();

        Assert.Equal(energy, SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Energy));
        Assert.Equal(energy.ToString(), TopPage.Instance.energyText.text);
        Assert.False(SingletonBase<PlayerSettingData>.Instance.MusicState);
    }
}
