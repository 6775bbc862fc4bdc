using UnityEngine;

/// <summary>
/// Progress fill that sizes progressRect along one axis: length * percent, where percent is a
/// fraction (0.5 is half). The other axis keeps its size.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public RectTransform progressRect;
    public float length = 100;
    public bool Horizontal = true;
    public bool Vertical = false;

    private float curProgress;

    public virtual void SetProgress(float percent)
    {
        curProgress = percent;
        if (Horizontal)
        {
            progressRect.sizeDelta = new Vector2(length * percent, progressRect.sizeDelta.y);
        }
        else if (Vertical)
        {
            progressRect.sizeDelta = new Vector2(progressRect.sizeDelta.x, length * percent);
        }
    }

    public float GetCurProgress()
    {
        return curProgress;
    }
}
