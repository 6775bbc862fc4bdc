/*
 * Records a transform's starting local position, scale, rotation and, for UI elements, anchored
 * position, so that tweens can animate away and later return to those values.
 */
using UnityEngine;

public class UITweenData
{
    public bool isInit;

    public Transform transform;
    public Vector2 oriLocalPos;
    /// <summary>
    /// Only x and y are kept; the z scale is not recorded.
    /// </summary>
    public Vector2 oriLocalScale;
    public Vector2 oriAnchorPos;
    public Vector3 LocalAngles;
    public RectTransform rtTrasform;

    public GameObject jingDuEff;
    public UITweenData(Transform tf)
    {
        transform = tf;
        oriLocalPos = new Vector2(tf.localPosition.x, tf.localPosition.y);
        oriLocalScale = new Vector2(tf.localScale.x, tf.localScale.y);
        LocalAngles = new Vector3(tf.localEulerAngles.x, tf.localEulerAngles.y, tf.localEulerAngles.z);
        rtTrasform = tf.GetComponent<RectTransform>();
        if (rtTrasform != null)
        {
            // Set only when the transform has a RectTransform; otherwise it stays at zero.
            oriAnchorPos = rtTrasform.anchoredPosition;
        }
    }
    /// <summary>
    /// Re-captures position, scale and angles from the current transform, while oriAnchorPos keeps
    /// its constructor value.
    /// </summary>
    public void UpdateData()
    {
        var tf = transform;
        oriLocalPos = new Vector2(tf.localPosition.x, tf.localPosition.y);
        oriLocalScale = new Vector2(tf.localScale.x, tf.localScale.y);
        LocalAngles = new Vector3(tf.localEulerAngles.x, tf.localEulerAngles.y, tf.localEulerAngles.z);
    }


    /// <summary>
    /// The getters return copies built from the stored snapshot.
    /// </summary>
    public Vector2 GetOriPos()
    {
        return new Vector2(oriLocalPos.x, oriLocalPos.y );

    }

    public Vector2 GetOriScale()
    {
        return new Vector2( oriLocalScale.x, oriLocalScale.y);
    }

    public Vector2 GetOriAnchorPos()
    {
        return new Vector2(oriAnchorPos.x, oriAnchorPos.y);
    }

    public void ResetPos()
    {
        // The Vector2 converts to a Vector3 with z set to 0, so any z offset is dropped.
        transform.localPosition = new Vector2(oriLocalPos.x, oriLocalPos.y);
    }
}
