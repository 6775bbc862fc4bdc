/*
 * Shows a single preview object inside container for UI panels: a character model, a character
 * used only to display a wing, a plane, or a treasure-chest timeline. Models come from the pool
 * named ModelPool, and planes and treasures from ParticlePool. All four load paths share one id
 * field as the "currently shown" key. Loading a different id despawns the previous instance and
 * spawns a fresh one; loading the same id only re-activates the existing object. Callers should
 * pair each Load with the matching UnLoad, since each UnLoad method despawns through a specific
 * pool.
 */
using PathologicalGames;
using UnityEngine;

public class ShowUIModel : MonoBehaviour
{
    public Transform container;
    public Transform cameraTransform;
    public GameObject modelGO;
    public GameObject planeGO;
    /// <summary>
    /// Shared by every Load method; -1 means nothing is loaded, so any id then causes a spawn.
    /// </summary>
    public int id = -1;
    SpawnPool modelPool;
    SpawnPool particlePool;
    CharacterInstance curCharacter;

    /// <summary>
    /// Looks up both pools by name once and keeps them. LoadPlane and LoadTreasure rely on
    /// particlePool having been set here.
    /// </summary>
    private void OnEnable()
    {
        if (modelPool == null)
        {
            modelPool = PoolManager.Pools["ModelPool"];
        }
        if (particlePool == null)
        {
            particlePool = PoolManager.Pools["ParticlePool"];
        }
    }
    /// <summary>
    /// Clearing id makes the next Load with the same id unload the old instance, which modelGO or
    /// planeGO still references, and spawn a fresh one.
    /// </summary>
    private void OnDisable()
    {
        this.id = -1;
    }

    public void LoadModel(int id, PanelType panelType)
    {
        // Also fetched here so a LoadModel call that runs before OnEnable still has a pool.
        if (modelPool == null)
        {
            modelPool = PoolManager.Pools["ModelPool"];
        }
        // Only a changed id respawns. Position, rotation and scale are reset to identity only on
        // that path, so offsets from an earlier panel remain when the same id is shown again.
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
            curCharacter.modelTran.localPosition = Vector3.zero;
            curCharacter.modelTran.localRotation = Quaternion.identity;
            curCharacter.modelTran.localScale = Vector3.one;
            curCharacter.modelTran.gameObject.SetActive(true);
            modelGO = curCharacter.modelTran.gameObject;
        }
        else if (modelGO != null)
        {
            modelGO.SetActive(true);
        }

        // The unlock and the panel-specific setup below run on every call, including a repeat with
        // the same id, so switching panels re-poses the model that is already shown.
        curCharacter.tranControl.SetLockState(false);
        switch (panelType)
        {
            case PanelType.DailyTaskPanel:
                curCharacter.tranControl.ShowWing(0, true);
                curCharacter.animManager.uiTask();
                break;
            case PanelType.ShopPanel:
                curCharacter.tranControl.ShowWing(0, true);
                curCharacter.animManager.uiShop();
                break;
            case PanelType.ScorePanel:
                curCharacter.modelTran.localPosition = new Vector3(-0.11f, 0.04f, -0.58f);
                // Score, reborn and new-role panels show the player's equipped wing. Task, shop
                // and guide panels pass 0 instead.
                curCharacter.tranControl.ShowWing(PlayerEquipData.Instance.WingId, true);
                break;
            case PanelType.RebornPanel:
                curCharacter.tranControl.ShowWing(PlayerEquipData.Instance.WingId, true);
                curCharacter.animManager.uiReborn();
                curCharacter.modelTran.localPosition = new Vector3(0.01f, 0.04f, 0f);
                // eulerAngles is world-space, so the final rotation does not depend on the
                // container's rotation.
                curCharacter.modelTran.eulerAngles = new Vector3(26.71f, -16f, 0f);
                // A negative x scale mirrors the model horizontally.
                curCharacter.modelTran.localScale = new Vector3(-1, 1, 1);
                break;
            case PanelType.NewRolePanel:
                curCharacter.modelTran.localPosition = new Vector3(-0.11f, 0.04f, -0.2f);
                curCharacter.tranControl.ShowWing(PlayerEquipData.Instance.WingId, true);
                break;
            case PanelType.GuidePanel:
                curCharacter.tranControl.ShowWing(0, true);
                curCharacter.modelTran.localPosition = new Vector3(0.01f, -0.4f, 0.26f);
                curCharacter.modelTran.eulerAngles = new Vector3(0, -22.05f, 0);
                curCharacter.animManager.uiTask();
                break;
        }
    }
    /// <summary>
    /// Spawns the plane prefab for id under container, poses it at a fixed offset and rotation,
    /// then has EquipPlaneModel set it up and apply the lock state for that id.
    /// </summary>
    public void LoadPlane(int id)
    {
        if (this.id != id)
        {
            UnLoadPlane();
            this.id = id;
            string prefabName = EquipPlaneData.Instance.GetPrefabName(id);
            planeGO = particlePool.Spawn(prefabName, container).gameObject;
            planeGO.transform.localPosition = Vector3.zero;
            planeGO.transform.localRotation = Quaternion.identity;
            // This overrides the zero position set two lines above, so the plane ends at (-0.08,
            // 0.761, 0.758).
            planeGO.transform.localPosition = new Vector3(-0.08f, 0.761f, 0.758f);
            planeGO.transform.eulerAngles = new Vector3(22.9f, 45.4f, 20.4f);
            planeGO.transform.localScale = Vector3.one;
            planeGO.transform.gameObject.SetActive(true);
            EquipPlaneModel epm = planeGO.GetComponent<EquipPlaneModel>();
            epm.Init();
            epm.SetPlaneLockState(id);
        }
        else if (planeGO != null)
        {
            planeGO.SetActive(true);
        }
    }
    /// <summary>
    /// Spawns the character for id and hides its body with SetBodyState(false). The same id is then
    /// passed to ShowWing, so one id selects both the model and the wing.
    /// </summary>
    public void LoadWing(int id, PanelType panelType)
    {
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
            curCharacter.tranControl.SetBodyState(false);
            curCharacter.modelTran.localPosition = Vector3.zero;
            curCharacter.modelTran.localRotation = Quaternion.identity;
            curCharacter.modelTran.localScale = Vector3.one;
            curCharacter.modelTran.gameObject.SetActive(true);
            curCharacter.tranControl.ShowWing(id, false);
            modelGO = curCharacter.modelTran.gameObject;

            // Only ids 2 and 3 get a nudged position, and only on the equip-info and equip-upgrade
            // panels. Every other id stays at the container origin.
            switch (panelType)
            {
                case PanelType.EquipInfoPanel:
                    if (id == 2)
                    {
                        curCharacter.modelTran.localPosition = new Vector3(-0.24f, 0f, 0f);
                    }
                    if (id == 3)
                    {
                        curCharacter.modelTran.localPosition = new Vector3(0.1f, 0f, 0f);
                    }
                    break;
                case PanelType.EquipUpgradePanel:
                    if (id == 2)
                    {
                        curCharacter.modelTran.localPosition = new Vector3(-0.25f, 0.16f, 0f);
                    }
                    if (id == 3)
                    {
                        curCharacter.modelTran.localPosition = new Vector3(0.03f, 0.25f, 0f);
                    }
                    break;
            }
        }
        else if (modelGO != null)
        {
            modelGO.SetActive(true);
        }
    }
    /// <summary>
    /// Treasures are stored in modelGO, the same field used for characters.
    /// </summary>
    public void LoadTreasure(int id)
    {
        if (this.id != id)
        {
            // modelGO may hold either a pooled character or a treasure. IsSpawned picks the pool
            // to despawn through, so the object goes back to the pool it came from.
            if (modelGO != null && modelPool.IsSpawned(modelGO.transform)) UnLoadModel(); else UnLoadTreasure();
            this.id = id;
            // The prefab name is built from id. For example, id 2 gives "baoxiang2TimeLine".
            modelGO = particlePool.Spawn(string.Format("baoxiang{0}TimeLine", id), container).gameObject;
            modelGO.transform.localPosition = Vector3.zero;
            modelGO.transform.localRotation = Quaternion.identity;
            modelGO.transform.localPosition = new Vector3(0,-0.007f,-1.5f);
            modelGO.transform.eulerAngles = new Vector3(9.4f, -49.84f, -10.2f);
            modelGO.transform.gameObject.SetActive(true);
        }
        else if (modelGO != null)
        {
            modelGO.SetActive(true);
        }
    }
    /// <summary>
    /// id is reset only when something was actually despawned. When nothing is loaded, id is left
    /// unchanged.
    /// </summary>
    public void UnLoadTreasure()
    {
        if (modelGO != null)
        {
            particlePool.Despawn(modelGO.transform);
            modelGO = null;
            this.id = -1;
        }
    }
    /// <summary>
    /// id is reset, so a later Load call with the same id spawns again.
    /// </summary>
    public void UnLoadModel()
    {
        // Unlike UnLoadTreasure and UnLoadPlane, this resets id even when no model is loaded.
        if (modelGO != null)
        {
            modelPool.Despawn(modelGO.transform);
            modelGO = null;
        }
        this.id = -1;
    }

    /// <summary>
    /// Clears only planeGO. A model or treasure held in modelGO stays spawned.
    /// </summary>
    public void UnLoadPlane()
    {
        if (planeGO != null)
        {
            particlePool.Despawn(planeGO.transform);
            planeGO = null;
            this.id = -1;
        }
    }
}
