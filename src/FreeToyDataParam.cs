/*
 * Plain data holder for a draw count, an accumulated wheel-play count and a progress value per
 * FreeToyType.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class FreeToyDataParam
{
    public int drawCount;
    public int wheelPlay_Accumulate;
    public Dictionary<FreeToyType, int> toyProgressDic = new Dictionary<FreeToyType, int>();
}
