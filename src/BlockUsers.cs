/*
 * Holds the block list in a static in-memory list that touches the file only through LoadFromData
 * and SaveData; every other method reads or changes just the list. LoadFromData empties the list
 * first, then adds each line that has an '=' and a whole number before it, skipping the rest.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Players whose chat this player hides, kept as "UserID=Name" lines in BlockUsers.dat of the
/// persistent data path.
/// </summary>
public static class BlockUsers
{
	public class UserInfo
	{
		public long userId;
		public string userName;

		public UserInfo(long userId, string userName)
		{
			this.userId = userId;
			this.userName = userName;
		}
	}

	private static readonly string FilePath = Application.persistentDataPath + "/BlockUsers.dat";
	private static readonly List<UserInfo> s_users = new List<UserInfo>();

	public static void LoadFromData()
	{
		s_users.Clear();
		if (!File.Exists(FilePath))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(FilePath))
		{
			// Splitting into at most two parts keeps any later '=' in the name, so "5=a=b" gives
			// id 5 and name "a=b".
			string[] cells = line.Split(new[] { '=' }, 2);
			long userId;
			if (cells.Length == 2 && long.TryParse(cells[0], out userId))
			{
				s_users.Add(new UserInfo(userId, cells[1]));
			}
		}
	}

	public static void SaveData()
	{
		File.WriteAllLines(FilePath, s_users.ConvertAll(user => user.userId + "=" + user.userName).ToArray());
	}

	public static UserInfo[] GetBlockUsers()
	{
		return s_users.ToArray();
	}

	public static bool IsBlockUser(long userId)
	{
		return s_users.Exists(user => user.userId == userId);
	}

	public static void AddBlockUser(long userId, string userName)
	{
		// Removing first keeps one entry per id; blocking an id again replaces its name and moves
		// it to the end.
		RemoveBlockUser(userId);
		s_users.Add(new UserInfo(userId, userName));
	}

	public static void RemoveBlockUser(long userId)
	{
		s_users.RemoveAll(user => user.userId == userId);
	}

	/// <summary>A name a row can show: not empty and without line breaks.</summary>
	public static bool IsValidName(string userName)
	{
		return !string.IsNullOrEmpty(userName) && userName.IndexOf('\n') < 0;
	}
}
