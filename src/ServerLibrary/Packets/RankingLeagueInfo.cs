/*
 * Plain data holder for league state that is not a packet itself: classes, rankings, score, ranker
 * lists, win streaks and totals, user counts and a notice flag.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueInfo
	{
		public int LeagueClass;
		public int PreLeagueClass;
		public int Ranking;
		public long RankScore;
		public bool IsReward;
		/// <summary>
		/// League rankers are kept in a separate array from BestRankerInfos.
		/// </summary>
		public AsyncRankerInfo[] LeagueRankerInfos;
		public AsyncRankerInfo[] BestRankerInfos;
		public int BestSuccessiveWin;
		public int SuccessiveWin;
		public int TotalWin;
		public int TotalLose;
		public int TotalUser;
		public int RankTotalUser;
		public int TotalRanking;
		public bool LeagueChangeNotice;
		public int PrePlayCount;
	}
}
