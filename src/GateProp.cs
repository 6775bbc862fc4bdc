/*
 * Base for transfer-gate pickups. On pickup it shows the space scene for sceneType and sets input
 * and camera for it. It then clears sections other than the current road, hides itself, unloads
 * unused pooled resources, and updates gate counters, tasks and analytics. sceneType, psName and
 * psTran are protected and not assigned here. GetDoorName returns an empty string unless
 * overridden. GetItem and Recycle both return any held particle to the pool and null the
 * reference, so it is despawned only once.
 */
using System;
using UnityEngine;
using PathologicalGames;

public class GateProp : PropBase {
    protected SceneType sceneType;

    protected SpawnPool particlePool;
    protected string psName;
    protected Transform psTran;

    public override void InitData(int id)
    {
        base.InitData(id);

        // The pool is looked up by name on every init, so a pool named ParticlePool must already
        // be registered.
        particlePool = PoolManager.Pools["ParticlePool"];
    }

    public override void GetItem()
    {
        base.GetItem();

        MonoSingletonBase<SpaceController>.Instance.Show(sceneType);

        //设置相机
        if (sceneType == SceneType.City5)
        {
            // Only City5 switches to single-lane input; the other branch changes the camera only,
            // not the input mode.
            PlayerController.Instance.playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.SingleLane);

            MonoSingletonBase<PlayerCamera>.Instance.SetCameraType(PlayerCamera.CameraType.SingleRun);

            BgCamera.Instance.ShowBgPS();
        }
        else
        {
            MonoSingletonBase<PlayerCamera>.Instance.SetCameraType(PlayerCamera.CameraType.Run);
        }

        // The gate's z and target scene are passed so the sections can be cleared relative to this
        // gate.
        CreateSectionManager.Instance.ClearAllWithoutCurRoad(transform.position.z, sceneType);

        Hide();

        MonoSingletonBase<ResourcesManager>.Instance.UnLoadUnUsePoolItem();

        SingletonBase<GameData>.Instance.EnterTransferGate += 1;

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Gate, new string[] { "Level", sceneType.ToString() });

        if (sceneType == SceneType.SkyCity)
        {
            // Entering the sky city zeroes DoorCount, while every other gate adds one, so it
            // counts gates since the last sky visit.
            SingletonBase<PlayerData>.Instance.DoorCount = 0;
            SingletonBase<PlayerData>.Instance.SkyCount += 1;
            SingletonBase<PlayerData>.Instance.SkyGameCount += 1;

            SingletonBase<TaskCheckManager>.Instance.Check(TaskType.EnterSkyCount, 1);

            SingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.EnterSkyCount, 1);

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_EnterSkyScene, new string[] { "SkyGameCount", SingletonBase<PlayerData>.Instance.SkyGameCount.ToString(), "SectionID", CreateSectionManager.Instance.createSectionId.ToString(), "Type", SingletonBase<GameData>.Instance.SkyTreasureType.ToString() });
        }
        else
        {
            SingletonBase<PlayerData>.Instance.DoorCount += 1;
        }

        if (psTran != null)
        {
            particlePool.Despawn(psTran);

            // After despawning, the particle is reparented under the pool's transform so it no
            // longer follows this gate.
            psTran.SetParent(particlePool.transform);

            psTran = null;
        }
    }

    public override void Recycle()
    {
        base.Recycle();

        if (psTran != null)
        {
            particlePool.Despawn(psTran);

            psTran.SetParent(particlePool.transform);

            psTran = null;
        }
    }

    public virtual string GetDoorName() {
        return string.Empty;
    }
}
