/*
 * Spawns one pooled model per ModelData row under characterTran in Init, hides them all, and
 * tracks the model for PlayerData's current role as curCharacter. ShowPage hides every model, then
 * places models from PlayerPosData configs and reveals them through a timed DOTween sequence for
 * the main, role or equipment page. The role page fills roleList with the current character in
 * slot 0 and the rest after it. A coroutine started in Init periodically plays a show animation on
 * an idle model, and ReplaceRole animates a roleList entry swapping places with slot 0. Init must
 * run first, since the other methods read curCharacter or the lists it fills.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class CharacterShowManager : MonoSingletonBase<CharacterShowManager>
{
    /// <summary>
    /// Parent of every spawned model; SetRoleConfig reparents to it, so config positions are local
    /// to this transform.
    /// </summary>
    public Transform characterTran;
    private SpawnPool modelPool;
    /// <summary>
    /// Used as the loop variable while Init spawns models, then holds the model at
    /// curSelectedIndex, retargeted whenever CurRoleIdChange fires.
    /// </summary>
    private CharacterInstance curCharacter;
    /// <summary>
    /// Zero-based index into characterList equal to PlayerData.CurRoleId - 1, e.g. role id 3
    /// selects characterList[2].
    /// </summary>
    public int curSelectedIndex;
    /// <summary>
    /// One entry per model id in ascending order, so entry i has modelId i + 1.
    /// </summary>
    private List<CharacterInstance> characterList = new List<CharacterInstance>();
    /// <summary>
    /// Row count read from ModelData; the loops here use it as their bound instead of
    /// characterList.Count.
    /// </summary>
    private int characterCount;

    /// <summary>
    /// Assigned in Init, so it is null before Init runs; rotationPlaneAction below is likewise set
    /// there and forwards to EquipmentMgr.RotatePlane.
    /// </summary>
    public System.Action<float> rotateCharacterAction;
    public System.Action<float> rotatePlaneAction;
    /// <summary>
    /// Latest reveal sequence; ShowPage kills it first so a quick page switch cannot reveal models
    /// of the previous page after they were hidden.
    /// </summary>
    private Sequence sequence;
    /// <summary>
    /// Role page order: slot 0 is the current character, then the others in model id order, and
    /// slot k is placed with role config k; IERoleShow and ReplaceRole index into it.
    /// </summary>
    private List<CharacterInstance> roleList = new List<CharacterInstance>();

    /// <summary>
    /// Cursor shared by ShowRolePS and ShowCharacter; reset to 0 when the role sequence is built
    /// and advanced only by ShowCharacter.
    /// </summary>
    private int showRoleIndex;

    public override void Init()
    {
        modelPool = PoolManager.Pools["ModelPool"];
        characterCount = SingletonBase<ModelData>.Instance.GetDataRow();
        // Model ids are 1-based, so the loop runs from 1 to characterCount inclusive.
        for (int i = 1; i <= characterCount; i++)
        {
            curCharacter = new CharacterInstance();
            curCharacter.modelId = i;
            curCharacter.modelName = SingletonBase<ModelData>.Instance.GetName(curCharacter.modelId);
            curCharacter.prefabName = SingletonBase<ModelData>.Instance.GetPrefabName(curCharacter.modelId);

            curCharacter.modelTran = modelPool.Spawn(curCharacter.prefabName, characterTran);
            curCharacter.animManager = curCharacter.modelTran.GetComponent<AnimatorManager>();
            curCharacter.animManager.Init(true);
            curCharacter.tranControl = curCharacter.modelTran.GetComponent<PlayerTransformControl>();
            curCharacter.tranControl.Init();
            curCharacter.materialControl = curCharacter.modelTran.GetComponent<PlayerMaterialController>();

            characterList.Add(curCharacter);
            Util.ChangeLayer(curCharacter.modelTran, LayerMask.NameToLayer("Player"), true);
            // Every model starts hidden; only the selected one is shown below.
            curCharacter.modelTran.gameObject.SetActive(false);
        }

        // CurRoleId must lie in 1..characterCount, otherwise the List indexer on the next line
        // throws.
        curSelectedIndex = SingletonBase<PlayerData>.Instance.CurRoleId - 1;
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.gameObject.SetActive(true);
        curCharacter.animManager.Idle();

        rotateCharacterAction = RotateCharacter;
        rotatePlaneAction = MonoSingletonBase<EquipmentMgr>.Instance.RotatePlane;
        SingletonBase<PlayerData>.Instance.CurRoleIdChange += CurRoleIdChangeEvent;
        SingletonBase<PlayerEquipData>.Instance.SelectWingIdChange += SelectWingIdChangeEvent;

        // Started by name, so it depends on the method being named exactly IERoleShow.
        StartCoroutine("IERoleShow");
    }

    /// <summary>
    /// Re-reads CurRoleId from PlayerData instead of using roleId, and only retargets curCharacter
    /// without showing or hiding any model.
    /// </summary>
    private void CurRoleIdChangeEvent(int roleId)
    {
        curSelectedIndex = SingletonBase<PlayerData>.Instance.CurRoleId - 1;
        curCharacter = characterList[curSelectedIndex];
    }

    private void SelectWingIdChangeEvent(int wingId)
    {
        curCharacter.tranControl.ShowEquipPageWing(wingId, true);
    }

    /// <summary>
    /// 获取人物
    /// </summary>
    public CharacterInstance GetCharacter()
    {
        return curCharacter;
    }

    /// <summary>
    /// 旋转人物
    /// </summary>
    private void RotateCharacter(float angle)
    {
        // Transform.Rotate with an axis defaults to local space, so the model turns about its own
        // up axis by angle degrees.
        curCharacter.modelTran.Rotate(Vector3.up, angle);
    }

    /// <summary>
    /// 播放人物选择姿态
    /// </summary>
    public void Select()
    {
        curCharacter.animManager.Select();
    }

    /// <summary>
    /// 人物待机
    /// </summary>
    public void CurRoleIdle()
    {
        curCharacter.animManager.Idle();
        HideCurRoleShowParticle();
    }

    /// <summary>
    /// 隐藏当前角色入场特效
    /// </summary>
    public void HideCurRoleShowParticle()
    {
        // Looks the component up on every call, so the model must carry
        // PlayerShowParticleController or this throws.
        curCharacter.modelTran.GetComponent<PlayerShowParticleController>().HideParticle();
    }

    #region 展示

    /// <summary>
    /// 人物循环动作
    /// </summary>
    IEnumerator IERoleShow()
    {
        // First check comes after 5 seconds, then one every 10 seconds for as long as the
        // coroutine runs.
        yield return new WaitForSeconds(5);
        while (true)
        {
            // On the role page the check uses roleList[0], the front model, which after a
            // ReplaceRole swap may differ from curCharacter.
            CharacterInstance curModel = curCharacter;
            //检测打开的是角色界面
            if (HomePanel.Instance.GetCurHomePageType() == HomePageType.RolePage
                && roleList != null && roleList.Count > 0)
            {
                curModel = roleList[0];
            }
            Animator anim = curModel.animManager.anim;
            AnimatorStateInfo animStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            // Only an idle base layer (layer 0) triggers the show animation, so a playing
            // animation is never cut off here.
            if (animStateInfo.IsName(AnimatorNameDefine.IdleState))
            {
                //检测当前栏位没有面板显示
                if (UIManager.Instance.CurPanelType == PanelType.None)
                {
                    curModel.animManager.Show(1, null);
                }
            }
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// 切换主页
    /// </summary>
    public void ShowPage(HomePageType pageType)
    {
        if (sequence != null) sequence.Kill();
        // Hides every model before the chosen page reconfigures and reveals its own.
        for (int i = 0; i < characterCount; i++)
        {
            characterList[i].modelTran.gameObject.SetActive(false);
        }

        // The plane model is unloaded on every switch and reloaded only for the main and equipment
        // pages, so the role page shows none.
        MonoSingletonBase<EquipmentMgr>.Instance.UnLoadPlaneModel();
        switch (pageType)
        {
            case HomePageType.MainPage:
                ShowMainPage();
                MonoSingletonBase<EquipmentMgr>.Instance.LoadPlaneModel(SingletonBase<PlayerEquipData>.Instance.PlaneId, EquipPlaneModel.ShowType.MainPage);
                break;
            case HomePageType.RolePage:
                ShowRolePage();
                break;
            case HomePageType.EquipPage:
                ShowEquipPage();
                MonoSingletonBase<EquipmentMgr>.Instance.LoadPlaneModel(SingletonBase<PlayerEquipData>.Instance.PlaneId, EquipPlaneModel.ShowType.EquipPage);
                break;
        }
    }

    private void ShowCurCharacter()
    {
        curCharacter.modelTran.gameObject.SetActive(true);
    }

    private void ShowMainPage()
    {
        // SetRoleConfig also hides the model, leaving the sequence below to reveal it.
        SetRoleConfig(curCharacter, PlayerPosData.Instance.homeConfig);

        curCharacter.tranControl.SetLockState(false);
        curCharacter.tranControl.ShowWing(SingletonBase<PlayerEquipData>.Instance.WingId, true);
        curCharacter.tranControl.HideShadow();

        // Timeline: main particle at 0s, model appears at 0.3s, platform particle at 0.5s.
        sequence = DOTween.Sequence();
        sequence.AppendCallback(ShowMainPS);
        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(ShowCurCharacter);
        sequence.AppendInterval(0.2f);
        sequence.AppendCallback(MonoSingletonBase<PSController>.Instance.ShowPlatformPS);
    }

    private void ShowRolePage()
    {
        roleList.Clear();

        int i = 0;
        // i counts config slots; the current character takes slot 0 and the post-increment hands
        // slot 1 to the next model placed.
        SetRoleConfig(curCharacter, PlayerPosData.Instance.GetRoleConfig(i++));

        curCharacter.tranControl.ShowWing(0, true);
        curCharacter.tranControl.HideShadow();
        roleList.Add(curCharacter);
        for (int j = 0; j < characterCount; j++)
        {
            // Skips the current role, already in slot 0; e.g. with 4 models and current id 2 the
            // slots become model 2, 1, 3, 4.
            if (SingletonBase<PlayerData>.Instance.CurRoleId-1 == j)
                continue;

            SetRoleConfig(characterList[j], PlayerPosData.Instance.GetRoleConfig(i++));
            // Models whose id exceeds MaxCityIndex + 1 get rim materials and the rim particle;
            // e.g. with MaxCityIndex 1, ids 1 and 2 keep normal materials.
            if (characterList[j].modelId > SingletonBase<PlayerData>.Instance.MaxCityIndex + 1)
            {
                characterList[j].tranControl.SetMaterial(characterList[j].materialControl.rimMaterial, characterList[j].materialControl.rimMaterial, characterList[j].materialControl.pifengRimMaterial);
                characterList[j].tranControl.ShowRimParticle();
            }
            else
            {
                characterList[j].tranControl.SetMaterial(characterList[j].materialControl.bodyMaterial, characterList[j].materialControl.hujiaMaterial, characterList[j].materialControl.pifengMaterial);
                characterList[j].tranControl.HideRimParticle();
            }
            characterList[j].tranControl.ShowWing(0, true);
            characterList[j].tranControl.HideShadow();

            roleList.Add(characterList[j]);
        }

        sequence = DOTween.Sequence();
        showRoleIndex = 0;
        // Each pass plays the particle at slot showRoleIndex, then ShowCharacter reveals that
        // slot; gaps shrink from 0.1s to 0.06s, about 0.8s in all, and only the first five
        // roleList entries are revealed, so roleList needs at least five.
        for (int j = 0; j < 5; j++)
        {
            sequence.AppendCallback(ShowRolePS);
            sequence.AppendInterval(0.1f - j * 0.01f);

            sequence.AppendCallback(ShowCharacter);
            sequence.AppendInterval(0.1f - j * 0.01f);
        }
    }

    /// <summary>
    /// 播放主界面入场特效
    /// </summary>
    private void ShowMainPS()
    {
        // Spawned at the origin and then moved to a fixed world position and tilt.
        Transform trans = SceneParticleController.Instance.PlayParticle("ruchang", Vector3.zero, 1, null);
        trans.position = new Vector3(0, 51, 49);
        trans.eulerAngles = new Vector3(18, 0, 0);
    }

    /// <summary>
    /// 播放角色入场特效
    /// </summary>
    private void ShowRolePS()
    {
        // Reads showRoleIndex before ShowCharacter increments it, so the particle plays at the
        // slot about to be revealed.
        ShowCharacterConfigure configure = PlayerPosData.Instance.GetRoleConfig(showRoleIndex);
        SceneParticleController.Instance.PlayParticle("xuanjueseruchang", configure.pos, 0.3f, null);
    }

    /// <summary>
    /// 播放装备界面入场特效
    /// </summary>
    private void ShowEquipPS()
    {
        ShowCharacterConfigure configure = PlayerPosData.Instance.equipConfig;
        SceneParticleController.Instance.PlayParticle("xuanjueseruchang", configure.pos, 0.3f, null);
    }

    /// <summary>
    /// Each call reveals the next roleList entry and advances the shared cursor.
    /// </summary>
    public void ShowCharacter()
    {
        roleList[showRoleIndex].modelTran.gameObject.SetActive(true);
        showRoleIndex++;
    }

    private void ShowEquipPage()
    {
        SetRoleConfig(curCharacter, PlayerPosData.Instance.equipConfig);
        curCharacter.tranControl.SetLockState(false);

        curCharacter.tranControl.ShowWing(SingletonBase<PlayerEquipData>.Instance.WingId, true);
        curCharacter.tranControl.HideShadow();

        // Timeline: equipment particle at 0s, model appears at 0.1s.
        sequence = DOTween.Sequence();
        sequence.AppendCallback(ShowEquipPS);
        sequence.AppendInterval(0.1f);
        sequence.AppendCallback(ShowCurCharacter);
    }

    /// <summary>
    /// Applies a config as local position, Euler rotation and uniform scale under characterTran,
    /// e.g. scale 1.5 gives (1.5, 1.5, 1.5), then hides the model, so callers must activate it
    /// afterwards.
    /// </summary>
    private void SetRoleConfig(CharacterInstance model, ShowCharacterConfigure config)
    {
        model.modelTran.parent = characterTran;
        model.modelTran.localPosition = config.pos;
        model.modelTran.localEulerAngles = config.rotation;
        model.modelTran.localScale = Vector3.one * config.scale;
        model.modelTran.gameObject.SetActive(false);
    }
    #endregion

    #region 替换界面更换角色
    
    /// <summary>
    /// roleList slot that IEReplaceRole swaps with slot 0; stored in a field because that coroutine
    /// is started by name with no argument.
    /// </summary>
    int replaceRoleIndex;
    public void ReplaceRole(int roleIndex)
    {
        replaceRoleIndex = roleIndex;
        StartCoroutine("IEReplaceRole");
    }
    IEnumerator IEReplaceRole()
    {
        // Turns UI raycasts off for the roughly 1.9s sequence (0.2 + 1 + 0.2 + 0.5) so no clicks
        // reach the UI mid-swap.
        UIManager.Instance.SetGraphicRaycasterState(false);

        //1.播放替换动作
        Replace(0);
        yield return new WaitForSeconds(0.2f);
        PlayReplaceRoleDownEff(roleList[0].modelTran);

        Replace(replaceRoleIndex);
        yield return new WaitForSeconds(1f);

        //2.交换列表
        CharacterInstance tmpModel = roleList[0];
        roleList[0] = roleList[replaceRoleIndex];
        roleList[replaceRoleIndex] = tmpModel;

        //3.设置新主角角色
        SetRoleConfig(roleList[0], PlayerPosData.Instance.GetRoleConfig(0));
        roleList[0].modelTran.gameObject.SetActive(true);
        Turn(0);
        yield return new WaitForSeconds(0.2f);

        //4.设置被替换角色
        SetRoleConfig(roleList[replaceRoleIndex], PlayerPosData.Instance.GetRoleConfig(replaceRoleIndex));
        PlayReplaceRoleUpEff(roleList[replaceRoleIndex].modelTran);
        roleList[replaceRoleIndex].modelTran.gameObject.SetActive(true);
        Turn(replaceRoleIndex);
        PlayReplaceRoleUpEff(roleList[0].modelTran);
        yield return new WaitForSeconds(0.5f);

        UIManager.Instance.SetGraphicRaycasterState(true);
        // The guide step appears only when its flag is set and MaxCityIndex is above 0.
        if (SingletonBase<PlayerGuideData>.Instance.IsRolePageChange && SingletonBase<PlayerData>.Instance.MaxCityIndex > 0)
        {
            MonoSingletonBase<GuidePanel>.Instance.Show(GuideStep.ChangeRoleSelect);
        }
    }

    private void PlayReplaceRoleDownEff(Transform transform)
    {
        SceneParticleController.Instance.PlayParticle("tx_super_characterShow_01", transform.position, 1, null);
    }

    private void PlayReplaceRoleUpEff(Transform transform)
    {
        SceneParticleController.Instance.PlayParticle("tx_super_characterShow_02", transform.position, 1, null);
    }

    /// <summary>
    /// Plays the replace animation, then after 0.2s plays a particle at roleList[0]'s position at
    /// that moment and sinks the model to local y -20 over 0.5s.
    /// </summary>
    private void Replace(int roleIndex)
    {
        roleList[roleIndex].animManager.Replace();

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.2f);
        seq.AppendCallback(() => PlayReplaceRoleDownEff(roleList[0].modelTran));

        seq.Append(roleList[roleIndex].modelTran.DOLocalMoveY(-20, 0.5f));
    }

    private void Turn(int roleIndex)
    {
        roleList[roleIndex].animManager.Turn();
    }

    #endregion

    /// <summary>
    /// 播放入场动作
    /// </summary>
    public void Enter()
    {
        curCharacter.animManager.Enter();
    }

    /// <summary>
    /// 开始跑步
    /// </summary>
    public void StartRun()
    {
        // Moves the model from characterTran under the player with a reset local transform; it
        // stays there until a later SetRoleConfig reparents it.
        Transform curCharacterTran = curCharacter.modelTran;
        curCharacterTran.parent = PlayerController.Instance.transform;
        curCharacterTran.localPosition = Vector3.zero;
        curCharacterTran.localEulerAngles = Vector3.zero;
        curCharacterTran.localScale = Vector3.one;
        curCharacterTran.gameObject.SetActive(true);

        curCharacter.tranControl.ShowWing(SingletonBase<PlayerEquipData>.Instance.WingId, true);
        curCharacter.tranControl.ShowShadow();

        curCharacter.animManager.Run();

        HideCurRoleShowParticle();
    }
}

/// <summary>
/// Serializable so instances can be edited in the inspector; pos and rotation are local to
/// characterTran and scale is uniform, defaulting to 1.
/// </summary>
[System.Serializable]
public class ShowCharacterConfigure
{
    public Vector3 pos;
    public Vector3 rotation;
    public float scale = 1;
}
