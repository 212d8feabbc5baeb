using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

/// <summary>The experience a pet needs to pass each grade: columns Grade (a GradeType) and Exp.</summary>
public static class PetGradeTable
{
	private static readonly Dictionary<GradeType, int> s_exps = new Dictionary<GradeType, int>();

	public static void Load(Stream stream)
	{
		s_exps.Clear();
		foreach (CSVRow row in TableUtil.LoadList(stream, row => row))
		{
			s_exps[row.GetEnum<GradeType>("Grade")] = row.GetInt("Exp");
		}
	}

	public static int GetExp(GradeType grade)
	{
		int exp;
		return s_exps.TryGetValue(grade, out exp) ? exp : 0;
	}
}
