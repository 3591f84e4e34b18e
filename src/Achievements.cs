/*
 * Serializable achievement state stored in the profile: six progress counters with three tables of
 * ascending values at matching indices, nine single flags, a completed count and nineteen stat
 * counters.
 */
using System;

[Serializable]
public class Achievements
{
    public int[] achiwmentProgress = new int[6];

    public int[] achiwmentRank3 = new int[]
    {
        10,
        500,
        50,
        30,
        1000,
        10
    };

    public int[] achiwmentRank2 = new int[]
    {
        100,
        1000,
        250,
        60,
        2000,
        25
    };

    public int[] achiwmentRank1 = new int[]
    {
        1000,
        10000,
        500,
        120,
        4000,
        50
    };

    public bool[] achiwmentsSingle = new bool[9];

    public int completed;

    public int[] stats = new int[19];
}
