namespace Messages
{
    /// <summary>
    /// Event sent when an ad was watched: the ad network and where it was shown.
    /// </summary>
    public class TrackAd
    {
        public string network;
        public string place;
    }
}
