/*
 * Tracks the current party as a map from net id to user id, which the server's party notices keep
 * up to date through ProcessPackets. It also remembers, per combat type, which users played last
 * time. The invite list holds no state of its own and is rebuilt from the friends or guild
 * managers on each call.
 */
using System.Collections.Generic;
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;

/// <summary>
/// The party of the current combat (members by net id) and, per combat type, the players of the
/// previous play, whom the invitation list puts first.
/// </summary>
public class PartyManager
{
	/// <summary>
	/// One entry per net id, and one user may appear under several net ids, which is why removal by
	/// user scans every entry.
	/// </summary>
	private readonly Dictionary<NetID, UserID> m_members = new Dictionary<NetID, UserID>();
	private readonly Dictionary<CombatType, HashSet<UserID>> m_previousPlayMembers = new Dictionary<CombatType, HashSet<UserID>>();

	public void AddMember(NetID netID, UserID userID)
	{
		// Indexer assignment, so adding a net id that is already present replaces its user instead
		// of throwing.
		m_members[netID] = userID;
	}

	public void RemoveMember(NetID netID)
	{
		m_members.Remove(netID);
	}

	public void ClearMemberList()
	{
		m_members.Clear();
	}

	public bool IsPartyMember(UserID userID)
	{
		// Linear scan over the values, unlike the net id overload, which is a key lookup.
		return m_members.ContainsValue(userID);
	}

	/// <summary>Whether the creature is in the party's room already.</summary>
	public bool IsPartyMember(NetID netID)
	{
		return m_members.ContainsKey(netID);
	}

	public void AddPreviousePlayMember(CombatType combatType, UserID userID)
	{
		HashSet<UserID> members;
		// The set for a combat type is created on first use, and adding the same user twice keeps
		// one entry.
		if (!m_previousPlayMembers.TryGetValue(combatType, out members))
		{
			members = new HashSet<UserID>();
			m_previousPlayMembers.Add(combatType, members);
		}
		members.Add(userID);
	}

	public void ClearPreviousePlayMember(CombatType combatType)
	{
		// Drops the whole set, so IsPreviousePlayMember is false for that type until members are
		// added again.
		m_previousPlayMembers.Remove(combatType);
	}

	public bool IsPreviousePlayMember(CombatType combatType, UserID userID)
	{
		HashSet<UserID> members;
		return m_previousPlayMembers.TryGetValue(combatType, out members) && members.Contains(userID);
	}

	/// <summary>The friends, or the guild members, the player can invite.</summary>
	public PartyMemberInfo[] GetInviteMemberList(PartyInviteType type)
	{
		List<PartyMemberInfo> list = new List<PartyMemberInfo>();
		if (type == PartyInviteType.Friend)
		{
			foreach (WarppedFriendInfo friend in Engine.Instance.FriendsManager.GetList(FriendListType.FriendList))
			{
				FriendInfo info = friend.m_info;
				list.Add(new PartyMemberInfo(new UserInfo { UserID = info.UserID, ClassID = info.ClassID.RawValue, Level = info.Level, UserName = info.UserName, GuildName = info.GuildName }, info.IsOnline));
			}
		}
		else
		{
			foreach (GuildMemberInfo member in Engine.Instance.GuildManager.myGuildMemberInfos)
			{
				// The guild list leaves out the local player. The friend list has no such check,
				// and it also fills GuildName, which guild entries leave unset.
				if (member.UserID == Engine.Instance.UserID)
				{
					continue;
				}
				list.Add(new PartyMemberInfo(new UserInfo { UserID = member.UserID, ClassID = member.ClassID.RawValue, Level = member.Level, UserName = member.UserName }, member.IsOnline));
			}
		}
		return list.ToArray();
	}

	/// <summary>Takes the party notices of the game server; false for any other packet.</summary>
	public bool ProcessPackets(IPacket packet)
	{
		PartyMemberAddFromServerNotifyPacket added = packet as PartyMemberAddFromServerNotifyPacket;
		if (added != null)
		{
			AddMember(added.Member.NetID, added.Member.UserID);
			return true;
		}
		PartyMemberDelFromServerNotifyPacket removed = packet as PartyMemberDelFromServerNotifyPacket;
		if (removed != null)
		{
			// Keys are gathered first and removed afterwards because removing from a Dictionary
			// while enumerating it throws.
			List<NetID> gone = new List<NetID>();
			foreach (KeyValuePair<NetID, UserID> member in m_members)
			{
				if (member.Value == removed.UserID)
				{
					gone.Add(member.Key);
				}
			}
			gone.ForEach(netID => m_members.Remove(netID));
			return true;
		}
		if (packet is PartyDelFromServerNotifyPacket)
		{
			ClearMemberList();
			return true;
		}
		return false;
	}
}
