/*
 * Finds and controls the visible parts of a player model: body mesh, bracelet, armour pieces,
 * cape, shadow, wing models and the bones used as effect anchors. Init has to run first. It
 * resolves every part by fixed child name under the first child of this object, records each
 * wing's default materials and levels, and caches the SkinnedMeshRenderers that SetMaterial and
 * GetGridState use. The wing methods bind pooled bone effects once through BindEffect, toggle the
 * chosen wing and its effects, and rebuild that wing's material array so locked levels show
 * rimMaterial. Pooled effects come from the "ParticlePool" spawn pool.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主角身上某些组件效果控制
/// </summary>
public class PlayerTransformControl : MonoBehaviour
{

    /// <summary>
    /// 披风物体
    /// </summary>
    public Transform piFeng;

    /// <summary>
    /// 手部护甲物体
    /// </summary>
    public Transform handHuJia;

    /// <summary>
    /// 腿部护甲物体
    /// </summary>
    public Transform legHuJia;

    /// <summary>
    /// 肩膀护甲物体
    /// </summary>
    public Transform shoulderHuJia;

    /// <summary>
    /// 身体护甲物体
    /// </summary>
    public Transform bodyHuJia;

    public Transform xuanyun;
    /// <summary>
    /// 玩家影子
    /// </summary>
    public Transform shadow;

    /// <summary>
    /// meshTran is the child that has the same name as the role root. braceletTran may be absent,
    /// and every use checks it for null.
    /// </summary>
    public Transform meshTran, braceletTran;
    public Transform boxLeft, boxRight;
    public Transform handLeft, handRight;
    public Transform breast;
    public Transform wing1, wing2, wing3;
    /// <summary>
    /// Pooled effects bound to bones by BindEffect, grouped by the wing id in the effect data; the
    /// wing show methods toggle them along with their wing.
    /// </summary>
    public List<Transform> wing1BoneList = new List<Transform>();
    public List<Transform> wing2BoneList = new List<Transform>();
    public List<Transform> wing3BoneList = new List<Transform>();
    /// <summary>
    /// Per wing, indexed by wing id minus 1: the wing's original shared materials in slot order,
    /// captured once in Init before any lock state replaces them. wingDefaultLevelList holds the
    /// matching level digit for each slot.
    /// </summary>
    private List<List<Material>> wingDefaultMaterialList = new List<List<Material>>();
    /// <summary>
    /// 默认材质节能等级数量
    /// </summary>
    private List<List<int>> wingDefaultLevelList = new List<List<int>>();

    /// <summary>
    /// meshskinmr
    /// </summary>
    SkinnedMeshRenderer meshSkinMR, braceletSkinMR;
    /// <summary>
    /// 装备
    /// </summary>
    SkinnedMeshRenderer hujiaSkinMR, handSkinMR, legSkinMR, shoulderSkinMR,pifengSkinMR;

    /// <summary>
    /// Set by the first BindEffect so bone effects are spawned only once per controller.
    /// </summary>
    bool isBindEffect = false;
    SpawnPool particlePool;
    Transform roleTran;
    public Material rimMaterial;

    /// <summary>
    /// 边缘发光特效
    /// </summary>
    Transform rimParticleTran;

    /// <summary>
    /// Wing chosen by the last ShowEquipPageWing and read by ShowWingDelay when its delayed call
    /// runs; 0 shows no wing.
    /// </summary>
    int wingId=0;

    public void Init()
    {
        particlePool = PoolManager.Pools["ParticlePool"];

        shadow = transform.Find("shadow");
        // Every part below is looked up under the first child, so child order matters.
        // Transform.Find matches a direct child by name unless the name is a path.
        roleTran = transform.GetChild(0);
        meshTran = roleTran.Find(roleTran.name);
        braceletTran = roleTran.Find("bracelet");
        piFeng = roleTran.Find("pifeng");
        handHuJia = roleTran.Find("hand");
        legHuJia = roleTran.Find("leg");
        shoulderHuJia = roleTran.Find("shoulder");
        bodyHuJia = roleTran.Find("body");
        xuanyun = roleTran.Find("xuanyun");
        boxLeft = roleTran.Find("fangkuai1");
        boxRight = roleTran.Find("fangkuai2");
        handLeft = roleTran.Find("Bip001 L Hand");
        handRight = roleTran.Find("Bip001 R Hand");
        breast = roleTran.Find("Bip001 Spine1");
        wing1 = roleTran.Find("chibang1");
        wing2 = roleTran.Find("chibang2");
        wing3 = roleTran.Find("chibang3");
        // Runs after the wing lookups because it reads each wing's SkinnedMeshRenderer, so all
        // three wings need to exist.
        InitDefaultMaterial();

        piFeng.gameObject.SetActive(true);
        handHuJia.gameObject.SetActive(true);
        legHuJia.gameObject.SetActive(true);
        shoulderHuJia.gameObject.SetActive(true);
        // The shadow starts hidden; ShowShadow turns it on.
        shadow.gameObject.SetActive(false);

        pifengSkinMR = piFeng.GetComponent<SkinnedMeshRenderer>();
        meshSkinMR = meshTran.GetComponent<SkinnedMeshRenderer>();
        if (braceletTran != null)
        {
            braceletSkinMR = braceletTran.GetComponent<SkinnedMeshRenderer>();
        }
       
        hujiaSkinMR = bodyHuJia.GetComponent<SkinnedMeshRenderer>();
        handSkinMR = handHuJia.GetComponent<SkinnedMeshRenderer>();
        legSkinMR = legHuJia.GetComponent<SkinnedMeshRenderer>();
        shoulderSkinMR = shoulderHuJia.GetComponent<SkinnedMeshRenderer>();
    }


    /// <summary>
    /// 控制身上装备显示（身体，手，脚，肩，闪电）
    /// </summary>
    /// <param name="state"></param>
    public void SetBodyState(bool state)
    {
        meshTran.gameObject.SetActive(state);
        handHuJia.gameObject.SetActive(state);
        legHuJia.gameObject.SetActive(state);
        shoulderHuJia.gameObject.SetActive(state);
        bodyHuJia.gameObject.SetActive(state);
        if (braceletTran != null)
        {
            braceletTran.gameObject.SetActive(state);
        }         
        piFeng.gameObject.SetActive(state);
    }

   
    /// <summary>
    /// 获取身体材质网格状态
    /// </summary>
    public bool GetGridState()
    {
        // Reads the body's shared material: any _EnableGrid value above 0 counts as on.
        return meshSkinMR.sharedMaterial.GetFloat("_EnableGrid") > 0 ? true : false;
    }

  
    /// <summary>
    /// 设置玩家锁定状态
    /// </summary>
    /// <param name="state"></param>
    public void SetLockState(bool state)
    {
        SetBodyState(true);
    }

    /// <summary>
    /// 设置角色材质裁剪数据
    /// </summary>
    /// <param name="role"></param>
    /// <param name="hujia"></param>
    /// <param name="pifeng"></param>
    public void SetMaterial(Material role, Material hujia, Material pifeng)
    {
        // Body and bracelet share the role material, the four armour renderers share hujia, and
        // the cape gets pifeng. Assigning sharedMaterial swaps the asset itself rather than making
        // a per-renderer copy.
        meshSkinMR.sharedMaterial = role;
        if (braceletSkinMR != null)
        {
            braceletSkinMR.sharedMaterial = role;
        }
        hujiaSkinMR.sharedMaterial = hujia;
        handSkinMR.sharedMaterial = hujia;
        legSkinMR.sharedMaterial = hujia;
        shoulderSkinMR.sharedMaterial = hujia;
        pifengSkinMR.sharedMaterial = pifeng;
    }

    /// <summary>
    /// 显示阴影
    /// </summary>
    public void ShowShadow()
    {
        shadow.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏阴影
    /// </summary>
    public void HideShadow()
    {
        shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示披风
    /// </summary>
    public void ShowPiFeng()
    {
        piFeng.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏披风
    /// </summary>
    public void HidePiFeng()
    {
        piFeng.gameObject.SetActive(false);
    }

    public void ShowHuJia()
    {
    }

    public void HideHujia()
    {
    }

    /// <summary>
    /// 显示边缘光效果
    /// </summary>
    public void ShowRimParticle()
    {
        // Only one rim effect exists at a time; repeat calls do nothing until HideRimParticle
        // clears the reference.
        if (rimParticleTran == null)
        {
            rimParticleTran = particlePool.Spawn("tx_super_characterShow_03", transform);
            rimParticleTran.localPosition = Vector3.zero;
            rimParticleTran.localEulerAngles = Vector3.zero;
            rimParticleTran.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 隐藏边缘光效果
    /// </summary>
    public void HideRimParticle()
    {
        if (rimParticleTran != null)
        {
            particlePool.Despawn(rimParticleTran);
            // Moved back under the pool so it stops following this player after despawn.
            rimParticleTran.SetParent(particlePool.transform);
            rimParticleTran = null;
        }
    }
    #region 翅膀

    public void ShowWingDelay()
    {
        BindEffect();
        if (wing1 != null)
        {
            // Only the wing matching wingId is active; any other value, including 0, leaves all
            // three off.
            wing1.gameObject.SetActive(wingId == 1);
        }
        if (wing2 != null)
        {
            wing2.gameObject.SetActive(wingId == 2);
        }
        if (wing3 != null)
        {
            wing3.gameObject.SetActive(wingId == 3);
        }
    }
    /// <summary>
    /// 展示翅膀通过id
    /// </summary>
    /// <param name="id"></param>
    public void ShowEquipPageWing(int id, bool showLight = true)
    {
        wingId = id;
        // All wings go off now, and the chosen one comes back 0.2 s later in ShowWingDelay, which
        // reads wingId. A second call inside that window therefore decides which wing appears.
        wing1.gameObject.SetActive(false);
        wing2.gameObject.SetActive(false);
        wing3.gameObject.SetActive(false);

        Invoke("ShowWingDelay", 0.2f);

        for (int i = 0; i < wing1BoneList.Count; i++)
        {
            // A bone effect shows only for the selected wing, and only when GetWingLevel for it is
            // at least 0. Effects whose name contains the wing's light marker also need showLight.
            bool show = id == 1 && SingletonBase<PlayerEquipData>.Instance.GetWingLevel(id) >= 0;
            wing1BoneList[i].gameObject.SetActive(show);
            if (wing1BoneList[i].name.Contains("effect_jack_hong"))
            {
                wing1BoneList[i].gameObject.SetActive(show && showLight);
            }
        }
        for (int i = 0; i < wing2BoneList.Count; i++)
        {
            bool show = id == 2 && SingletonBase<PlayerEquipData>.Instance.GetWingLevel(id) >= 0;
            wing2BoneList[i].gameObject.SetActive(show);
            if (wing2BoneList[i].name.Contains("effect_jack_huang"))
            {
                wing2BoneList[i].gameObject.SetActive(show && showLight);
            }
        }
        for (int i = 0; i < wing3BoneList.Count; i++)
        {
            bool show = id == 3 && SingletonBase<PlayerEquipData>.Instance.GetWingLevel(id) >= 0;
            wing3BoneList[i].gameObject.SetActive(show);
            if (wing3BoneList[i].name.Contains("effect_jack_zi"))
            {
                wing3BoneList[i].gameObject.SetActive(show && showLight);
            }
        }

        switch (id)
        {
            case 1:
                // A 2-second flash at the wing's world position, plus a 1.2-second effect parented
                // to the wing at its origin and turned to face along the negative up axis of
                // wing1.
                SceneParticleController.Instance.PlayParticle("tx_show_chibang_01", wing1.transform.position, 2f);
                Transform trans1 = SceneParticleController.Instance.PlayParticleLocalPos("tx_show_chibang_shangdian_01", Vector3.zero, 1.2f, wing1);
                trans1.forward = -wing1.up;
                break;
            case 2:
                SceneParticleController.Instance.PlayParticle("tx_show_chibang_01", wing2.transform.position, 2f);
                Transform trans2 = SceneParticleController.Instance.PlayParticleLocalPos("tx_show_chibang_shangdian_02", Vector3.zero, 1.2f, wing2);
                trans2.forward = -wing1.up;
                break;
            case 3:
                SceneParticleController.Instance.PlayParticle("tx_show_chibang_01", wing3.transform.position, 2f);
                Transform trans3 = SceneParticleController.Instance.PlayParticleLocalPos("tx_show_chibang_shangdian_03", Vector3.zero, 1.2f, wing3);
                trans3.forward = -wing1.up;
                break;
        }
        // Material locks apply at once, even though the wing model appears only after the delay.
        SetWingLockState(id);
    }
    /// <summary>
    /// 展示翅膀通过id
    /// </summary>
    /// <param name="id"></param>
    public void ShowWing(int id, bool showLight = true)
    {
        // Binding first makes the bone lists complete before they are toggled; unlike
        // ShowEquipPageWing, the wing switches immediately and no flash plays.
        BindEffect();
       
        if (wing1 != null)
        {
            wing1.gameObject.SetActive(id == 1);
        }
        if (wing2 != null)
        {
            wing2.gameObject.SetActive(id == 2);
        }
        if (wing3 != null)
        {
            wing3.gameObject.SetActive(id == 3);
        }

        for (int i = 0; i < wing1BoneList.Count; i++)
        {
            bool show = id == 1 && SingletonBase<PlayerEquipData>.Instance.GetWingLevel(id) >= 0;
            wing1BoneList[i].gameObject.SetActive(show);
            if (wing1BoneList[i].name.Contains("effect_jack_hong"))
            {
                wing1BoneList[i].gameObject.SetActive(show && showLight);
            }
        }
        for (int i = 0; i < wing2BoneList.Count; i++)
        {
            bool show = id == 2 && SingletonBase<PlayerEquipData>.Instance.GetWingLevel(id) >= 0;
            wing2BoneList[i].gameObject.SetActive(show);
            if (wing2BoneList[i].name.Contains("effect_jack_huang"))
            {
                wing2BoneList[i].gameObject.SetActive(show && showLight);
            }
        }
        for (int i = 0; i < wing3BoneList.Count; i++)
        {
            bool show = id == 3 && SingletonBase<PlayerEquipData>.Instance.GetWingLevel(id) >= 0;
            wing3BoneList[i].gameObject.SetActive(show);
            if (wing3BoneList[i].name.Contains("effect_jack_zi"))
            {
                wing3BoneList[i].gameObject.SetActive(show && showLight);
            }
        }

        SetWingLockState(id);
    }


    /// <summary>
    /// 初始化默认材质
    /// </summary>
    void InitDefaultMaterial()
    {
        List<Material> list;
        // Wing ids 1 to 3 map to list slots 0 to 2, the same offset SetWingLockState uses.
        for (int i = 1; i < 4; i++)
        {
            SkinnedMeshRenderer skinnedMeshRenderer = GetSkinnedMeshRenderer(i);
            list = new List<Material>(skinnedMeshRenderer.sharedMaterials);
            wingDefaultMaterialList.Add(list);

            List<int> levelList = new List<int>();
            for (int j = 0; j < list.Count; j++)
            {
                // The level is the single character after the last underscore of the material
                // name, so "aote_chibang1_1" gives 1. A name with no underscore reads its first
                // character, and a non-digit there makes int.Parse throw.
                int index = list[j].name.LastIndexOf('_') + 1;
                levelList.Add(int.Parse(list[j].name.Substring(index, 1)));
            }
            wingDefaultLevelList.Add(levelList);
        }
    }

    /// <summary>
    /// 获得指定翅膀物体下面的mesh skin scale
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    SkinnedMeshRenderer GetSkinnedMeshRenderer(int id)
    {
        // Any id other than 2 or 3 falls back to wing1.
        Transform tran = wing1;

        switch (id)
        {
            case 1:
                tran = wing1;
                break;
            case 2:
                tran = wing2;
                break;
            case 3:
                tran = wing3;
                break;
        }
        return tran.GetComponent<SkinnedMeshRenderer>();
    }


    /// <summary>
    /// 设置翅膀材质过光等级
    /// </summary>
    /// <param name="wingId"></param>
    void SetWingLockState(int wingId)
    {
        // Id 0 or below means no wing, so materials are left alone.
        if (wingId <= 0)
        {
            return;
        }
        List<int> unlockLevelList = SingletonBase<PlayerEquipData>.Instance.GetWingClipList(wingId);
        SkinnedMeshRenderer skinnedMeshRenderer = GetSkinnedMeshRenderer(wingId);
        List<Material> materialArr = new List<Material>();
        List<int> levelList = wingDefaultLevelList[wingId - 1];
        List<Material> materialList = wingDefaultMaterialList[wingId - 1];
        for (int j = 0; j < levelList.Count; j++)
        {
            // Each slot keeps its default material when its level is in the unlocked list and
            // otherwise gets rimMaterial. Example: levels [1,2,3] with unlocked [1,3] give
            // [default1, rimMaterial, default3].
            bool isUnlock = unlockLevelList.Contains(levelList[j]);
            // This one material always stays and toggles its _EnableSky float instead: 0 when
            // unlocked, 1 when locked. Because it is a shared material, the change reaches every
            // renderer that uses it.
            if (materialList[j].name == "aote_chibang1_1")
            {
                materialList[j].SetFloat("_EnableSky", isUnlock ? 0 : 1);
                materialArr.Add(materialList[j]);
            }
            else if (isUnlock)
            {
                materialArr.Add(materialList[j]);
            }
            else
            {
                materialArr.Add(rimMaterial);
            }
        }
        // A whole new array is assigned, because editing the array returned by sharedMaterials
        // does not update the renderer.
        skinnedMeshRenderer.sharedMaterials = materialArr.ToArray();
    }

    /// <summary>
    /// 绑定特效
    /// </summary>
    public void BindEffect()
    {
        if (isBindEffect)
        {
            return;
        }
        isBindEffect = true;
        int rowCount = SingletonBase<WingEffectData>.Instance.GetDataRow();
        // Data rows are read from 1 to rowCount inclusive.
        for (int row = 1; row <= rowCount; row++)
        {
            string boneName = SingletonBase<WingEffectData>.Instance.GetBoneName(row);
            string effectName = SingletonBase<WingEffectData>.Instance.GetEffectPrefabName(row);
            int wingId = SingletonBase<WingEffectData>.Instance.GetWingId(row);
            // Bones are looked up under roleTran; a missing bone is logged and its row is skipped
            // without spawning.
            Transform boneTran = roleTran.Find(boneName);

            if (boneTran == null)
            {
                Debug.Log("Bone is null " + boneName);
                continue;
            }

            Transform effectTran = particlePool.Spawn(effectName);
            effectTran.SetParent(boneTran);
            effectTran.localPosition = Vector3.zero;
            effectTran.localRotation = Quaternion.identity;
            effectTran.localScale = Vector3.one;

            // Rows with a wing id outside 1 to 3 still spawn and stay attached, but go into no
            // list, so the wing methods never toggle them.
            if (wingId == 1)
                wing1BoneList.Add(effectTran);
            else if (wingId == 2)
                wing2BoneList.Add(effectTran);
            else if (wingId == 3)
                wing3BoneList.Add(effectTran);
        }
    }
    #endregion
}
