/*
 * Caches the latest server responses for each ranked mode so screens can read them after the
 * packet has arrived. Each Set method creates its cached object on first use and then copies the
 * listed fields from the incoming packet into it. The same instance is kept and updated across
 * responses. Every public field stays null until its setter first runs. SetGuildBattleTicket
 * changes one field without a full packet and works only after SetGuildRankingInfoConfirmPacket.
 */
using UnityEngine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;
using ServerLibrary.Packets.GuildBattle;

public class ChallengeModeDataManager {

	//Challenge mode data model
	public InfinityTowerInfoConfirmPacket		InfinityTowerData;
	/// <summary>
	/// Readers must check these fields for null, since a mode whose data has not arrived has no
	/// cached object.
	/// </summary>
	public RankingLeagueInfo					AsyncPVPLeagueInfo;
	public RankingDefenceModeInfoConfirmPacket	AbyssDungeonRankingInfo;
	public FreeForAllInfoConfirmPacket			FreeForAllInfoConfirmPacketInfo;
	public FreeForAllFriendScoreConfirmPacket	FreeForAllFriendsData;
	public InfinityTowerFriendScoreConfirmPacket InfinityTowerFriendsData;
	public RankingLeagueFriendScoreConfirmPacket AsyncPVPFriendsRanking;
	public RankingDefenceModeFriendScoreConfirmPacket AbyssDungeonFriendsRanking;
	public CoopEliteBattleFriendScoreConfirmPacket EliteRaidFriendRanking;
	public CoopEliteBattleInfoConfirmPacket		EliteRaidInfoData;
	public GuildRankingInfoConfirmPacket		GuildRankingInfoData;

	/// <summary>
	/// Set Infinity tower infomation
	/// </summary>
	public void SetInfinityTowerInfoConfirmPacket(ServerLibrary.Packets.InfinityTower.InfinityTowerInfoConfirmPacket info)
	{
		// Because the object is reused rather than replaced, a reference taken earlier sees the
		// new values. A null info throws NullReferenceException at the first field read, after the
		// cache object may already have been created.
		if (InfinityTowerData == null)
		{
			InfinityTowerData = new InfinityTowerInfoConfirmPacket();
		}

		InfinityTowerData.RankScore = info.RankScore;
		InfinityTowerData.Ranking = info.Ranking;
		InfinityTowerData.PlayTime = info.PlayTime;
		InfinityTowerData.StageCount = info.StageCount;
		InfinityTowerData.InfinityTowerLevel = info.InfinityTowerLevel;
		InfinityTowerData.IsReward = info.IsReward;
		InfinityTowerData.TotalUserCount = info.TotalUserCount;
		InfinityTowerData.TicketCount = info.TicketCount;
		InfinityTowerData.RankerInfos = info.RankerInfos;
	}
	
	/// <summary>
	/// Copies both the current and the previous league class together with streak, win/lose totals
	/// and two ranker lists. No Success flag is copied here, unlike the defence, free-for-all and
	/// friend setters.
	/// </summary>
	public void SetRankingLeagueInfo(RankingLeagueInfo info)
	{
		if (AsyncPVPLeagueInfo == null)
		{
			AsyncPVPLeagueInfo = new RankingLeagueInfo();
		}

		AsyncPVPLeagueInfo.LeagueClass = info.LeagueClass;
		AsyncPVPLeagueInfo.PreLeagueClass = info.PreLeagueClass;
		AsyncPVPLeagueInfo.Ranking = info.Ranking;
		AsyncPVPLeagueInfo.RankScore = info.RankScore;
		AsyncPVPLeagueInfo.IsReward = info.IsReward;
		AsyncPVPLeagueInfo.BestSuccessiveWin = info.BestSuccessiveWin;
		AsyncPVPLeagueInfo.SuccessiveWin = info.SuccessiveWin;
		AsyncPVPLeagueInfo.TotalWin = info.TotalWin;
		AsyncPVPLeagueInfo.TotalLose = info.TotalLose;
		AsyncPVPLeagueInfo.TotalUser = info.TotalUser;
		AsyncPVPLeagueInfo.RankTotalUser = info.RankTotalUser;
		AsyncPVPLeagueInfo.TotalRanking = info.TotalRanking;
		AsyncPVPLeagueInfo.LeagueRankerInfos = info.LeagueRankerInfos;
		AsyncPVPLeagueInfo.BestRankerInfos = info.BestRankerInfos;
		AsyncPVPLeagueInfo.LeagueChangeNotice = info.LeagueChangeNotice;
	}

	/// <summary>
	/// Besides the ranking fields, the defence-mode cache also takes the strategy point and
	/// strategy reward count, so screens reading those depend on this setter.
	/// </summary>
	public void SetRankingDefenceModeInfoConfirmPacket(RankingDefenceModeInfoConfirmPacket info)
	{
		if (AbyssDungeonRankingInfo == null)
		{
			AbyssDungeonRankingInfo = new RankingDefenceModeInfoConfirmPacket();
		}

		AbyssDungeonRankingInfo.Success = info.Success;
		AbyssDungeonRankingInfo.RankScore = info.RankScore;
		AbyssDungeonRankingInfo.Ranking = info.Ranking;
		AbyssDungeonRankingInfo.IsReward = info.IsReward;
		AbyssDungeonRankingInfo.TotalUserCount = info.TotalUserCount;
		AbyssDungeonRankingInfo.StrategyPoint = info.StrategyPoint;
		AbyssDungeonRankingInfo.StrategyRewardCount = info.StrategyRewardCount;
		AbyssDungeonRankingInfo.RankerInfos = info.RankerInfos;
	}

	/// <summary>
	/// Free-for-all keeps its ranker list in Rankers rather than RankerInfos and also stores the
	/// best serial-kill count.
	/// </summary>
	public void SetFreeForAllInfoConfirmPacket(FreeForAllInfoConfirmPacket info)
	{
		if (FreeForAllInfoConfirmPacketInfo == null)
		{
			FreeForAllInfoConfirmPacketInfo = new FreeForAllInfoConfirmPacket();
		}

		FreeForAllInfoConfirmPacketInfo.Success = info.Success;
		FreeForAllInfoConfirmPacketInfo.Ranking = info.Ranking;
		FreeForAllInfoConfirmPacketInfo.RankScore = info.RankScore;
		FreeForAllInfoConfirmPacketInfo.TotalUserCount = info.TotalUserCount;
		FreeForAllInfoConfirmPacketInfo.IsReward = info.IsReward;
		FreeForAllInfoConfirmPacketInfo.MaxSerialKill = info.MaxSerialKill;
		FreeForAllInfoConfirmPacketInfo.Rankers = info.Rankers;
	}

	/// <summary>
	/// Elite raid additionally caches the map ID list and InfoTime, which no other setter carries.
	/// </summary>
	public void SetEliteRaidInfoConfirmPacket(CoopEliteBattleInfoConfirmPacket info)
	{
		if (EliteRaidInfoData == null)
		{
			EliteRaidInfoData = new CoopEliteBattleInfoConfirmPacket();
		}

		EliteRaidInfoData.Result = info.Result;
		EliteRaidInfoData.RankScore = info.RankScore;
		EliteRaidInfoData.Ranking = info.Ranking;
		EliteRaidInfoData.WinCount = info.WinCount;
		EliteRaidInfoData.IsReward = info.IsReward;
		EliteRaidInfoData.RankerInfos = info.RankerInfos;
		EliteRaidInfoData.TotalUserCount = info.TotalUserCount;
		EliteRaidInfoData.TicketCount = info.TicketCount; 
		EliteRaidInfoData.MapIDs = info.MapIDs;
		EliteRaidInfoData.InfoTime = info.InfoTime;
	}

	/// <summary>
	/// Each friend-score setter copies only the success flag and the friend ranker list. The
	/// defence-mode variant stores its list in RankerDefenceModeInfo.
	/// </summary>
	public void SetFreeForAllFriendScoreConfirmPacket(FreeForAllFriendScoreConfirmPacket info)
	{
		if(FreeForAllFriendsData == null)
			FreeForAllFriendsData = new FreeForAllFriendScoreConfirmPacket();

		FreeForAllFriendsData.Success = info.Success;
		FreeForAllFriendsData.Rankers = info.Rankers;
	}

	public void SetInfinityTowerFriendScoreConfirmPacket(InfinityTowerFriendScoreConfirmPacket info)
	{
		if(InfinityTowerFriendsData == null)
			InfinityTowerFriendsData = new InfinityTowerFriendScoreConfirmPacket();

		InfinityTowerFriendsData.Success = info.Success;
		InfinityTowerFriendsData.FriendRankerInfos = info.FriendRankerInfos;
	}
	
	public void SetRankingLeagueFriendScoreConfirmPacket(RankingLeagueFriendScoreConfirmPacket info)
	{
		if(AsyncPVPFriendsRanking == null)
			AsyncPVPFriendsRanking = new RankingLeagueFriendScoreConfirmPacket();
		
		AsyncPVPFriendsRanking.Success = info.Success;
		AsyncPVPFriendsRanking.FriendRankerInfos = info.FriendRankerInfos;
	}

	public void SetRankingDefenceModeFriendScoreConfirmPacket(RankingDefenceModeFriendScoreConfirmPacket info)
	{
		if (AbyssDungeonFriendsRanking == null)
		{
			AbyssDungeonFriendsRanking = new RankingDefenceModeFriendScoreConfirmPacket();
		}

		AbyssDungeonFriendsRanking.Success = info.Success;
		AbyssDungeonFriendsRanking.RankerDefenceModeInfo = info.RankerDefenceModeInfo;
	}

	/// <summary>
	/// Stores the elite raid friend ranking in EliteRaidFriendRanking, whose name differs from the
	/// method's.
	/// </summary>
	public void SetRankingEliteRaidFriendScoreConfirmPacket(CoopEliteBattleFriendScoreConfirmPacket info)
	{
		if(EliteRaidFriendRanking == null)
			EliteRaidFriendRanking = new CoopEliteBattleFriendScoreConfirmPacket();
		
		EliteRaidFriendRanking.Success = info.Success;
		EliteRaidFriendRanking.FriendRankerInfos = info.FriendRankerInfos;
	}

	public void SetGuildBattleTicket(int ticket)
	{
		// Does nothing while no guild ranking has been received, so a ticket change that arrives
		// before the first ranking packet is dropped.
		if (GuildRankingInfoData != null)
		{
			GuildRankingInfoData.TicketCount = ticket;
		}
	}

	public void SetGuildRankingInfoConfirmPacket(GuildRankingInfoConfirmPacket info)
	{
		if (GuildRankingInfoData == null)
		{
			GuildRankingInfoData = new GuildRankingInfoConfirmPacket();
		}

		GuildRankingInfoData.Ranking = info.Ranking;
		// Negative scores are clamped to zero before storing; for example, -15 is stored as 0 and
		// 120 stays 120. No other setter clamps a value.
		GuildRankingInfoData.RankScore = (info.RankScore < 0) ? 0 : info.RankScore;
		GuildRankingInfoData.TotalGuildCount = info.TotalGuildCount;
		GuildRankingInfoData.IsReward = info.IsReward;
		GuildRankingInfoData.TicketCount = info.TicketCount;
		GuildRankingInfoData.GuildRankingInfos = info.GuildRankingInfos;
	}
}
