/*
 * Pushes the world-bend parameters to global shader properties and switches scene-specific shader
 * keywords. ChangeCurve and SetHomeCurve pick a CurveConfigure; ChangeToStright flattens the bend.
 * When animated, a DOTween tween moves curveOffset, and Update pushes the values every frame while
 * isCurveChange is set, unless the game is paused or the player is in delayed death. Calls that
 * are not animated push the values once, immediately.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Surrogates;

[ExecuteInEditMode]
public class SceneCurveController : MonoSingletonBase<SceneCurveController>
{
    public bool turnOnCurve;
    public Vector4 curveOffset = Vector4.zero;
    public float curveDistance = 1000;

    private bool isCurveChange;
    private SceneType curSceneType = SceneType.Null;

    public override void Init()
    {
        Shader.SetGlobalFloat("_TurnOnFog", 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Values are only pushed while a tween is running; outside a tween, SetCurveData is called
        // directly by the non-animated paths.
        if (isCurveChange && !SingletonBase<GameData>.Instance.IsPause && !PlayerController.Instance.playerMoveController.isDelayDead)
        {
            SetCurveData();
        }
    }

    private void SetCurveData()
    {
        Shader.SetGlobalFloat("_TurnOnCurve", turnOnCurve ? 1 : 0);
        Shader.SetGlobalVector("_UVOffset", curveOffset);
        Shader.SetGlobalFloat("_Dist", curveDistance);
        // Only SkyCity turns on the CUT_ON and VFOG_ON keywords, using the High-quality fog colour
        // for that scene; every other scene type turns both off.
        if (curSceneType == SceneType.SkyCity)
        {
            Shader.EnableKeyword("CUT_ON");
            Shader.SetGlobalFloat("_CutWidth", 3.3f);

            Shader.EnableKeyword("VFOG_ON");
            Shader.SetGlobalColor("_FogColor", FogSettingData.Instance.GetFogConfigure(curSceneType, DeviceQualityLevel.High).fogColor);
            Shader.SetGlobalFloat("_FogStart", -10.0f);
            Shader.SetGlobalFloat("_FogEnd", 0.0f);
        }
        else
        {
            Shader.DisableKeyword("CUT_ON");

            Shader.DisableKeyword("VFOG_ON");
        }
    }

    public void SetHomeCurve()
    {
        // Resets the scene type to Null, so a following ChangeCurve to any real scene is not
        // skipped as a repeat.
        curSceneType = SceneType.Null;
        CurveConfigure conf = SceneCurveData.Instance.homeCurveConfig;
        curveDistance = conf.curveDistance;
        ChangeToCurve(conf,false);
    }

    public void ChangeCurve(SceneType sceneType,bool isAnim = true)
    {
        if (sceneType == curSceneType)
        {
            return;
        }
        // The scene type is stored before the config lookup, so after a missing config, another
        // call with the same type returns at the first check.
        curSceneType = sceneType;
        CurveConfigure conf = SceneCurveData.Instance.GetSceneCurveConfig(curSceneType);
        if (conf == null)
        {
            Debug.LogError("你没配置这个场景的弯曲效果啊 ： " + sceneType.ToString());
            return;
        }
        curveDistance = conf.curveDistance;
        ChangeToCurve(conf, isAnim);
    }

    public void ChangeToStright(bool isAnim = true)
    {
        curSceneType = SceneType.Null;
        if (isAnim)
        {
            isCurveChange = true;
            // Bending stays on while the offset tweens to zero over 3 seconds, and is turned off
            // only when the tween completes.
            turnOnCurve = true;
            // The getter and setter convert between Vector4 and DOTween's Vector4Wrapper; both
            // animated paths tag their tween with the id ChangeCurve.
            DOTween.To(() => (Vector4Wrapper)curveOffset, delegate (Vector4Wrapper x) { curveOffset = x; }, Vector4.zero, 3).SetId("ChangeCurve").OnComplete(() =>
            {
                isCurveChange = false;
                turnOnCurve = false;
            });
        }
        else
        {
            isCurveChange = false;
            turnOnCurve = false;
            SetCurveData();
        }
    }

    private void ChangeToCurve(CurveConfigure conf,bool isAnim = true)
    {
        turnOnCurve = true;
        if (isAnim)
        {
            isCurveChange = true;
            DOTween.To(() => (Vector4Wrapper)curveOffset, delegate (Vector4Wrapper x) { curveOffset = x; }, conf.curveOffset, conf.changeTime).SetId("ChangeCurve").OnComplete(() =>
            {
                isCurveChange = false;
            });
        }
        else
        {
            curveOffset = conf.curveOffset;
            SetCurveData();
        }
    }
}
