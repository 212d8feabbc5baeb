using System.Collections.Generic;
using Assets.Script;
using ServerLibrary.Packets;

/// <summary>
/// The player's friend lists by kind (friends, requests to the player, invitations the player
/// sent, random suggestions), kept by user id.
/// </summary>
public class FriendsManager
{
	private readonly Dictionary<FriendListType, List<WarppedFriendInfo>> m_lists = new Dictionary<FriendListType, List<WarppedFriendInfo>>();

	private List<WarppedFriendInfo> List(FriendListType type)
	{
		List<WarppedFriendInfo> list;
		if (!m_lists.TryGetValue(type, out list))
		{
			list = new List<WarppedFriendInfo>();
			m_lists.Add(type, list);
		}
		return list;
	}

	public void ClearFriendInfos()
	{
		m_lists.Clear();
	}

	public void Clear(FriendListType type)
	{
		List(type).Clear();
	}

	/// <summary>Adds a friend, replacing the entry of the same user.</summary>
	public void Add(FriendListType type, WarppedFriendInfo info)
	{
		Remove(type, info);
		List(type).Add(info);
	}

	public void AddList(FriendListType type, FriendInfo[] infos)
	{
		if (infos == null)
		{
			return;
		}
		foreach (FriendInfo info in infos)
		{
			Add(type, new WarppedFriendInfo(info));
		}
	}

	public void AddList(FriendListType type, RandomFriendInfo[] infos)
	{
		if (infos == null)
		{
			return;
		}
		foreach (RandomFriendInfo info in infos)
		{
			Add(type, new WarppedFriendInfo(info));
		}
	}

	public void Remove(FriendListType type, WarppedFriendInfo info)
	{
		List(type).RemoveAll(friend => friend.m_info.UserID == info.m_info.UserID);
	}

	/// <summary>Puts the changed data of a friend in place of the entry of that user.</summary>
	public void FriendInfoDataChange(FriendListType type, WarppedFriendInfo info)
	{
		List<WarppedFriendInfo> list = List(type);
		int index = list.FindIndex(friend => friend.m_info.UserID == info.m_info.UserID);
		if (index >= 0)
		{
			list[index] = info;
		}
	}

	public WarppedFriendInfo IndexToFriendInfo(FriendListType type, UserID userID)
	{
		return List(type).Find(friend => friend.m_info.UserID == userID);
	}

	public WarppedFriendInfo[] GetList(FriendListType type)
	{
		return List(type).ToArray();
	}

	/// <summary>Whether a list of that kind has entries.</summary>
	public bool HasSameTypeList(FriendListType type)
	{
		return List(type).Count > 0;
	}
}
