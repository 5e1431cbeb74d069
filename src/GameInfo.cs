using System;

/// <summary>
/// State shared by every scene: the settings in use and their version, and the level counts that
/// decide when an ad is shown.
/// </summary>
public static class GameInfo
{
    public static GameSettings Settings;
    public static long SettingsVersion;
    public static int LevelsCompleted;
    public static int LevelsFailed;

    /// <summary>
    /// Raised by the main menu after the settings are loaded.
    /// </summary>
    public static Action OnSettingsUpdate;
}
