/*
 * A road piece that, after base initialization, finds its TurnEndPoint child unless one was
 * already assigned.
 */
using UnityEngine;

public class TurnRoadBase : RoadBase
{
    public Transform turnEndPointTran;

    public override void Init(int Id, int sId)
    {
        base.Init(Id, sId);
        if (turnEndPointTran == null)
        {
            turnEndPointTran = transform.Find("TurnEndPoint");
        }
    }
}
