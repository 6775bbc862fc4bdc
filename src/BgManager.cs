/// <summary>
/// 背景：主界面背景和关卡背景(按场景类型)的切换
/// </summary>
public class BgManager : MonoSingletonBase<BgManager>
{
    public SceneType curSceneType = SceneType.Null;
    /// <summary>
    /// 显示的是关卡背景
    /// </summary>
    public bool isShowGame;

    public override void Init()
    {
    }

    /// <summary>
    /// ShowUI leaves curSceneType as it is, so it still names the last level's background after
    /// switching back.
    /// </summary>
    public void ShowGame(SceneType sceneType)
    {
        curSceneType = sceneType;
        isShowGame = true;
    }

    public void ShowUI()
    {
        isShowGame = false;
    }
}
