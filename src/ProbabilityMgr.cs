/*
 * Picks a random index with a chance proportional to the weight stored at that index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ProbabilityMgr
{
    //传入几率的数组，返回满足概率的下标
    //比如enemy 有 monster1;monster2;monster3;monster4
    //这里AI的三项属性，自杀式、远程、边缘型，概率分别是30%，20%，50%
    //那么调用：new int[]{3,2,5},这个函数将可能返回0,1,2  分别对应第一，二，三种情况，概率与传入一致
    public static int GetRand(List<float> probs)
    {
        // probs是你预先给的概率
        float total = 0;

        for (int i = 0; i < probs.Count; i++)
        {
            // 求和
            total += probs[i];
        }
        // Random.value lies in [0,1], so the point lies in [0,total]; for weights {3,2,5} and
        // value 0.45 the point is 4.5, which is not below 3, drops to 1.5, and 1.5 < 2 returns
        // index 1.
        float randomPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < probs.Count; i++)
        {
            if (randomPoint < probs[i])
            {
                // 等于1属于第一块区域
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        // When Random.value is exactly 1 the point equals total and passes every check, so it
        // lands here on the last index.
        return (probs.Count - 1);
    }
    public static int GetRand(List<int> probs)
    {
        // probs是你预先给的概率
        int total = 0;

        for (int i = 0; i < probs.Count; i++)
        {
            // 求和
            total += probs[i];
        }
        // Same walk as the float version, with integer weights converted to float during the
        // comparison.
        float randomPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < probs.Count; i++)
        {
            if (randomPoint < probs[i])
            {
                // 等于1属于第一块区域
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        return 0;
    }
}
