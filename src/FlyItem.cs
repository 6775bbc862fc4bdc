/*
 * Shows a prop's icon by looking up its icon name in PropTypeData and loading that sprite from the
 * UI atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FlyItem : MonoBehaviour
{
	public Image itemIcon;
	/// <summary>
	/// The enum overload casts to int, so both overloads give the same sprite for the same id.
	/// </summary>
	public void SetIcon(PropType propType)
	{
		var iconName = SingletonBase<PropTypeData>.Instance.GetIconName((int)propType);
		itemIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
	}

	public void SetIcon(int propId)
	{
		var iconName = SingletonBase<PropTypeData>.Instance.GetIconName(propId);
		itemIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
	}
}
