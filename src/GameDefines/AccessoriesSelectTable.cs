using System.Collections.Generic;
using System.IO;

namespace GameDefines
{
	/// <summary>The accessory choice tickets by id (see AccessoriesSelectInfo).</summary>
	public static class AccessoriesSelectTable
	{
		private static readonly Dictionary<int, AccessoriesSelectInfo> s_infos = new Dictionary<int, AccessoriesSelectInfo>();
		private static readonly List<int> s_checkList = new List<int>();

		public static void Load(Stream stream)
		{
			TableUtil.Load(stream, "AccessoriesSelectTable", s_infos, row => new AccessoriesSelectInfo(row), info => info.ID);
		}

		public static AccessoriesSelectInfo Get(int id)
		{
			return TableUtil.Find(s_infos, id);
		}

		/// <summary>The flags (1: may be chosen) of a ticket's accessory kinds; null for an unknown ticket.</summary>
		public static List<int> GetAccessoriesItemList(int id)
		{
			s_checkList.Clear();
			AccessoriesSelectInfo info = Get(id);
			if (info == null)
			{
				return null;
			}
			for (int i = 0; i < info.Kinds.Count; ++i)
			{
				if (info.Kinds[i] == 1)
				{
					s_checkList.Add(i);
				}
			}
			return info.Kinds;
		}

		/// <summary>The kinds that may be chosen on the ticket last asked for by GetAccessoriesItemList.</summary>
		public static List<int> GetCheckAccessoriesList()
		{
			return s_checkList;
		}
	}
}
