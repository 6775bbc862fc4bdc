// Stand-in for Unity's UI (UnityEngine.UI, plus UnityEngine.CanvasGroup/Canvas): plain data holders on
// behaviours. Nothing is rendered; Button.onClick can be Invoke()d, and setting Toggle.isOn to a new
// value fires onValueChanged.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultGraphicMaterial;
        [SerializeField] protected Material m_Material;
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform ?? transform.ToRect();
        public virtual Material defaultMaterial => defaultGraphicMaterial ??= new Material { name = "Default UI Material" };
        public virtual Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        /// Width the text would take: an estimate from its length, as nothing is laid out here.
        public float preferredWidth => (text?.Length ?? 0) * fontSize * 0.6f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float val;
        public float value { get => val; set => val = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : UIBehaviour
    {
        RectTransform contentRect;
        /// On a placeholder prefab the scroll view holds its content as Unity's template does (Viewport/Content).
        public RectTransform content { get => contentRect ??= gameObject.placeholder ? transform.Find("Viewport/Content").ToRect() : null; set => contentRect = value; }
        public float verticalNormalizedPosition { get; set; } = 1;
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    /// Layout is not computed here; the calls are accepted and do nothing.
    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
        public static void ForceRebuildLayoutImmediate(RectTransform rect) { }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }
}
