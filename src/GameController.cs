using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class GameController : MonoSingletonBase<GameController>
{
    // 监听update
    public Action<float> updateAction;

    private PlayerInputControllor playerInputController;

    private void Awake()
    {
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        Application.targetFrameRate = 45;
    }


    public override void Init()
    {
        updateAction = null;
        MonoSingletonBase<ADInterface>.Instance.Init();

        SingletonBase<RandomPropData>.Instance.JustInit();
        SingletonBase<RewardData>.Instance.JustInit();
        SingletonBase<ItemData>.Instance.JustInit();
        SingletonBase<GroupData>.Instance.JustInit();
        SingletonBase<ItemGroupData>.Instance.JustInit();
        SingletonBase<RoadGroupData>.Instance.JustInit();
        SingletonBase<SectionData>.Instance.JustInit();

        MonoSingletonBase<SceneCurveController>.Instance.Init();
        SingletonBase<QualitySetting>.Instance.Init();
        SingletonBase<DropItemManager>.Instance.Init();
        PlayerController.Instance.Init();
        MonoSingletonBase<PlayerCamera>.Instance.Init();
        CreateSectionManager.Instance.Init();
        MonoSingletonBase<CharacterShowManager>.Instance.Init();
        MonoSingletonBase<SignWeekMgr>.Instance.Init();
        MonoSingletonBase<ShopMgr>.Instance.Init();
        MonoSingletonBase<TurnTableMgr>.Instance.Init();

        playerInputController = PlayerController.Instance.playerInputController;
        Input.multiTouchEnabled = false;
    }

    private float f_LastInterval;
    private int i_Frames = 0;
    private float f_Fps;
    private float f_UpdateInterval = 0.5f;
    private const int fpsArrayLen = 8;
    private float[] fpsArray = new float[fpsArrayLen];
    private int fpsIndex = 0;
    private const int standardFPS = 26;
    private bool isFistPause = true;

    private void Update()
    {
        FPSUpdate();
        if (SingletonBase<GameData>.Instance.IsDead || SingletonBase<GameData>.Instance.IsPause)
            return;

        if (!SingletonBase<GameData>.Instance.IsRunning)
            return;

        SingletonBase<GameTime>.Instance.OnUpdate(Time.smoothDeltaTime);
        SingletonBase<GameData>.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);
        MonoSingletonBase<SpaceController>.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);

        if (updateAction != null)
            updateAction(SingletonBase<GameTime>.Instance.DeltaTime);

        PlayerController.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);

        if (PlayerController.Instance.IsDeadState() == false)
            CreateSectionManager.Instance.OnUpdate(SingletonBase<GameTime>.Instance.DeltaTime);
    }

    /// <summary>
    ///  开始游戏前
    /// </summary>
    public void StartGame()
    {
        SceneType type = (SceneType)SingletonBase<PlayerData>.Instance.CurCityIndex;
        MonoSingletonBase<FogController>.Instance.ChangeFog(SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel, type, false);
        MonoSingletonBase<LightController>.Instance.ChangeLight(type);
        MonoSingletonBase<SceneCurveController>.Instance.ChangeCurve(type, false);

        MonoSingletonBase<BgManager>.Instance.ShowGame((SceneType)SingletonBase<PlayerData>.Instance.CurCityIndex);

        MonoSingletonBase<CityController>.Instance.Hide();
        MonoSingletonBase<PSController>.Instance.Hide();
        MonoSingletonBase<CityCamera>.Instance.Hide();
        MonoSingletonBase<PlayerCamera>.Instance.Show();
        PlayerController.Instance.ShowSpeedLine();
        MonoSingletonBase<CharacterShowManager>.Instance.StartRun();
        SingletonBase<GameData>.Instance.IsEnter = false;
        SingletonBase<GameData>.Instance.StartGame();
        UIManager.Instance.SetGraphicRaycasterState(true);

        int musicIndex = SingletonBase<PlayerData>.Instance.CurCityIndex + 1;
        AudioManager.Instance.PlayMusic((MusicName)musicIndex);

        if (!SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
        {
            ShowAdSkillPanel();
        }
    }

    /// <summary>
    ///  开始奔跑
    /// </summary>
    public void StartRun()
    {
        SingletonBase<GameData>.Instance.IsEnter = true;
        SingletonBase<GameTime>.Instance.TimeScale = 1;
        SingletonBase<GameData>.Instance.IsPause = false;
        SingletonBase<GameData>.Instance.IsDead = false;
        SingletonBase<GameData>.Instance.IsRunning = true;

        SceneType sceneType = (SceneType)SingletonBase<PlayerData>.Instance.CurCityIndex;

        SingletonBase<TurnDoorManager>.Instance.Init();
        SingletonBase<GameData>.Instance.Init();
        SingletonBase<GameTime>.Instance.Init();
        MonoSingletonBase<SpaceController>.Instance.StartRun();
        MonoSingletonBase<ScreenController>.Instance.StartRun();
        PlayerController.Instance.StartRun();
        MonoSingletonBase<PlayerCamera>.Instance.StartRun();
        CreateSectionManager.Instance.StartRun(sceneType);

        if (sceneType == SceneType.City5)
        {
            playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.SingleLane);
        }
        else
        {
            playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.MultiLane);
            MonoSingletonBase<PlayerCamera>.Instance.SetCameraType(PlayerCamera.CameraType.Run);
        }

        if (SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
        {
            UIManager.Instance.isCanBack = false;
            playerInputController.isCanTouch = false;
            playerInputController.isGuidePlayerInput = true;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Start, "Count", Util.GetGameCountFormat(SingletonBase<PlayerData>.Instance.GameCount),
            "CityLv", SingletonBase<PlayerData>.Instance.GetCityTotalLevel().ToString());
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameEnd()
    {
        MonoSingletonBase<SpaceController>.Instance.Hide();
        AudioManager.Instance.StopMusic();
        MonoSingletonBase<BgManager>.Instance.ShowUI();
        MonoSingletonBase<CityController>.Instance.Show();
        MonoSingletonBase<PSController>.Instance.Show();
        MonoSingletonBase<CityCamera>.Instance.Show();
        MonoSingletonBase<PlayerCamera>.Instance.Hide();
        SingletonBase<GameData>.Instance.IsRunning = false;
        MonoSingletonBase<PlayerCamera>.Instance.SetFarClipPlane(DeviceQualityLevel.Null);
        PlayerController.Instance.playerParticle.ClearParticle();
        PlayerController.Instance.playerPropController.EndRun();
        CreateSectionManager.Instance.ClearAll();
        BgCamera.Instance.HideBgPS();
        MonoSingletonBase<SceneCurveController>.Instance.ChangeToStright(false);
        PlayerController.Instance.SetAnimSpeed(1);
        MonoSingletonBase<ResourcesManager>.Instance.UnLoadUnUseResources();
    }


    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void Pause()
    {
        SingletonBase<GameTime>.Instance.TimeScale = 0;
        SingletonBase<GameData>.Instance.IsPause = true;
    }

    /// <summary>
    /// 恢复游戏
    /// </summary>
    public void Resume()
    {
        SingletonBase<GameData>.Instance.IsPause = false;
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Application.targetFrameRate = 0;

            if (SingletonBase<GameData>.Instance.IsRunning && !SingletonBase<GameData>.Instance.IsDead
                && UIManager.Instance.CurPanelType == PanelType.GameUIPanel && !SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
            {
                Pause();
            }
            SingletonBase<PlayerData>.Instance.SaveData();
        }
        else
        {
            Application.targetFrameRate = 45;
            if (SingletonBase<GameData>.Instance.IsRunning && !SingletonBase<GameData>.Instance.IsDead
                && UIManager.Instance.CurPanelType == PanelType.GameUIPanel && !SingletonBase<PlayerGuideData>.Instance.IsFirstEnterGame)
            {
                Resume();
            }

            if (isFistPause)
            {
                isFistPause = false;
            }
            else
            {
                CheckFPS();
            }
            if (!SingletonBase<GameData>.Instance.IsDead)
            {
                AudioManager.Instance.UnPauseAll();
            }
        }
    }

    private void OnApplicationQuit()
    {
        SingletonBase<PlayerData>.Instance.ClearEvent();
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    public void SetDesignContentScale()
    {
        int sw = Screen.width;
        int sh = Screen.height;
        int w = 720;
        int h = 1280;

        if (sw > w && sh > h)
        {
            Screen.SetResolution(w, h, true);
            Debug.Log("SetDesignContentScale " + w + " " + h + " " + sw + " " + sh);
        }
    }

    #region FPS

    private void FPSUpdate()
    {
        ++i_Frames;

        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;

            fpsArray[fpsIndex] = f_Fps;
            fpsIndex = ++fpsIndex % fpsArrayLen;
        }
    }

    /// <summary>
    /// 当前平均FPS达到标准
    /// </summary>
    /// <returns></returns>
    private bool IsStandFPS()
    {
        float fps = 0;
        int i = 0;
        for (i = 0; i < fpsArray.Length; i++)
        {
            fps += fpsArray[i];
        }

        float f = fps / fpsArray.Length;

        if (f < standardFPS)
        {
            return false;
        }
        return true;
    }

    public void CheckFPS()
    {
        StopCoroutine("IECheckFPS");
        StartCoroutine("IECheckFPS");
    }

    private IEnumerator IECheckFPS()
    {
        yield return new WaitForSeconds(4f);

        if (!IsStandFPS())
        {
#if !UNITY_EDITOR && UNITY_IOS
            if (Screen.width == 828 && Screen.height == 1792)
                yield break;
#endif

            SetDesignContentScale();
            int isSend = PlayerPrefs.GetInt("isSendHardwareInfo", 0);
            if (isSend == 0)
            {
                CollectInfoEvent.SendHardwareInfo();
                PlayerPrefs.SetInt("isSendHardwareInfo", 1);
            }
        }
        else
        {
            Debug.Log("Do not need change resolution");
        }
    }

    public void ShowAdSkillPanel()
    {
        if (SingletonBase<PlayerShopData>.Instance.IsAutoFly())
        {
            PlayerController.Instance.playerMoveController.StartFly(PlayerMoveController.FlyType.AdFly, 1);
        }
        else
        {
            UIManager.Instance.ShowPanel(PanelType.AutoFlyPanel);
        }
    }

    #endregion
}
