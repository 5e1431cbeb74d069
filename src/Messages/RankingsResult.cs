using System.Collections.Generic;

namespace Messages
{
    /// <summary>
    /// One page of the leaderboard and the number of pages.
    /// </summary>
    public class RankingsResult
    {
        public List<PlayerRanking> rankings;
        public int pages;
    }
}
