namespace Messages
{
    /// <summary>
    /// The server's reply to startup: the settings it holds and their version.
    /// </summary>
    public class StartupResult
    {
        public long settingsVersion;
        public GameSettings settings;
    }
}
