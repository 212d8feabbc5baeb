using System.Collections.Generic;
using System.IO;

namespace Assets.Script.Engine
{
	/// <summary>Lines of the game's dialogues (see DialogInfo), by id and by the group they are said in.</summary>
	public static class DialogTable
	{
		public class DialogInfo
		{
			public int ID;
			public int GroupID;
			public string Desc;
			public string NPCName;

			public DialogInfo(CSVRow row)
			{
				NPCName = row.SafeGetString("NPCName");
				ID = row.GetInt("ID");
				GroupID = row.SafeGetInt("GroupID");
				Desc = row.SafeGetString("Desc");
			}
		}

		private static readonly Dictionary<int, DialogInfo> s_infos = new Dictionary<int, DialogInfo>();

		public static void Load(Stream stream)
		{
			TableUtil.Load(stream, "DialogTable", s_infos, row => new DialogInfo(row), info => info.ID);
		}

		public static DialogInfo Get(int id)
		{
			return TableUtil.Find(s_infos, id);
		}

		/// <summary>The lines of a group in the order of their ids.</summary>
		public static DialogInfo[] GetByGroupID(int groupID)
		{
			List<DialogInfo> lines = new List<DialogInfo>();
			foreach (DialogInfo info in s_infos.Values)
			{
				if (info.GroupID == groupID)
				{
					lines.Add(info);
				}
			}
			lines.Sort((a, b) => a.ID.CompareTo(b.ID));
			return lines.ToArray();
		}
	}
}
