/*
 * Plays a looping swipe hint. Show starts a coroutine that shifts alpha values across imageList
 * every 0.3 seconds. It also starts a DOTween sequence that resets the finger to startPoint,
 * waits, slides it maxValue units along the chosen axis over one second, then pauses. While the
 * finger moves, the progress image fill follows the distance covered, and Hide stops both loops.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FingerProgress : MonoBehaviour
{

    private WaitForSeconds waitForSeconds;

    private Color color;
    public Image progressImage;
    public Transform fingerTran;


    public Vector3 startPoint;
    /// <summary>
    /// 多少距离算完成
    /// </summary>
    public int maxValue;

    private Vector3 endPoint;
    /// <summary>
    /// 滑动方向
    /// </summary>
    public FingerDirection direction;
    /// <summary>
    /// 起始值
    /// </summary>
    private float startValue;
    /// <summary>
    /// 当前值
    /// </summary>
    private float curValue;

    /// <summary>
    /// 动画序列
    /// </summary>
    private Sequence sequence;

    public List<Image> imageList = new List<Image>();
    /// <summary>
    /// Rotated one step per tick, so after the first tick the order is 0.6, 0.25, 1 and the
    /// brightest alpha shifts to the next image.
    /// </summary>
    private List<Color> colorList = new List<Color>()
    {
        Color.white,
        new Color(1, 1, 1, 0.6f),
        new Color(1, 1, 1, 0.25f),
    };

    public void Show()
    {
        waitForSeconds = new WaitForSeconds(0.3f);
        StartCoroutine("IEChangeAlpha");
        startValue = GetStartValue();
        endPoint = GetEndPoint();
        sequence = DOTween.Sequence();
        // InitData runs first on every loop, so each pass restarts from an empty fill at
        // startPoint.
        sequence.AppendCallback(InitData)
        .AppendInterval(0.2f)
        .Append(fingerTran.DOLocalMove(endPoint, 1).OnUpdate(OnUpdate))
        .AppendInterval(0.5f)
        .SetLoops(int.MaxValue);
    }

    IEnumerator IEChangeAlpha()
    {
        while (true)
        {
            for (int i = 0; i < imageList.Count; i++)
            {
                imageList[i].color = colorList[i];
            }
            yield return waitForSeconds;
            color = colorList[0];
            colorList.RemoveAt(0);
            colorList.Add(color);
        }
    }

    private void InitData()
    {
        progressImage.fillAmount = 0;
        fingerTran.localPosition = startPoint;
    }

    /// <summary>
    /// Reads only the axis component matching direction, the same axis GetFingerValue reads.
    /// </summary>
    private float GetStartValue()
    {
        if (direction == FingerDirection.Horizontal)
        {
            return startPoint.x;
        }
        return startPoint.y;
    }

    private Vector3 GetEndPoint()
    {
        if (direction == FingerDirection.Horizontal)
        {
            return startPoint + new Vector3(maxValue, 0);
        }
        return startPoint + new Vector3(0, maxValue);
    }

    private float GetFingerValue()
    {
        if (direction == FingerDirection.Horizontal)
        {
            return fingerTran.localPosition.x;
        }
        return fingerTran.localPosition.y;
    }

    /// <summary>
    /// Example: startValue 0, maxValue 200, finger x at 50 gives fill 0.25; Abs lets a negative
    /// maxValue move the other way.
    /// </summary>
    private void OnUpdate()
    {
        curValue = GetFingerValue();
        progressImage.fillAmount = Mathf.Abs(curValue - startValue) / Mathf.Abs(maxValue);
    }

    /// <summary>
    /// Must follow Show, since sequence is only created there.
    /// </summary>
    public void Hide()
    {
        StopCoroutine("IEChangeAlpha");
        sequence.Kill();
    }

}
