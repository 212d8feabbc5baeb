using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

/// <summary>
/// What each level of each player class gives (see Stat), by class and level; the experience a
/// level needs to reach the next is its NextLevelExp.
/// </summary>
public static class LevelTable
{
	public class Stat
	{
		public int ClassID;
		public int Level;
		public Exp NextLevelExp;
		public int MaxStoryTicket;
		/// <summary>Rewards of a minute of rest.</summary>
		public float RestExp;
		public float RestGold;
		public float RestCash;

		public Stat()
		{
		}

		public Stat(CSVRow row)
		{
			ClassID = row.GetInt("ClassID");
			Level = row.GetInt("Level");
			NextLevelExp = new Exp(row.SafeGetInt("NextLevelExp"));
			MaxStoryTicket = row.SafeGetInt("MaxStoryTicket");
			RestExp = row.SafeGetInt("RestExp");
			RestGold = row.SafeGetInt("RestGold");
			RestCash = row.SafeGetInt("RestCash");
		}
	}

	/// <summary>The stat of a level the table lacks: all zero.</summary>
	public class NullStat : Stat
	{
	}

	private static readonly Dictionary<long, Stat> s_stats = new Dictionary<long, Stat>();

	private static long Key(int classID, int level)
	{
		return ((long)classID << 32) | (uint)level;
	}

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "LevelTable", s_stats, row => new Stat(row), stat => Key(stat.ClassID, stat.Level));
	}

	public static bool TryGetStat(int classID, int level, out Stat stat)
	{
		if (s_stats.TryGetValue(Key(classID, level), out stat))
		{
			return true;
		}
		stat = new NullStat();
		return false;
	}

	public static bool TryGetStat(int classID, Level level, out Stat stat)
	{
		return TryGetStat(classID, level.RawValue, out stat);
	}

	public static bool TryGetStat(ClassID classID, Level level, out Stat stat)
	{
		return TryGetStat(classID.RawValue, level.RawValue, out stat);
	}

	/// <summary>The experience from level 1 to the level plus exp.</summary>
	private static long TotalExp(ClassID classID, Level level, Exp exp)
	{
		long total = exp.RawValue;
		for (int i = 1; i < level.RawValue; ++i)
		{
			Stat stat;
			TryGetStat(classID.RawValue, i, out stat);
			total += stat.NextLevelExp.RawValue;
		}
		return total;
	}

	/// <summary>The experience gained from the old level and exp to the new ones.</summary>
	public static long DiffExp(ClassID classID, Level level, Exp exp, Level oldLevel, Exp oldExp)
	{
		return TotalExp(classID, level, exp) - TotalExp(classID, oldLevel, oldExp);
	}

	/// <summary>The level with the part of the next its exp reaches (level 3 halfway: 3.5).</summary>
	public static float ExpToRealNumber(ClassID classID, Level level, Exp exp)
	{
		Stat stat;
		TryGetStat(classID.RawValue, level.RawValue, out stat);
		return stat.NextLevelExp.RawValue > 0 ? level.RawValue + (float)exp.RawValue / stat.NextLevelExp.RawValue : level.RawValue;
	}
}
