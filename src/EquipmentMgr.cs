/*
 * Applies equipped plane and wing bonuses to the run and manages the single plane model shown on
 * the equip page or in game. The Set*Effect methods read equipment levels and tables and add
 * durations or a score multiplier into GameData. Models are spawned from "ParticlePool" and
 * tracked through planeModelTransform and modelScript. These two are set together on load and
 * cleared together on unload. Choosing a plane on the equip page unloads the old model, plays a
 * show particle, then loads the new one 0.3 s later.
 */
using PathologicalGames;
using System;
using UnityEngine;

public class EquipmentMgr : MonoSingletonBase<EquipmentMgr>
{
    /// <summary>
    /// Filled on first access of particlePool, so the pool is looked up only when a model or
    /// particle needs it.
    /// </summary>
    private SpawnPool _particlePool;
    /// <summary>
    /// Holds at most one model; null means none is loaded, and both load methods skip spawning
    /// while it is set.
    /// </summary>
    public Transform planeModelTransform;
    private EquipPlaneModel modelScript;
    /// <summary>
    /// Remembers the last selected plane so the delayed load can read it; the effect methods use
    /// locals of the same name instead.
    /// </summary>
    private int planeId;
    private SpawnPool particlePool
    {
        get
        {
            if (_particlePool == null)
            {
                _particlePool = PoolManager.Pools["ParticlePool"];
            }
            return _particlePool;
        }
    }
    public override void Init()
    {
        // Equip-page plane selection reaches this manager only through this subscription.
        SingletonBase<PlayerEquipData>.Instance.SelectPlaneIdChange += SelectPlaneIdChangeEvent;
    }

    /// <summary>
    /// 进入游戏后，设置装备效果
    /// </summary>
    public void SetEquipPlaneEffect()
    {
        //设置飞机的能力值
        int planeId = SingletonBase<PlayerEquipData>.Instance.PlaneId;
        if (planeId <= 0)
        {
            return;
        }
        string[] propTypeArr = SingletonBase<EquipPlaneData>.Instance.GetPropTypeArr(planeId);
        int propValue = SingletonBase<EquipPlaneData>.Instance.GetPropValue(planeId);
        int propUp = SingletonBase<EquipPlaneData>.Instance.GetPropUp(planeId);
        int level = SingletonBase<PlayerEquipData>.Instance.GetPlaneLevel(planeId);
        // Base value plus per-level growth. For example, a base of 10, level 2 and growth 3 add 16
        // to every listed prop type.
        int totalValue = propValue + level * propUp;
        for (int i = 0; i < propTypeArr.Length; i++)
        {
            // Enum.Parse throws if a table entry is not an exact PropType name.
            PropType propType = (PropType)Enum.Parse(typeof(PropType), propTypeArr[i]);
            AddPropTime(propType, totalValue);
        }
    }
    /// <summary>
    /// 进入游戏后，设置装备效果
    /// </summary>
    public void SetEquipWingEffect()
    {
        //设置机翼的能力值
        int wingId = SingletonBase<PlayerEquipData>.Instance.WingId;
        if (wingId <= 0)
        {
            return;
        }
        string[] propTypeArr = SingletonBase<EquipWingData>.Instance.GetPropTypeArr(wingId);
        int propValue = SingletonBase<EquipWingData>.Instance.GetPropValue(wingId);
        int propUp = SingletonBase<EquipWingData>.Instance.GetPropUp(wingId);
        int level = SingletonBase<PlayerEquipData>.Instance.GetWingLevel(wingId);
        int totalValue = propValue + level * propUp;
        for (int i = 0; i < propTypeArr.Length; i++)
        {
            PropType propType = (PropType)Enum.Parse(typeof(PropType), propTypeArr[i]);
            AddPropTime(propType, totalValue);
        }
    }
    /// <summary>
    /// 进入游戏后，设置联动效果
    /// </summary>
    public void SetEquipLinkEffect()
    {
        //设置联动效果
        int planeId = SingletonBase<PlayerEquipData>.Instance.PlaneId;
        int wingId = SingletonBase<PlayerEquipData>.Instance.WingId;
        if (planeId <= 0 || wingId <= 0)
        {
            return;
        }
        int linkWingId = SingletonBase<EquipPlaneData>.Instance.GetWingId(planeId);
        if (wingId == linkWingId)
        {
            // Adds to the multiplier rather than setting it, so each call raises it again.
            SingletonBase<GameData>.Instance.ScoreMultiple += SingletonBase<EquipPlaneData>.Instance.GetLinkEffectValue(planeId);
        }
    }
    /// <summary>
    /// 给道具添加时间
    /// </summary>
    private void AddPropTime(PropType propType, int addTime)
    {
        // Prop types other than these four receive no time.
        switch (propType)
        {
            case PropType.Magnet:
                SingletonBase<GameData>.Instance.magnetTime += addTime;
                break;
            case PropType.Shield:
                SingletonBase<GameData>.Instance.protectShieldTime += addTime;
                break;
            case PropType.Aircraft:
                SingletonBase<GameData>.Instance.aircraftTime += addTime;
                break;
            case PropType.DoubleEnergy:
                SingletonBase<GameData>.Instance.doubleCoinTime += addTime;
                break;
            default:
                break;
        }
    }
    public void LoadEquipPagePlaneModel(int planeId, EquipPlaneModel.ShowType showType)
    {
        if (planeId <= 0)
        {
            return;
        }
        string prefabName = SingletonBase<EquipPlaneData>.Instance.GetPrefabName(planeId);        
        // Unlike LoadPlaneModel, this does not unload first, so a call while a model is loaded
        // does nothing.
        if (planeModelTransform == null)
        {
            planeModelTransform = particlePool.Spawn(prefabName);
            // Detached from the pool's parent and reset to identity at the world origin before the
            // show mode starts.
            planeModelTransform.parent = null;
            planeModelTransform.localPosition = Vector3.zero;
            planeModelTransform.localRotation = Quaternion.identity;
            planeModelTransform.localScale = Vector3.one;  
            modelScript = planeModelTransform.GetComponent<EquipPlaneModel>();
            SetShowType(showType);
            modelScript.SetPlaneLockState(planeId);
        }      
    }
    public void UnLoadEquipPagePlaneModel()
    {
        if (planeModelTransform != null)
        {
            // Stops whichever mode SetShowType started: Game mode follows, and every other mode
            // shows.
            if (modelScript.showType != EquipPlaneModel.ShowType.Game)
            {
                modelScript.StopShow();
            }
            else
            {
                modelScript.StopFollow();
            }

            // Returned under the pool's transform before despawning, and both references are
            // cleared so the next load spawns afresh.
            planeModelTransform.parent = particlePool.transform;
            particlePool.Despawn(planeModelTransform);
            planeModelTransform = null;
            modelScript = null;
        }
    }
    /// <summary>
    /// 加载飞机模型
    /// </summary>
    public void LoadPlaneModel(int planeId,EquipPlaneModel.ShowType showType)
    {
        //避免模型叠加
        UnLoadPlaneModel();
        
        if (planeId <= 0)
        {
            return;
        }
        string prefabName = SingletonBase<EquipPlaneData>.Instance.GetPrefabName(planeId);
       
        if (planeModelTransform == null)
        {           
            planeModelTransform = particlePool.Spawn(prefabName);
            planeModelTransform.parent = null;
            planeModelTransform.localPosition = Vector3.zero;
            planeModelTransform.localRotation = Quaternion.identity;
            planeModelTransform.localScale = Vector3.one;
            modelScript = planeModelTransform.GetComponent<EquipPlaneModel>();
            SetShowType(showType);
            modelScript.SetPlaneLockState(planeId);
        }
    }
    /// <summary>
    /// 卸载飞机模型
    /// </summary>
    public void UnLoadPlaneModel()
    {
        if (planeModelTransform != null)
        {
            if (modelScript.showType != EquipPlaneModel.ShowType.Game)
            {
                modelScript.StopShow();
            }
            else
            {
                modelScript.StopFollow();
            }

            planeModelTransform.parent = particlePool.transform;
            particlePool.Despawn(planeModelTransform);
            planeModelTransform = null;
            modelScript = null;
        }
    }
    /// <summary>
    /// 旋转角度
    /// </summary>
    public void RotatePlane(float angle)
    {
        if(planeModelTransform == null)
        {
            return;
        }
        planeModelTransform.Rotate(Vector3.up, angle);
    }
    /// <summary>
    /// 开始
    /// </summary>
    public void StarRun()
    {
        if(planeModelTransform == null)
        {
            return;
        }
        //恢复旋转角度，回到朝前方向
        planeModelTransform.rotation = Quaternion.identity;

        SetShowType(EquipPlaneModel.ShowType.Game);
        ShowCurPlane();

    }
    public void StopRun()
    {
        if (planeModelTransform == null)
        {
            return;
        }
        // The model is only marked dead and the particle played; it stays loaded until an unload
        // is called.
        modelScript.Dead();

        //播放消失粒子
        SceneParticleController.Instance.PlayParticle("liaoji_die", planeModelTransform.position, 2f);
    }
    #region 装备界面
    /// <summary>
    /// 装备界面选择飞机的事件
    /// </summary>
    private void SelectPlaneIdChangeEvent(int planeId)
    {
        UnLoadEquipPagePlaneModel();
        this.planeId = planeId;
        if (this.planeId > 0)
        {
            Vector3 pos = new Vector3(-2.5f, 0.7f, 28.7f);
            SceneParticleController.Instance.PlayParticle("tx_show_liaoji_01", pos, 2f);
        }
        // Called by method name string, so renaming LoadEquipPagePlaneModelDelay breaks it. If two
        // selections come within 0.3 s, both invocations load the last stored planeId. The second
        // finds a model already loaded and skips.
        Invoke("LoadEquipPagePlaneModelDelay", 0.3f);
    }
    public void LoadEquipPagePlaneModelDelay()
    {
        LoadEquipPagePlaneModel(this.planeId, EquipPlaneModel.ShowType.EquipPage);
    }

    #endregion

    /// <summary>
    /// Game mode starts following the player; any other mode starts the showcase for that mode.
    /// </summary>
    public void SetShowType(EquipPlaneModel.ShowType showType)
    {
        if (modelScript == null)
        {
            return;
        }
        modelScript.showType = showType;
        if(showType != EquipPlaneModel.ShowType.Game)
        {
            modelScript.StartShow(showType);
        }
        else
        {
            modelScript.StartFollow();
        }
    }
    public void ShowCurPlane()
    {
        if (planeModelTransform == null)
        {
            return;
        }
        planeModelTransform.gameObject.SetActive(true);
    }
    public void HideCurPlane()
    {
        if (planeModelTransform == null)
        {
            return;
        }
        planeModelTransform.gameObject.SetActive(false);
    }
    /// <summary>
    /// Changes the player transform the model follows; this does nothing when no model is loaded.
    /// </summary>
    public void ChangeFollowPlayer(Transform playerTrans)
    {
        if(modelScript == null)
        {
            return;
        }
        modelScript.ChangePlayerTransform(playerTrans);
    }

    public void SetParent(Transform parent)
    {
        if(planeModelTransform == null)
        {
            return;
        }
        // Unlike the spawn path, SetParent keeps the model's current world position when
        // re-parenting.
        planeModelTransform.SetParent(parent);
    }
}
