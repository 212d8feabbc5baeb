using System.Collections.Generic;
using System.IO;

/// <summary>
/// The client's own settings by title (which buttons show, web addresses, limits): columns
/// Title (a LocalFormulaDataTitle name), Value and Described (a text, such as an address). A
/// title the table lacks reads 0 and empty.
/// </summary>
public static class LocalFormulaTable
{
	public class LocalFormulaInfo
	{
		public LocalFormulaDataTitle Title;
		public int Value;
		public string Described;

		public LocalFormulaInfo(LocalFormulaDataTitle title, int value, string described)
		{
			Title = title;
			Value = value;
			Described = described;
		}
	}

	private static readonly Dictionary<LocalFormulaDataTitle, LocalFormulaInfo> s_infos = new Dictionary<LocalFormulaDataTitle, LocalFormulaInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "LocalFormulaTable", s_infos,
			row => new LocalFormulaInfo(row.GetEnum<LocalFormulaDataTitle>("Title"), row.SafeGetInt("Value"), row.SafeGetString("Described")),
			info => info.Title);
	}

	public static LocalFormulaInfo Get(LocalFormulaDataTitle title)
	{
		return TableUtil.Find(s_infos, title) ?? new LocalFormulaInfo(title, 0, string.Empty);
	}
}
