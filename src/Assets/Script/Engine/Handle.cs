namespace Assets.Script.Engine
{
	/// <summary>
	/// An opaque key handed out by a lock or a list; it is compared by reference only.
	/// </summary>
	public class Handle
	{
	}
}
