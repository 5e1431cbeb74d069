/*
 * Decides which levels carry a gift. A list of gaps is shuffled with a seed stored once in
 * PlayerPrefs, so the order stays the same across runs. The list becomes a table in which each gap
 * n adds n plain levels followed by one gift level, and a level looks up its entry modulo the
 * table's length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftManager : MonoBehaviour
{
    private static bool initialized = false;
    private static Dictionary<int, bool> giftDict = new Dictionary<int, bool>();
    private static int cycle = 0;

    private static void Initialize()
    {
        initialized = true;
        int seed;
        if (PlayerPrefs.HasKey("GiftSeed"))
        {
            seed = PlayerPrefs.GetInt("GiftSeed");
        }
        else
        {
            seed = UnityEngine.Random.Range(0, int.MaxValue);
            PlayerPrefs.SetInt("GiftSeed", seed);
        }
        UnityEngine.Random.InitState(seed);
        List<int> giftSchedule = new List<int>{ 5, 5, 5, 5, 6, 6, 6, 7, 7, 7, 7, 8, 8, 8, 8, 8, 9, 9, 9, 9, 9, 9, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 11, 11, 12, 13, 14};
        RandomNumbers.Mix(giftSchedule);
        // Random is reseeded from the tick count afterwards, so other random draws don't follow
        // the fixed gift seed.
        UnityEngine.Random.InitState(Environment.TickCount);
        int count = 0;
        foreach(int n in giftSchedule)
        {
            for(int i = n; i >= 0; i--)
            {
                giftDict[count++] = (i == 0);
            }
        }
        cycle = count;
    }

    /// <summary>
    /// Builds the schedule on first use; it repeats every cycle levels.
    /// </summary>
    public static bool IsLevelGift(int level)
    {
        if (!initialized)
        {
            Initialize();
        }
        // Example: a first gap of 5 makes table entries 0 to 4 plain and entry 5 a gift.
        return giftDict[level % cycle];
    }
}
