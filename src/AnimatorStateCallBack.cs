/*
 * Mirrors the animator into gameplay: when the controller enters a known state, OnStateEnter
 * writes the matching PlayerMoveState to the move controller, so movement logic follows the
 * animation that is actually playing. The move controller is fetched from the PlayerController
 * singleton on first use and cached.
 */
using UnityEngine;

public class AnimatorStateCallBack : StateMachineBehaviour
{
    PlayerMoveController _playerMove;
    /// <summary>
    /// Looked up on first access and cached; the lookup repeats only while the cached value is
    /// null.
    /// </summary>
    PlayerMoveController playerMove
    {
        get
        {
            if (_playerMove == null)
                _playerMove = PlayerController.Instance.playerMoveController;
            return _playerMove;
        }
    }
    [HideInInspector]
    /// <summary>动画状态的回调方法</summary>
    public AnimatorManager animatorController;  // the param must be reference from animator's script

    #region 动画进入退出的回调方法
    /// <summary>
    /// States are tested in order and only the first match applies; JumpLand counts as Run,
    /// QuickRoll as Roll and PreFly as Fly, while states not listed here, such as idle, show and
    /// fly, leave playerState unchanged.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName(AnimatorNameDefine.RunState)||
            stateInfo.IsName(AnimatorNameDefine.JumpLandState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Run;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.RollState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Roll;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.QuickRollState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Roll;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.PreFlyState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Fly;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.JumpState) ||
            stateInfo.IsName(AnimatorNameDefine.JumpDownState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Jump;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.DeadState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Dead;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.FallDownState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.FallDown;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animatorController == null) { return; }
    }
    #endregion
}
