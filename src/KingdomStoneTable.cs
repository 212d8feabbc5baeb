using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

/// <summary>The kingdom stones by id (see KingdomStoneTableInfo).</summary>
public static class KingdomStoneTable
{
	private static readonly Dictionary<int, KingdomStoneTableInfo> s_infos = new Dictionary<int, KingdomStoneTableInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "KingdomStoneTable", s_infos, row => new KingdomStoneTableInfo(row), info => info.KingdomStoneID);
	}

	public static KingdomStoneTableInfo GetInfo(int id)
	{
		return TableUtil.Find(s_infos, id);
	}

	public static KingdomStoneTableInfo[] GetAllData()
	{
		return new List<KingdomStoneTableInfo>(s_infos.Values).ToArray();
	}

	/// <summary>A stone's level with the part of the next level its experience reaches (level 3 halfway: 3.5).</summary>
	public static float GetItemLevelDotExp(KingdomStoneInfo stone)
	{
		KingdomStoneTableInfo info = GetInfo(stone.KingdomStoneID);
		int level = stone.ItemLevel.RawValue;
		int need = info != null ? info.GetLevelUpExp(level) : 0;
		return need > 0 ? level + (float)stone.ItemExp.RawValue / need : level;
	}
}
