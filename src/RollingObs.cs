/*
 * Obstacle that moves along its own negative z at moveSpeed while spinning its model about x at
 * rollSpeed degrees per second, so it appears to roll toward the player.
 */
using DG.Tweening;
using UnityEngine;
public class RollingObs : ObstacleBase
{
    public float moveSpeed;
    public float rollSpeed;
    public Transform modelTran;

    public override void OnUpdate(float deltaTime)
    {
        transform.Translate(Vector3.back * moveSpeed * deltaTime);
        modelTran.Rotate(new Vector3(-rollSpeed * deltaTime, 0, 0));
    }
}
