namespace Assets.Script
{
	/// <summary>
	/// 재시도 이유를 정의한다.
	/// </summary>
	public enum BootingDownloadQuery
	{
		/// <summary>
		/// 만약 파일이 크기는 맞지만 CRC 가 맞지않고 내부 다운로드에 대한 응답이 있다면 CRC 체크에 재시도 한다.
		/// </summary>
		RetryForCrc,
		/// <summary>
		/// 만약 파일의 크기가 맞지않고 내부 다운로드에 대한 응답이 있다면 다운로드에 재시도 한다.
		/// </summary>
		RetryForFileSizeMismatch,
		/// <summary>
		/// 만약 파일을 다운로드하지 못하였고 내부 다운로드에 응답이 없다면 다운로드에 재시도 한다.
		/// </summary>
		RetryForNoResponse,
		/// <summary>
		/// 만약 파일을 다운로드하는데 시간초과가 발생하고 내부 다운로드에 응답이 없다면 다운로드에 재시도 한다.
		/// </summary>
		RetryForTimeOut,
		/// <summary>
		/// 만약 예외가 발생하였고 내부 다운로드에 응답이 없다면 다운로드에 재시도 한다.
		/// </summary>
		ReRetryForUnhandled,
		/// <summary>
		/// The only member without a retry doc comment.
		/// </summary>
		AllowCarrierData,
	}
}   //  namespace Assets.Script
