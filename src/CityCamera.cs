/// <summary>
/// 城市(主界面)相机，跑酷时隐藏
/// </summary>
public class CityCamera : MonoSingletonBase<CityCamera>
{
    public override void Init()
    {
    }

    /// <summary>
    /// Toggles the camera's whole GameObject, including its children and other components.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
