/*
 * Initialises platform settings at launch, then after a 0.8-second wait loads the scene named
 * GameScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏开始场景
/// </summary>
public class StartScene : MonoBehaviour
{
    private void Start()
    {
        PlatformSetting.Instance.Init();
        StartCoroutine(nameof(IELoadScene));
    }

    IEnumerator IELoadScene()
    {        
        yield return new WaitForSeconds(0.8f);
        SceneManager.LoadScene("GameScene");
    }
}
