namespace ServerLibrary.Packets
{
	/// <summary>
	/// One title. A title is earned through the diary mission DiaryTableID; TitleState, RepeatCount
	/// and nowCount are filled from that mission's sync data.
	/// </summary>
	public class TitleInfo
	{
		public readonly int Index;
		public readonly int DiaryTableID;
		public readonly string IconURL;
		public readonly string Name;
		public readonly string Desc;
		public readonly int OptionID;

		public int TitleState;
		public int RepeatCount;
		public int nowCount;

		public TitleInfo(int index, int diaryTableID, string iconURL, string name, string desc, int optionID)
		{
			Index = index;
			DiaryTableID = diaryTableID;
			IconURL = iconURL;
			Name = name;
			Desc = desc;
			OptionID = optionID;
		}
	}
}
