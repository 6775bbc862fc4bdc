/*
 * Keeps a showcase copy of the current role's model, spawned from the ModelPool under this object,
 * and starts hidden. StartRun respawns the model if the selected role changed, then shows the
 * equipped wing; Show and Hide toggle the display.
 */
using PathologicalGames;
using UnityEngine;

public class ScreenController : MonoSingletonBase<ScreenController>
{
    private SpawnPool modelPool;
    private Transform playerTran;
    private AnimatorManager animManager;
    private PlayerTransformControl tranControl;

    private int modelId;
    private string prefabName;

    public override void Init()
    {
        modelPool = PoolManager.Pools["ModelPool"];
        SpawnPlayer();
        gameObject.SetActive(false);
    }

    private void SpawnPlayer()
    {
        modelId = SingletonBase<PlayerData>.Instance.CurRoleId;
        prefabName = SingletonBase<ModelData>.Instance.GetPrefabName(modelId);
        playerTran = modelPool.Spawn(prefabName, transform);
        animManager = playerTran.GetComponent<AnimatorManager>();
        animManager.Init(true);
        tranControl = playerTran.GetComponent<PlayerTransformControl>();
        tranControl.Init();
        // The model is moved to the Water layer while it is used here.
        Util.ChangeLayer(playerTran, LayerMask.NameToLayer("Water"), true);
    }

    public void StartRun()
    {
        // The model is respawned only when the role differs from the one spawned.
        if (modelId != SingletonBase<PlayerData>.Instance.CurRoleId)
        {
            // Restores the Player layer before despawning, so the pooled instance goes back on
            // that layer.
            Util.ChangeLayer(playerTran, LayerMask.NameToLayer("Player"), true);
            modelPool.Despawn(playerTran);

            SpawnPlayer();
        }
        int wingId = SingletonBase<PlayerEquipData>.Instance.WingId;
        tranControl.ShowWing(wingId, true);
    }

    public void Show()
    {
        GameUIPanel.Instance.ShowFlyImg();
        gameObject.SetActive(true);
        animManager.FlyShow();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
