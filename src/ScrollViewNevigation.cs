using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a vertical ScrollRect and scrolls it so that a row of its content comes into the middle
/// of the view, as far as the content allows.
/// </summary>
public class ScrollViewNevigation : MonoBehaviour
{
    public void Nevigate(RectTransform target)
    {
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        RectTransform content = scrollRect.content;
        RectTransform viewport = GetComponent<RectTransform>();
        float scrollHeight = content.sizeDelta.y - viewport.sizeDelta.y;
        if (scrollHeight <= 0)
        {
            return;
        }
        // Distance of the target below the content's top, in content space.
        float targetY = -content.InverseTransformPoint(target.position).y;
        float offset = targetY - viewport.sizeDelta.y * 0.5f;
        scrollRect.verticalNormalizedPosition = 1 - Mathf.Clamp01(offset / scrollHeight);
    }
}
