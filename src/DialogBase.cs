/// <summary>
/// The dialog styles, given as the index of the Create...Dialog calls.
/// </summary>
public static class DialogBase
{
	public static class Styles
	{
		public const int AlertStyle = 0;
	}
}
