/*
 * Loads the flag bases through TableUtil, keyed by Index, and returns them by index through
 * TableUtil.Find.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>The guild flags' bases by index (see GuildFlagInfo).</summary>
public static class GuildFlagTable
{
	private static readonly Dictionary<int, GuildFlagInfo> s_infos = new Dictionary<int, GuildFlagInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "GuildFlagTable", s_infos, row => new GuildFlagInfo(row), info => info.Index);
	}

	public static GuildFlagInfo GetGuildFlagInfo(int index)
	{
		return TableUtil.Find(s_infos, index);
	}
}
