namespace ServerLibrary.Packets
{
	/// <summary>
	/// One royal rank with its two skills. NextLevelExp is the exp the next rank needs; a default
	/// instance, given for an unknown rank, has rank 0 and no names.
	/// </summary>
	public class RoyalRankInfo
	{
		public readonly int Rank;
		public readonly string IconURL;
		public readonly string Name;
		public readonly int NextLevelExp;
		public readonly int Support;
		public readonly int OptionID;
		public readonly string SkillName1;
		public readonly string SkillIconURL1;
		public readonly string SkillDesc1;
		public readonly string SkillName2;
		public readonly string SkillIconURL2;
		public readonly string SkillDesc2;

		public RoyalRankInfo()
		{
		}

		public RoyalRankInfo(int rank, string iconURL, string name, int nextLevelExp, int support, int optionID, string skillName1, string skillIconURL1, string skillDesc1, string skillName2, string skillIconURL2, string skillDesc2)
		{
			Rank = rank;
			IconURL = iconURL;
			Name = name;
			NextLevelExp = nextLevelExp;
			Support = support;
			OptionID = optionID;
			SkillName1 = skillName1;
			SkillIconURL1 = skillIconURL1;
			SkillDesc1 = skillDesc1;
			SkillName2 = skillName2;
			SkillIconURL2 = skillIconURL2;
			SkillDesc2 = skillDesc2;
		}
	}
}
