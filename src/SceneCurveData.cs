using UnityEngine;
using System.Collections.Generic;

//场景弯曲数据
public class SceneCurveData : ScriptableObject
{
    /// <summary>
    /// Asset cached after the first successful load by Instance.
    /// </summary>
    private static SceneCurveData _instance;

    [Header("主页场景弯曲度")][Space(5)]
    public CurveConfigure homeCurveConfig;
    [Header("游戏场景弯曲度")][Space(5)]

    public List<CurveConfigure> sceneCurveConfigList = new List<CurveConfigure>();

    public static SceneCurveData Instance
    {
        get
        {
            // If no asset exists at that Resources path, the load gives null and later calls try
            // again.
            if(_instance == null)
            {
                _instance = Resources.Load<SceneCurveData>("Config/Scene Curve Data");
            }

            return _instance;
        }
    }

    /// <summary>
    /// Scans the list in order and returns the first config whose scene type matches, so later
    /// duplicates are ignored; returns null when none match.
    /// </summary>
    public CurveConfigure GetSceneCurveConfig(SceneType sceneType)
    {
        for (int i = 0; i < sceneCurveConfigList.Count; i++)
        {
            if (sceneCurveConfigList[i].sceneType == sceneType)
                return sceneCurveConfigList[i];
        }
        return null;
    }
}

//曲率参数
[System.Serializable]
public class CurveConfigure
{
    [Header("弯曲变化时间")]
    public float changeTime;

    [Header("场景类型")]
    public SceneType sceneType = SceneType.Null;
    [Header("弯曲值")]
    public Vector4 curveOffset = Vector4.zero;
    [Header("弯曲距离")]
    public float curveDistance = 1000;
}
