// Stand-in for the Lobi community plug-in: LobiCommunityBridge, which would open the official
// community; there is none.
public static class LobiCommunityBridge
{
	public static void officialCommunityHandler()
	{
	}
}
