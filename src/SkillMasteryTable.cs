/*
 * Loads skill mastery rows from a comma-separated stream and serves lookups over them. Load turns
 * each row into a SkillMasteryData and stores it twice. It appends the row to a flat list, which
 * the Find-based getters scan linearly, and files it through AddInClass into a nested index: class
 * ID, then tab index, then Require_SP, then Mastery_ID. GetTabIndices and GetSlots read the nested
 * index, while the other getters filter the flat list. Both stores are static and shared by every
 * caller, and Load only appends, so Clear must run before the data is loaded again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerLibrary.Packets;

public static class SkillMasteryTable
{
	/// <summary>
	/// One parsed row. Load fills every field, reading OptionGroup and OptionID through the SafeGet
	/// accessors with fallbacks and all other fields through the plain getters.
	/// </summary>
	public class SkillMasteryData
	{
		public int Mastery_ID;

		public string Mastery_Type_Name;

		public int ClassID;

		public int TabIndex;

		public int Require_SP;

		public Assets.Script.Engine.Option.OptionGroup OptionGroup;

		public Assets.Script.Engine.Option.OptionTableID OptionID;

		public string Mastery_Name;

		public string Mastery_Desc;

		public string InPattern_Icon;

		public string MasteryTypeDesc;
	}

	/// <summary>
	/// Holds all masteries of one class and tab that share a Require_SP value, keyed by Mastery_ID.
	/// Add uses Dictionary.Add, so a second row with the same Mastery_ID in the same slot throws
	/// ArgumentException.
	/// </summary>
	private class MasterySlotDatas
	{
		public readonly int Require_SP;

		public readonly Dictionary<int, SkillMasteryTable.SkillMasteryData> m_datas;

		public MasterySlotDatas(int require_sp)
		{
			this.Require_SP = require_sp;
			this.m_datas = new Dictionary<int, SkillMasteryTable.SkillMasteryData>();
		}

		public void Add(SkillMasteryTable.SkillMasteryData data)
		{
			this.m_datas.Add(data.Mastery_ID, data);
		}
	}

	/// <summary>
	/// Groups one tab's masteries into slots by Require_SP, creating each slot the first time a row
	/// with that cost arrives.
	/// </summary>
	private class MasteryTabDatas
	{
		private readonly int TabIndex;

		private readonly Dictionary<int, SkillMasteryTable.MasterySlotDatas> m_slots;

		public MasteryTabDatas(int tabIndex)
		{
			this.TabIndex = tabIndex;
			this.m_slots = new Dictionary<int, SkillMasteryTable.MasterySlotDatas>();
		}

		public void Add(SkillMasteryTable.SkillMasteryData data)
		{
			SkillMasteryTable.MasterySlotDatas masterySlotDatas;
			if (!this.m_slots.TryGetValue(data.Require_SP, out masterySlotDatas))
			{
				masterySlotDatas = new SkillMasteryTable.MasterySlotDatas(data.Require_SP);
				this.m_slots.Add(data.Require_SP, masterySlotDatas);
			}
			masterySlotDatas.Add(data);
		}

		/// <summary>
		/// Pairs each Require_SP with that slot's own dictionary, not a copy, so callers see and
		/// can change the table's live data. Entries come in the dictionary's enumeration order and
		/// are not sorted by cost.
		/// </summary>
		public List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> GetSlots()
		{
			List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> list = new List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>>();
			foreach (KeyValuePair<int, SkillMasteryTable.MasterySlotDatas> current in this.m_slots)
			{
				KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>> item = new KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>(current.Key, current.Value.m_datas);
				list.Add(item);
			}
			return list;
		}
	}

	/// <summary>
	/// Groups one class's masteries by TabIndex, creating each MasteryTabDatas the first time a row
	/// with that tab arrives.
	/// </summary>
	private class MasteryClassDatas
	{
		private readonly int ClassId;

		private readonly Dictionary<int, SkillMasteryTable.MasteryTabDatas> m_tabs;

		public MasteryClassDatas(int classId)
		{
			this.ClassId = classId;
			this.m_tabs = new Dictionary<int, SkillMasteryTable.MasteryTabDatas>();
		}

		public void Add(SkillMasteryTable.SkillMasteryData data)
		{
			SkillMasteryTable.MasteryTabDatas masteryTabDatas;
			if (!this.m_tabs.TryGetValue(data.TabIndex, out masteryTabDatas))
			{
				masteryTabDatas = new SkillMasteryTable.MasteryTabDatas(data.TabIndex);
				this.m_tabs.Add(data.TabIndex, masteryTabDatas);
			}
			masteryTabDatas.Add(data);
		}

		public int[] GetTabIndices()
		{
			return this.m_tabs.Keys.ToArray<int>();
		}

		/// <summary>
		/// An unknown tab yields an empty list instead of null, so callers can iterate over the
		/// result without checking it.
		/// </summary>
		public List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> GetSlots(int tabIndex)
		{
			SkillMasteryTable.MasteryTabDatas masteryTabDatas;
			if (!this.m_tabs.TryGetValue(tabIndex, out masteryTabDatas))
			{
				return new List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>>();
			}
			return masteryTabDatas.GetSlots();
		}
	}

	/// <summary>
	/// Column headers of the CSV. ColumnNames lists them in this order, and Load reads the same
	/// header strings as literals.
	/// </summary>
	private const string _Mastery_ID = "Mastery_ID";

	private const string _ClassID = "ClassID";

	private const string _TabIndex = "TabIndex";

	private const string _Require_SP = "Require_SP";

	private const string _Skill_Group = "Skill_Group";

	private const string _OptionID = "Option_ID";

	private const string _Mastery_Type = "Mastery_Type";

	private const string _Mastery_Name = "Mastery_Name";

	private const string _Text_Desc = "Text_Desc";

	private const string _InPattern_ICON_Name = "InPattern_ICON_Name";

	private const string _MasteryTypeDesc = "MasteryTypeDesc";

	private static readonly List<SkillMasteryTable.SkillMasteryData> m_skillMasteryDataList = new List<SkillMasteryTable.SkillMasteryData>();

	private static readonly Dictionary<int, SkillMasteryTable.MasteryClassDatas> m_datasInClass = new Dictionary<int, SkillMasteryTable.MasteryClassDatas>();

	/// <summary>
	/// Builds a new array on each call, so a caller may change the result without affecting later
	/// calls.
	/// </summary>
	public static string[] ColumnNames
	{
		get
		{
			return new string[]
			{
				"Mastery_ID",
				"ClassID",
				"TabIndex",
				"Require_SP",
				"Skill_Group",
				"Option_ID",
				"Mastery_Type",
				"Mastery_Name",
				"Text_Desc",
				"InPattern_ICON_Name",
				"MasteryTypeDesc"
			};
		}
	}

	public static void Clear()
	{
		SkillMasteryTable.m_skillMasteryDataList.Clear();
		SkillMasteryTable.m_datasInClass.Clear();
	}

	/// <summary>
	/// Reads every row with CSVLoader and adds it to both stores. Rows are appended to whatever is
	/// already loaded.
	/// </summary>
	public static void Load(Stream stream)
	{
		CSVData cSVData = CSVLoader.Load(stream, ',');
		for (int i = 0; i < cSVData.RowCount; i++)
		{
			CSVRow row = cSVData.GetRow(i);
			// Mastery_Type fills Mastery_Type_Name and Text_Desc fills Mastery_Desc. Skill_Group
			// and Option_ID are read with fallbacks (BaseSkill and an empty string), while every
			// other column uses the plain getters.
			SkillMasteryTable.SkillMasteryData item = new SkillMasteryTable.SkillMasteryData
			{
				Mastery_ID = row.GetInt("Mastery_ID"),
				ClassID = row.GetInt("ClassID"),
				TabIndex = row.GetInt("TabIndex"),
				Require_SP = row.GetInt("Require_SP"),
				OptionGroup = row.SafeGetEnum<Assets.Script.Engine.Option.OptionGroup>("Skill_Group", Assets.Script.Engine.Option.OptionGroup.BaseSkill),
				OptionID = Assets.Script.Engine.Option.OptionTableID.ParseSkillMasteryOption(row.SafeGetString("Option_ID", string.Empty)),
				Mastery_Type_Name = row.GetString("Mastery_Type"),
				Mastery_Name = row.GetString("Mastery_Name"),
				Mastery_Desc = row.GetString("Text_Desc"),
				InPattern_Icon = row.GetString("InPattern_ICON_Name"),
				MasteryTypeDesc = row.GetString("MasteryTypeDesc")
			};
			SkillMasteryTable.m_skillMasteryDataList.Add(item);
			SkillMasteryTable.AddInClass(item);
		}
	}

	/// <summary>
	/// Files the row under its ClassID, creating the class bucket on first sight. The class bucket
	/// then routes the row to its tab and Require_SP slot.
	/// </summary>
	private static void AddInClass(SkillMasteryTable.SkillMasteryData skillMasteryData)
	{
		int classID = skillMasteryData.ClassID;
		SkillMasteryTable.MasteryClassDatas masteryClassDatas;
		if (!SkillMasteryTable.m_datasInClass.TryGetValue(classID, out masteryClassDatas))
		{
			masteryClassDatas = new SkillMasteryTable.MasteryClassDatas(classID);
			SkillMasteryTable.m_datasInClass.Add(classID, masteryClassDatas);
		}
		masteryClassDatas.Add(skillMasteryData);
	}

	/// <summary>
	/// Linear scan that returns every row matching all three keys, in load order. FindAll gives an
	/// empty list, not null, when nothing matches.
	/// </summary>
	public static List<SkillMasteryTable.SkillMasteryData> GetSkillMasteryList(int classID, int tabIndex, int require_SP)
	{
		return SkillMasteryTable.m_skillMasteryDataList.FindAll((SkillMasteryTable.SkillMasteryData x) => x.ClassID == classID && x.TabIndex == tabIndex && x.Require_SP == require_SP);
	}

	/// <summary>
	/// Returns the first row with this Mastery_ID in load order, or null when there is none.
	/// </summary>
	public static SkillMasteryTable.SkillMasteryData GetSkillMasteryData(int masteryID)
	{
		return SkillMasteryTable.m_skillMasteryDataList.Find((SkillMasteryTable.SkillMasteryData x) => x.Mastery_ID == masteryID);
	}

	/// <summary>
	/// Looks up the class by its RawValue, and an unknown class gives an empty array. Tab indices
	/// come in the dictionary's order and are not sorted.
	/// </summary>
	public static int[] GetTabIndices(ClassID classId)
	{
		SkillMasteryTable.MasteryClassDatas masteryClassDatas;
		if (!SkillMasteryTable.m_datasInClass.TryGetValue(classId.RawValue, out masteryClassDatas))
		{
			return new int[0];
		}
		return masteryClassDatas.GetTabIndices();
	}

	public static List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> GetSlots(ClassID classId, int tabIndex)
	{
		SkillMasteryTable.MasteryClassDatas masteryClassDatas;
		if (!SkillMasteryTable.m_datasInClass.TryGetValue(classId.RawValue, out masteryClassDatas))
		{
			return new List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>>();
		}
		return masteryClassDatas.GetSlots(tabIndex);
	}

	/// <summary>
	/// Maps each Require_SP in the class and tab to a type name, keeping the name from the first
	/// row for each cost. For example, rows in load order (5, "A"), (5, "B"), (10, "C") give {5:
	/// "A", 10: "C"}.
	/// </summary>
	public static Dictionary<int, string> GetMasterySlotNameList(int classId, int tabIndex)
	{
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		List<SkillMasteryTable.SkillMasteryData> list = SkillMasteryTable.m_skillMasteryDataList.FindAll((SkillMasteryTable.SkillMasteryData x) => x.ClassID == classId && x.TabIndex == tabIndex);
		for (int i = 0; i < list.Count; i++)
		{
			if (!dictionary.ContainsKey(list[i].Require_SP))
			{
				dictionary.Add(list[i].Require_SP, list[i].Mastery_Type_Name);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Returns the first row matching class, tab and Require_SP, or null. Unlike
	/// GetSkillMasteryList, it leaves out any further rows in the same slot.
	/// </summary>
	public static SkillMasteryTable.SkillMasteryData GetSkillMasteryData(int pcClassId, int tabIdx, int requireSp)
	{
		return SkillMasteryTable.m_skillMasteryDataList.Find((SkillMasteryTable.SkillMasteryData x) => x.ClassID == pcClassId && x.TabIndex == tabIdx && x.Require_SP == requireSp);
	}
}
