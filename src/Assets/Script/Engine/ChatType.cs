namespace Assets.Script.Engine
{
	/// <summary>
	/// The chat channels, one bit each (1, 2, 4, ...), so sets of channels can be kept in one
	/// value; Input is the set of channels the player writes in.
	/// </summary>
	public enum ChatType
	{
		All = 1 << 0,
		Village = 1 << 1,
		Combat = 1 << 2,
		Guild = 1 << 3,
		Party = 1 << 4,
		Whisper = 1 << 5,
		System = 1 << 6,
		ServerNotice = 1 << 7,
		Adventure = 1 << 8,
		MultiDungeon = 1 << 9,
		MultiField = 1 << 10,
		Input = Village | Combat | Guild | Party | Whisper | Adventure,
	}
}
