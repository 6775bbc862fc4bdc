/*
 * Progress bar whose fill rect, after the base class has sized it, is lengthened by deltaLength
 * along its orientation; for example, it gets 150 extra units of width when horizontal.
 */
using UnityEngine;

public class TaskProgressBar : ProgressBar
{
    //任务Slider进度条设置，比设计长度多150
    public float deltaLength = 150;


    public override void SetProgress(float percent)
    {
        base.SetProgress(percent);
        if (Horizontal)
        {
            progressRect.sizeDelta = new Vector2(progressRect.sizeDelta.x + deltaLength, progressRect.sizeDelta.y);
        }
        else if (Vertical)
        {
            progressRect.sizeDelta = new Vector2(progressRect.sizeDelta.x, progressRect.sizeDelta.y + deltaLength);
        }
    }
}
