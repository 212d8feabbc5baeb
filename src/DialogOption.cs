/// <summary>
/// The index values of the dialogs.
/// </summary>
public static class DialogOption
{
	public const int OK = 0;
}
