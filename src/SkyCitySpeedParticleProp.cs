/*
 * Prop whose only setup is the base InitData.
 */
using UnityEngine;
/// <summary>
/// 从速度奖励道具中拆分出来
/// </summary>
public class SkyCitySpeedParticleProp : PropBase
{
    public override void InitData(int id)
    {
        base.InitData(id);
    }
}
