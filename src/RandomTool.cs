/// <summary>
/// 随机数，走 UnityEngine.Random 以便设定种子
/// </summary>
public static class RandomTool
{
    /// <summary>
    /// [min, max)
    /// </summary>
    public static int Range(int min, int max)
    {
        // The upper bound is excluded for ints.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// [min, max]
    /// </summary>
    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 按权值抽取下标：权值乘以 precision 取整后累加，在总和内掷一次
    /// </summary>
    public static int ReturnResultIndex(float[] weights, int precision)
    {
        // Weights {0.5, 1.5} with precision 10 become {5, 15} with total 20; a roll of 3 gives
        // index 0, a roll of 7 gives index 1.
        int total = 0;
        int[] scaled = new int[weights.Length];
        for (int i = 0; i < weights.Length; i++)
        {
            // Truncation drops weights below 1/precision to zero.
            scaled[i] = (int)(weights[i] * precision);
            total += scaled[i];
        }
        if (total <= 0)
        {
            // An empty array or all-zero weights give index 0.
            return 0;
        }
        int roll = Range(0, total);
        for (int i = 0; i < scaled.Length; i++)
        {
            roll -= scaled[i];
            if (roll < 0)
            {
                return i;
            }
        }
        return scaled.Length - 1;
    }
}
