using System.Collections.Generic;
using Assets.Script.Engine;

namespace GameDefines
{
	/// <summary>
	/// An accessory choice ticket (columns ID, Grade, Type_Desc, Icon_ID and one 0/1 column a kind):
	/// the grade of the accessory it gives and which kinds may be chosen (1) or not (0), in the
	/// order of the choice dialogs' kinds (necklace, ring, bracelet, belt, cloak).
	/// </summary>
	public class AccessoriesSelectInfo
	{
		public static readonly string[] KindColumns = { "Necklace", "Ring", "Bracelet", "Belt", "Cloak" };

		public int ID;
		public GradeType Grade;
		public string Type_Desc;
		public string Icon_ID;
		public List<int> Kinds = new List<int>();

		public AccessoriesSelectInfo(CSVRow row)
		{
			ID = row.GetInt("ID");
			Grade = row.GetEnum<GradeType>("Grade");
			Type_Desc = row.SafeGetString("Type_Desc");
			Icon_ID = row.SafeGetString("Icon_ID");
			foreach (string kind in KindColumns)
			{
				Kinds.Add(row.SafeGetInt(kind));
			}
		}
	}
}
