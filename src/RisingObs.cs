/*
 * Single obstacle that pops up from the ground: InitData sets riseTran to local y hideY and hides
 * the particles. Once the obstacle is less than riseDistance ahead of the player in z, OnUpdate
 * turns the particles on and lifts riseTran by riseSpeed per second until it reaches its local
 * origin, after which it does nothing.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 障碍物上升
/// </summary>
public class RisingObs : ObstacleBase
{
    public float riseDistance;
    public float riseSpeed = 10;

    public float hideY;
    public Transform riseTran;

    public GameObject psGO;
    public GameObject psYanWu;

    bool hasRise;
    bool startRise;

    public override void InitData(int id)
    {
        base.InitData(id);
        riseTran.localPosition = new Vector3(0, hideY, 0);
        hasRise = false;
        startRise = false;
        psGO.SetActive(false);
        psYanWu.SetActive(false);
    }

    public override void OnUpdate(float deltaTime)
    {
        if (hasRise) return;

        Vector3 playerPos = PlayerController.Instance.transform.position;
        Vector3 pos = transform.position;
        // Also true after the player has passed the obstacle, because the gap is then negative.
        if (pos.z - playerPos.z < riseDistance)
        {
            if(!startRise)
            {
                startRise = true;
                psGO.SetActive(true);
                psYanWu.SetActive(true);
            }

            riseTran.localPosition += new Vector3(0, riseSpeed * deltaTime, 0);
            if (riseTran.localPosition.y >= 0)
            {
                // Snaps x and z as well as y to 0, so riseTran ends exactly at its parent's
                // origin.
                riseTran.localPosition = Vector3.zero;
                hasRise = true;
            }
        }
    }
}
