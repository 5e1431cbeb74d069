/*
 * Maps levels to game modes and reads the settings for each mode. Each mode's startLevel marks
 * where that mode begins. Up to the highest startLevel, a level gets the mode with the latest
 * start at or below it. Past that, the modes rotate in enum order every gameLevelSwap levels. The
 * other helpers derive scene names, title keys, explanation keys, number counts and speed factors
 * from a level's mode.
 */
using System;

public class GameModes
{
    private static readonly GameMode[] Modes = (GameMode[]) Enum.GetValues(typeof(GameMode));

    /// <summary>
    /// A mode whose startLevel is 0 or less is never picked in the first loop, and a level below
    /// every start keeps the ATTACK default.
    /// </summary>
    public static GameMode GetGameMode(int level)
    {
        int currentStart = 0;
        int maxStart = 0;
        GameMode result = GameMode.ATTACK;
        foreach (GameMode mode in Modes)
        {
            ModeSettings modeSettings = GetSettings(mode);
            if(modeSettings.startLevel > maxStart)
            {
                maxStart = modeSettings.startLevel;
            }
            if (modeSettings.startLevel > currentStart && modeSettings.startLevel <= level)
            {
                currentStart = modeSettings.startLevel;
                result = mode;
            }
        }
        if(level <= maxStart)
        {
            return result;
        }
        int count = Modes.Length;
        // The division rounds up. With gameLevelSwap 10 and three modes, level 25 gives (25 + 9) /
        // 10 = 3 and 3 % 3 = 0, the first enum value, as do levels 21 to 30.
        int num = ((level + GameInfo.Settings.gameLevelSwap - 1) / GameInfo.Settings.gameLevelSwap) % count;
        return Modes[num];
    }
    public static string GetSceneName(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.FINGER:
                return "FingerLevel";
            case GameMode.MATH:
                return "MathGameLevel";
            case GameMode.ATTACK:
                return "NumberAttackLevel";
            default:
                return null;
        }
    }

    public static string GetTitle( GameMode mode )
    {
        switch ( mode )
        {
            case GameMode.FINGER:
                return "FingerThinks";
            case GameMode.MATH:
                return "FingerCalculates";
            case GameMode.ATTACK:
                return "NumberAttack";
            default:
                return "ComingSoon";
        }
    }

    public static Explanation GetExplanation( GameMode mode )
    {
        switch ( mode )
        {
            case GameMode.FINGER:
                return Explanation.FingerThinks;
            case GameMode.MATH:
                return Explanation.FingerCalcs;
            case GameMode.ATTACK:
                return Explanation.NumberAttack;
            default:
                return Explanation.None;
        }
    }

    public static int GetInitialLevel(GameMode mode)
    {
        return GetSettings(mode).startLevel;
    }

    /// <summary>
    /// Each mode has one settings object in GameInfo.Settings, and any other mode gets null.
    /// </summary>
    public static ModeSettings GetSettings(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.FINGER:
                return GameInfo.Settings.finger;
            case GameMode.MATH:
                return GameInfo.Settings.math;
            case GameMode.ATTACK:
                return GameInfo.Settings.attack;
            default:
                return null;
        }
    }

    /// <summary>
    /// The count grows by addNumbers for each level since the mode's start and is capped at max.
    /// With startNumbers 4 and addNumbers 2, level 7 in a mode starting at 5 gives 4 + 2 * 2 = 8.
    /// </summary>
    public static int GetNumberCount(int level, int max = 99)
    {
        GameMode mode = GameModes.GetGameMode( level );
        ModeSettings settings = GameModes.GetSettings( mode );
        return Math.Min( settings.startNumbers + settings.addNumbers * ( level - GameModes.GetInitialLevel( mode ) ), max );
    }

    /// <summary>
    /// Level 1 always counts as a start. Any other level counts as one when its mode differs from
    /// the mode of the level before it.
    /// </summary>
    public static bool IsModeStartLevel(int level)
    {
        if(level == 1)
        {
            return true;
        }
        return GetGameMode(level) != GetGameMode(level - 1);
    }

    /// <summary>
    /// The factor is 1 before speedUpLevel and then grows by speedUpRate percent per level, so a
    /// rate of 5 at three levels past gives 1.15.
    /// </summary>
    public static float GetSpeedMod(int level)
    {
        GameMode mode = GetGameMode(level);
        ModeSettings settings = GetSettings(mode);
        if(level < settings.speedUpLevel)
        {
            return 1;
        }
        return 1 + settings.speedUpRate / 100f * (level - settings.speedUpLevel);
    }
}
