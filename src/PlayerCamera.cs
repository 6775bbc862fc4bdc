/*
 * Places the run camera behind the player each frame through UpdateCamera, choosing an offset and
 * angle by curCameraType. X and Y ease toward the target while Z snaps to it, and a screen shake
 * adds a fading roll on top. Flying adds a forward push that FlyForward and FlyBack tween under
 * one tween id; StartRun and any switch away from Fly kill that tween and zero the push. Init
 * caches the player's transform through PlayerController.Instance and hides the camera until Show
 * is called.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 跑酷相机：跟随主角，按奔跑/单车道/飞行取不同的位置
/// </summary>
public class PlayerCamera : MonoSingletonBase<PlayerCamera>
{
    public enum CameraType
    {
        Run,
        SingleRun,
        Fly,
    }

    [HideInInspector]
    public CameraType curCameraType = CameraType.Run;

    [Header("相对主角的位置")]
    public Vector3 runOffset = new Vector3(0, 3.2f, -5.5f);
    public Vector3 singleRunOffset = new Vector3(0, 2.6f, -4.5f);
    public Vector3 flyOffset = new Vector3(0, 3.5f, -7f);
    [Header("相机角度")]
    public Vector3 runEuler = new Vector3(15, 0, 0);
    public Vector3 flyEuler = new Vector3(20, 0, 0);
    [Header("飞行时相机前推的距离")]
    public float flyForwardDis = 2f;
    [Header("跟随速度")]
    public float followSpeed = 8f;
    [Header("护盾破碎清屏特效")]
    public ParticleSystem clearPS;

    Camera selfCamera;
    Transform selfTran;
    Transform playerTran;
    float flyForwardOffset;
    bool isFlyBack;

    //震屏
    float shakeAngle;
    int shakeCount;
    float shakeTime;
    float shakeTimer;

    const string FlyMoveId = "PlayerCameraFly";

    public override void Init()
    {
        selfTran = transform;
        selfCamera = GetComponent<Camera>();
        if (selfCamera == null)
        {
            selfCamera = gameObject.AddComponent<Camera>();
        }
        // A missing clear effect gets an empty particle system under the camera, so ShowClearPS
        // has something to play.
        if (clearPS == null)
        {
            GameObject ps = new GameObject("ClearPS");
            ps.transform.SetParent(selfTran, false);
            clearPS = ps.AddComponent<ParticleSystem>();
        }
        playerTran = PlayerController.Instance.transform;
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void StartRun()
    {
        DOTween.Kill(FlyMoveId);
        flyForwardOffset = 0;
        isFlyBack = false;
        shakeTimer = 0;
        curCameraType = CameraType.Run;
        // The far clip distance is reset from the device quality at the start of each run.
        SetFarClipPlane(SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel);
        selfTran.position = playerTran.position + runOffset;
        selfTran.eulerAngles = runEuler;
    }

    public void SetCameraType(CameraType type)
    {
        curCameraType = type;
        if (type != CameraType.Fly)
        {
            DOTween.Kill(FlyMoveId);
            flyForwardOffset = 0;
            isFlyBack = false;
        }
    }

    /// <summary>
    /// 0:展示场景，1:Low，2:Middle，3:Hight
    /// </summary>
    public void SetFarClipPlane(DeviceQualityLevel level)
    {
        // The level's enum number is the array index, so Middle (2) reads farClipPlaneArr[2], and
        // the array needs an entry for each level.
        selfCamera.farClipPlane = SectionSettingData.Instance.farClipPlaneArr[(int)level];
    }

    /// <summary>
    /// 震屏：角度，来回次数，时间
    /// </summary>
    public void ShakeCamera(float angle, int count, float time)
    {
        shakeAngle = angle;
        shakeCount = count;
        shakeTime = time;
        // UpdateCamera counts shakeTimer down from time, so setting it starts the shake, and a new
        // call restarts any shake already running.
        shakeTimer = time;
    }

    /// <summary>
    /// 每帧跟随主角
    /// </summary>
    public void UpdateCamera()
    {
        Vector3 offset;
        Vector3 euler;
        switch (curCameraType)
        {
            case CameraType.SingleRun:
                offset = singleRunOffset;
                euler = runEuler;
                break;
            case CameraType.Fly:
                offset = flyOffset + Vector3.forward * flyForwardOffset;
                euler = flyEuler;
                break;
            default:
                offset = runOffset;
                euler = runEuler;
                break;
        }
        Vector3 target = playerTran.position + offset;
        // The blend factor is deltaTime times followSpeed, capped at 1. For example, a 0.02 s
        // frame at speed 8 closes 16% of the gap, and any frame of 0.125 s or longer lands exactly
        // on the target.
        Vector3 pos = Vector3.Lerp(selfTran.position, target, Mathf.Clamp01(SingletonBase<GameTime>.Instance.DeltaTime * followSpeed));
        //Z直接跟随，不落后
        pos.z = target.z;
        selfTran.position = pos;

        if (shakeTimer > 0)
        {
            shakeTimer -= SingletonBase<GameTime>.Instance.DeltaTime;
            float progress = 1 - Mathf.Clamp01(shakeTimer / shakeTime);
            // Example: with angle 5, count 2 and time 0.5, progress runs from 0 to 1 and the sine
            // makes two full swings. The (1 - progress) factor shrinks the swings, so the roll
            // fades to 0 as the timer runs out.
            euler.z += shakeAngle * Mathf.Sin(progress * shakeCount * Mathf.PI * 2) * (1 - progress);
        }
        selfTran.eulerAngles = euler;
    }

    /// <summary>
    /// 飞行开始后相机前推
    /// </summary>
    public void FlyForward()
    {
        isFlyBack = false;
        DOTween.Kill(FlyMoveId);
        // Tweens flyForwardOffset to flyForwardDis over 1 s; UpdateCamera adds it along
        // Vector3.forward to flyOffset only while the type is Fly.
        DOTween.To(() => flyForwardOffset, x => flyForwardOffset = x, flyForwardDis, 1f).SetId(FlyMoveId);
    }

    /// <summary>
    /// 飞行最后一秒相机拉回，每帧调用只开始一次
    /// </summary>
    public void FlyBack()
    {
        // isFlyBack makes repeated calls do nothing until FlyForward, StartRun or a switch to a
        // non-fly type clears it.
        if (isFlyBack)
        {
            return;
        }
        isFlyBack = true;
        DOTween.Kill(FlyMoveId);
        DOTween.To(() => flyForwardOffset, x => flyForwardOffset = x, 0f, 1f).SetId(FlyMoveId);
    }

    public void ShowClearPS()
    {
        clearPS.gameObject.SetActive(true);
        clearPS.Play();
    }
}
