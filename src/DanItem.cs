/*
 * Fills one tier row from DanData for the given index. It loads that tier's sprite from the UI
 * atlas, resizes the image to the sprite, and writes the tier's name and score as text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DanItem : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI scoreText;
    public Image iconImage;

    public void Init(int index)
    {
        string iconName = SingletonBase<DanData>.Instance.GetSpriteName(index);
        iconImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        // SetNativeSize uses the sprite just assigned, so it must come after the sprite line.
        iconImage.SetNativeSize();
        nameText.text = SingletonBase<DanData>.Instance.GetName(index);
        scoreText.text = SingletonBase<DanData>.Instance.GetScore(index).ToString();
    }
}
