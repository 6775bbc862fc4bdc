/*
 * Moves an obstacle backward and spins its model around x each frame. When isFallDown is set, the
 * ball first hides high above the road, appears once the player is close enough, and then drops
 * before it starts rolling. InitData resets the drop state so a pooled instance can be reused.
 * OnUpdate then steps through hidden, falling and rolling. The fall ends by calling the virtual
 * ShakeCamera hook, which is empty here and filled in by subclasses.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class BallObs : ObstacleBase {
    public Transform modelTran;
    //移动速度
    public float moveSpeed;
    public float rollSpeed = 250;

    //重力
    float gravity = 20f;

    [Header("是否从空中掉落")]
    public bool isFallDown = false;

    bool hasFallDown =false;
    float fallDownTime;
    float fallDownHeight;
    float totalFallDownHeight;
    float totalFallDownTime = 1.4f;

    bool isRunning;

    public override void InitData(int id)
    {
        base.InitData(id);
        // isMoving is true only for a positive moveSpeed; a negative speed still translates below
        // but does not count as moving.
        isMoving = (moveSpeed > 0);

        hasFallDown = false;
        isRunning = false;

        fallDownTime = 0;
        fallDownHeight = 0;

        if (isFallDown)
        {
            // The model stays hidden until OnUpdate sees the player come within range.
            modelTran.gameObject.SetActive(false);

            totalFallDownTime = 1.4f;
            // The start height uses the same formula as the fall, gravity times t squared: 20 ×
            // 1.4² = 39.2. The ball reaches the ground when fallDownTime hits 1.4 s.
            totalFallDownHeight = gravity * Mathf.Pow(totalFallDownTime, 2);

            transform.position = new Vector3(transform.position.x, totalFallDownHeight, transform.position.z);
        }
        else {
            modelTran.gameObject.SetActive(true);
        }
    }

    public virtual void ShakeCamera() {
        
    }

    //更新
    public override void OnUpdate(float deltaTime)
    {
        if (isFallDown)
        {
            if (!hasFallDown)
            {
                Vector3 playerPos = PlayerController.Instance.transform.position;

                Vector3 pos = transform.position;

                // Only z is compared: the ball waits until its lead over the player drops below
                // fallDownDistance.
                if (pos.z - playerPos.z < SectionSettingData.Instance.fallDownDistance)
                {
                    modelTran.gameObject.SetActive(true);

                    hasFallDown = true;
                }

                // While the ball waits, it neither moves forward nor rolls.
                return;
            }
            else
            {
                if (!isRunning)
                {
                    fallDownTime += deltaTime;

                    fallDownHeight = gravity * Mathf.Pow(fallDownTime, 2);

                    // The clamp at 0 stops an overshooting last frame from pushing the ball below
                    // road level.
                    float currentHeight = Mathf.Max(0, totalFallDownHeight - fallDownHeight);

                    transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

                    // Either condition ends the fall; both become true on the same frame, because
                    // the start height was built from totalFallDownTime.
                    if (fallDownTime >= totalFallDownTime|| fallDownHeight >= totalFallDownHeight)
                    {
                        ShakeCamera();

                        isRunning = true;
                    }

                    // A falling frame does not also translate or roll the ball.
                    return;
                }
            }
        }

        // A ball with moveSpeed 0 stays where it landed.
        if (moveSpeed == 0)
        {
            return;
        }

        // Translate with one vector moves in the object's own space, so the ball travels along its
        // local back axis.
        transform.Translate(Vector3.back * moveSpeed* deltaTime);

        // Spins the model by rollSpeed degrees per second around x, whatever moveSpeed is.
        modelTran.Rotate(new Vector3(-rollSpeed * deltaTime, 0, 0));
    }
}
