namespace Messages
{
    /// <summary>
    /// Event sent when a level is completed or failed.
    /// </summary>
    public class TrackLevel
    {
        public int number;
        public bool completed;
    }
}
