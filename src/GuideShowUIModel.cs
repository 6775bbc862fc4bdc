/*
 * Shows one preview object under the container transform for UI panels: a character model or a
 * wing from ModelPool, or a plane or treasure prefab from ParticlePool. Every loader uses the
 * single id field as a cache key. A matching id only reactivates the stored object, while a
 * different id despawns the old one and spawns the new one. Unload methods return objects to their
 * pool and reset id to -1, and OnDisable resets id too, so the next load after disabling spawns
 * afresh.
 */
using UnityEngine;
using PathologicalGames;

public class GuideShowUIModel : MonoBehaviour
{
    /// <summary>
    /// -1 means nothing is cached; each Load method compares its requested id against this value,
    /// whatever kind of object that id refers to.
    /// </summary>
    public int id = -1;
    public Transform container;
    public Transform cameraTransform;
    /// <summary>
    /// Holds the spawned character, wing or treasure object, while planeGO is tracked separately.
    /// </summary>
    public GameObject modelGO;
    public GameObject planeGO;

    private SpawnPool modelPool;
    private SpawnPool particlePool;
    /// <summary>
    /// Built fresh on each model or wing spawn and reused by LoadModel's panel switch when the id
    /// is unchanged.
    /// </summary>
    private CharacterInstance curCharacter = null;

    void OnEnable()
    {
        // Pools are looked up by name from PoolManager and cached, and the Load methods repeat the
        // lookup so they also work if called before OnEnable.
        if (modelPool == null)
        {
            modelPool = PoolManager.Pools["ModelPool"];
        }

        if (particlePool == null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
        }
    }

    void OnDisable()
    {
        // Only the cache key is cleared and the spawned objects stay in place, so the next Load
        // call sees a mismatch and despawns them through its Unload path.
        id = -1;
    }

    public void LoadModel(int id, PanelType panelType)
    {
        if (modelPool == null)
        {
            modelPool = PoolManager.Pools["ModelPool"];
        }

        // A new id first releases the previous model to ModelPool, then builds a CharacterInstance
        // from ModelData's name and prefab name and spawns that prefab under container.
        if (this.id != id)
        {
            UnLoadModel();
            this.id = id;

            curCharacter = new CharacterInstance();
            curCharacter.modelId = id;
            curCharacter.modelName = ModelData.Instance.GetName(curCharacter.modelId);
            curCharacter.prefabName = ModelData.Instance.GetPrefabName(curCharacter.modelId);
            curCharacter.modelTran = modelPool.Spawn(curCharacter.prefabName, container);
            curCharacter.animManager = curCharacter.modelTran.GetComponent<AnimatorManager>();
            curCharacter.tranControl = curCharacter.modelTran.GetComponent<PlayerTransformControl>();
            curCharacter.tranControl.Init();
            // Pooled instances can come back with old transforms, so position, rotation and scale
            // are reset before any panel-specific offset.
            curCharacter.modelTran.localPosition = Vector3.zero;
            curCharacter.modelTran.localRotation = Quaternion.identity;
            curCharacter.modelTran.localScale = Vector3.one;
            curCharacter.modelTran.gameObject.SetActive(true);
            modelGO = curCharacter.modelTran.gameObject;
        }
        else
        {
            // With the same id the cached object is only reactivated, and the panel setup below
            // still runs on curCharacter.
            if (modelGO != null)
            {
                modelGO.SetActive(true);
            }
        }

        // Runs on every call, so a reused model is reconfigured for whichever panel asks for it.
        curCharacter.tranControl.SetLockState(false);

        // Each panel picks a wing (0 or the equipped WingId from PlayerEquipData), an animation
        // and sometimes a fixed offset; panels not listed keep the current transform.
        switch (panelType)
        {
            case PanelType.DailyTaskPanel:
                curCharacter.tranControl.ShowWing(0, true);
                curCharacter.animManager.uiTask();
                break;
            case PanelType.ScorePanel:
                curCharacter.modelTran.localPosition = new Vector3(-0.11f, 0.04f, -0.58f);
                curCharacter.tranControl.ShowWing(PlayerEquipData.Instance.WingId, true);
                break;
            case PanelType.ShopPanel:
                curCharacter.tranControl.ShowWing(0, true);
                curCharacter.animManager.uiShop();
                break;
            case PanelType.RebornPanel:
                curCharacter.tranControl.ShowWing(PlayerEquipData.Instance.WingId, true);
                curCharacter.animManager.uiReborn();
                curCharacter.modelTran.localPosition = new Vector3(0.01f, 0.04f, 0f);
                // eulerAngles sets rotation in world space, unlike the local position set around
                // it.
                curCharacter.modelTran.eulerAngles = new Vector3(26.71f, -16f, 0f);
                // A negative X scale mirrors the model horizontally.
                curCharacter.modelTran.localScale = new Vector3(-1f, 1f, 1f);
                break;
            case PanelType.NewRolePanel:
                curCharacter.modelTran.localPosition = new Vector3(-0.11f, 0.04f, -0.2f);
                curCharacter.tranControl.ShowWing(PlayerEquipData.Instance.WingId, true);
                break;
            case PanelType.GuidePanel:
                curCharacter.tranControl.ShowWing(0, true);
                curCharacter.modelTran.localPosition = new Vector3(0.01f, -0.4f, 0.26f);
                curCharacter.modelTran.eulerAngles = new Vector3(0, -22.05f, 0f);
                curCharacter.animManager.Idle();
                break;
            default:
                break;
        }
    }

    public void LoadPlane(int id)
    {
        if (particlePool == null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
        }

        // This shares the id cache with the model loaders, but a change despawns only the previous
        // plane.
        if (this.id != id)
        {
            UnLoadPlane();
            this.id = id;
            string prefabName = EquipPlaneData.Instance.GetPrefabName(id);
            planeGO = particlePool.Spawn(prefabName, container).gameObject;
            planeGO.transform.localPosition = Vector3.zero;
            planeGO.transform.localRotation = Quaternion.identity;
            // The zeroed local position is overwritten with a fixed offset, and rotation is again
            // set in world space.
            planeGO.transform.localPosition = new Vector3(-0.08f, 0.761f, 0.758f);
            planeGO.transform.eulerAngles = new Vector3(22.9f, 45.4f, 20.4f);
            planeGO.transform.localScale = Vector3.one;
            planeGO.transform.gameObject.SetActive(true);

            // The prefab's EquipPlaneModel is initialised and given the id for its lock state only
            // after placement.
            EquipPlaneModel modelCom = planeGO.GetComponent<EquipPlaneModel>();
            modelCom.Init();
            modelCom.SetPlaneLockState(id);
        }
        else
        {
            if (planeGO != null)
            {
                planeGO.SetActive(true);
            }
        }
    }

    public void LoadWing(int id, PanelType panelType)
    {
        if (modelPool == null)
        {
            modelPool = PoolManager.Pools["ModelPool"];
        }

        if (this.id != id)
        {
            UnLoadModel();

            this.id = id;
            curCharacter = new CharacterInstance();
            curCharacter.modelId = id;
            curCharacter.modelName = ModelData.Instance.GetName(curCharacter.modelId);
            curCharacter.prefabName = ModelData.Instance.GetPrefabName(curCharacter.modelId);
            curCharacter.modelTran = modelPool.Spawn(curCharacter.prefabName, container);
            curCharacter.animManager = curCharacter.modelTran.GetComponent<AnimatorManager>();
            curCharacter.tranControl = curCharacter.modelTran.GetComponent<PlayerTransformControl>();
            curCharacter.tranControl.Init();
            // The body is hidden so only the wing shows, and ShowWing gets the same id that
            // selected the model prefab.
            curCharacter.tranControl.SetBodyState(false);
            curCharacter.modelTran.localPosition = Vector3.zero;
            curCharacter.modelTran.localRotation = Quaternion.identity;
            curCharacter.modelTran.localScale = Vector3.one;
            curCharacter.modelTran.gameObject.SetActive(true);
            curCharacter.tranControl.ShowWing(id, false);
            modelGO = curCharacter.modelTran.gameObject;

            // Only ids 2 and 3 on the two equipment panels get offsets; any other id or panel
            // stays at the origin. Unlike LoadModel, this runs only on a fresh spawn.
            switch (panelType)
            {
                case PanelType.EquipInfoPanel:
                    if (id == 2)
                        curCharacter.modelTran.localPosition = new Vector3(-0.24f, 0f, 0f);
                    if (id == 3)
                        curCharacter.modelTran.localPosition = new Vector3(0.1f, 0f, 0f);
                    break;
                case PanelType.EquipUpgradePanel:
                    if (id == 2)
                        curCharacter.modelTran.localPosition = new Vector3(-0.25f, 0.16f, 0f);
                    if (id == 3)
                        curCharacter.modelTran.localPosition = new Vector3(0.03f, 0.25f, 0f);
                    break;
            }
        }
        else
        {
            if (modelGO != null)
            {
                modelGO.SetActive(true);
            }
        }
    }

    public void LoadTreasure(int id)
    {
        if (this.id != id)
        {
            // modelGO may come from either pool, so IsSpawned on ParticlePool decides which unload
            // to call before spawning.
            if (modelGO != null)
            {
                if (particlePool.IsSpawned(modelGO.transform))
                    UnLoadTreasure();
                else
                    UnLoadModel();
            }
            this.id = id;
            // The prefab name is built from the id; for example, id 2 gives baoxiang2TimeLine.
            string prefabName = string.Format("baoxiang{0}TimeLine",id);
            modelGO = particlePool.Spawn(prefabName, container).gameObject;
            modelGO.transform.localPosition = Vector3.zero;
            modelGO.transform.localRotation =  Quaternion.identity;
            modelGO.transform.localPosition = new Vector3(0f, -0.007f, -1.5f);
            modelGO.transform.eulerAngles = new Vector3(9.4f, -49.84f, -10.2f);
            modelGO.transform.gameObject.SetActive(true);
        }
        else
        {
            if (modelGO != null)
            {
                modelGO.SetActive(true);
            }
        }
    }

    public void UnLoadTreasure()
    {
        if (modelGO != null)
        {
            // Despawn returns the object to its pool, and resetting id makes the next Load with
            // any id spawn again.
            particlePool.Despawn(modelGO.transform);
            modelGO = null;
            id = -1;
        }
    }

    public void UnLoadModel()
    {
        if (modelGO != null)
        {
            // This uses ModelPool, so it fits only objects spawned there; LoadTreasure checks
            // which pool owns modelGO before choosing.
            modelPool.Despawn(modelGO.transform);
            modelGO = null;
            id = -1;
        }
    }

    public void UnLoadPlane()
    {
        if (planeGO != null)
        {
            particlePool.Despawn(planeGO.transform);
            planeGO = null;
            // Clearing the shared id also marks a cached model as stale, so the next LoadModel or
            // LoadWing call respawns it.
            id = -1;
        }
    }
}
