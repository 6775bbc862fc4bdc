using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A run from the start button to the results, and the autoplay robot.</summary>
public class RunTests : GameHarness
{
    static PlayerController Player => PlayerController.Instance;
    static Vector3 Pos => Player.transform.position;
    static PlayerMoveController.PlayerMoveState State => Player.playerMoveController.playerState;
    static GameData Run => SingletonBase<GameData>.Instance;

    /// <summary>Home screen with the tutorial run behind (GuidePanel.OnFirstEnterScorClick), then the start button.</summary>
    void StartRun()
    {
        LaunchToHome();
        SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame = false;
        MainPage.Instance.StartOnClick();
        Engine.RunFor(1f);
        AnswerFlightOffer();
    }

    static void RunTo(float z)
    {
        for (int i = 0; i < 1000 && Pos.z < z && !Player.IsDeadState(); i++)
        {
            Engine.Step();
            if (Open(PanelType.AutoFlyPanel)) AnswerFlightOffer();
        }
    }

    [Fact]
    public void ARunGoesFromTheStartButtonToTheResults()
    {
        LaunchToHome();
        SingletonBase<PlayerData>.Instance.ScoreMultiple = 2;
        SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame = false;
        MainPage.Instance.StartOnClick();
        Section first = Object.FindObjectOfType<Section>();

        // The first section (Section Data row 1, item group 3) starts at z 23.8: coins in the centre at
        // 33.8..45.8, in the centre a barrier at 63.8, a wall at 93.8, a bar to roll under at 123.8 and the
        // checkpoint at 148.8; three coins on the left at 73.8..81.8.
        RunTo(5);
        Engine.Swipe(new Vector2(540, 960), new Vector2(240, 960));
        RunTo(14);
        Assert.Equal(LaneType.Left, Player.playerLaneController.curLaneType);
        Assert.Equal(-2f, Pos.x, 3);
        Engine.PressKey(KeyCode.RightArrow);
        RunTo(20);
        Assert.Equal(0f, Pos.x, 3);
        Assert.Contains(PanelType.GameUIPanel, UIManager.Instance.OpenPanels);

        Engine.PressKey(KeyCode.UpArrow);
        Engine.Step(10);
        Assert.Equal(PlayerMoveController.PlayerMoveState.Jump, State);
        Assert.True(Pos.y > 0.5f);
        RunTo(36);
        Assert.Equal(PlayerMoveController.PlayerMoveState.Run, State);
        Assert.Equal(0f, Pos.y, 3);

        float score = Run.ScoreCount, distance = Run.RunDistance;
        RunTo(48);
        Assert.Equal(4, Run.EnergyCount);
        Assert.Equal(2 * (Run.RunDistance - distance), Run.ScoreCount - score, 1);

        Engine.Swipe(new Vector2(540, 960), new Vector2(540, 660));
        Engine.Step(6);
        Assert.Equal(PlayerMoveController.PlayerMoveState.Roll, State);
        Engine.PressKey(KeyCode.A);
        RunTo(84);
        Assert.Equal(PlayerMoveController.PlayerMoveState.Run, State);
        Assert.Equal(7, Run.EnergyCount);
        RunTo(156);
        Engine.PressKey(KeyCode.D);

        // The second section (row 2, item group 1) was laid at the first one's end, 155.2; entering
        // it laid the third; the first is gone 10 past its end. Its barrier in the centre at 195.2
        // only breaks a shield; its bar on the left at 255.2 kills.
        RunTo(185);
        Assert.True(first == null);
        Assert.Contains(Object.FindObjectsOfType<Section>(), s => s.transform.position.z > Pos.z);
        Player.playerPropController.StartProtectShield();
        RunTo(200);
        Assert.False(Player.IsDeadState());
        Assert.False(Run.IsProtectShield);
        Engine.PressKey(KeyCode.LeftArrow);
        RunTo(260);
        Assert.True(Player.IsDeadState());
        Assert.Equal(255.2f, Pos.z, 0);
        float finalScore = Run.ScoreCount;
        Assert.True(finalScore > 350);
        Engine.Step(3);
        Assert.Contains(PanelType.RebornPanel, UIManager.Instance.OpenPanels);

        // No revive taken: the countdown ends the run, and the results show the score as the new record.
        Engine.RunFor(8);
        Assert.Contains(PanelType.ScorePanel, UIManager.Instance.OpenPanels);
        Assert.False(Run.IsRunning);
        Assert.Equal(Mathf.RoundToInt(finalScore), SingletonBase<PlayerData>.Instance.ScoreRecord);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheRobotSteersThroughTheFirstSection()
    {
        StartRun();
        Player.gameObject.AddComponent<RobotSetup>();
        int turns = 0, jumps = 0, rolls = 0;
        Player.playerMoveController.moveStateChangeEvent += s =>
        {
            if (s == PlayerMoveController.PlayerMoveState.Jump) jumps++;
            if (s == PlayerMoveController.PlayerMoveState.Roll) rolls++;
        };
        LaneType lane = LaneType.Center;
        // Up to the checkpoint, whose reward panel waits for the player.
        for (int i = 0; i < 1000 && Pos.z < 145; i++)
        {
            Engine.Step();
            if (Player.playerLaneController.curLaneType != lane) { lane = Player.playerLaneController.curLaneType; turns++; }
        }

        Assert.False(Player.IsDeadState());
        Assert.True(Pos.z >= 145);
        Assert.True(turns >= 2 && jumps >= 1 && rolls >= 1, $"turns {turns}, jumps {jumps}, rolls {rolls}");
        // Its slide under the bar counts for the daily slide task too.
        Assert.Equal(1, Run.SlideThroughObstacle);
        Assert.Equal(1, Run.SlidCrash);
        Assert.Empty(Engine.Exceptions);
    }
}
