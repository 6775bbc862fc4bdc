/*
 * Obstacle that moves toward negative Z at moveSpeed and, on high quality, switches on its light
 * and calls PlaySound once when the player is lined up behind it within range.
 */
using UnityEngine;
/// <summary>
/// 移动物体
/// </summary>
public class MovingObs : ObstacleBase
{
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed;
    public GameObject lightGO;
    bool isLight;
    float deltaZ;
    public override void InitData(int id)
    {
        base.InitData(id);

        isMoving = moveSpeed > 0;

        if (lightGO != null)
        {
            lightGO.SetActive(false);
        }
        isLight = false;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality && isMoving && !isLight)
        {
            Vector3 playerPos = PlayerController.Instance.transform.position;
            // Z gap to the player less half the item length; e.g. obstacle z 30, player z 10,
            // length 4 gives 18.
            deltaZ = transform.position.z - playerPos.z- itemLength / 2;
            if (Mathf.Abs(transform.position.x - playerPos.x) < 0.3f && deltaZ > 0&& deltaZ < SectionSettingData.Instance.lightDistance)
            {
                isLight = true;
                if (lightGO != null)
                {
                    lightGO.SetActive(true);
                }
                PlaySound();
            }
        }

        if (moveSpeed == 0) return;
        //移动
        transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }

    /// <summary>
    /// Empty hook, called once per use at the moment the light turns on.
    /// </summary>
    public virtual void PlaySound()
    {

    }
}
