using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

/// <summary>The locks on skill growth: which growth opens at which condition (see LockInfo).</summary>
public static class SkillGrownLockTable
{
	/// <summary>A lock: columns ID, Index (its order), TabIndex (the skill tab) and RequireLevel (the level that opens it).</summary>
	public class LockInfo
	{
		public SkillGrownLockID ID;
		public int Index;
		public int TabIndex;
		public int RequireLevel;

		public LockInfo(CSVRow row)
		{
			ID = new SkillGrownLockID(row.GetInt("ID"));
			Index = row.SafeGetInt("Index");
			TabIndex = row.SafeGetInt("TabIndex");
			RequireLevel = row.SafeGetInt("RequireLevel");
		}
	}

	private static readonly List<LockInfo> s_infos = new List<LockInfo>();

	public static void Load(Stream stream)
	{
		s_infos.Clear();
		s_infos.AddRange(TableUtil.LoadList(stream, row => new LockInfo(row)));
	}

	public static LockInfo[] GetAll()
	{
		return s_infos.ToArray();
	}
}
