/*
 * On pickup, switches the player camera to SingleRun when isSingleRun is set and to Run otherwise.
 * The choice is set per instance, so one prop type can serve both directions.
 */
using UnityEngine;
using PathologicalGames;

public class CameraProp : PropBase {
	public bool isSingleRun = true;

    public override void GetItem()
    {
        if (isSingleRun)
        {
            MonoSingletonBase<PlayerCamera>.Instance.SetCameraType(PlayerCamera.CameraType.SingleRun);
        }
        else {
            MonoSingletonBase<PlayerCamera>.Instance.SetCameraType(PlayerCamera.CameraType.Run);
        }
    }
}
