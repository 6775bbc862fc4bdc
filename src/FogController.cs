/*
 * Switches the scene's global Unity fog to match a scene type and device quality level. It reads
 * color and start/end distances from FogSettingData, then applies them at once or tweens them over
 * three seconds with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class FogController : MonoSingletonBase<FogController>
{
    public SceneType curFogSceneType = SceneType.Null;//当前场景类型

    public override void Init()
    {
    }

    public void ChangeFog(DeviceQualityLevel level, SceneType type, bool IsAnim = false)
    {
        // SceneType.Null turns fog off and is still recorded, so a later request for any real type
        // applies its settings again.
        if (type == SceneType.Null)
        {
            RenderSettings.fog = false;
            curFogSceneType = type;
            return;
        }

        // Only the scene type is compared here, so a call with a new quality level but the same
        // type changes nothing.
        if (curFogSceneType == type)
        {
            return;
        }

        // The type is recorded and fog enabled before the lookup, so a missing configuration
        // leaves fog on with its previous values.
        curFogSceneType = type;
        RenderSettings.fog = true;

        FogConfigure fConfigure = FogSettingData.Instance.GetFogConfigure(type, level);

        if (fConfigure == null)
        {
            Debug.LogError("Doesn't has " + type.ToString() + " Configure!");
            return;
        }

        if (IsAnim)
        {
            DOTween.To(() => RenderSettings.fogColor, x => RenderSettings.fogColor = x, fConfigure.fogColor, 3f);
            DOTween.To(() => RenderSettings.fogStartDistance, x => RenderSettings.fogStartDistance = x, fConfigure.fogStart, 3f);
            DOTween.To(() => RenderSettings.fogEndDistance, x => RenderSettings.fogEndDistance = x, fConfigure.fogEnd, 3f);
        }
        else
        {
            RenderSettings.fogColor = fConfigure.fogColor;
            RenderSettings.fogStartDistance = fConfigure.fogStart;
            RenderSettings.fogEndDistance = fConfigure.fogEnd;
        }
    }
}
