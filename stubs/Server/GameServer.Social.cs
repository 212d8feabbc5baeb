// Stand-in for the game's game server: the requests of friends, profiles, guild and guild battle,
// ranking, hall of fame, blessings. Other players are the data file's accounts: a friend request
// asked, accepted, refused or withdrawn and a friend removed change both accounts' lists; a
// profile is the account's character as the data file holds it.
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
					random.RandomFriendInfos = m_servers.Data.Accounts.FindAll(other => other != account && !account.Friends.Contains(other.UserID)
						&& !account.FriendInvites.Contains(other.UserID) && !account.FriendRequests.Contains(other.UserID)).ConvertAll(ToRandomFriendInfo).ToArray();
					connection.Send(random);
					return true;
				case PacketID.SearchUserNameRequest:
					SearchUserNameConfirmPacket search = new SearchUserNameConfirmPacket();
					ServerData.Account found = m_servers.Data.FindByName(((SearchUserNameRequestPacket)packet).Name);
					search.Success = found != null && found != account;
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
					ServerData.Character character = user?.Characters.Find(c => c.ClassID == profile.ClassID.RawValue) ?? user?.Characters.Find(c => c.ClassID == user.ClassID);
					UserCreatureInfoConfirmPacket info = new UserCreatureInfoConfirmPacket();
					info.Success = character != null;
					if (character != null)
						info.CreatureInfo = ToCreatureInfo(user, character);
					connection.Send(info);
					return true;
			}
			return false;
		}

		/// <summary>The friend lists of the account, as the authorize confirm gives them.</summary>
		void AuthorizeSocial(ServerData.Account account, AuthorizeConfirmPacket confirm)
		{
			confirm.ToFriendInfos = FriendInfos(account.Friends);
			confirm.RequestFriendInfos = FriendInfos(account.FriendRequests);
			confirm.InvitedFriendInfos = FriendInfos(account.FriendInvites);
		}

		/// <summary>Takes the other player out of the account's list and the account out of theirs: 0 (success) or 1 (not there).</summary>
		int Unfriend(ServerData.Account account, UserID otherID, System.Func<ServerData.Account, List<long>> accountsList, System.Func<ServerData.Account, List<long>> othersList)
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

		static ServerData.Character Played(ServerData.Account account)
		{
			return account.Characters.Find(c => c.ClassID == account.ClassID) ?? (account.Characters.Count > 0 ? account.Characters[0] : new ServerData.Character());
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
