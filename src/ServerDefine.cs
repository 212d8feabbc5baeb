/// <summary>Definitions the game server shares with the client.</summary>
public static class ServerDefine
{
	/// <summary>
	/// Result codes shared by every confirm packet: each packet's own ResultType numbers its
	/// results from these, so a Result compares with them directly (Success is 0).
	/// </summary>
	public static class ResultCode
	{
		public const int Success = 0;
	}
}
