/*
 * One wheel slot: the prop it grants, how many, its weight in the draw, and its label text and
 * colour. The copy constructor duplicates all five fields.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

/// <summary>
/// 转盘奖励
/// </summary>
[Serializable]
public class TurnTableAward
{
    public PropType propType;

    public int count;

    public float pb;         //概率

    public string desc;       //描述

    public Color descColor;   //奖品类型颜色

    public TurnTableAward(TurnTableAward turnTableAward)
    {
        this.propType = turnTableAward.propType;
        this.count = turnTableAward.count;
        this.pb = turnTableAward.pb;
        this.desc = turnTableAward.desc;
        this.descColor = turnTableAward.descColor;
    }
}
