/// <summary>
/// The index values of the notice dialogs.
/// </summary>
public static class NoticeDialog
{
	public const int DefaultDialog = 0;

	public static class NOTICE_BUTTON_COUNT
	{
		public const int ONE_BUTTON = 1;
	}
}
