// Stand-in for the game's game server: the multiplayer battles (elite raid and co-op rooms, the PvP
// league, the free-for-all, the guild battle).
// It plays the matchmaking and the other players plainly from the data file: a start asks
// for a room (a new one, or one of the data file's Rooms that another account hosts, joined by its
// number) and checks the tickets of the mode (the map's Stage); the room holds the player's own
// character and the host's; when the player asks for matching the battle starts with them, the
// tickets spent, the other characters as AI players that the player's client drives (it is the host).
// A clear ends the party's battle with the stage's reward, the fall of its last member standing (the
// client's reports) with none; a league match is against the nearest
// ranked account, moved by the client's AI, and its end moves the score by the data file's League.
// A free-for-all pits the player against the two ranked accounts nearest in its score, moved by the
// client's AI; the client's reports of the fighters' falls count the kills, and the player's fall,
// the last other's or the time's end moves the score and honor by the data file's FreeForAll.
// A guild battle pits the player and a mate of its guild against the members of the guild nearest
// in its battle score, the others moved by the client's AI; the client's reports of the falls score
// the kills, and a side down or the time's end moves the guilds' and the members' battle scores by
// the data file's GuildBattle.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using ServerLibrary.Packets.GuildBattle;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>A room of a party battle: its number, map and the account that hosts it.</summary>
		class Room
		{
			public int RoomID;
			public int MapID;
			public ServerData.Account Host;
		}

		/// <summary>The multiplayer battle a user is in: its mode, stage and room (null: the room asked for is not open).</summary>
		class MultiBattle
		{
			public CombatType CombatType;
			public ServerData.Stage Stage;
			public string TicketType;
			public bool UseGem;
			public Room Room;
			/// <summary>A party's members still standing, by net id.</summary>
			public List<int> Standing;
			public ServerData.Account Opponent;
			/// <summary>A free-for-all's fighters (the player first), their kills and who is down.</summary>
			public List<ServerData.Account> Fighters;
			public int[] Kills;
			public bool[] Down;
			/// <summary>A guild battle's sides: the first Mates fighters are the player's guild's; the two guilds.</summary>
			public int Mates;
			public ServerData.Guild[] Guilds;
		}

		readonly Dictionary<long, MultiBattle> m_multiBattles = new Dictionary<long, MultiBattle>();
		List<Room> m_rooms;

		bool HandleMulti(Connection connection, ServerData.Account account, IPacket packet)
		{
			MultiBattle battle;
			m_multiBattles.TryGetValue(account.UserID, out battle);
			switch (packet.ID)
			{
				case PacketID.CoopEliteBattleStartRequest:
					CoopEliteBattleStartRequestPacket elite = (CoopEliteBattleStartRequestPacket)packet;
					connection.Send(new CoopEliteBattleStartConfirmPacket { Result = (CoopEliteBattleStartConfirmPacket.ResultType)StartMulti(account, CombatType.EliteRaid, elite.MapID, elite.UseNormalTicket ? "PVE" : "ELITE_RAID", false, elite.RoomID) });
					return true;
				case PacketID.RankingLeagueStartRequest:
					RankingLeagueStartRequestPacket league = (RankingLeagueStartRequestPacket)packet;
					connection.Send(new RankingLeagueStartConfirmPacket { Result = (RankingLeagueStartConfirmPacket.ResultType)StartMulti(account, CombatType.PvPLeague, league.MapID, "PVP", league.UseGem, 0) });
					return true;
				case PacketID.FreeForAllStartRequest:
					FreeForAllStartRequestPacket freeForAll = (FreeForAllStartRequestPacket)packet;
					connection.Send(new FreeForAllStartConfirmPacket { Result = (FreeForAllStartConfirmPacket.ResultType)StartMulti(account, CombatType.FreeForAll, freeForAll.MapID, "FREE_FOR_ALL", freeForAll.UseGem, 0) });
					return true;
				case PacketID.GuildBattleStartRequest:
					GuildBattleStartRequestPacket guild = (GuildBattleStartRequestPacket)packet;
					connection.Send(new GuildBattleStartConfirmPacket { Result = (GuildBattleStartConfirmPacket.ResultType)StartMulti(account, CombatType.GuildBattle, guild.MapID, "GUILD_BATTLE", guild.UseGem, guild.RoomID) });
					return true;
				case PacketID.LoadingCompleteRequest when battle != null:
					LoadingCompleteConfirmPacket loaded = new LoadingCompleteConfirmPacket();
					loaded.Success = battle.Room != null || battle.CombatType == CombatType.PvPLeague;
					loaded.RoomID = loaded.Success && battle.Room != null ? battle.Room.RoomID : 0;
					connection.Send(loaded);
					if (!loaded.Success)
						m_multiBattles.Remove(account.UserID);
					else if (battle.CombatType == CombatType.PvPLeague)
						MatchLeague(connection, account, battle);
					else if (battle.CombatType == CombatType.FreeForAll)
						MatchFreeForAll(connection, account, battle);
					else if (battle.CombatType == CombatType.GuildBattle)
						MatchGuild(connection, account, battle);
					else if (battle.Room.Host != account)
						connection.Send(new MultiBattleMemberJoinPacket { OtherMember = ToCreatureInfo(battle.Room.Host, Played(battle.Room.Host)) });
					return true;
				case PacketID.MatchMakePublicRequest:
					// The room opens to matching; nobody else is about, so the party's battle begins as it is.
					connection.Send(new MatchMakePublicConfirmPacket());
					connection.Send(new MatchMakePublicNotifyPacket { NetID = ToCreatureInfo(account, Played(account)).NetID });
					if (battle != null && battle.Room != null)
						connection.Send(CoopMembers(account, battle));
					return true;
				case PacketID.ReadyToStartRequest when battle != null:
					connection.Send(new ReadyToStartConfirmPacket());
					connection.Send(new MultiBattleCoopStartPacket());
					return true;
				case PacketID.Dead when battle != null && battle.Guilds != null:
					GuildDown(connection, account, battle, (DeadPacket)packet);
					return true;
				case PacketID.CoopTimeoutNotify when battle != null && battle.Guilds != null:
				case PacketID.MultiBattleGiveUp when battle != null && battle.Guilds != null:
					SendWithGold(connection, account, EndGuildBattle(account, battle));
					return true;
				case PacketID.Dead when battle != null && battle.Fighters != null:
					FreeForAllDown(connection, account, battle, (DeadPacket)packet);
					return true;
				case PacketID.CoopTimeoutNotify when battle != null && battle.Fighters != null:
				case PacketID.MultiBattleGiveUp when battle != null && battle.Fighters != null:
					connection.Send(EndFreeForAll(account, battle));
					return true;
				case PacketID.Dead when battle != null && battle.Standing != null:
					// The party's last member down (the client's reports) loses its battle.
					if (battle.Standing.Remove(((DeadPacket)packet).NetID.RawValue) && battle.Standing.Count == 0)
						SendWithGold(connection, account, EndCoop(account, battle, false));
					return true;
				case PacketID.CoopLevelClear when battle != null:
				case PacketID.CoopTimeoutNotify when battle != null:
				case PacketID.MultiBattleGiveUp when battle != null:
					if (battle.Room != null)
						SendWithGold(connection, account, EndCoop(account, battle, packet.ID == PacketID.CoopLevelClear));
					return true;
				case PacketID.RankingLeagueEndRequest:
					connection.Send(new RankingLeagueEndConfirmPacket { Result = battle != null ? RankingLeagueEndConfirmPacket.ResultType.Success : (RankingLeagueEndConfirmPacket.ResultType)1,
						RankingBattleResult = EndLeague(account, battle, ((RankingLeagueEndRequestPacket)packet).IsWin) });
					return true;
				case PacketID.MultiBattleCancelRequest:
					// The waiting room left: nothing was spent yet.
					m_multiBattles.Remove(account.UserID);
					connection.Send(new MultiBattleCancelConfirmtPacket { Success = true });
					return true;
			}
			return false;
		}

		/// <summary>
		/// A start of a mode on a map: its Stage's tickets of that type (or as many gems) must be there
		/// (else the client's ErrorTable row 1601); the room asked for (0: a new one of the player's).
		/// The result, 0 for success.
		/// </summary>
		int StartMulti(ServerData.Account account, CombatType combatType, MapID mapID, string ticketType, bool useGem, int roomID)
		{
			ServerData.Stage stage = m_servers.Data.Stages.Find(s => s.MapID == mapID.RawValue);
			if (stage == null || (useGem ? account.Gem < stage.Gem : account.Tickets.GetValueOrDefault(ticketType) < stage.Tickets))
				return 1601;
			if (m_rooms == null)
				m_rooms = m_servers.Data.Rooms.ConvertAll(r => new Room { RoomID = r.RoomID, MapID = r.MapID, Host = m_servers.Data.FindByUserID(r.UserID) });
			MultiBattle battle = new MultiBattle { CombatType = combatType, Stage = stage, TicketType = ticketType, UseGem = useGem };
			if (roomID > 0)
				battle.Room = m_rooms.Find(r => r.RoomID == roomID && r.MapID == stage.MapID);
			else if (combatType != CombatType.PvPLeague)
			{
				battle.Room = new Room { RoomID = 1, MapID = stage.MapID, Host = account };
				m_rooms.ForEach(r => battle.Room.RoomID = Math.Max(battle.Room.RoomID, r.RoomID + 1));
				m_rooms.Add(battle.Room);
			}
			m_multiBattles[account.UserID] = battle;
			return 0;
		}

		/// <summary>Spends the battle's tickets (or gems).</summary>
		void Spend(ServerData.Account account, MultiBattle battle)
		{
			if (battle.UseGem)
				account.Gem -= battle.Stage.Gem;
			else
				account.Tickets[battle.TicketType] = account.Tickets.GetValueOrDefault(battle.TicketType) - battle.Stage.Tickets;
			account.PveTickets = account.Tickets.GetValueOrDefault("PVE", account.PveTickets);
		}

		/// <summary>The party as the battle begins: the player (the host, first) and the room's host as an AI player.</summary>
		MultiBattleCoopMemberInfoPacket CoopMembers(ServerData.Account account, MultiBattle battle)
		{
			Spend(account, battle);
			List<CreatureInfo> members = new List<CreatureInfo> { ToCreatureInfo(account, Played(account)) };
			if (battle.Room.Host != account)
			{
				CreatureInfo host = ToCreatureInfo(battle.Room.Host, Played(battle.Room.Host));
				host.UserID = UserID.Invalid;
				members.Add(host);
			}
			MultiBattleCoopMemberInfoPacket info = new MultiBattleCoopMemberInfoPacket { IsHost = true, spawnIndex = 0, Members = members.ToArray() };
			battle.Standing = members.ConvertAll(member => member.NetID.RawValue);
			info.TicketCount = account.PveTickets;
			info.RemainSec = RefillPveTickets(account);
			info.Gold = new Gold(account.Gold);
			info.Gem = new Gem(account.Gem);
			info.TimeOptionInfos = new TimeOptionInfo[0];
			return info;
		}

		/// <summary>
		/// A battle's end, after the update of the account's gold that its reward changed (the party's and
		/// the guild battle's end packets leave the client's gold as it was).
		/// </summary>
		static void SendWithGold(Connection connection, ServerData.Account account, IPacket end)
		{
			connection.Send(new ClientUpdaterNotifyPacket { _Golds = new[] { new ClientUpdaterGold { _TotalGold = new Gold(account.Gold) } } });
			connection.Send(end);
		}

		/// <summary>The party's battle ends: a clear grants the stage's gold, exp and items and counts a win of the mode.</summary>
		MultiBattleCoopEndPacket EndCoop(ServerData.Account account, MultiBattle battle, bool cleared)
		{
			m_multiBattles.Remove(account.UserID);
			ServerData.Character character = Played(account);
			List<ServerData.Item> rewards = new List<ServerData.Item>();
			if (cleared)
			{
				account.Gold += battle.Stage.Gold;
				character.Exp += battle.Stage.Exp;
				rewards = GrantItems(account, character, battle.Stage);
				if (battle.CombatType == CombatType.EliteRaid)
					account.Challenge.EliteRaidWins++;
			}
			MultiBattleCoopEndPacket end = CoopEnd(account, character, rewards);
			end.Result = cleared ? MultiBattleResult.Win : MultiBattleResult.Fail;
			end.VictoryCount = account.Challenge.EliteRaidWins;
			end.CoopRewardItemPlayerInfos = new MultiBattleCoopEndPacket.CoopRewardItemPlayerInfo[0];
			return end;
		}

		/// <summary>A party battle's end as the character and account stand after it, with the items it gave.</summary>
		MultiBattleCoopEndPacket CoopEnd(ServerData.Account account, ServerData.Character character, List<ServerData.Item> rewards)
		{
			MultiBattleCoopEndPacket end = new MultiBattleCoopEndPacket();
			end.Level = new Level(character.Level);
			end.Exp = new Exp(character.Exp);
			end.TicketCount = account.PveTickets;
			end.RemainSec = RefillPveTickets(account);
			end.PotionStackItem = end.PotionStackItem2 = new StackInventoryItem(StackItemTableID.Invalid, 0);
			end.TotalGold = new Gold(account.Gold);
			end.TotalGem = new Gem(account.Gem);
			end.TotalHonorPoint = account.HonorPoint;
			end.RewardGachaResults = new GachaResult[0];
			end.InventoryItems = rewards.ConvertAll(ToInventoryItem).ToArray();
			end.StackInventoryItems = new StackInventoryItem[0];
			end.MailBoxInfos = account.Mail.ConvertAll(ToMailBoxInfo).ToArray();
			return end;
		}

		/// <summary>
		/// The league's match: the ranked account nearest in score is the opponent, its played
		/// character moved by the player's client (an AI match); the tickets are spent.
		/// </summary>
		void MatchLeague(Connection connection, ServerData.Account account, MultiBattle battle)
		{
			List<ServerData.Account> others = Ranked(r => r.LeagueScore).FindAll(a => a != account);
			if (others.Count == 0)
			{
				connection.Send(new RankingLeagueCancelNotifyPacket());
				return;
			}
			others.Sort((a, b) => Math.Abs(a.Challenge.LeagueScore - account.Challenge.LeagueScore).CompareTo(Math.Abs(b.Challenge.LeagueScore - account.Challenge.LeagueScore)));
			battle.Opponent = others[0];
			Spend(account, battle);
			CreatureInfo enemy = ToCreatureInfo(battle.Opponent, Played(battle.Opponent));
			int total;
			connection.Send(new MultiBattleMemberJoinPacket { OtherMember = enemy, OtherLeagueClass = battle.Opponent.Challenge.LeagueClass,
				OtherRanking = Ranking(battle.Opponent, r => r.LeagueScore, out total), OtherSuccessiveWin = battle.Opponent.Challenge.SuccessiveWin });
			connection.Send(new MultiBattlePvpLeagueMemberInfoPacket { PvpSide = PvpSide.SideA, MyInfo = ToCreatureInfo(account, Played(account)), EnemyInfo = enemy,
				TicketCount = account.Tickets.GetValueOrDefault("PVP"), RemainSec = RefillTickets(account, "PVP"), Gem = new Gem(account.Gem), AIPlay = true });
		}

		/// <summary>The league match's end: the score and honor of a win or a loss (the data file's League), the record and the new rank.</summary>
		RankingBattleResult EndLeague(ServerData.Account account, MultiBattle battle, bool win)
		{
			m_multiBattles.Remove(account.UserID);
			ServerData.Challenge record = account.Challenge;
			ServerData.LeagueRule rule = m_servers.Data.League;
			RankingBattleResult result = new RankingBattleResult();
			if (battle != null)
			{
				record.LeagueScore = Math.Max(0, record.LeagueScore + (win ? rule.WinScore : rule.LoseScore));
				record.SuccessiveWin = win ? record.SuccessiveWin + 1 : 0;
				record.TotalWin += win ? 1 : 0;
				record.TotalLose += win ? 0 : 1;
				result.RewardHonorPoint = win ? rule.WinHonor : rule.LoseHonor;
				account.HonorPoint += result.RewardHonorPoint;
			}
			int total;
			result.Ranking = Ranking(account, r => r.LeagueScore, out total);
			result.RankScore = record.LeagueScore;
			result.WinCount = record.TotalWin;
			result.LoseCount = record.TotalLose;
			result.Successive_win = record.SuccessiveWin;
			result.AsyncRankerInfo = new AsyncRankerInfo[0];
			result.HonorPoint = account.HonorPoint;
			result.CurrentLeagueClass = record.LeagueClass;
			return result;
		}

		/// <summary>
		/// The free-for-all's match: the player and the two ranked accounts nearest in its score, their
		/// played characters moved by the player's client; the tickets are spent and the match starts.
		/// </summary>
		void MatchFreeForAll(Connection connection, ServerData.Account account, MultiBattle battle)
		{
			long score = account.Challenge.FreeForAllScore;
			battle.Fighters = Ranked(r => r.FreeForAllScore).FindAll(a => a != account).OrderBy(a => Math.Abs(a.Challenge.FreeForAllScore - score)).Take(2).ToList();
			battle.Fighters.Insert(0, account);
			battle.Kills = new int[battle.Fighters.Count];
			battle.Down = new bool[battle.Fighters.Count];
			Spend(account, battle);
			connection.Send(new MultiBattleFreeForAllMemberInfoPacket { SpawnIndex = 0, Members = battle.Fighters.ConvertAll(a => ToCreatureInfo(a, Played(a))).ToArray(),
				IsStart = true, TicketCount = account.Tickets.GetValueOrDefault(battle.TicketType), RemainSec = RefillTickets(account, battle.TicketType), TotalGem = new Gem(account.Gem) });
			connection.Send(new MultiBattleFreeForAllStartPacket { UserCount = battle.Fighters.Count });
		}

		/// <summary>A fighter's fall (the client's report) marked: its index and its striker's (-1: not a fighter, or down already).</summary>
		int Fall(MultiBattle battle, DeadPacket dead, out int striker)
		{
			Predicate<ServerData.Account> netID(NetID id) => a => ToCreatureInfo(a, Played(a)).NetID.RawValue == id.RawValue;
			int down = battle.Fighters.FindIndex(netID(dead.NetID));
			striker = battle.Fighters.FindIndex(netID(dead.AttackerNetID));
			if (down < 0 || battle.Down[down])
				return -1;
			battle.Down[down] = true;
			return down;
		}

		/// <summary>
		/// A fighter is down (the client's report): its striker scores a kill and the client gets the
		/// fighters' scores; the player's fall or the last other's ends the match.
		/// </summary>
		void FreeForAllDown(Connection connection, ServerData.Account account, MultiBattle battle, DeadPacket dead)
		{
			int striker;
			int down = Fall(battle, dead, out striker);
			if (down < 0)
				return;
			if (striker >= 0 && striker != down)
			{
				battle.Kills[striker]++;
				connection.Send(new MultiBattleFreeForAllScoreNotifyPacket { Scores = Array.ConvertAll(battle.Kills, k => (long)k * m_servers.Data.FreeForAll.KillScore) });
			}
			if (down == 0 || Array.IndexOf(battle.Down, false, 1) < 0)
				connection.Send(EndFreeForAll(account, battle));
		}

		/// <summary>
		/// The free-for-all's end: the player's kills (and its fall) move its score by the data file's
		/// FreeForAll, with the match's honor and its streak's (the player's kills, the match ending
		/// at its fall); the most kills win.
		/// </summary>
		MultiBattleFreeForAllEndPacket EndFreeForAll(ServerData.Account account, MultiBattle battle)
		{
			m_multiBattles.Remove(account.UserID);
			ServerData.FreeForAllRule rule = m_servers.Data.FreeForAll;
			ServerData.Challenge record = account.Challenge;
			int kills = battle.Kills[0];
			record.FreeForAllScore = Math.Max(0, record.FreeForAllScore + kills * rule.KillScore + (battle.Down[0] ? rule.DownScore : 0));
			record.MaxSerialKill = Math.Max(record.MaxSerialKill, kills);
			MultiBattleFreeForAllEndPacket end = new MultiBattleFreeForAllEndPacket();
			end.Result = Array.FindIndex(battle.Kills, 1, k => k >= kills) < 0 ? MultiBattleResult.Win : MultiBattleResult.Lose;
			end.KillCount = end.MaxSerialKillCount = kills;
			end.BaseHonorPoint = rule.BaseHonor;
			end.BonusHonorPoint = kills * rule.SerialKillHonor;
			account.HonorPoint += end.BaseHonorPoint + end.BonusHonorPoint;
			end.HonorPoint = account.HonorPoint;
			end.RankScore = record.FreeForAllScore;
			end.AllScores = battle.Fighters.Select((a, i) => new FreeForAllScore { NetID = ToCreatureInfo(a, Played(a)).NetID, KillCount = battle.Kills[i], RankScore = battle.Kills[i] * rule.KillScore }).ToArray();
			end.TotalRanking = Ranking(account, r => r.FreeForAllScore, out end.TotalUser);
			return end;
		}
	
		/// <summary>
		/// The guild battle's match: the player and a mate of its guild against the members of the
		/// guild nearest in battle score (at most two), all moved by the player's client but the
		/// player; the tickets are spent and the match starts.
		/// </summary>
		void MatchGuild(Connection connection, ServerData.Account account, MultiBattle battle)
		{
			ServerData.Guild mine = FindGuild(account.GuildID);
			ServerData.Guild rival = m_servers.Data.Guilds.FindAll(g => g != mine && g.Members.Count > 0).OrderBy(g => Math.Abs(g.BattleScore - mine.BattleScore)).First();
			battle.Guilds = new[] { mine, rival };
			battle.Fighters = mine.Members.FindAll(m => m.UserID != account.UserID).Take(1).Concat(rival.Members.Take(2)).Select(m => m_servers.Data.FindByUserID(m.UserID)).ToList();
			battle.Fighters.Insert(0, account);
			battle.Mates = battle.Fighters.Count - Math.Min(2, rival.Members.Count);
			battle.Kills = new int[battle.Fighters.Count];
			battle.Down = new bool[battle.Fighters.Count];
			Spend(account, battle);
			CreatureInfo[] fighters = battle.Fighters.Select((a, i) =>
			{
				ServerData.Guild guild = battle.Guilds[i < battle.Mates ? 0 : 1];
				CreatureInfo info = ToCreatureInfo(a, Played(a));
				info.GuildID = new GuildID(guild.GuildID);
				info.GuildName = guild.Name;
				info.GuildEmblemMiniInfo = new GuildEmblemMiniInfo();
				return info;
			}).ToArray();
			List<ServerData.Guild> ranked = m_servers.Data.Guilds.OrderByDescending(g => g.BattleScore).ToList();
			connection.Send(new GuildBattleJoinNotifyPacket { MyTeamRanking = ranked.IndexOf(mine) + 1, TargetTeamRanking = ranked.IndexOf(rival) + 1 });
			GuildBattleMemberInfoPacket info = new GuildBattleMemberInfoPacket { IsHost = true, MyTeamType = TeamType.Blue, TargetTeamType = TeamType.Red };
			info.MyCreatureInfos = fighters.Take(battle.Mates).ToArray();
			info.TargetCreatureInfos = fighters.Skip(battle.Mates).ToArray();
			info.MyTeamSpawnIndexs = Enumerable.Range(0, battle.Mates).ToArray();
			info.TargetTeamSpawnIndexs = Enumerable.Range(battle.Mates, fighters.Length - battle.Mates).ToArray();
			info.TicketCount = account.Tickets.GetValueOrDefault(battle.TicketType);
			info.Gold = new Gold(account.Gold);
			info.Gem = new Gem(account.Gem);
			connection.Send(info);
			connection.Send(new MultiGuildBattleStartPacket());
		}

		/// <summary>The guilds' scores in the match: their fighters' kills.</summary>
		long[] GuildScores(MultiBattle battle)
		{
			long[] scores = new long[2];
			for (int i = 0; i < battle.Kills.Length; i++)
				scores[i < battle.Mates ? 0 : 1] += battle.Kills[i] * m_servers.Data.GuildBattle.KillScore;
			return scores;
		}

		/// <summary>
		/// A fighter of the guild battle is down (the client's report): its striker of the other side
		/// scores a kill and the client gets the scores; a side all down ends the match.
		/// </summary>
		void GuildDown(Connection connection, ServerData.Account account, MultiBattle battle, DeadPacket dead)
		{
			int striker;
			int down = Fall(battle, dead, out striker);
			if (down < 0)
				return;
			if (striker >= 0 && (striker < battle.Mates) != (down < battle.Mates))
			{
				battle.Kills[striker]++;
				long[] guilds = GuildScores(battle);
				connection.Send(new MultiBattleGuildBattleScoreNotifyPacket { Scores = Array.ConvertAll(battle.Kills, k => (long)k * m_servers.Data.GuildBattle.KillScore),
					GuildScores = battle.Guilds.Select((g, i) => new GuildScore { GuildID = new GuildID(g.GuildID), RankScore = guilds[i] }).ToArray() });
			}
			if (Array.IndexOf(battle.Down, false, 0, battle.Mates) < 0 || Array.IndexOf(battle.Down, false, battle.Mates) < 0)
				SendWithGold(connection, account, EndGuildBattle(account, battle));
		}

		/// <summary>
		/// The guild battle's end: the side left standing wins, or at the time's end the side with more
		/// kills (a draw if even); each guild's battle score takes its kills' score (the winner's with the
		/// data file's GuildBattle WinScore), each fighter's member record its own, and the player gets the win's gold.
		/// </summary>
		MultiGuildBattleEndPacket EndGuildBattle(ServerData.Account account, MultiBattle battle)
		{
			m_multiBattles.Remove(account.UserID);
			ServerData.GuildBattleRule rule = m_servers.Data.GuildBattle;
			long[] scores = GuildScores(battle);
			bool mineDown = Array.IndexOf(battle.Down, false, 0, battle.Mates) < 0, rivalDown = Array.IndexOf(battle.Down, false, battle.Mates) < 0;
			int winner = mineDown != rivalDown ? (rivalDown ? 0 : 1) : scores[0] > scores[1] ? 0 : scores[0] < scores[1] ? 1 : -1;
			MultiGuildBattleEndPacket end = new MultiGuildBattleEndPacket();
			end.Result = winner == 0 ? MultiBattleResult.Win : winner == 1 ? MultiBattleResult.Lose : MultiBattleResult.Draw;
			for (int side = 0; side < 2; side++)
				battle.Guilds[side].BattleScore += scores[side] + (side == winner ? rule.WinScore : 0);
			for (int i = 0; i < battle.Fighters.Count; i++)
			{
				ServerData.GuildMember member = battle.Guilds[i < battle.Mates ? 0 : 1].Members.Find(m => m.UserID == battle.Fighters[i].UserID);
				member.BattleScore += battle.Kills[i] * rule.KillScore;
			}
			end.Gold = new Gold(end.Result == MultiBattleResult.Win ? rule.WinGold : 0);
			account.Gold += end.Gold.RawValue;
			end.Score = battle.Guilds[0].BattleScore;
			end.Ranking = m_servers.Data.Guilds.Count(g => g.BattleScore > end.Score) + 1;
			end.MyScore = battle.Kills[0] * rule.KillScore;
			end.TotalMyScore = battle.Guilds[0].Members.Find(m => m.UserID == account.UserID).BattleScore;
			end.AllScores = battle.Fighters.Select((a, i) => new GuildMemberScore { NetID = ToCreatureInfo(a, Played(a)).NetID, KillCount = battle.Kills[i], RankScore = battle.Kills[i] * rule.KillScore }).ToArray();
			end.GuildScores = battle.Guilds.Select((g, i) => new GuildScore { GuildID = new GuildID(g.GuildID), RankScore = scores[i] }).ToArray();
			end.UseTicket = !battle.UseGem;
			end.TicketCount = account.Tickets.GetValueOrDefault(battle.TicketType);
			return end;
		}
	}
}
