/*
 * Stores fog settings per scene type and device quality level in a ScriptableObject asset loaded
 * lazily from Resources, and returns the entry matching both keys.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FogConfigure
{
    public DeviceQualityLevel deviceQualityLevel;
    public Color fogColor;
    public float fogStart;
    public float fogEnd;
    public SceneType fogSceneType = SceneType.Null;
}

[CreateAssetMenu(fileName = "FogSettingData", menuName = "PlayerData/Create FogSettingData")]
public class FogSettingData : ScriptableObject
{
    static FogSettingData instance;
    public System.Collections.Generic.List<FogConfigure> fogList = new System.Collections.Generic.List<FogConfigure>();
    public static FogSettingData Instance
    {
        get
        {
            if (instance == null)
            {
                // A missing asset leaves instance null, so each later access retries the load.
                instance = Resources.Load<FogSettingData>("Config/FogSettingData");
            }
            return instance;
        }
    }
    
    public FogConfigure GetFogConfigure(SceneType sceneType,DeviceQualityLevel qualityLevel)
    {
        for(int i=0;i<fogList.Count;i++)
        {
            // Both fields must match, and the first matching entry wins, so duplicates later in
            // the list are never returned.
            if(fogList[i].fogSceneType == sceneType && fogList[i].deviceQualityLevel == qualityLevel)
            {
                return fogList[i];
            }
        }
        return null;
    }

	

}
