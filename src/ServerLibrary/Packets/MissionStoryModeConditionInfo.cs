namespace ServerLibrary.Packets
{
	/// <summary>
	/// One row of the story mode condition table: a condition name and its number.
	/// </summary>
	public class MissionStoryModeConditionInfo
	{
		public readonly string Key;
		public readonly int Value;

		public MissionStoryModeConditionInfo(string key, int value)
		{
			Key = key;
			Value = value;
		}
	}
}
