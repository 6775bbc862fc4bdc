using UnityEngine;

/// <summary>
/// When the falling ball lands, shakes the player camera, unless the player is in the Fly move
/// state.
/// </summary>
public class BigBallObs : BallObs{
    public override void ShakeCamera()
    {
        if (PlayerController.Instance.playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Fly)
        {
            return;
        }

        MonoSingletonBase<PlayerCamera>.Instance.ShakeCamera(8, 3, 0.3f);
    }
}
