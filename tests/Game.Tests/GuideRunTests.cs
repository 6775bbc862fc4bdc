using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The guide run: a fresh save's first run stops at each GuideProp of the guide section
/// and goes on only when the player does what the GuidePanel step asks.</summary>
public class GuideRunTests : GameHarness
{
    [Fact]
    public void TheGuideRunTeachesEachMoveAndIsSavedAsDone()
    {
        LaunchToHome();
        PlayerGuideData saved = SingletonBase<PlayerGuideData>.Instance;
        Assert.True(saved.IsFirstEnterGame);
        MainPage.Instance.StartOnClick();
        GuidePanel guide = GuidePanel.Instance;
        PlayerController player = PlayerController.Instance;
        Vector2 centre = new Vector2(540, 960);
        var steps = new List<GuideStep>();
        float deadAt = 0;
        int monstersHit = 0;
        int count = guide.GuideStepCount;
        for (int i = 0; i < 1500 && guide.CurGuideStep != GuideStep.FirstEnterScorePanel; i++)
        {
            Engine.Step();
            if (player.IsDeadState() && deadAt == 0)
            {
                deadAt = player.transform.position.z;
                monstersHit = SingletonBase<GameData>.Instance.HitMonster;
            }
            if (guide.GuideStepCount == count) continue;
            count = guide.GuideStepCount;
            GuideStep step = guide.CurGuideStep;
            steps.Add(step);
            float z = player.transform.position.z;
            Engine.Step(3);
            Vector2 swipe = step switch
            {
                GuideStep.GameLeftOperation => Vector2.left, GuideStep.GameRightOperation => Vector2.right,
                GuideStep.GameUpOperation => Vector2.up, GuideStep.GameDownOperation => Vector2.down, _ => Vector2.zero,
            };
            if (step == GuideStep.FirstEnterStartGame || step == GuideStep.HitMonsterTip || swipe != Vector2.zero)
            {
                // The run waits, frozen, for the step's tap or swipe.
                Assert.Equal(0, GameTime.Instance.TimeScale);
                Assert.Equal(z, player.transform.position.z);
                Assert.True(guide.gameObject.activeSelf);
            }
            if (step == GuideStep.FirstEnterStartGame) guide.OnFirstEnterStartGameClick();
            else if (step == GuideStep.HitMonsterTip) guide.OnHitMonsterTipClick();
            else if (swipe != Vector2.zero) Engine.Swipe(centre, centre + swipe * 300);
        }

        Assert.Equal(new[]
        {
            GuideStep.FirstEnterStartGame, GuideStep.GameUpOperation, GuideStep.GameDownOperation, GuideStep.GameLeftOperation,
            GuideStep.GameRightOperation, GuideStep.GameRightOperation, GuideStep.GameLeftOperation, GuideStep.GameUpOperation,
            GuideStep.HitMonsterTip, GuideStep.GameSlowOperation, GuideStep.GameUpOperation, GuideStep.GameDownOperation,
            GuideStep.GameStartOperation, GuideStep.FirstEnterScorePanel,
        }, steps);
        // The guide section (from z 23.8) ends with its last monster at 293.8; the player, steered by the guide alone,
        // runs on into the next section's first barrier.
        Assert.True(deadAt > 330, "died at " + deadAt);
        Assert.Equal(3, monstersHit);
        Assert.Contains(PanelType.ScorePanel, UIManager.Instance.OpenPanels);
        Assert.All(Enumerable.Range(1, 14), n => Assert.True(saved.IsFinishGuideStep(n)));

        guide.OnFirstEnterScorClick();
        Assert.False(saved.IsFirstEnterGame);
        Assert.Equal(GuideStep.EnterTreasure, guide.CurGuideStep);
        Engine.RunFor(1);
        Assert.Empty(Engine.Exceptions);

        // The game saves when it is left.
        Engine.Quit();
        Restart();
        LaunchToHome();
        saved = SingletonBase<PlayerGuideData>.Instance;
        Assert.False(saved.IsFirstEnterGame);
        Assert.All(Enumerable.Range(1, 14), n => Assert.True(saved.IsFinishGuideStep(n)));
    }
}
