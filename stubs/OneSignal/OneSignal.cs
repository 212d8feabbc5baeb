// Stand-in for the OneSignal push SDK: it starts and takes tags, and sends nothing.
public static class OneSignal
{
	/// <summary>Collects the settings of the start; EndInit starts.</summary>
	public class UnityBuilder
	{
		public void EndInit()
		{
		}
	}

	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
	{
		return new UnityBuilder();
	}

	public static void SendTag(string tagName, string tagValue)
	{
	}
}
