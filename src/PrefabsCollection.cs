using UnityEngine;

/// <summary>
/// prefab收集类
/// </summary>
[ExecuteInEditMode]
public class PrefabsCollection : MonoBehaviour
{
}
