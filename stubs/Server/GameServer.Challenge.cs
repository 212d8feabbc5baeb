// Stand-in for the game's game server: the entry requests of the challenge modes (elite raid,
// PvP league, free-for-all, abyss, day dungeons, infinity tower). Each mode's info is the
// account's record in the data file, its ranking the account's place among all the data file's
// accounts by that record (the free-for-all's friends' scores too, and last week's rewards that the
// record holds, taken once); tickets are the account's. The solo modes' battles: a start takes the
// tickets of the data file's stage (a day dungeon's entries, the battle, defence or tower
// tickets); the infinity tower's end rewards each floor cleared and keeps the best run; the
// abyss and exploration are party battles of the account's character alone, started once it is
// ready, won when the client reports the map cleared (the stage's reward, the map cleared) and
// lost when it reports its member down.
// The battles themselves are the client's.
using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>The party battles played (the abyss, exploration), by user id: the request that started each.</summary>
		readonly Dictionary<long, PacketID> m_parties = new Dictionary<long, PacketID>();

		bool HandleChallenge(Connection connection, ServerData.Account account, IPacket packet)
		{
			ServerData.Challenge record = account.Challenge;
			switch (packet.ID)
			{
				case PacketID.CoopEliteBattleMapIDRequest:
					connection.Send(new CoopEliteBattleMapIDConfirmPacket { MapIDs = EliteRaidMaps() });
					return true;
				case PacketID.CoopEliteBattleInfoRequest:
					CoopEliteBattleInfoConfirmPacket elite = new CoopEliteBattleInfoConfirmPacket();
					elite.MapIDs = EliteRaidMaps();
					elite.RankScore = record.EliteRaidScore;
					elite.WinCount = record.EliteRaidWins;
					elite.Ranking = Ranking(account, r => r.EliteRaidScore, out elite.TotalUserCount);
					elite.RankerInfos = Rankers(r => r.EliteRaidScore, (a, c, rank) => new EliteRaidRankerInfo { UserID = new UserID(a.UserID), ClassID = new ClassID(c.ClassID), Level = new Level(c.Level), UserName = a.Name, CreatureName = a.Name, Ranking = rank, RankScore = a.Challenge.EliteRaidScore, WinCount = a.Challenge.EliteRaidWins });
					elite.TicketCount = account.Tickets.GetValueOrDefault("ELITE_RAID");
					elite.InfoTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
					connection.Send(elite);
					return true;
				case PacketID.FreeForAllInfoRequest:
					FreeForAllInfoConfirmPacket freeForAll = new FreeForAllInfoConfirmPacket();
					freeForAll.Success = true;
					freeForAll.RankScore = record.FreeForAllScore;
					freeForAll.MaxSerialKill = record.MaxSerialKill;
					freeForAll.Ranking = Ranking(account, r => r.FreeForAllScore, out freeForAll.TotalUserCount);
					freeForAll.Rankers = Rankers(r => r.FreeForAllScore, FreeForAllRanker);
					freeForAll.IsReward = record.FreeForAllWeekRewards.Count > 0;
					connection.Send(freeForAll);
					return true;
				// The friends' free-for-all scores (the client ranks them).
				case PacketID.FreeForAllFriendScoreRequest:
					List<ServerData.Account> friends = Ranked(r => r.FreeForAllScore).FindAll(a => account.Friends.Contains(a.UserID));
					connection.Send(new FreeForAllFriendScoreConfirmPacket { Success = true, Rankers = friends.ConvertAll(a => FreeForAllRanker(a, Played(a), 0)).ToArray() });
					return true;
				// Last week's free-for-all rewards, taken once.
				case PacketID.WeekRewardRequest:
					bool rewarded = ((WeekRewardRequestPacket)packet).RankType == RankType.FREE_FOR_ALL && record.FreeForAllWeekRewards.Count > 0;
					if (rewarded)
					{
						record.FreeForAllWeekRewards.ForEach(reward => Grant(account, reward, new List<ServerData.Item>()));
						record.FreeForAllWeekRewards.Clear();
					}
					connection.Send(new WeekRewardConfirmPacket { Result = (WeekRewardConfirmPacket.ResultType)(rewarded ? 0 : 1), Gem = new Gem(account.Gem), Gold = new Gold(account.Gold), HonorPoint = account.HonorPoint, MailBoxInfos = new MailBoxInfo[0] });
					return true;
				case PacketID.RankingLeagueInfoRequest:
					RankingLeagueInfo league = new RankingLeagueInfo();
					league.LeagueClass = league.PreLeagueClass = record.LeagueClass;
					league.RankScore = record.LeagueScore;
					league.SuccessiveWin = league.BestSuccessiveWin = record.SuccessiveWin;
					league.TotalWin = record.TotalWin;
					league.TotalLose = record.TotalLose;
					league.Ranking = league.TotalRanking = Ranking(account, r => r.LeagueScore, out league.TotalUser);
					league.RankTotalUser = league.TotalUser;
					league.LeagueRankerInfos = league.BestRankerInfos = Rankers(r => r.LeagueScore, (a, c, rank) => new AsyncRankerInfo { UserID = new UserID(a.UserID), ClassID = new ClassID(c.ClassID), Level = new Level(c.Level), Name = a.Name, CreatureName = a.Name, Ranking = rank, RankScore = a.Challenge.LeagueScore, LeagueClass = a.Challenge.LeagueClass });
					connection.Send(new RankingLeagueInfoConfirmPacket { RankingLeagueInfo = league });
					return true;
				case PacketID.RankingDefenceModeInfoRequest:
					RankingDefenceModeInfoConfirmPacket defence = new RankingDefenceModeInfoConfirmPacket();
					defence.Success = true;
					defence.StrategyPoint = record.StrategyPoint;
					defence.StrategyRewardCount = record.StrategyRewardCount;
					defence.RankScore = record.DefenceScore;
					defence.Ranking = Ranking(account, r => r.DefenceScore, out defence.TotalUserCount);
					defence.RankerInfos = Rankers(r => r.DefenceScore, (a, c, rank) => new RankerDefenceModeInfo { UserId = new UserID(a.UserID), ClassID = new ClassID(c.ClassID), Level = new Level(c.Level), Name = a.Name, CreatureName = a.Name, Ranking = rank, RankScore = a.Challenge.DefenceScore });
					connection.Send(defence);
					return true;
				case PacketID.InfinityTowerInfoRequest:
					InfinityTowerInfoConfirmPacket tower = new InfinityTowerInfoConfirmPacket();
					tower.Success = true;
					tower.RankScore = record.TowerScore;
					tower.PlayTime = record.TowerPlayTime;
					tower.StageCount = record.TowerStage;
					tower.InfinityTowerLevel = (sbyte)record.TowerLevel;
					tower.Ranking = Ranking(account, r => r.TowerScore, out tower.TotalUserCount);
					tower.RankerInfos = TowerRankers();
					tower.TicketCount = account.Tickets.GetValueOrDefault("INFINITY_TOWER");
					connection.Send(tower);
					return true;
				case PacketID.WeekdayDungeonInfoRequest:
					List<WeekdayDungeonInfo> days = new List<WeekdayDungeonInfo>();
					foreach (KeyValuePair<string, int> day in record.WeekdayDungeons)
						days.Add(new WeekdayDungeonInfo { WeekdayType = Enum.Parse<WeekdayType>(day.Key), Count = day.Value });
					connection.Send(new WeekdayDungeonInfoConfirmPacket { WeekdayDungeonInfos = days.ToArray() });
					return true;
				case PacketID.InfinityTowerStartRequest:
					InfinityTowerStartConfirmPacket towerStart = new InfinityTowerStartConfirmPacket();
					int towerLevel = ((InfinityTowerStartRequestPacket)packet).InfinityTowerLevel;
					towerStart.Result = towerLevel >= 1 && towerLevel <= m_servers.Data.InfinityTowerMaps.Count && StartStage(account, m_servers.Data.InfinityTowerMaps[towerLevel - 1])
						? InfinityTowerStartConfirmPacket.ResultType.Success : NoTickets<InfinityTowerStartConfirmPacket.ResultType>();
					towerStart.TicketCount = account.Tickets.GetValueOrDefault("INFINITY_TOWER");
					towerStart.LatWeekRankerInfos = new LatWeekRankerInfo[0];
					towerStart.Gold = new Gold(account.Gold);
					towerStart.Gem = new Gem(account.Gem);
					towerStart.TimeOptionInfos = new TimeOptionInfo[0];
					connection.Send(towerStart);
					return true;
				case PacketID.DefenceBattleStartRequest:
					bool abyss = StartParty(account, ((DefenceBattleStartRequestPacket)packet).MapID.RawValue, packet.ID);
					connection.Send(new DefenceBattleStartConfirmPacket(abyss ? DefenceBattleStartConfirmPacket.ResultType.SUCCESS : NoTickets<DefenceBattleStartConfirmPacket.ResultType>(), RoomID(account), 0));
					return true;
				case PacketID.ExplorationStartRequest:
					ExplorationStartConfirmPacket exploration = new ExplorationStartConfirmPacket { MatchRoomID = RoomID(account) };
					exploration.Result = StartParty(account, ((ExplorationStartRequestPacket)packet).MapID.RawValue, packet.ID) ? ExplorationStartConfirmPacket.ResultType.Success : NoTickets<ExplorationStartConfirmPacket.ResultType>();
					connection.Send(exploration);
					return true;
				case PacketID.LoadingCompleteRequest:
					connection.Send(new LoadingCompleteConfirmPacket { Success = m_playing.ContainsKey(account.UserID), RoomID = RoomID(account) });
					// A party of the account's own character: its members, then the start once it is ready.
					CreatureInfo[] members = { ToCreatureInfo(account, Played(account)) };
					if (Party(account) == PacketID.DefenceBattleStartRequest)
						connection.Send(new MultiBattleCoopMemberInfoPacket { IsHost = true, Members = members, TicketCount = account.PveTickets, RemainSec = RefillPveTickets(account), Gold = new Gold(account.Gold), Gem = new Gem(account.Gem), TimeOptionInfos = new TimeOptionInfo[0] });
					else if (Party(account) == PacketID.ExplorationStartRequest)
						connection.Send(new MultiBattleExplorationMemberInfoPacket { IsHost = true, MyNetID = members[0].NetID, Members = members, MemberSpawnIndexs = new[] { 0 }, Positions = new UnityEngine.Vector3[1],
							TriggerEventIDs = new int[0], TicketCount = account.PveTickets, TicketRemainTime = RefillPveTickets(account), Gold = new Gold(account.Gold), Gem = new Gem(account.Gem), TimeOptionInfos = new TimeOptionInfo[0] });
					return true;
				case PacketID.ReadyToStartRequest:
					connection.Send(new ReadyToStartConfirmPacket());
					if (Party(account) == PacketID.DefenceBattleStartRequest)
						connection.Send(new MultiBattleCoopStartPacket());
					else if (Party(account) == PacketID.ExplorationStartRequest)
						connection.Send(new MultiBattleExplorationModeStartPacket());
					return true;
				case PacketID.CoopLevelClear:
				// The party's one member down (the client's report) loses its battle.
				case PacketID.Dead when Party(account) != default && ((DeadPacket)packet).NetID.RawValue == ToCreatureInfo(account, Played(account)).NetID.RawValue:
					bool cleared = packet.ID == PacketID.CoopLevelClear;
					if (Party(account) == PacketID.DefenceBattleStartRequest)
						SendWithGold(connection, account, EndDefence(account, cleared));
					else if (Party(account) == PacketID.ExplorationStartRequest)
						connection.Send(EndExploration(account, cleared));
					return true;
				case PacketID.InfinityTowerEnd_2_Request:
					connection.Send(EndTower(account, (InfinityTowerEnd_2_RequestPacket)packet));
					return true;
			}
			return false;
		}

		/// <summary>
		/// The end of a tower run: each floor cleared (none when given up) gives the stage's gold and
		/// honor, and a better run (more floors, or as many sooner) becomes the account's record.
		/// </summary>
		InfinityTowerEnd_2_ConfirmPacket EndTower(ServerData.Account account, InfinityTowerEnd_2_RequestPacket request)
		{
			ServerData.Challenge record = account.Challenge;
			ServerData.Stage stage;
			m_playing.Remove(account.UserID, out stage);
			InfinityTowerEnd_2_ConfirmPacket confirm = new InfinityTowerEnd_2_ConfirmPacket();
			confirm.Result = stage != null ? InfinityTowerEnd_2_ConfirmPacket.ResultType.Success : (InfinityTowerEnd_2_ConfirmPacket.ResultType)1;
			int floors = stage != null && !request.Canceled ? request.Stage : 0;
			int seconds = request.PlayTimeMillisecond / 1000;
			if (floors > 0)
			{
				account.Gold += stage.Gold * floors;
				account.HonorPoint += stage.HonorPoint * floors;
				if (floors > record.TowerStage || (floors == record.TowerStage && seconds < record.TowerPlayTime))
				{
					record.TowerStage = floors;
					record.TowerPlayTime = seconds;
					record.TowerLevel = m_servers.Data.InfinityTowerMaps.IndexOf(stage.MapID) + 1;
				}
			}
			confirm.Ranking = Ranking(account, r => r.TowerScore, out int total);
			confirm.RankerInfos = TowerRankers();
			confirm.HonorPoint = account.HonorPoint;
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.GachaResult = new GachaResult { GachaType = GachaType.None };
			confirm.InventoryItem = new InventoryItem(ItemID.Invalid, ItemTableID.Invalid, 0, 0, 0, 0, new DynamicOption[0], new StackItemTableID[0]);
			confirm.StackInventoryItem = confirm.PotionStackItem = confirm.PotionStackItem2 = new StackInventoryItem(StackItemTableID.Invalid, 0);
			confirm.InfinityTowerAdvancedStartAvailableInfo = new InfinityTowerAdvancedStartAvailableInfo { InfinityTowerLevel = (sbyte)(stage != null ? m_servers.Data.InfinityTowerMaps.IndexOf(stage.MapID) + 1 : 0) };
			confirm.PlayMiliSecond = request.PlayTimeMillisecond;
			return confirm;
		}

		/// <summary>The party battle that started the account's stage (the request that started it), if any.</summary>
		PacketID Party(ServerData.Account account)
		{
			return m_parties.GetValueOrDefault(account.UserID);
		}

		/// <summary>
		/// A party battle's end: won, the stage's gold, exp and items go to the party's one member, and
		/// its map counts as cleared; lost, it gives nothing.
		/// </summary>
		List<ServerData.Item> EndParty(ServerData.Account account, bool cleared)
		{
			ServerData.Stage stage;
			m_playing.Remove(account.UserID, out stage);
			m_parties.Remove(account.UserID);
			if (!cleared)
				return new List<ServerData.Item>();
			account.Gold += stage.Gold;
			Played(account).Exp += stage.Exp;
			return GrantClear(account, Played(account), stage, 2);
		}

		MultiBattleCoopEndPacket EndDefence(ServerData.Account account, bool cleared)
		{
			List<ServerData.Item> rewards = EndParty(account, cleared);
			ServerData.Character character = Played(account);
			MultiBattleCoopEndPacket end = CoopEnd(account, character, rewards);
			end.Result = cleared ? MultiBattleResult.Win : MultiBattleResult.Lose;
			end.CoopRewardItemPlayerInfos = new[] { new MultiBattleCoopEndPacket.CoopRewardItemPlayerInfo { NetID = ToCreatureInfo(account, character).NetID, GachaResult = new GachaResult { GachaType = GachaType.None } } };
			end.Ranking = 1;
			return end;
		}

		MultiBattleExplorationModeEndPacket EndExploration(ServerData.Account account, bool cleared)
		{
			List<ServerData.Item> rewards = EndParty(account, cleared);
			ServerData.Character character = Played(account);
			MultiBattleExplorationModeEndPacket end = new MultiBattleExplorationModeEndPacket();
			end.Result = cleared ? MultiBattleResult.Win : MultiBattleResult.Lose;
			end.Level = new Level(character.Level);
			end.Exp = new Exp(character.Exp);
			end.PotionStackItem = end.PotionStackItem2 = new StackInventoryItem(StackItemTableID.Invalid, 0);
			end.TotalGold = new Gold(account.Gold);
			end.TotalGem = new Gem(account.Gem);
			end.Akkad = account.Akkad;
			end.TotalHonorPoint = account.HonorPoint;
			end.RewardGachaResults = new GachaResult[0];
			end.InventoryItems = rewards.ConvertAll(ToInventoryItem).ToArray();
			end.StackInventoryItems = new StackInventoryItem[0];
			end.GachaInventoryItems = new InventoryItem[0];
			end.GachaStackItems = new StackInventoryItem[0];
			end.GachaResult = new GachaResult { GachaType = GachaType.None };
			end.PickUpItems = new int[0];
			end.MailBoxInfos = account.Mail.ConvertAll(ToMailBoxInfo).ToArray();
			end.ExplorationRankingInfos = new ExplorationRanking[0];
			end.ExplorationConditions = new ExplorationConditionData[0];
			end.ExplorationEventTriggerIDs = new int[0];
			end.ExplorationKillMonsters = new ExplorationMonsterKilledData[0];
			return end;
		}

		/// <summary>A party mode's stage starts (its tickets taken), for a party of the account alone.</summary>
		bool StartParty(ServerData.Account account, int mapID, PacketID start)
		{
			if (!StartStage(account, mapID))
				return false;
			m_parties[account.UserID] = start;
			return true;
		}

		/// <summary>The room of the account's battle: its number of the room IDs that the client reads.</summary>
		static int RoomID(ServerData.Account account)
		{
			return (int)(account.UserID % 1000);
		}

		static FreeForAllRankerInfo FreeForAllRanker(ServerData.Account a, ServerData.Character c, int rank)
		{
			return new FreeForAllRankerInfo { UserId = new UserID(a.UserID), ClassID = new ClassID(c.ClassID), Level = new Level(c.Level), Name = a.Name, CreatureName = a.Name, Ranking = rank, RankScore = a.Challenge.FreeForAllScore };
		}

		RankerInfo[] TowerRankers()
		{
			return Rankers(r => r.TowerScore, (a, c, rank) => new RankerInfo { UserID = new UserID(a.UserID), ClassID = new ClassID(c.ClassID), Level = new Level(c.Level), Name = a.Name, CreatureName = a.Name, Ranking = rank, RankScore = a.Challenge.TowerScore, PlayTime = a.Challenge.TowerPlayTime, StageCount = a.Challenge.TowerStage, InfinityTowerLevel = (sbyte)a.Challenge.TowerLevel });
		}

		/// <summary>A stage of a mode starts: its tickets are taken and the account plays it until its end.</summary>
		bool StartStage(ServerData.Account account, int mapID)
		{
			ServerData.Stage stage = m_servers.Data.Stages.Find(s => s.MapID == mapID);
			if (stage == null || !SpendTickets(account, stage))
				return false;
			m_playing[account.UserID] = stage;
			return true;
		}

		/// <summary>A start refused for too few tickets: the client's ErrorTable tells it.</summary>
		static T NoTickets<T>() where T : Enum
		{
			return (T)Enum.ToObject(typeof(T), 160);
		}

		/// <summary>Takes the stage's tickets of its kind (the battle tickets, a mode's, or a day dungeon's entries); false when too few are left.</summary>
		bool SpendTickets(ServerData.Account account, ServerData.Stage stage)
		{
			Dictionary<string, int> tickets = account.Challenge.WeekdayDungeons.ContainsKey(stage.Ticket) ? account.Challenge.WeekdayDungeons : account.Tickets;
			int left = stage.Ticket == "PVE" ? account.PveTickets : tickets.GetValueOrDefault(stage.Ticket);
			if (left < stage.Tickets)
				return false;
			tickets[stage.Ticket] = left - stage.Tickets;
			if (stage.Ticket == "PVE")
				account.PveTickets = left - stage.Tickets;
			return true;
		}

		MapID[] EliteRaidMaps()
		{
			return m_servers.Data.EliteRaidMaps.ConvertAll(id => new MapID(id)).ToArray();
		}

		/// <summary>The accounts that play a character, best record first.</summary>
		List<ServerData.Account> Ranked(Func<ServerData.Challenge, long> score)
		{
			List<ServerData.Account> ranked = m_servers.Data.Accounts.FindAll(a => Played(a) != null);
			ranked.Sort((a, b) => score(b.Challenge).CompareTo(score(a.Challenge)));
			return ranked;
		}

		/// <summary>The account's place (from 1) among the ranked accounts, and their count.</summary>
		int Ranking(ServerData.Account account, Func<ServerData.Challenge, long> score, out int total)
		{
			List<ServerData.Account> ranked = Ranked(score);
			total = ranked.Count;
			return ranked.IndexOf(account) + 1;
		}

		T[] Rankers<T>(Func<ServerData.Challenge, long> score, Func<ServerData.Account, ServerData.Character, int, T> ranker)
		{
			List<ServerData.Account> ranked = Ranked(score);
			return ranked.ConvertAll(a => ranker(a, Played(a), ranked.IndexOf(a) + 1)).ToArray();
		}

		/// <summary>The character the account played last.</summary>
		static ServerData.Character Played(ServerData.Account account)
		{
			return account.Characters.Find(c => c.ClassID == account.ClassID);
		}
	}
}
