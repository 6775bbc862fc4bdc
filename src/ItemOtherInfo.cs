/*
 * Spawns a named environment from the "RoadPool" pool under a road's EnvironmentGroup child and
 * resets its local transform. It then gives every RoadBase on the environment the road's roadId
 * and sectionId, so the environment's own checks report as that road.
 */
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
        // A road without an EnvironmentGroup child, or a null or empty name, gets no environment.
        if (environmentGroup == null || string.IsNullOrEmpty(environmentName))
        {
            return;
        }
        Transform environmentTran = PoolManager.Pools["RoadPool"].Spawn(environmentName, environmentGroup);
        environmentTran.localPosition = Vector3.zero;
        environmentTran.localEulerAngles = Vector3.zero;
        environmentTran.localScale = Vector3.one;
        environmentTran.gameObject.SetActive(true);
        // 天空城的环境就是道路预制体S_Road1本身：它的进出检测框代表所挂的道路，用同样的id
        foreach (RoadBase environmentRoad in environmentTran.GetComponents<RoadBase>())
        {
            RoadBase road = roadTran.GetComponent<RoadBase>();
            environmentRoad.Init(road.roadId, road.sectionId);
        }
    }
}
