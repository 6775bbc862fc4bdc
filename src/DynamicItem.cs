using UnityEngine;

/// <summary>
/// Row of a DynamicList. Setting mData renders the row through OnRenderer.
/// </summary>
public abstract class DynamicItem : MonoBehaviour
{
    private object data;
    public object mData
    {
        get { return data; }
        set
        {
            data = value;
            OnRenderer();
        }
    }

    protected virtual void OnRenderer()
    {
    }

    /// <summary>
    /// 入场动画，itemDelay 秒后开始
    /// </summary>
    public virtual void PlayShowAnim(float itemDelay = 0f)
    {
    }

    /// <summary>
    /// 入场动画前的准备（如先隐藏）
    /// </summary>
    public virtual void BeforePlayShow()
    {
    }
}
