using System;

/// <summary>
/// Settings every mode has: its first level, how many numbers its levels hold, when they speed up
/// (speedUpRate is a percentage per level) and its two powers.
/// </summary>
[Serializable]
public class ModeSettings
{
    public int startLevel;
    public int startNumbers;
    public int addNumbers;
    public int speedUpLevel;
    public int speedUpRate;
    public PowerSettings ballDrop;
    public PowerSettings goldBall;
}
