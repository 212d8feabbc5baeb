// Stand-in for the Lobi community plug-in: LobiCommunityBridge, which would open the official
// community; there is none, so it only logs that it was asked.
public static class LobiCommunityBridge
{
	public static void officialCommunityHandler()
	{
		UnityEngine.Debug.Log("LobiCommunityBridge: no official community here");
	}
}
