using System;

/// <summary>
/// A power fills after countRight correct answers. dropCount is a count for the number drop and a
/// percentage of the remaining numbers for the gold ball.
/// </summary>
[Serializable]
public class PowerSettings
{
    public int countRight;
    public int dropCount;
}
