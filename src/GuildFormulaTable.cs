/*
 * Loads one name-value pair per row, keyed by its GuildFormulaName. Lookups never return null.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

/// <summary>The guilds' numbers by name: columns Name (a GuildFormulaName) and Value; a missing name reads 0.</summary>
public static class GuildFormulaTable
{
	public class GuildFormulaInfo
	{
		public GuildFormulaName Name;
		public int Value;

		public GuildFormulaInfo(GuildFormulaName name, int value)
		{
			Name = name;
			Value = value;
		}
	}

	private static readonly Dictionary<GuildFormulaName, GuildFormulaInfo> s_infos = new Dictionary<GuildFormulaName, GuildFormulaInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "GuildFormulaTable", s_infos, row => new GuildFormulaInfo(row.GetEnum<GuildFormulaName>("Name"), row.GetInt("Value")), info => info.Name);
	}

	public static GuildFormulaInfo GetGuildFormulaInfo(GuildFormulaName name)
	{
		// A name not in the table gets a new info with value 0, and that info is not stored.
		return TableUtil.Find(s_infos, name) ?? new GuildFormulaInfo(name, 0);
	}
}
