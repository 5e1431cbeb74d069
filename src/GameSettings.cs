using System;

/// <summary>
/// The game's tuning, read from the bundled defaults or the server's reply.
/// </summary>
[Serializable]
public class GameSettings
{
    public FingerSettings finger;
    public MathSettings math;
    public ModeSettings attack;
    public AdsSettings ads;
    public CoinSettings coins;
    /// <summary>
    /// After the last mode's start level, modes change every gameLevelSwap levels.
    /// </summary>
    public int gameLevelSwap;
    public int goldBallStart;
    public int numberDropStart;
    public bool cloudsEnabled;
}
