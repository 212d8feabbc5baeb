// Stand-in for the game's game server: the requests of friends, profiles, guild and guild battle,
// ranking, hall of fame, blessings. Other players are the data file's accounts: a friend request
// asked, accepted, refused or withdrawn and a friend removed change both accounts' lists; a
// profile is the account's character as the data file holds it; last week's boards rank the
// accounts by their scores of the data file; a cheer, a ranker's speech bubble and blessing are
// recorded on the accounts.
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;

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
				case PacketID.UserCreatureInfoRequest:
					UserCreatureInfoRequestPacket profile = (UserCreatureInfoRequestPacket)packet;
					ServerData.Account user = m_servers.Data.FindByUserID(profile.UserID.RawValue);
					ServerData.Character character = user?.Characters.Find(c => c.ClassID == profile.ClassID.RawValue) ?? (user != null ? Played(user) : null);
					UserCreatureInfoConfirmPacket info = new UserCreatureInfoConfirmPacket();
					info.Success = character != null;
					if (character != null)
						info.CreatureInfo = ToCreatureInfo(user, character);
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
			return false;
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

		/// <summary>The friend lists of the account, as the authorize confirm gives them.</summary>
		void AuthorizeSocial(ServerData.Account account, AuthorizeConfirmPacket confirm)
		{
			confirm.ToFriendInfos = FriendInfos(account.Friends);
			confirm.RequestFriendInfos = FriendInfos(account.FriendRequests);
			confirm.InvitedFriendInfos = FriendInfos(account.FriendInvites);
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
	}
}
