/// <summary>The index values of CreateNoticeDialog.</summary>
public static class NoticeType
{
	public const int Alert = 0;
}
