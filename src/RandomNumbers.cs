using System.Collections.Generic;
using UnityEngine;

public class RandomNumbers {
    
    /// <summary>
    /// Gives the numbers 1..max in shuffled order; for max of 0 or less the list is empty.
    /// </summary>
    public static List<int> RandomList(int max)
    {
        List<int> result = new List<int>();
        for (int i = 1; i <= max; i++)
        {
            result.Add(i);
        }

        while (max > 1)
        {
            max--;
            // The upper bound of int Random.Range is exclusive, so k runs from 0 to max and an
            // element can stay where it is.
            int k = Random.Range(0, max + 1);
            int value = result[k];
            result[k] = result[max];
            result[max] = value;
        }
        return result;
    }

    /// <summary>
    /// Shuffles the list in place with the same swap loop as RandomList.
    /// </summary>
    public static void Mix<T>(List<T> list)
    {
        int max = list.Count;
        while (max > 1)
        {
            max--;
            int k = Random.Range(0, max + 1);
            T value = list[k];
            list[k] = list[max];
            list[max] = value;
        }
    }
}
