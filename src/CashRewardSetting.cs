/*
 * Serializable records pairing a prop type with reward display data, or with a lottery float pb.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CashReward
{
    public PropType propType;
    public string name;
    public int count;
    public string iconName;
    public string titleName;
}

[System.Serializable]
public class CashRewardLottery
{
    public PropType propType;
    public float pb;
}
