/*
 * Holds tunable player movement values as a ScriptableObject asset, such as jump speed, gravity,
 * fall speeds, lane-change speed and speed levels. The asset is loaded from Resources the first
 * time Instance is read and then cached in a static field. The current run speed is the speedLevel
 * entry at speedLevelIndex, which AddSpeedLevel raises and holds at the last entry.
 */
using UnityEngine;

public class PlayerMoveData : ScriptableObject
{
    static PlayerMoveData _instance;
    public static PlayerMoveData Instance
    {
        get
        {
            if (_instance == null)
            {
                // Resources.Load returns null when no asset exists at this path, so the cache
                // stays null and the next read tries the load again.
                _instance = Resources.Load<PlayerMoveData>("Config/Player Move Data");
            }
            return _instance;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // Replaces the cached instance with the asset at this path, which differs from the
        // getter's path; if this load returns null, the next Instance read reloads through the
        // getter.
        _instance = Resources.Load<PlayerMoveData>("Player Move Data");
    }

    [Header("跳起来的速度")]
    public float jumpUpInitSpeed = 10;
    [Header("跳起来的重力变化")]
    public float gravityUpChange;
    [Header("跳起来的重力")]
    public float gravityUp = 25;
    [Header("下落速度达到这个值时，改变重力")]
    public float downGravityChangeSpeedThreshold = -0.8f;
    [Header("半空重力")]
    public float gravityHight = 60;
    [Header("下降重力变化")]
    public float gravityDownChange;
    [Header("下降重力")]
    public float gravityDown = 60;
    [Header("加速下滑的速度")]
    public float jumpDownSpeed = 20;
    [Header("从平台掉落的速度")]
    public float fallDownSpeed = 14;
    [Header("眩晕掉落的速度")]
    public float hurtFallDownSpeed = 14;
    [Header("飞行的速度")]
    public float flySpeed = 30;
    [Header("奖励空间的速度")]
    public float skySpeed = 50;
    [Header("角色死亡下落的速度")]
    public float deadFallDownSpeed = -3;
    [Header("眩晕死亡下落的速度")]
    public float dizzDeadFallDownSpeed = -9;
    [Header("角色左右切道的速度")]
    public float changeLaneSpeed = 8.8f;

    [Header("速度等级")]
    public float[] speedLevel;
    /// <summary>
    /// Index into speedLevel used by GetCurLevelSpeed; it is only raised, by AddSpeedLevel.
    /// </summary>
    public int speedLevelIndex;

    [Header("楼梯角度 （上楼梯减速）")]
    [Space(10), Range(10, 90)]
    public float LadderAngle = 60;
    [Header("眩晕时间 s")]
    public float DizzTime = 7;
    [Header("检查点加速的时间 (秒)")]
    public float checkPointAddSpeedTime = 8;
    [Header("半空切道 角色转动的角度")]
    public float turnAngle = 30;
    [Header("传送门空间，角色真实的移动速度")]
    public float playerTurnRealMoveSpeed = 80;
    [Header("传送门空间，角色空间的移动速度")]
    public float playerTurnSpaceMoveSpeed = 25;
    [Header("攻击时间")]
    public float attackTime = 1;
    [Header("攻击速度")]
    public float attackSpeed = 10;

    public float GetSpeedByLevel(int level)
    {
        // There is no bounds check, so a level outside speedLevel throws IndexOutOfRangeException.
        return speedLevel[level];
    }

    public float GetCurLevelSpeed()
    {
        return speedLevel[speedLevelIndex];
    }

    public void AddSpeedLevel()
    {
        // Example: with three levels and the index at 2, it becomes 3 and is clamped back to 2.
        // With an empty array it ends at -1, so GetCurLevelSpeed would then throw.
        speedLevelIndex++;

        //大于最大的速度后，仍旧保持最大的
        if (speedLevelIndex >= speedLevel.Length)
        {
            speedLevelIndex = speedLevel.Length - 1;
        }
    }
}
