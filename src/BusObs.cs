/*
 * Plays the bus sound for this moving obstacle, and stays silent while the player is in the Fly
 * state.
 */
using UnityEngine;

public class BusObs : MovingObs {
	public override void PlaySound()
    {
        if (PlayerController.Instance.playerMoveController.playerState == PlayerMoveController.PlayerMoveState.Fly)
        {
            return;
        }

        AudioManager.Instance.PlaySound(SoundName.Bus);
    }
}
