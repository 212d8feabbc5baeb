namespace Assets.Script.Engine
{
	public enum DownloadErrorType
	{
		None,
		NoFileInfo,
		CRC,
		FileSizeMismatch,
		NoResponse,
		Timeout,
		Unhandled,
		CRC_Error,
		OtherRetryQueryNeeds
	}
}
