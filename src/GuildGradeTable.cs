/*
 * Loads one set of rights per guild member grade, keyed by Grade through TableUtil.
 * GetGuildGradeInfo returns whatever TableUtil.Find gives for that grade.
 */
using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets.Guild;

/// <summary>What each grade of guild member may do (see GuildGradeInfo).</summary>
public static class GuildGradeTable
{
	public class GuildGradeInfo
	{
		public GuildMemberGrade Grade;
		public bool ChangeName;
		public bool ChangeNotify;
		public bool ProveMethod;
		public bool DeleteGuild;
		public bool ChangeFlag;
		public bool ChangeGrade;
		public bool ForceLeave;
		public bool AcceptRequest;
		public bool AcceptCancel;

		/// <summary>Columns Grade and one 0/1 column a right, named like the members.</summary>
		public GuildGradeInfo(CSVRow row)
		{
			Grade = row.GetEnum<GuildMemberGrade>("Grade");
			// Only an exact 1 grants a right, so 0, 2 or any other value read by SafeGetInt gives
			// false.
			ChangeName = row.SafeGetInt("ChangeName") == 1;
			ChangeNotify = row.SafeGetInt("ChangeNotify") == 1;
			ProveMethod = row.SafeGetInt("ProveMethod") == 1;
			DeleteGuild = row.SafeGetInt("DeleteGuild") == 1;
			ChangeFlag = row.SafeGetInt("ChangeFlag") == 1;
			ChangeGrade = row.SafeGetInt("ChangeGrade") == 1;
			ForceLeave = row.SafeGetInt("ForceLeave") == 1;
			AcceptRequest = row.SafeGetInt("AcceptRequest") == 1;
			AcceptCancel = row.SafeGetInt("AcceptCancel") == 1;
		}
	}

	private static readonly Dictionary<GuildMemberGrade, GuildGradeInfo> s_infos = new Dictionary<GuildMemberGrade, GuildGradeInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "GuildGradeTable", s_infos, row => new GuildGradeInfo(row), info => info.Grade);
	}

	public static GuildGradeInfo GetGuildGradeInfo(GuildMemberGrade grade)
	{
		return TableUtil.Find(s_infos, grade);
	}
}
