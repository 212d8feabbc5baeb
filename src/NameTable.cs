using System.Collections.Generic;
using System.IO;

/// <summary>Names by name id (creatures, buffs): the name, the full name with its title, the nickname.</summary>
public static class NameTable
{
	public class NameInfo
	{
		public int ID;
		public string Name;
		public string FullName;
		public string NickName;

		public NameInfo(CSVRow row)
		{
			ID = row.GetInt("ID");
			Name = row.SafeGetString("Name");
			FullName = row.SafeGetString("FullName", Name);
			NickName = row.SafeGetString("NickName");
		}
	}

	private static readonly Dictionary<int, NameInfo> s_infos = new Dictionary<int, NameInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "NameTable", s_infos, row => new NameInfo(row), info => info.ID);
	}

	/// <summary>The name, or the id as text when the table has none.</summary>
	public static string Get(int id)
	{
		NameInfo info = TableUtil.Find(s_infos, id);
		return info != null ? info.Name : id.ToString();
	}

	public static string GetFullName(int id)
	{
		NameInfo info = TableUtil.Find(s_infos, id);
		return info != null ? info.FullName : id.ToString();
	}

	public static string GetNickName(int id)
	{
		NameInfo info = TableUtil.Find(s_infos, id);
		return info != null ? info.NickName : string.Empty;
	}
}
