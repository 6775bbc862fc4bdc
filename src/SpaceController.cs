/*
 * Shows the space scene for a portal. Show records the target scene type and turns the object on,
 * Hide turns it off, and StartRun hides it. While shown, OnUpdate copies the player's Z onto the
 * object so it keeps pace with the player, leaving X and Y unchanged.
 */
using UnityEngine;

/// <summary>
/// 传送门之后的太空场景：穿过传送门时按目标场景显示，跟着玩家前进
/// </summary>
public class SpaceController : MonoSingletonBase<SpaceController>
{
    public SceneType curSceneType = SceneType.Null;
    public bool isShow;

    public override void Init()
    {
    }

    public void StartRun()
    {
        Hide();
    }

    public void Show(SceneType sceneType)
    {
        curSceneType = sceneType;
        isShow = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isShow = false;
        gameObject.SetActive(false);
    }

    public void OnUpdate(float deltaTime)
    {
        if (!isShow)
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.z = PlayerController.Instance.selfTran.position.z;
        transform.position = pos;
    }
}
