namespace Messages
{
    /// <summary>
    /// One leaderboard row; you is true on the asking player's own row.
    /// </summary>
    public class PlayerRanking
    {
        public int place;
        public string name;
        public int score;
        public bool you;
    }
}
