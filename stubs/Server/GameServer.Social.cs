// Stand-in for the game's game server: the requests of friends, profiles, guild and guild battle,
// ranking, hall of fame, blessings. Other players are the data file's accounts: a friend request
// asked, accepted, refused or withdrawn and a friend removed change both accounts' lists; a
// battle ticket sent to a friend (once each) is the friend's; a profile is the account's
// character as the data file holds it, a camp visited shows its characters; last week's boards rank the
// accounts by their scores of the data file; a cheer, a ranker's speech bubble and blessing are
// recorded on the accounts.
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleSocial(Connection connection, ServerData.Account account, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.RandomFriendRequest:
					RandomFriendConfirmPacket random = new RandomFriendConfirmPacket();
					random.RandomFriendInfos = m_servers.Data.Accounts.FindAll(other => other != account && Played(other) != null && !account.Friends.Contains(other.UserID)
						&& !account.FriendInvites.Contains(other.UserID) && !account.FriendRequests.Contains(other.UserID)).ConvertAll(ToRandomFriendInfo).ToArray();
					connection.Send(random);
					return true;
				case PacketID.SearchUserNameRequest:
					SearchUserNameConfirmPacket search = new SearchUserNameConfirmPacket();
					ServerData.Account found = m_servers.Data.FindByName(((SearchUserNameRequestPacket)packet).Name);
					search.Success = found != null && found != account && Played(found) != null;
					search.ToFriendInfos = search.Success ? new[] { ToFriendInfo(found) } : new FriendInfo[0];
					connection.Send(search);
					return true;
				case PacketID.FriendInviteRequest:
					ServerData.Account invited = m_servers.Data.FindByUserID(((FriendInviteRequestPacket)packet).InviteUserID.RawValue);
					FriendInviteConfirmPacket invite = new FriendInviteConfirmPacket();
					bool asked = invited != null && invited != account && !account.Friends.Contains(invited.UserID) && !account.FriendInvites.Contains(invited.UserID);
					invite.Result = (FriendInviteConfirmPacket.ResultType)(asked ? 0 : 1);
					if (asked)
					{
						account.FriendInvites.Add(invited.UserID);
						invited.FriendRequests.Add(account.UserID);
						invite.FriendInfo = ToFriendInfo(invited);
					}
					connection.Send(invite);
					return true;
				case PacketID.RequestFriendAcceptRequest:
					ServerData.Account asking = m_servers.Data.FindByUserID(((RequestFriendAcceptRequestPacket)packet).AcceptUserID.RawValue);
					RequestFriendAcceptConfirmPacket accept = new RequestFriendAcceptConfirmPacket();
					bool accepted = asking != null && account.FriendRequests.Remove(asking.UserID);
					accept.Result = (RequestFriendAcceptConfirmPacket.ResultType)(accepted ? 0 : 1);
					if (accepted)
					{
						asking.FriendInvites.Remove(account.UserID);
						asking.Friends.Add(account.UserID);
						account.Friends.Add(asking.UserID);
						accept.FriendInfo = ToFriendInfo(asking);
					}
					connection.Send(accept);
					return true;
				case PacketID.RequestFriendCancelRequest:
					RequestFriendCancelConfirmPacket refuse = new RequestFriendCancelConfirmPacket();
					refuse.Result = (RequestFriendCancelConfirmPacket.ResultType)Unfriend(account, ((RequestFriendCancelRequestPacket)packet).CancelUserID, a => a.FriendRequests, a => a.FriendInvites);
					connection.Send(refuse);
					return true;
				case PacketID.FriendCancelInviteRequest:
					FriendCancelInviteConfirmPacket withdraw = new FriendCancelInviteConfirmPacket();
					withdraw.Result = (FriendCancelInviteConfirmPacket.ResultType)Unfriend(account, ((FriendCancelInviteRequestPacket)packet).InviteeUserID, a => a.FriendInvites, a => a.FriendRequests);
					connection.Send(withdraw);
					return true;
				case PacketID.FriendDeleteRequest:
					FriendDeleteConfirmPacket delete = new FriendDeleteConfirmPacket();
					delete.Result = (FriendDeleteConfirmPacket.ResultType)Unfriend(account, ((FriendDeleteRequestPacket)packet).DeleteUserID, a => a.Friends, a => a.Friends);
					connection.Send(delete);
					return true;
				// A battle ticket to a friend, once each.
				case PacketID.FriendSendTicketRequest:
					ServerData.Account friend = m_servers.Data.FindByUserID(((FriendSendTicketRequestPacket)packet).FriendUserID.RawValue);
					bool sends = friend != null && account.Friends.Contains(friend.UserID) && !account.TicketsSent.Contains(friend.UserID);
					if (sends)
					{
						account.TicketsSent.Add(friend.UserID);
						friend.PveTickets++;
					}
					connection.Send(new FriendSendTicketConfirmPacket { Result = (FriendSendTicketConfirmPacket.ResultType)(sends ? 0 : 1) });
					return true;
				// A visit of a player's camp: the characters standing there.
				case PacketID.UserCampMoveRequest:
					ServerData.Account visited = m_servers.Data.FindByUserID(((UserCampMoveRequestPacket)packet).UserID.RawValue);
					connection.Send(new UserCampMoveConfirmPacket { Success = visited != null, CreatureInfos = visited?.Characters.ConvertAll(c => ToCreatureInfo(visited, c)).ToArray() ?? new CreatureInfo[0] });
					return true;
				case PacketID.UserCreatureInfoRequest:
					UserCreatureInfoRequestPacket profile = (UserCreatureInfoRequestPacket)packet;
					ServerData.Account user = m_servers.Data.FindByUserID(profile.UserID.RawValue);
					ServerData.Character character = user?.Characters.Find(c => c.ClassID == profile.ClassID.RawValue) ?? (user != null ? Played(user) : null);
					UserCreatureInfoConfirmPacket info = new UserCreatureInfoConfirmPacket();
					info.Success = character != null;
					if (character != null)
					{
						info.CreatureInfo = ToCreatureInfo(user, character);
						info.CreatureInfo.GuildName = FindGuild(user.GuildID)?.Name;
					}
					connection.Send(info);
					return true;
				// Last week's boards: the accounts with a score on the board, the best first.
				case PacketID.LastWeekRankRequest:
					connection.Send(LastWeekRank(account, ((LastWeekRankRequestPacket)packet).RankType));
					return true;
				case PacketID.HallOfFameCheerRequest:
					HallOfFameCheerRequestPacket cheer = (HallOfFameCheerRequestPacket)packet;
					ServerData.Account cheered = m_servers.Data.FindByUserID(cheer.UserID.RawValue);
					HallOfFameCheerConfirmPacket cheerConfirm = new HallOfFameCheerConfirmPacket();
					cheerConfirm.Rank = cheered != null ? Ranked(r => r.HallOfFameScore).IndexOf(cheered) + 1 : 0;
					bool cheers = !account.Cheered && cheered != account && cheerConfirm.Rank > 0;
					cheerConfirm.Result = (HallOfFameCheerConfirmPacket.ResultType)(cheers ? 0 : 1);
					cheerConfirm.MailBoxInfos = new MailBoxInfo[0];
					if (cheers)
					{
						account.Cheered = true;
						cheerConfirm.CheerCount = ++cheered.CheerCount;
						cheerConfirm.MailBoxInfos = new[] { ToMailBoxInfo(NewMail(account, m_servers.Data.CheerReward)) };
					}
					connection.Send(cheerConfirm);
					return true;
				// What the first three of the hall of fame may do: say a speech bubble, choose a blessing once.
				case PacketID.HallOfFameSpeechBubbleRequest:
					HallOfFameSpeechBubbleConfirmPacket speech = new HallOfFameSpeechBubbleConfirmPacket();
					speech.Rank = HallOfFameRank(account);
					speech.Result = (HallOfFameSpeechBubbleConfirmPacket.ResultType)(speech.Rank > 0 ? 0 : 1);
					if (speech.Rank > 0)
						account.Speech = ((HallOfFameSpeechBubbleRequestPacket)packet).Message;
					connection.Send(speech);
					return true;
				case PacketID.HallOfFameActivateHalidomRequest:
					HallOfFameActivateHalidomRequestPacket bless = (HallOfFameActivateHalidomRequestPacket)packet;
					HallOfFameActivateHalidomConfirmPacket blessed = new HallOfFameActivateHalidomConfirmPacket();
					bool blesses = HallOfFameRank(account) > 0 && account.Blessing == 0;
					blessed.Result = (HallOfFameActivateHalidomConfirmPacket.ResultType)(blesses ? 0 : 1);
					blessed.Options = new int[0];
					if (blesses)
					{
						account.Blessing = bless.SelectedBuff;
						account.BlessingMessage = bless.Message;
					}
					connection.Send(blessed);
					return true;
			}
			return HandleGuild(connection, account, packet);
		}

		/// <summary>The score of each of last week's boards.</summary>
		static Func<ServerData.Challenge, long> Score(RankType type)
		{
			switch (type)
			{
				case RankType.LEAGUE_BATTLE:
					return r => r.LeagueScore;
				case RankType.DEFENCE_MODE:
					return r => r.DefenceScore;
				case RankType.FREE_FOR_ALL:
					return r => r.FreeForAllScore;
				default:
					return r => r.HallOfFameScore;
			}
		}

		/// <summary>The account's place among the first three of the hall of fame; 0 for none.</summary>
		int HallOfFameRank(ServerData.Account account)
		{
			int rank = Ranked(r => r.HallOfFameScore).IndexOf(account) + 1;
			return rank <= 3 ? rank : 0;
		}

		/// <summary>The board; the account's own place (-1 and no score when it is not on it), the share of the board up to it in percent, the first three's speech bubbles.</summary>
		LastWeekRankConfirmPacket LastWeekRank(ServerData.Account account, RankType type)
		{
			List<ServerData.Account> ranked = Ranked(Score(type));
			LastWeekRankConfirmPacket confirm = new LastWeekRankConfirmPacket();
			confirm.RankType = type;
			confirm.RankerInfoList = ranked.ConvertAll(a => ToRankerInfo(a, type, ranked.IndexOf(a) + 1)).ToArray();
			int rank = ranked.IndexOf(account) + 1;
			confirm.MyRankInfo = ToRankerInfo(account, type, rank > 0 ? rank : -1);
			confirm.Ratio = rank > 0 ? rank * 100 / ranked.Count : 100;
			confirm.SpeechInfoList = new string[3];
			for (int i = 0; i < 3 && i < ranked.Count; i++)
				confirm.SpeechInfoList[i] = ranked[i].Speech;
			confirm.EnableCheer = !account.Cheered;
			confirm.EnableActivate = HallOfFameRank(account) > 0 && account.Blessing == 0;
			return confirm;
		}

		LastWeekTotalRankerInfo ToRankerInfo(ServerData.Account ranker, RankType type, int rank)
		{
			LastWeekTotalRankerInfo info = new LastWeekTotalRankerInfo();
			info.UserID = new UserID(ranker.UserID);
			info.ClassID = new ClassID(Played(ranker).ClassID);
			info.Level = Played(ranker).Level;
			info.Ranking = rank;
			info.RankScore = rank > 0 ? Score(type)(ranker.Challenge) : -1;
			info.CheerCount = ranker.CheerCount;
			info.UserName = info.CreatureName = ranker.Name;
			info.GuildName = string.Empty;
			return info;
		}

		/// <summary>A copy of the mail for the account, with a number of its own.</summary>
		ServerData.Mail NewMail(ServerData.Account account, ServerData.Mail template)
		{
			long number = 0;
			foreach (ServerData.Account a in m_servers.Data.Accounts)
				foreach (ServerData.Mail m in a.Mail)
					number = Math.Max(number, m.MailNO);
			ServerData.Mail mail = new ServerData.Mail { MailNO = number + 1, Sender = template.Sender, Message = template.Message, MailType = template.MailType, Value = template.Value };
			account.Mail.Add(mail);
			return mail;
		}

		/// <summary>The friend lists and the guild of the account, as the authorize confirm gives them.</summary>
		void AuthorizeSocial(ServerData.Account account, AuthorizeConfirmPacket confirm)
		{
			confirm.ToFriendInfos = FriendInfos(account.Friends);
			for (int i = 0; i < confirm.ToFriendInfos.Length; i++)
				confirm.ToFriendInfos[i].IsSend = account.TicketsSent.Contains(confirm.ToFriendInfos[i].UserID.RawValue);
			confirm.RequestFriendInfos = FriendInfos(account.FriendRequests);
			confirm.InvitedFriendInfos = FriendInfos(account.FriendInvites);
			confirm.GuildID = account.GuildID != 0 ? new GuildID(account.GuildID) : GuildID.Invalid;
		}

		/// <summary>Takes the other player out of the account's list and the account out of theirs: 0 (success) or 1 (not there).</summary>
		int Unfriend(ServerData.Account account, UserID otherID, Func<ServerData.Account, List<long>> accountsList, Func<ServerData.Account, List<long>> othersList)
		{
			ServerData.Account other = m_servers.Data.FindByUserID(otherID.RawValue);
			if (other == null || !accountsList(account).Remove(other.UserID))
				return 1;
			othersList(other).Remove(account.UserID);
			return 0;
		}

		FriendInfo[] FriendInfos(List<long> userIDs)
		{
			List<FriendInfo> infos = new List<FriendInfo>();
			foreach (long userID in userIDs)
			{
				ServerData.Account other = m_servers.Data.FindByUserID(userID);
				if (other != null)
					infos.Add(ToFriendInfo(other));
			}
			return infos.ToArray();
		}

		FriendInfo ToFriendInfo(ServerData.Account other)
		{
			FriendInfo info = new FriendInfo();
			info.UserID = new UserID(other.UserID);
			info.ClassID = new ClassID(Played(other).ClassID);
			info.Level = new Level(Played(other).Level);
			info.UserName = info.CreatureName = other.Name;
			info.GuildID = GuildID.Invalid;
			return info;
		}

		static RandomFriendInfo ToRandomFriendInfo(ServerData.Account other)
		{
			RandomFriendInfo info = new RandomFriendInfo();
			info.UserID = new UserID(other.UserID);
			info.ClassID = new ClassID(Played(other).ClassID);
			info.Level = new Level(Played(other).Level);
			info.UserName = info.CreatureName = other.Name;
			return info;
		}

		/// <summary>The guild requests: the guilds of the data file, joined, left, created and run by the account.</summary>
		bool HandleGuild(Connection connection, ServerData.Account account, IPacket packet)
		{
			ServerData.Guild guild = FindGuild(account.GuildID);
			ServerData.GuildMember me = guild?.Members.Find(m => m.UserID == account.UserID);
			switch (packet.ID)
			{
				case PacketID.GuildRandomRequest:
					connection.Send(new GuildRandomConfirmPacket { GuildRandomInfos = m_servers.Data.Guilds.FindAll(g => g != guild).ConvertAll(ToGuildRandomInfo).ToArray() });
					return true;
				case PacketID.GuildSearchRequest:
					string searched = ((GuildSearchRequestPacket)packet).GuildName;
					connection.Send(new GuildSearchConfirmPacket { GuildRandomInfos = m_servers.Data.Guilds.FindAll(g => g.Name.Contains(searched)).ConvertAll(ToGuildRandomInfo).ToArray() });
					return true;
				case PacketID.GuildJoinInfoRequest:
					connection.Send(new GuildJoinInfoConfirmPacket { GuildJoinInfos = m_servers.Data.Guilds.FindAll(g => g.JoinRequests.Contains(account.UserID)).ConvertAll(ToGuildJoinInfo).ToArray() });
					return true;
				case PacketID.GuildJoinRequest:
					ServerData.Guild joined = FindGuild(((GuildJoinRequestPacket)packet).GuildID.RawValue);
					GuildJoinConfirmPacket join = new GuildJoinConfirmPacket();
					join.Result = (GuildJoinConfirmPacket.ResultType)(guild == null && joined != null && !joined.JoinRequests.Contains(account.UserID) ? 0 : 1);
					if (join.IsSuccess)
					{
						join.GuildProveMethod = Enum.Parse<GuildProveMethod>(joined.ProveMethod);
						if (join.GuildProveMethod == GuildProveMethod.Auto)
							AddMember(joined, account, GuildMemberGrade.Member);
						else
							joined.JoinRequests.Add(account.UserID);
						join.GuildInfo = ToGuildInfo(joined);
						join.GuildMemberInfos = GuildMemberInfos(joined);
						join.GuildJoinInfo = ToGuildJoinInfo(joined);
					}
					connection.Send(join);
					return true;
				case PacketID.GuildJoinCancelRequest:
					ServerData.Guild asked = FindGuild(((GuildJoinCancelRequestPacket)packet).GuildID.RawValue);
					connection.Send(new GuildJoinCancelConfirmPacket { Result = (GuildJoinCancelConfirmPacket.ResultType)(asked != null && asked.JoinRequests.Remove(account.UserID) ? 0 : 1) });
					return true;
				case PacketID.GuildCreateRequest:
					connection.Send(CreateGuild(account, (GuildCreateRequestPacket)packet));
					return true;
				case PacketID.GuildInfoRequest:
					GuildInfoRequestPacket infoRequest = (GuildInfoRequestPacket)packet;
					ServerData.Guild shown = FindGuild(infoRequest.GuildID.RawValue);
					GuildInfoConfirmPacket info = new GuildInfoConfirmPacket();
					info.Result = (GuildInfoConfirmPacket.ResultType)(shown != null ? 0 : 1);
					if (shown != null)
					{
						// A member's first visit of the day is the day's attendance.
						info.IsAttend = infoRequest.IsAttend && shown == guild && !shown.Attended.Contains(account.UserID);
						if (info.IsAttend)
							shown.Attended.Add(account.UserID);
						info.GuildInfo = ToGuildInfo(shown);
						info.GuildMemberInfos = GuildMemberInfos(shown);
						info.GuildAcceptInfos = shown.JoinRequests.ConvertAll(id => ToGuildAcceptInfo(m_servers.Data.FindByUserID(id))).ToArray();
					}
					connection.Send(info);
					return true;
				case PacketID.GuildAttendRewardRequest:
					GuildAttendRewardConfirmPacket attend = new GuildAttendRewardConfirmPacket();
					bool rewarded = me != null && guild.Attended.Contains(account.UserID) && !me.AttendRewarded;
					attend.Result = (GuildAttendRewardConfirmPacket.ResultType)(rewarded ? 0 : 1);
					attend.MailBoxInfos = new MailBoxInfo[0];
					if (rewarded)
					{
						me.AttendRewarded = true;
						attend.MailBoxInfos = new[] { ToMailBoxInfo(NewMail(account, m_servers.Data.GuildAttendReward)) };
					}
					connection.Send(attend);
					return true;
				case PacketID.GuildNoticeBoardRequest:
					connection.Send(new GuildNoticeBoardConfirmPacket { Result = (GuildNoticeBoardConfirmPacket.ResultType)(guild != null ? 0 : 1), guildNoticeBoardInfos = Board(guild) });
					return true;
				case PacketID.GuildInsertNoticeBoardRequest:
					if (guild != null)
						guild.Board.Add(new ServerData.GuildPost { UserID = account.UserID, Message = ((GuildInsertNoticeBoardRequestPacket)packet).Message, RegTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
					connection.Send(new GuildInsertNoticeBoardConfirmPacket { Result = (GuildInsertNoticeBoardConfirmPacket.ResultType)(guild != null ? 0 : 1), GuildNoticeBoardInfos = Board(guild) });
					return true;
				case PacketID.GuildLeaveRequest:
					// The last member to leave breaks the guild up.
					if (guild != null)
					{
						guild.Members.Remove(me);
						account.GuildID = 0;
						if (guild.Members.Count == 0)
							m_servers.Data.Guilds.Remove(guild);
					}
					connection.Send(new GuildLeaveConfirmPacket { Result = (GuildLeaveConfirmPacket.ResultType)(guild != null ? 0 : 1) });
					return true;
				// The guild battle's board: the guilds by this week's battle score.
				case PacketID.GuildRankingInfoRequest:
					List<ServerData.Guild> battling = new List<ServerData.Guild>(m_servers.Data.Guilds);
					battling.Sort((a, b) => b.BattleScore.CompareTo(a.BattleScore));
					ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket board = new ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket();
					board.Result = (ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket.ResultType)(guild != null ? 0 : 1);
					board.Ranking = battling.IndexOf(guild) + 1;
					board.RankScore = guild?.BattleScore ?? 0;
					board.TotalGuildCount = battling.Count;
					board.TicketCount = account.Tickets.GetValueOrDefault("GUILD_BATTLE");
					board.GuildRankingInfos = battling.ConvertAll(g => new GuildRankingInfo { GuildID = new GuildID(g.GuildID), GuildName = g.Name, GuildLevel = new GuildLevel(g.Level), Ranking = battling.IndexOf(g) + 1, RankScore = g.BattleScore }).ToArray();
					connection.Send(board);
					return true;
				// What the guild's admins may do.
				case PacketID.GuildAcceptRequest:
					ServerData.Account accepted = m_servers.Data.FindByUserID(((GuildAcceptRequestPacket)packet).UserID.RawValue);
					bool accepts = Admin(me) && accepted != null && accepted.GuildID == 0 && guild.JoinRequests.Remove(accepted.UserID);
					if (accepts)
						AddMember(guild, accepted, GuildMemberGrade.Member);
					connection.Send(new GuildAcceptConfirmPacket { Result = (GuildAcceptConfirmPacket.ResultType)(accepts ? 0 : 1), GuildMemberInfos = GuildMemberInfos(guild) });
					return true;
				case PacketID.GuildAcceptCancelRequest:
					connection.Send(new GuildAcceptCancelConfirmPacket { Result = (GuildAcceptCancelConfirmPacket.ResultType)(Admin(me) && guild.JoinRequests.Remove(((GuildAcceptCancelRequestPacket)packet).UserID.RawValue) ? 0 : 1) });
					return true;
				case PacketID.GuildGradeChangeRequest:
					GuildGradeChangeRequestPacket grade = (GuildGradeChangeRequestPacket)packet;
					ServerData.GuildMember graded = Admin(me) ? guild.Members.Find(m => m.UserID == grade.UserID.RawValue && m != me) : null;
					if (graded != null)
						graded.Grade = grade.GuildMemberGrade.ToString();
					connection.Send(new GuildGradeChangeConfirmPacket { Result = (GuildGradeChangeConfirmPacket.ResultType)(graded != null ? 0 : 1) });
					return true;
				// The master hands the guild over to a member and becomes a member.
				case PacketID.GuildLeaderChangeRequest:
					ServerData.GuildMember leader = me?.Grade == "Master" ? guild.Members.Find(m => m.UserID == ((GuildLeaderChangeRequestPacket)packet).UserID.RawValue && m != me) : null;
					if (leader != null)
					{
						leader.Grade = "Master";
						me.Grade = "Member";
					}
					connection.Send(new GuildLeaderChangeConfirmPacket { Result = (GuildLeaderChangeConfirmPacket.ResultType)(leader != null ? 0 : 1) });
					return true;
				// A new name, as a new guild's, for the data file's gems.
				case PacketID.GuildNameChangeRequest:
					string name = ((GuildNameChangeRequestPacket)packet).GuildName;
					bool renames = me?.Grade == "Master" && FreeGuildName(name) && account.Gem >= m_servers.Data.GuildNameChangeGem;
					if (renames)
					{
						guild.Name = name;
						account.Gem -= m_servers.Data.GuildNameChangeGem;
					}
					connection.Send(new GuildNameChangeConfirmPacket { Result = (GuildNameChangeConfirmPacket.ResultType)(renames ? 0 : 1), Gem = new Gem(account.Gem) });
					return true;
				case PacketID.GuildForceLeaveRequest:
					ServerData.GuildMember kicked = Admin(me) ? guild.Members.Find(m => m.UserID == ((GuildForceLeaveRequestPacket)packet).UserID.RawValue && m != me) : null;
					if (kicked != null)
					{
						guild.Members.Remove(kicked);
						m_servers.Data.FindByUserID(kicked.UserID).GuildID = 0;
					}
					connection.Send(new GuildForceLeaveConfirmPacket { Result = (GuildForceLeaveConfirmPacket.ResultType)(kicked != null ? 0 : 1) });
					return true;
				case PacketID.GuildNotifyChangeRequest:
					if (Admin(me))
						guild.Notify = ((GuildNotifyChangeRequestPacket)packet).Notify;
					connection.Send(new GuildNotifyChangeConfirmPacket { Result = (GuildNotifyChangeConfirmPacket.ResultType)(Admin(me) ? 0 : 1) });
					return true;
				case PacketID.GuildRecommendChangeRequest:
					if (Admin(me))
						guild.Recommend = ((GuildRecommendChangeRequestPacket)packet).Recommend;
					connection.Send(new GuildRecommendChangeConfirmPacket { Result = (GuildRecommendChangeConfirmPacket.ResultType)(Admin(me) ? 0 : 1) });
					return true;
				case PacketID.GuildProveMethodChangeRequest:
					if (Admin(me))
						guild.ProveMethod = ((GuildProveMethodChangeRequestPacket)packet).GuildProveMethod.ToString();
					connection.Send(new GuildProveMethodChangeConfirmPacket { Result = (GuildProveMethodChangeConfirmPacket.ResultType)(Admin(me) ? 0 : 1) });
					return true;
			}
			return false;
		}

		ServerData.Guild FindGuild(long guildID)
		{
			return m_servers.Data.Guilds.Find(g => g.GuildID == guildID);
		}

		/// <summary>The account's membership of its guild, or null outside a guild.</summary>
		ServerData.GuildMember FindMember(ServerData.Account account)
		{
			return FindGuild(account.GuildID)?.Members.Find(m => m.UserID == account.UserID);
		}

		static bool Admin(ServerData.GuildMember member)
		{
			return member != null && (member.Grade == "Master" || member.Grade == "Part_Master");
		}

		static void AddMember(ServerData.Guild guild, ServerData.Account account, GuildMemberGrade grade)
		{
			guild.Members.Add(new ServerData.GuildMember { UserID = account.UserID, Grade = grade.ToString() });
			account.GuildID = guild.GuildID;
		}

		/// <summary>Whether a guild may take the name: 2 to 9 letters or digits, and no other guild's.</summary>
		bool FreeGuildName(string name)
		{
			name = name ?? string.Empty;
			return name.Length >= 2 && name.Length <= 9 && Array.TrueForAll(name.ToCharArray(), char.IsLetterOrDigit) && !m_servers.Data.Guilds.Exists(g => g.Name == name);
		}

		/// <summary>A guild with a free name (FreeGuildName), for the gold it costs; the account is its master.</summary>
		GuildCreateConfirmPacket CreateGuild(ServerData.Account account, GuildCreateRequestPacket request)
		{
			GuildCreateConfirmPacket confirm = new GuildCreateConfirmPacket();
			string name = request.GuildName;
			bool created = account.GuildID == 0 && FreeGuildName(name) && account.Gold >= m_servers.Data.GuildCreateGold;
			confirm.Result = (GuildCreateConfirmPacket.ResultType)(created ? 0 : 1);
			if (created)
			{
				long guildID = 500;
				foreach (ServerData.Guild other in m_servers.Data.Guilds)
					guildID = Math.Max(guildID, other.GuildID);
				ServerData.Guild guild = new ServerData.Guild { GuildID = guildID + 1, Name = name, ProveMethod = request.GuildProveMethod.ToString() };
				m_servers.Data.Guilds.Add(guild);
				AddMember(guild, account, GuildMemberGrade.Master);
				account.Gold -= m_servers.Data.GuildCreateGold;
				confirm.GuildInfo = ToGuildInfo(guild);
				confirm.GuildMemberInfos = GuildMemberInfos(guild);
			}
			confirm.Gold = new Gold(account.Gold);
			return confirm;
		}

		GuildInfo ToGuildInfo(ServerData.Guild guild)
		{
			GuildInfo info = new GuildInfo();
			info.GuildID = new GuildID(guild.GuildID);
			info.GuildName = guild.Name;
			info.LeaderUserID = new UserID(guild.Members.Find(m => m.Grade == "Master")?.UserID ?? 0);
			info.GuildNotify = guild.Notify;
			info.GuildRecommend = guild.Recommend;
			info.GuildLevel = new GuildLevel(guild.Level);
			info.GuildExp = new GuildExp(guild.Exp);
			info.GuildGold = guild.Gold;
			info.GuildProveMethod = Enum.Parse<GuildProveMethod>(guild.ProveMethod);
			info.GuildAttendCount = guild.Attended.Count;
			info.GuildAttendUserInfos = guild.Attended.ConvertAll(id => m_servers.Data.FindByUserID(id)).ConvertAll(a => new GuildAttendUserInfo { UserID = new UserID(a.UserID), UserName = a.Name, CreatureName = a.Name }).ToArray();
			info.GuildUserCount = guild.Members.Count;
			foreach (ServerData.GuildMember member in guild.Members)
				info.GuildWeekContribution += member.WeekContribution;
			return info;
		}

		GuildMemberInfo[] GuildMemberInfos(ServerData.Guild guild)
		{
			return guild.Members.ConvertAll(member =>
			{
				ServerData.Account account = m_servers.Data.FindByUserID(member.UserID);
				GuildMemberInfo info = new GuildMemberInfo();
				info.UserID = new UserID(account.UserID);
				info.ClassID = new ClassID(Played(account).ClassID);
				info.Level = new Level(Played(account).Level);
				info.GuildMemberGrade = Enum.Parse<GuildMemberGrade>(member.Grade);
				info.UserName = info.CreatureName = account.Name;
				info.WeekContributiveness = member.WeekContribution;
				info.LastWeekContribution = member.LastWeekContribution;
				info.IsAttendReward = guild.Attended.Contains(account.UserID) && !member.AttendRewarded;
				info.GuildBattleScore = member.BattleScore;
				info.GuildPoint = member.GuildPoint;
				return info;
			}).ToArray();
		}

		GuildNoticeBoardInfo[] Board(ServerData.Guild guild)
		{
			return guild == null ? new GuildNoticeBoardInfo[0] : guild.Board.ConvertAll(post =>
			{
				ServerData.Account writer = m_servers.Data.FindByUserID(post.UserID);
				ServerData.GuildMember member = guild.Members.Find(m => m.UserID == post.UserID);
				return new GuildNoticeBoardInfo { UserID = new UserID(writer.UserID), ClassID = new ClassID(writer.ClassID), UserName = writer.Name, CreatureName = writer.Name,
					GuildMemberGrade = Enum.Parse<GuildMemberGrade>(member?.Grade ?? "Member"), Message = post.Message, RegTime = post.RegTime };
			}).ToArray();
		}

		GuildRandomInfo ToGuildRandomInfo(ServerData.Guild guild)
		{
			GuildJoinInfo join = ToGuildJoinInfo(guild);
			return new GuildRandomInfo { GuildID = join.GuildID, GuildName = join.GuildName, GuildRecommend = guild.Recommend, GuildLevel = join.GuildLevel, LeaderUserID = join.LeaderUserID,
				LeaderUserName = join.LeaderUserName, LeaderCreatureName = join.LeaderCreatureName, LeaderLevel = join.LeaderLevel, LeaderClassID = join.LeaderClassID,
				GuildUserCount = join.GuildUserCount, GuildProveMethod = Enum.Parse<GuildProveMethod>(guild.ProveMethod) };
		}

		GuildJoinInfo ToGuildJoinInfo(ServerData.Guild guild)
		{
			ServerData.Account leader = m_servers.Data.FindByUserID(guild.Members.Find(m => m.Grade == "Master").UserID);
			return new GuildJoinInfo { GuildID = new GuildID(guild.GuildID), GuildName = guild.Name, GuildLevel = new GuildLevel(guild.Level), LeaderUserID = new UserID(leader.UserID),
				LeaderUserName = leader.Name, LeaderCreatureName = leader.Name, LeaderLevel = new Level(Played(leader).Level), LeaderClassID = new ClassID(Played(leader).ClassID),
				GuildUserCount = guild.Members.Count };
		}

		static GuildAcceptInfo ToGuildAcceptInfo(ServerData.Account account)
		{
			return new GuildAcceptInfo { UserID = new UserID(account.UserID), ClassID = new ClassID(Played(account).ClassID), Level = new Level(Played(account).Level), UserName = account.Name, CreatureName = account.Name };
		}
	}
}
