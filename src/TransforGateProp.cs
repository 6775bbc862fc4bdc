/*
 * Scene-switch portal: InitData picks the destination, which is City when leaving the sky city and
 * otherwise a scene from TurnDoorManager with false. It builds the effect name from the current
 * and target scenes and spawns that effect from the particle pool as a child with position,
 * rotation and scale reset. GetItem only defers to GateProp.
 */
using UnityEngine;

/// <summary>
/// 场景切换传送门
/// </summary>
public class TransforGateProp : GateProp
{
    public override void InitData(int id)
    {
        base.InitData(id);
        if(SingletonBase<GameData>.Instance.CurRunSceneType == SceneType.SkyCity)
        {
            sceneType = SceneType.City;
        }
        else
        {
            sceneType = SingletonBase<TurnDoorManager>.Instance.GetSceneType(false);
        }
        psName = GetDoorName();
        psTran = particlePool.Spawn(psName, transform);
        psTran.localPosition = Vector3.zero;
        psTran.localEulerAngles = Vector3.zero;
        psTran.localScale = Vector3.one;
    }
    public override void GetItem()
    {
        base.GetItem();
    }

    public override string GetDoorName()
    {
        // Slots are a box prefix, the current scene number and a suffix. From a city with enum
        // value 0, an equipment-box sky gate gives Effect_chuangsongmen_san_zbbx_c1_sky and a city
        // gate gives Effect_chuangsongmen_san_c1_c1.
        string str = "Effect_chuangsongmen_san_{0}c{1}_{2}";
        switch (SingletonBase<GameData>.Instance.CurRunSceneType)
        {
            case SceneType.City:
            case SceneType.City2:
            case SceneType.City3:
            case SceneType.City4:
            case SceneType.City5:
                if(sceneType==SceneType.SkyCity)
                {
                    if (SingletonBase<GameData>.Instance.SkyTreasureType == TreasureType.EquipBox)
                    {
                        str = string.Format(str, "zbbx_",
                  (int)SingletonBase<GameData>.Instance.CurRunSceneType + 1, "sky");
                    }
                    else
                    {
                        str = string.Format(str, "jxbx_",
                  (int)SingletonBase<GameData>.Instance.CurRunSceneType + 1, "sky");
                    }
                    
                }
                else
                {
                    str = string.Format(str, string.Empty,
                   (int)SingletonBase<GameData>.Instance.CurRunSceneType + 1, "c1");
                }
                
                break;
            // Fixed name, matching the City destination that InitData picks when the current scene
            // is the sky city.
            case SceneType.SkyCity:
                str =  "Effect_chuangsongmen_san_sky_c1";
                break;
        }
        return str;
    }
}
