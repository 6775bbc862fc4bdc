/// <summary>
/// Picking this up switches player input to the multi-lane model; nothing else happens.
/// </summary>
public class LaneProp : PropBase
{
    /// <summary>
    /// 获取道具，切换为多车道输入
    /// </summary>
    public override void GetItem()
    {
        PlayerController.Instance.playerInputController.SetInputModel(PlayerInputControllor.InputLaneModel.MultiLane);
    }
}
