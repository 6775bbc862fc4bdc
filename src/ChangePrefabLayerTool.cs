using UnityEngine;

//修改预制物层级工具
[ExecuteInEditMode]
public class ChangePrefabLayerTool : MonoBehaviour
{
}
