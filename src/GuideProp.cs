/*
 * Tutorial trigger: when the player reaches it, the configured input type is mapped to a guide
 * step, time is frozen for most steps, and the guide panel is shown for that step.
 */
using UnityEngine;

public class GuideProp : PropBase
{
    public PlayerInputType inputType = PlayerInputType.Left;
    /// <summary>
    /// 获取提示道具
    /// </summary>
    public override void GetItem()
    {
        // Default step; a Click whose guide step count is neither 1 nor 9 keeps this value.
        GuideStep step = GuideStep.GameLeftOperation;
        switch (inputType)
        {
            case PlayerInputType.Null:
                step = GuideStep.GameStartOperation;
                break;
            case PlayerInputType.Left:
                step = GuideStep.GameLeftOperation;
                break;
            case PlayerInputType.Right:
                step = GuideStep.GameRightOperation;
                break;
            case PlayerInputType.Up:
                step = GuideStep.GameUpOperation;
                break;
            case PlayerInputType.Down:
                step = GuideStep.GameDownOperation;
                break;
            case PlayerInputType.Slow:
                step = GuideStep.GameSlowOperation;
                // The slow step runs the game at a tenth of normal speed instead of pausing it.
                SingletonBase<GameTime>.Instance.TimeScale = 0.1f;
                break;
            case PlayerInputType.Click:
                if (MonoSingletonBase<GuidePanel>.Instance.GuideStepCount==1)
                {
                    step = GuideStep.FirstEnterStartGame;
                }
                else if (MonoSingletonBase<GuidePanel>.Instance.GuideStepCount == 9)
                {
                    step = GuideStep.HitMonsterTip;
                }
                break;
            default:
                break;
        }

        // Every step except slow-motion and start-operation stops time and sets the pause flag, so
        // the game waits on the panel.
        if (step != GuideStep.GameSlowOperation && step != GuideStep.GameStartOperation)
        {
            SingletonBase<GameTime>.Instance.TimeScale = 0;
            SingletonBase<GameData>.Instance.IsPause = true;
        }

        MonoSingletonBase<GuidePanel>.Instance.Show(step);

    }
}
