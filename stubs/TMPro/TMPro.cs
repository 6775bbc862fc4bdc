// Stand-in for TextMesh Pro (TMPro, outside code): TMP_Text/TextMeshProUGUI as plain text holders on the
// UI Graphic stand-in. Nothing is rendered.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        Material fontMat;
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public Material fontMaterial { get => fontMat ??= new Material { name = "TMP Font Material" }; set => fontMat = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
