/*
 * Places a plane model either trailing the player during a run or posed on a menu page. Init runs
 * once and caches the transforms, the animator and the renderer's original materials. StartFollow
 * hooks OnUpdate into GameController's per-frame action, and StopFollow unhooks it. StartShow
 * places the model from a PlayerPosData config and starts a coroutine that replays the show
 * animation. SetPlaneLockState rebuilds the material array from the cached defaults, so Init must
 * have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     装备飞机模型
/// </summary>
public class EquipPlaneModel : MonoBehaviour
{
    public enum ShowType
    {
        MainPage,
        EquipPage,
        Game,
        ScorePanel
    }

    public Vector3 offsetPos;
    public float followSpeed;
    public Material rimMaterial;
    public Vector3 showOffsetRotate = Vector3.zero;
    /// <summary>
    /// Set only by StartShow; ChangePlayerTransform reuses the last value, which stays zero until
    /// StartShow runs.
    /// </summary>
    private Vector3 showOffsetPos = Vector3.zero;

    private Transform playerTran;
    private Transform selfTran;
    private EquipPlaneAnimator animator;

    public Vector3 mainPageOffsetPos; // 展示时的坐标偏移
    public Vector3 equipPageOffsetPos; // 展示时的坐标偏移
    private SkinnedMeshRenderer renderer;
    private List<Material> defaultMaterialList = new List<Material>();

    public ShowType showType;

    private bool isInit = false;

    public void Init()
    {
        // Without this guard a repeat call would append the default materials again and double the
        // list.
        if(isInit)
            return;
        isInit = true;
        playerTran = PlayerController.Instance.transform;
        selfTran = transform;
        if (animator == null)
        {
            animator = GetComponent<EquipPlaneAnimator>();
        }
        
        renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        Material[] m = renderer.sharedMaterials;
        for (var i = 0; i < m.Length; i++)
        {
            defaultMaterialList.Add(m[i]);
        }
    }

    public void ChangePlayerTransform(Transform playerTrans)
    {
        playerTran = playerTrans;
        // Reads selfTran, so Init must have been called before this.
        selfTran.position = playerTran.position + showOffsetPos;

    }

    public void StartFollow()
    {
        Init();
        showType = ShowType.Game;
        selfTran.position = playerTran.position + offsetPos;
        selfTran.rotation = Quaternion.identity;
        selfTran.localScale = Vector3.one;
        MonoSingletonBase<GameController>.Instance.updateAction += OnUpdate;
        // Stops the menu show loop so the show animation does not fire during a run.
        StopCoroutine("IEModelShow");
        animator.Idle();
        animator.SetParticleActive(true);
    }

    public void StopFollow()
    {
        MonoSingletonBase<GameController>.Instance.updateAction -= OnUpdate;
        showType = ShowType.MainPage;
    }

    public void StartShow(ShowType showType = ShowType.MainPage)
    {
        Init();
        this.showType = showType;

        ShowCharacterConfigure configure = null;
        // Only MainPage and EquipPage assign a config and an offset here.
        switch (showType)
        {
            case ShowType.MainPage:
                configure = PlayerPosData.Instance.homeConfig;
                showOffsetPos = mainPageOffsetPos;
                break;
            case ShowType.EquipPage:
                configure = PlayerPosData.Instance.equipConfig;
                showOffsetPos = equipPageOffsetPos;
                break;
        }

        selfTran.position = configure.pos + showOffsetPos;
        selfTran.eulerAngles = configure.rotation + showOffsetRotate;
        selfTran.localScale = Vector3.one * configure.scale;
        
        StopCoroutine("IEModelShow");
        // A coroutine cannot be started on an inactive object, so the loop starts only when the
        // object is active.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine("IEModelShow");
        }
        animator.SetParticleActive(true);
        animator.Idle();
    }

    public void SetPlaneLockState(int planeId)
    {
        var clips = SingletonBase<PlayerEquipData>.Instance.GetPlaneClipList(planeId);
        List<Material> currentMaterialList = new List<Material>();

        // The first three material slots map to clip ids 1 to 3. For example, clips {1,3} give
        // [default0, rim, default2], and slots from 3 up keep their defaults.
        for (int i = 0; i < 3; i++)
        {
            bool isUnlock = clips.Contains(i + 1);
            if (isUnlock)
            {
                currentMaterialList.Add(defaultMaterialList[i]);
            }
            else
            {
                currentMaterialList.Add(rimMaterial);
            }
        }
        for (int i = 3; i < defaultMaterialList.Count; i++)
        {
            currentMaterialList.Add(defaultMaterialList[i]);
        }
        
        renderer.sharedMaterials = currentMaterialList.ToArray();
    }

    private IEnumerator IEModelShow()
    {
        // The first show plays after 6 seconds, then every 10 seconds until StopShow, StartFollow
        // or a new StartShow stops it.
        yield return new WaitForSeconds(6);
        while (true)
        {
            animator.Show();
            yield return new WaitForSeconds(10);
        }
    }

    public void StopShow()
    {
        StopCoroutine("IEModelShow");
    }

    private void OnUpdate(float deltaTime)
    {
        // With followSpeed 5 and deltaTime 0.02, t is 0.1, so each frame closes 10% of the gap. A
        // t of 1 or more snaps straight to the target.
        selfTran.position = Vector3.Lerp(selfTran.position, playerTran.position + offsetPos,
            deltaTime * followSpeed);
    }

    public void Dead()
    {
        // Following continues until StopFollow is called.
        animator.Dead();
        animator.SetParticleActive(false);
    }
}
