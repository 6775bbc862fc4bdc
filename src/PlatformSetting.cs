/*
 * Init keeps this object across scene loads; ShowToast only writes the message to the Unity log.
 */
using UnityEngine;

/// <summary>
/// 平台相关：启动时初始化(跨场景保留)，Toast提示
/// </summary>
public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ShowToast(string msg)
    {
        Debug.Log("Toast: " + msg);
    }
}
