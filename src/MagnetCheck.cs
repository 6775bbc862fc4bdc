/*
 * Trigger volume that makes coin items react to the magnet; SetType switches the BoxCollider
 * between two configured center and size pairs.
 */
using UnityEngine;

/// <summary>
/// 磁铁
/// </summary>
public class MagnetCheck : MonoBehaviour
{
    public Vector3 bigCenter;
    public Vector3 bigSize;
    public Vector3 normalCenter;
    public Vector3 normalSize;
    public MType mType = MType.Normal;

    public enum MType
    {
        Big,
        Normal,
    }

    public void SetType(MType type)
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        if (type == MType.Big)
        {
            collider.center = bigCenter;
            collider.size = bigSize;
        }
        else if (type == MType.Normal)
        {
            collider.center = normalCenter;
            collider.size = normalSize;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ItemProp"))
        {
            // The CoinProp is looked up on the parent of the tagged collider; tagged props without
            // one are ignored.
            CoinProp coin = col.transform.parent.GetComponent<CoinProp>();
            if (coin != null)
            {
                coin.Magnet();
            }            
        }
    }
}
