/*
 * Produces the scaled per-frame delta the game uses. It caps long frames, eases a slowed time
 * scale back to 1, and totals scaled run time. Assigning TimeScale notifies both player and item
 * listeners. SetItemAnimSpeed notifies only item listeners and does not change TimeScale.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameTime : SingletonBase<GameTime> {

    /// <summary>
    /// 移动TimeSacle值改变事件
    /// </summary>
    public event Action<float> PlayerTimeScaleChangeEvent;

    /// <summary>
    /// 物件TimeSacle值改变事件
    /// </summary>
    public event Action<float> ItemTimeScaleChangeEvent;

    float deltaTime;
    public float DeltaTime {
        get {
            return deltaTime;
        }
        set {
            deltaTime = value;
        }
    }

    float timeScale = 1;
    public float TimeScale {
        get {
            return timeScale;
        }
        set {
            timeScale = value;
            if (PlayerTimeScaleChangeEvent != null) {
                PlayerTimeScaleChangeEvent(timeScale);
            }

            if (ItemTimeScaleChangeEvent != null) {
                ItemTimeScaleChangeEvent(timeScale);
            }
        }
    }

    float runTime;
    public float RunTime {
        get {
            return runTime;
        }
        set {
            runTime = value;
        }
    }

    public void Init()
    {
        RunTime = 0;
    }

    /// <summary>
    /// 开始游戏时，切入场景后执行
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        if (SingletonBase<GameData>.Instance.IsPause)
        {
            // While paused, DeltaTime is 0 and RunTime and TimeScale stay frozen.
            DeltaTime = 0;
            return;
        }

        //限制最大时间
        deltaTime = Mathf.Min(0.1f, deltaTime);

        // The delta uses this frame's scale before the recovery below.
        DeltaTime = deltaTime * TimeScale;

        if (TimeScale < 1f)
        {
            if (TimeScale < 0.99f)
            {
                // Lerp uses the unscaled delta: at scale 0.5 and delta 0.1 it gives 0.55. Once the
                // scale reaches 0.99 it snaps to 1 so the recovery ends. Scales above 1 are left
                // alone.
                TimeScale = Mathf.Lerp(TimeScale, 1f, deltaTime);
            }
            else {
                TimeScale = 1f;
            }
        }

        // RunTime adds scaled time, so slow motion lengthens the real time per unit.
        RunTime += DeltaTime;
    }

    /// <summary>
    /// 时停取消，玩家受伤时
    /// </summary>
    public void SetItemAnimSpeed(float speed)
    {
        if (ItemTimeScaleChangeEvent != null)
        {
            ItemTimeScaleChangeEvent(speed);
        }
    }
}
