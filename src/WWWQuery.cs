using System;
using Assets.Script.Engine;

/// <summary>
/// Asks the player during downloads: whether to retry a failed file, whether mobile data may
/// be used. RetryWWW and the patch operations call it; the answer comes through the callback.
/// </summary>
public abstract class WWWQuery
{
	/// <summary>Mobile data may be used without asking.</summary>
	public bool AllowCarrierData { get; set; }

	public abstract void QueryRetry(string url, DownloadErrorType errorType, Action onConfirm);

	public abstract void QueryAllowCarrierData(string url, Action onConfirm);

	/// <summary>Closes an open question without an answer.</summary>
	public abstract void Close();
}
