using Newtonsoft.Json;
using System.Collections.Generic;
using System;

/// <summary>
/// 转盘奖励城市
/// </summary>
[Serializable]
public class TurnTableAwardCity
{
    //城市Id
    public int cityId;

    //根据城市id from 0 - n
    public List<TurnTableAward> turnTableAwards;
}
