/*
 * Road light obstacle whose light particle is switched on only at high quality, checked on each
 * InitData; a missing particle is skipped.
 */
using UnityEngine;

public class RoadLightObs : ObstacleBase
{
    public ParticleSystem lightPS;

    public override void InitData(int id)
    {
        base.InitData(id);
        if (lightPS != null)
            lightPS.gameObject.SetActive(SingletonBase<QualitySetting>.Instance.IsHighQuality);
    }
}
