/*
 * Shakes a red-dot marker at intervals while it is enabled and PlayerGuideData.IsTaskPageGet is
 * false. Play starts one shake plus a 4.5 s looping timer that adds a shake each cycle, and Stop
 * kills both by ids unique to this instance. Guide step changes stop it on the task-page step and
 * restart it on any other.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// 自身特效 - 红点提示
/// </summary>
public class TweenRedDot : MonoBehaviour
{
    UITweenData tweenData;

    private float timeCount;
    private void Awake()
    {
        // Zeroing the rotation first makes every shake swing about the upright pose.
        transform.eulerAngles = Vector3.zero;
        tweenData = new UITweenData(transform);
    }

    private void Start()
    {
        MonoSingletonBase<GuidePanel>.Instance.onGuideStepChange += Instance_OnGuideStepChange;
    }

    private void OnDestroy()
    {
        MonoSingletonBase<GuidePanel>.Instance.onGuideStepChange -= Instance_OnGuideStepChange;
    }

    private void Instance_OnGuideStepChange(GuideStep guideStep)
    {
        if (guideStep == GuideStep.EnterTaskPage)
        {
            Stop();
        }
        else
        {
            Play();
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    private void Stop()
    {
        // Passing false stops the tweens where they are rather than jumping to their end, so a dot
        // stopped mid-shake can stay tilted.
        DOTween.Kill("TweenAnimation" + GetInstanceID(), false);
        DOTween.Kill("SequenceAnimation" + GetInstanceID(), false);
    }

    private void OnDisable()
    {
        Stop();
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void Play()
    {
        // Killing first keeps repeated Play calls, from OnEnable and guide steps, from stacking
        // timers.
        DOTween.Kill("TweenAnimation" + GetInstanceID(), false);
        DOTween.Kill("SequenceAnimation" + GetInstanceID(), false);

        Shake(0.35f);

        // timeCount is only a dummy target; each 4.5 s cycle ends with another shake after a
        // random 0 to 2 s delay.
        DOTween.To(() => timeCount, a => timeCount = a, 1f, 4.5f)
                   .OnStepComplete(() =>
                   {
                       Shake(UnityEngine.Random.Range(0f, 2f));
                   })
                   .SetLoops(-1)
                   .SetId("TweenAnimation" + GetInstanceID());
    }

    private void OnEnable()
    {
        Play();
    }

    /// <summary>
    /// 抖动
    /// </summary>
    /// <param name="delay"></param>
    public void Shake(float delay = 0)
    {
        // Checked on every shake, so the looping timer keeps running but does nothing once this
        // flag is set.
        if (SingletonBase<PlayerGuideData>.Instance.IsTaskPageGet) return;

        Sequence tween = DOTween.Sequence();
        tween.Append(transform.DOLocalRotate(new Vector3(0, 0, 24), 0.052f)).SetEase(Ease.OutQuad);
        tween.Append(transform.DOLocalRotate(new Vector3(0, 0, -27), 0.16f)).SetEase(Ease.InQuad);
        tween.Append(transform.DOLocalRotate(new Vector3(0, 0, 14), 0.19f)).SetEase(Ease.OutQuad);
        tween.Append(transform.DOLocalRotate(new Vector3(0, 0, -13), 0.17f)).SetEase(Ease.InQuad);
        tween.Append(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.11f)).SetEase(Ease.InQuad);
        tween.SetDelay(delay);
        tween.SetId("SequenceAnimation" + GetInstanceID());
    }
}
