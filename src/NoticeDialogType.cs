/// <summary>
/// Five dialog types, from Type1 at 0 to Type5 at 4.
/// </summary>
public enum NoticeDialogType
{
	Type1,
	Type2,
	Type3,
	Type4,
	Type5
}
