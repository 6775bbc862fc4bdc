/*
 * Pairs a city id with the prop count entries of that city's chest.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 某城市(MaxCityIndex + 1)宝箱各道具的数量
/// </summary>
[Serializable]
public struct TreasureAwardCity
{
    public int cityId;
    public List<TreasureAwardCount> treasureAwards;
}
