using System;
using System.Collections.Generic;

/// <summary>
/// 宝箱奖励组合：pb is the weight of this combination.
/// </summary>
[Serializable]
public class TreasureAward
{
    public float pb;
    public List<PropType> propTypes;
}
