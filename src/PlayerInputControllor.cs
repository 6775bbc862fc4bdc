/*
 * Turns one frame of input into a PlayerInputType for callers of CheckInput. Guide input wins over
 * robot input, which wins over swipes, which win over keys. Swipes and keys are read only while
 * isCanTouch is true, and single-lane mode drops Left and Right from every source. Guide and
 * simulated inputs are one-shot slots, cleared when read or by ResetInput.
 */
using UnityEngine;

/// <summary>
/// 玩家输入：滑屏（触摸/鼠标拖动）、键盘，以及新手引导和机器人的模拟输入
/// </summary>
public class PlayerInputControllor : MonoBehaviour
{
    public enum InputLaneModel
    {
        SingleLane, //单车道，只能跳和滑
        MultiLane,  //多车道
    }

    [HideInInspector]
    public bool isCanTouch = true;
    public bool touchInput = true;
    public bool keyInput = true;

    //新手引导输入
    [HideInInspector]
    public bool isGuidePlayerInput;
    [HideInInspector]
    public PlayerInputType GuidePlayerInput = PlayerInputType.Null;

    //机器人模拟输入
    public bool simulateInput;
    [HideInInspector]
    public PlayerInputType SimulatePlayerInput = PlayerInputType.Null;

    private InputLaneModel inputLaneModel = InputLaneModel.MultiLane;

    //滑动阀值
    private float minTouch = 2.0f;
    private Vector3 currentPos;
    private bool activeInput;

    public void SetInputModel(InputLaneModel model)
    {
        inputLaneModel = model;
    }

    /// <summary>
    /// 每帧取一次输入，模拟输入取后清空
    /// </summary>
    public PlayerInputType CheckInput()
    {
        PlayerInputType input = PlayerInputType.Null;
        if (isGuidePlayerInput)
        {
            input = GuidePlayerInput;
            GuidePlayerInput = PlayerInputType.Null;
        }
        if (input == PlayerInputType.Null && simulateInput)
        {
            input = SimulatePlayerInput;
            SimulatePlayerInput = PlayerInputType.Null;
        }
        if (input == PlayerInputType.Null && isCanTouch)
        {
            if (touchInput)
            {
                input = TouchInput();
            }
            if (input == PlayerInputType.Null && keyInput)
            {
                input = KeyInput();
            }
        }
        // Filtering comes last, so in single-lane mode a guide or robot Left or Right is already
        // consumed and is lost, not kept for a later frame.
        if (inputLaneModel == InputLaneModel.SingleLane && (input == PlayerInputType.Left || input == PlayerInputType.Right))
        {
            input = PlayerInputType.Null;
        }
        return input;
    }

    public void ResetInput()
    {
        activeInput = false;
        GuidePlayerInput = PlayerInputType.Null;
        SimulatePlayerInput = PlayerInputType.Null;
    }

    /// <summary>
    /// 一次按下拖动只取一个方向，取横竖中移动较大的一个
    /// </summary>
    private PlayerInputType TouchInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }
        if (Input.GetMouseButton(0) && activeInput)
        {
            Vector3 moveDeltaPos = Input.mousePosition - currentPos;
            // The drag must reach minTouch screen pixels; the squared length is compared with 4.
            // For example, a (1, 1) move gives 2, which is below 4, so the swipe keeps waiting.
            if (moveDeltaPos.sqrMagnitude < minTouch * minTouch)
            {
                return PlayerInputType.Null;
            }
            // Clearing activeInput ends the swipe; further dragging returns Null until the button
            // is pressed again.
            activeInput = false;
            // A tie goes vertical: a (5, 5) drag returns Up.
            if (Mathf.Abs(moveDeltaPos.x) > Mathf.Abs(moveDeltaPos.y))
            {
                return moveDeltaPos.x > 0 ? PlayerInputType.Right : PlayerInputType.Left;
            }
            return moveDeltaPos.y > 0 ? PlayerInputType.Up : PlayerInputType.Down;
        }
        if (Input.GetMouseButtonUp(0))
        {
            activeInput = false;
        }
        return PlayerInputType.Null;
    }

    private PlayerInputType KeyInput()
    {
        // Keys are checked left, right, up, down, so when two are pressed in one frame the first
        // in that order wins and the other is dropped.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            return PlayerInputType.Left;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            return PlayerInputType.Right;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Space))
        {
            return PlayerInputType.Up;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            return PlayerInputType.Down;
        }
        return PlayerInputType.Null;
    }
}
