using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

/// <summary>The guild levels (see GuildLevelInfo): the experience each needs to reach the next and the grade it shows.</summary>
public static class GuildLevelTable
{
	public class GuildLevelInfo
	{
		public int Level;
		public int NeedExp;
		public int Max_Member;
		/// <summary>The guild grade shown for the level (column Grade).</summary>
		public string Grade;

		public GuildLevelInfo(CSVRow row)
		{
			Level = row.GetInt("Level");
			NeedExp = row.SafeGetInt("NeedExp");
			Max_Member = row.SafeGetInt("Max_Member");
			Grade = row.SafeGetString("Grade");
		}
	}

	private static readonly Dictionary<int, GuildLevelInfo> s_infos = new Dictionary<int, GuildLevelInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "GuildLevelTable", s_infos, row => new GuildLevelInfo(row), info => info.Level);
	}

	public static GuildLevelInfo GetGuildLevelInfo(GuildLevel level)
	{
		return TableUtil.Find(s_infos, level.RawValue);
	}

	/// <summary>The part of the level's need the experience reaches, 0 to 1 (1 at the top level).</summary>
	public static float CalcGuildExp(GuildLevel level, GuildExp exp)
	{
		GuildLevelInfo info = GetGuildLevelInfo(level);
		if (info == null || info.NeedExp <= 0)
		{
			return 1f;
		}
		return UnityEngine.Mathf.Clamp01((float)exp.RawValue / info.NeedExp);
	}
}
