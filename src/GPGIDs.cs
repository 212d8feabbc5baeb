/// <summary>
/// The Google Play Games achievement ids (royal ranks, levels), index by index. This build is
/// registered for none, so the lists are empty.
/// </summary>
public static class GPGIDs
{
	public static readonly string[] RoyalrankIds = new string[0];
	public static readonly string[] LevelIds = new string[0];
}
