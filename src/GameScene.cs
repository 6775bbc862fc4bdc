/*
 * Start runs IELoad as a coroutine, which brings up the loading and waiting panels first so that
 * progress can be shown at all. The managers are then initialised in three batches: save data and
 * notifications, then audio, atlases, resources, UI and particles, then the game, scene and reward
 * controllers. After each batch the loading bar is set to 0.2, 0.5 or 1 and one frame is yielded.
 * Only after the last batch is the loading panel hidden and the home panel opened.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// GameScene's own start: creates and initialises the managers that nothing else starts, in the
/// order their use needs, then shows the home panel.
/// </summary>
public class GameScene : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(IELoad());
    }

    IEnumerator IELoad()
    {
        // These two panels come first because every later SetProgress call goes through
        // LoadingPanel.
        MonoSingletonBase<LoadingPanel>.Instance.Init();
        MonoSingletonBase<WaitForPanel>.Instance.Init();

        //存档
        SingletonBase<DataManager>.Instance.Init();
        MonoSingletonBase<Notification>.Instance.Init();
        MonoSingletonBase<LoadingPanel>.Instance.SetProgress(0.2f);
        // Yielding one frame lets the bar redraw at 0.2 before the next, heavier batch runs in the
        // same coroutine.
        yield return null;

        MonoSingletonBase<AudioManager>.Instance.Init();
        MonoSingletonBase<AtlasManager>.Instance.Init();
        MonoSingletonBase<ResourcesManager>.Instance.Init();
        MonoSingletonBase<UIManager>.Instance.Init();
        SceneParticleController.Instance.Init();
        MonoSingletonBase<LoadingPanel>.Instance.SetProgress(0.5f);
        yield return null;

        // Everything in this batch runs after UIManager and ResourcesManager were initialised in
        // the batch before.
        MonoSingletonBase<GameController>.Instance.Init();
        MonoSingletonBase<ScreenController>.Instance.Init();
        MonoSingletonBase<FogController>.Instance.Init();
        MonoSingletonBase<LightController>.Instance.Init();
        MonoSingletonBase<PSController>.Instance.Init();
        MonoSingletonBase<EquipmentMgr>.Instance.Init();
        MonoSingletonBase<CityController>.Instance.Init();
        MonoSingletonBase<BuildingManager>.Instance.Init();
        SingletonBase<DailyTaskCheckManager>.Instance.Init();
        MonoSingletonBase<TreasureMgr>.Instance.Init();
        MonoSingletonBase<CashTurnTableMgr>.Instance.Init();
        MonoSingletonBase<AdManager>.Instance.Init();
        MonoSingletonBase<OfflineRewardMgr>.Instance.Init();
        MonoSingletonBase<LoadingPanel>.Instance.SetProgress(1f);
        yield return null;

        // The home panel is opened only after the last batch, so its pages find every manager
        // already initialised.
        MonoSingletonBase<LoadingPanel>.Instance.Hide();
        UIManager.Instance.ShowPanel(PanelType.HomePanel);
    }
}
