using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

/// <summary>
/// The game's numbers by title (limits, costs, intervals): columns Title (a FormulaDataTitle
/// name) and Value. A title the table lacks reads 0.
/// </summary>
public static class FormulaTable
{
	public class FormulaInfo
	{
		public FormulaDataTitle Title;
		public int Value;

		public FormulaInfo(FormulaDataTitle title, int value)
		{
			Title = title;
			Value = value;
		}
	}

	private static readonly Dictionary<FormulaDataTitle, FormulaInfo> s_infos = new Dictionary<FormulaDataTitle, FormulaInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "FormulaTable", s_infos, row => new FormulaInfo(row.GetEnum<FormulaDataTitle>("Title"), row.GetInt("Value")), info => info.Title);
	}

	public static FormulaInfo Get(FormulaDataTitle title)
	{
		return TableUtil.Find(s_infos, title) ?? new FormulaInfo(title, 0);
	}

	/// <summary>How often a player may revive in a combat type.</summary>
	public static int GetReviveCount(CombatType combatType)
	{
		switch (combatType)
		{
			case CombatType.Defence: return Get(FormulaDataTitle.Max_Defence_Battle_Revive_Count).Value;
			case CombatType.Coop: return Get(FormulaDataTitle.Max_Coop_Battle_Revive_Count).Value;
			case CombatType.EliteRaid: return Get(FormulaDataTitle.Max_Elite_Coop_Battle_Revive_Count).Value;
			case CombatType.WeekdayDungeon: return Get(FormulaDataTitle.Max_Weekday_Dungeon_Revive_Count).Value;
			case CombatType.InfinityTower: return Get(FormulaDataTitle.Max_InfinityTower_Revive_Count).Value;
			case CombatType.Exploration: return Get(FormulaDataTitle.Max_Exploration_Revive_Count).Value;
			default: return Get(FormulaDataTitle.Max_Normal_Battle_Revive_Count).Value;
		}
	}
}
