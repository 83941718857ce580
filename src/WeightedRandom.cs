using System;

public static class WeightedRandom 
{
    /// <summary>
    /// Turns weights into cumulative shares ending near 1. Weights {1,3} give {0.25,1.0}.
    /// </summary>
    public static float[] CalcLookups(float[] weights)
    {
        float sum = 0;
        for (int i=0; i<weights.Length; i++)
        {
            sum += weights[i];
        }
        float[] lookups = new float[weights.Length];
        for (int i=0; i<weights.Length; i++)
        {
            lookups[i] = (weights[i] / sum) + ( i==0?0:lookups[i-1] );
        }
        return lookups;
    }

    /// <summary>
    /// Finds the index whose cumulative range holds needle, so lookups must be ascending. With
    /// {0.25,1.0} a needle of 0.6 gives 1.
    /// </summary>
    private static int binary_search(float needle, float[] lookups)
    {
        int high = lookups.Length - 1;
        int low = 0;
        int mid=0;

        if (lookups.Length < 2)
            return 0; //if length is 0 or just 1, we are at the first element

        while (low < high)
        {
            mid = (high + low) / 2;
            if (lookups[mid] < needle)
                low = mid + 1;
            else if (lookups[mid] > needle)
                high = mid - 1;
            else
                return mid;
        }

        if (low != high)
            return mid;


        // Here low equals high. A needle past lookups[low] belongs to the next range.
        return lookups[low] >= needle ? low : low + 1;
    }

    /// <summary>
    ///   Returns a random index depending on the weights contained in the weights array
    /// </summary>
    /// <param name = "weights">
    ///   Index should be chosen with the probability proportional to their values.
    /// </param>
    public static int RandomW(float[] weights)
    {
        weights = CalcLookups(weights);

        if (weights.Length > 0)
            return binary_search(UnityEngine.Random.value, weights);

        return -1;//empty list

    }

    /// <summary>
    ///   Use this when you want to call the function A LOT of times, but don't want to recalculate the lookups every time
    /// </summary>
    /// <param name = "lookups">
    ///   lookups array should contain cumulative probabilities using CalcLookups
    /// </param>
    public static int PrecalculatedRandomW(float[] lookups)
    {
        if (lookups.Length > 0)
            return binary_search(UnityEngine.Random.value, lookups);

        return -1;//empty list
    }

   

}
