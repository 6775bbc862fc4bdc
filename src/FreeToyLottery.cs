using System;

/// <summary>
/// 玩具抽奖转盘的一格：pb is its weight, count the pieces it gives; a None type is an empty slot.
/// </summary>
[Serializable]
public class FreeToyLottery
{
    public FreeToyType freeToyType;
    public float pb;
    public int count;
    public string icon;
}
