namespace ExternalServices
{
    /// <summary>
    /// The game's products. TryAgain is not sold itself: it counts the chances to go on with a
    /// failed level, and each TryAgain100 bought adds 100 of them.
    /// </summary>
    public static class Products
    {
        public static readonly BaseProduct NoAds = new BaseProduct("noads");
        public static readonly BaseProduct LevelSkip = new BaseProduct("levelskip");
        public static readonly BaseProduct TryAgain = new BaseProduct("tryagain");
        public static readonly BaseProduct TryAgain100 = new BaseProduct("tryagain100", TryAgain, 100);
    }
}
