/*
 * Shows progress by resizing a RectTransform's width.
 */
using UnityEngine;

public class MaskProgressBar : MonoBehaviour
{

    public RectTransform progressRect;

    public float length = 100;
    public void SetProgress(float percent)
    {
        // Percent acts as a fraction: 0.5 with length 100 gives width 50.
        progressRect.sizeDelta = new Vector2(length * percent, 42);
    }

}
