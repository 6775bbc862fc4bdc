/*
 * Stores one light color, position and rotation per scene type in a ScriptableObject asset loaded
 * lazily from Resources, which LightController reads and applies.
 */
using UnityEngine;

[System.Serializable]
public class LightConfigure
{
    public SceneType sceneType;
    public Color lightColor;
    public Vector3 lightPos;
    public Vector3 lightRot;
}

[CreateAssetMenu(fileName = "LightSettingData", menuName = "PlayerData/Create LightSettingData")]
public class LightSettingData : ScriptableObject
{
    static LightSettingData instance;
    public System.Collections.Generic.List<LightConfigure> lightList = new System.Collections.Generic.List<LightConfigure>();
    public static LightSettingData Instance
    {
        get
        {
            if (instance == null)
            {
                // A missing asset leaves instance null, so each later access retries the load.
                instance = Resources.Load<LightSettingData>("Config/LightSettingData");
            }
            return instance;
        }
    }
    
    public LightConfigure GetLightConfigure(SceneType sceneType)
    {
        for(int i=0;i<lightList.Count;i++)
        {
            // The first match wins and later duplicates are ignored; a null result means no entry
            // exists for that scene type.
            if(lightList[i].sceneType == sceneType)
            {
                return lightList[i];
            }
        }
        return null;
    }

	

}
