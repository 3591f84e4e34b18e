/// <summary>
/// Holds fixed score limits: four land caps that are compile-time constants of 30, and a 41-entry
/// per-level table read by index.
/// </summary>
public static class GameData
{
    public const int land1_maxScore = 30;

    public const int land2_maxScore = 30;

    public const int land3_maxScore = 30;

    public const int land4_maxScore = 30;

    /// <summary>
    /// readonly fixes only the array reference; its elements stay writable, and any index outside 0
    /// to 40 throws.
    /// </summary>
    public static readonly int[] level_maxScore = new int[]
    {
        0,
        4,
        5,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        3,
        0,
        0,
        0,
        0,
        4,
        5,
        3,
        3,
        3,
        3,
        0,
        0,
        0,
        0,
        4,
        5,
        3,
        3,
        3,
        3,
        0,
        0,
        0,
        0,
        4,
        5,
        3,
        3,
        3,
        3
    };
}
