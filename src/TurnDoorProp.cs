/*
 * Instant city-switch door: InitData asks TurnDoorManager for a destination, maps City5 to City4,
 * and hides the door when the result is Null. Otherwise it spawns the effect named by GetDoorName
 * from the particle pool as a child with its transform reset. GetItem defers to GateProp.
 */
using UnityEngine;

/// <summary>
/// 瞬间切换城市
/// </summary>
public class TurnDoorProp : GateProp
{
    public override void InitData(int id)
    {
        base.InitData(id);
        sceneType = SingletonBase<TurnDoorManager>.Instance.GetSceneType(true);
        // Runs before the Null check, so City5 is never this door's destination.
        if (sceneType == SceneType.City5)
            sceneType = SceneType.City4;
        if (sceneType == SceneType.Null)
        {
            // Deactivating and returning early means no particle is spawned for this door.
            gameObject.SetActive(false);
            return;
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
        string str = "Effect_chuangsongmen_dan_c{0}_c{1}";
        switch (sceneType)
        {
            case SceneType.City:
            case SceneType.City2:
            case SceneType.City3:
            case SceneType.City4:
            case SceneType.City5:
                // The first slot is always 1 and the second is the target's enum value plus one,
                // so a target with value 3 gives Effect_chuangsongmen_dan_c1_c4.
                str = string.Format(str, 1, (int)sceneType + 1);
                break;
            case SceneType.SkyCity:
                if (SingletonBase<GameData>.Instance.SkyTreasureType == TreasureType.EquipBox)
                {
                    str = "Effect_chuangsongmen_dan_zbbx_c1_sky";
                }
                else
                {
                    str = "Effect_chuangsongmen_dan_jxbx_c1_sky";
                }
                break;
        }
        return str;
    }
}
