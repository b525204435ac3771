/*
 * Random picks from UnityEngine.Random. IsPercentage draws an int from 0 to 99, so 30 hits 30 of
 * the 100 values, 0 never hits and 100 or more always hits.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 概率计算工具
/// </summary>
public static class CountTool
{
    /// <summary>
    /// 按百分比概率判断是否命中
    /// </summary>
    public static bool IsPercentage(int percentage)
    {
        return Random.Range(0, 100) < percentage;
    }

    /// <summary>
    /// 按权重随机一个下标（权重都为0时为-1）
    /// </summary>
    public static int GetRandomWeightedIndex(float[] weights)
    {
        float random = Random.Range(0f, weights.Sum());
        int index = -1;
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] <= 0) continue;
            index = i;
            // Example: weights 1, 0, 3 with random 2.5 pass index 0 (2.5 - 1 = 1.5), skip the zero
            // and stop at 2. index keeps the last positive weight when rounding lets random run
            // past the end.
            if (random <= weights[i]) break;
            random -= weights[i];
        }
        return index;
    }
}
