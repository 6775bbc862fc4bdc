using UnityEngine;
using PathologicalGames;

/// <summary>
/// 道路的附加信息：把环境(道路两边的场景)挂到道路的EnvironmentGroup下，
/// 回收道路时CreateSectionManager再把它放回道路池
/// </summary>
public class ItemOtherInfo : MonoSingletonBase<ItemOtherInfo>
{
    public override void Init()
    {
    }

    public void SetOtherInfoWithEnvironment(Transform roadTran, string environmentName)
    {
        Transform environmentGroup = roadTran.Find("EnvironmentGroup");
        if (environmentGroup == null || string.IsNullOrEmpty(environmentName))
        {
            return;
        }
        Transform environmentTran = PoolManager.Pools["RoadPool"].Spawn(environmentName, environmentGroup);
        environmentTran.localPosition = Vector3.zero;
        environmentTran.localEulerAngles = Vector3.zero;
        environmentTran.localScale = Vector3.one;
        environmentTran.gameObject.SetActive(true);
    }
}
