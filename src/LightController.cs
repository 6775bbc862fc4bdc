/*
 * Applies the color, position and rotation stored for a scene type to this object's Light and
 * transform.
 */
using UnityEngine;

public class LightController : MonoSingletonBase<LightController>
{
	private Light light;
	public override void Init()
	{
		light = GetComponent<Light>();
	}
	public void ChangeLight(SceneType sceneType)
	{
		LightConfigure config = LightSettingData.Instance.GetLightConfigure(sceneType);
		// With no entry, the light and transform are left unchanged.
		if(config == null)
		{
			return;
		}
		light.color = config.lightColor;
		transform.position = config.lightPos;
		transform.eulerAngles = config.lightRot;
	}

}
