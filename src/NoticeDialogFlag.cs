/// <summary>
/// The kinds of notice dialogs.
/// </summary>
public enum NoticeDialogFlag
{
	NORMAL,
}
