/*
 * Draws one tab of a bottom navigation bar. Init stores the tab's slot, and SetState compares that
 * slot with the selected page index. From that it picks the highlighted or dimmed sprites, the
 * offsets and whether the caption shows, and it plays a short vertical bounce on the selected tab.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottomItem : MonoBehaviour {
    public Image btnImage;
    public Image iconImage;
    public GameObject btnText;

    private int index;
    /// <summary>
    /// Indexed by the slot given to Init, so a slot outside 0 to 4 makes SetState throw.
    /// </summary>
    private List<string> iconList = new List<string>() {
        "icon-chengjiu",
        "icon-cj",
        "icon-zy",
        "icon-js",
        "icon-zb",
    };
    public void Init(int index) {
        this.index = index;
    }

    public void SetState(int pageIndex) {
        bool isOn = index == pageIndex;
        string btnName = isOn ? "btn-dl-h" : "btn-dl-l";
        btnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, btnName);
        btnImage.SetNativeSize();
        string iconName = iconList[index];
        // Dimmed icons use the same sprite name with "2" appended, e.g. "icon-zy" becomes
        // "icon-zy2".
        if (!isOn) { iconName += "2"; }
        iconImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        iconImage.SetNativeSize();
        float posY = isOn ? 8 : 0;
        btnImage.rectTransform.anchoredPosition = new Vector2(0, posY);
        posY = isOn ? 64 : 0;
        iconImage.rectTransform.anchoredPosition = new Vector3(0, posY);
        // Copies the button's size to this item so the parent layout sizes the tab by its current
        // sprite.
        GetComponent<RectTransform>().sizeDelta = btnImage.GetComponent<RectTransform>().sizeDelta;
        btnText.SetActive(isOn);

        if (isOn) {
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOScaleY(1.15f, 0.15f).SetEase(Ease.InQuad));
            seq.Append(transform.DOScaleY(1, 0.15f).SetEase(Ease.OutQuad));
        }
    }
}
