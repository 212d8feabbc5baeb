/*
 * Loads the flag marks through TableUtil, keyed by each info's Index, and looks them up by that
 * index through TableUtil.Find.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>The marks on guild flags by index (see GuildFlagMainMarkInfo).</summary>
public static class GuildFlagMainMarkTable
{
	private static readonly Dictionary<int, GuildFlagMainMarkInfo> s_infos = new Dictionary<int, GuildFlagMainMarkInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "GuildFlagMainMarkTable", s_infos, row => new GuildFlagMainMarkInfo(row), info => info.Index);
	}

	public static GuildFlagMainMarkInfo GetGuildFlagMainMarkInfo(int index)
	{
		return TableUtil.Find(s_infos, index);
	}
}
