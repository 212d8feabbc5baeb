using System.Collections.Generic;
using System.IO;

/// <summary>The blessings of the rankers' event: the ones a rank may choose from (see HallOfFameInfo).</summary>
public static class HallOfFameTable
{
	private static readonly List<HallOfFameInfo> s_infos = new List<HallOfFameInfo>();

	public static void Load(Stream stream)
	{
		s_infos.Clear();
		s_infos.AddRange(TableUtil.LoadList(stream, row => new HallOfFameInfo(row)));
	}

	public static HallOfFameInfo[] GetByRank(int rank)
	{
		return s_infos.FindAll(info => info.Rank == rank).ToArray();
	}

	/// <summary>The blessing of a chosen buff; null when there is none.</summary>
	public static HallOfFameInfo GetBySelectID(int selectID)
	{
		return s_infos.Find(info => info.Select_ID == selectID);
	}
}
