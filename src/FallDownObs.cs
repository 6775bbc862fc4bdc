/*
 * Keeps the base init and overrides OnUpdate with an empty body, so this obstacle does no
 * per-frame work of its own.
 */
using UnityEngine;

public class FallDownObs : ObstacleBase {
    public override void InitData(int id)
    {
        base.InitData(id);
    }

    public override void OnUpdate(float deltaTime)
    {
    }
}
