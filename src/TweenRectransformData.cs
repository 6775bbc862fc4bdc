/*
 * Captures a RectTransform's position, local position, scale and rotation as plain values at
 * construction, so later tweens can move or scale relative to that starting state.
 */
using UnityEngine;
using DG.Tweening;

public class TweenRectransformData
{
    public Vector3 position;
    public Vector3 localPosition;
    public Vector3 localScale;
    public Quaternion localRotation;

    public TweenRectransformData(RectTransform rt)
    {
        position = new Vector3(rt.position.x, rt.position.y, rt.position.z);
        localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y, rt.localPosition.z);
        localScale = new Vector3(rt.localScale.x, rt.localScale.y, rt.localScale.z);
        localRotation = new Quaternion(rt.rotation.x, rt.rotation.y, rt.rotation.z, rt.rotation.w);
    }
}
