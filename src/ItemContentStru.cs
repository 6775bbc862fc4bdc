/*
 * Plain data holder for one item: its prefab name, position, rotation, scale, extra text and
 * parent transform.
 */
using UnityEngine;

public class ItemContentStru
{
    public string itemId;
    public string prefabName;
    public Vector3 position;
    public Vector3 eulerAngles;
    public Vector3 scale;
    public string otherInfo;
    public Transform parent;
}
