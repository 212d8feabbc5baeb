using Assets.Script.Engine;
using UnityEngine;
using UnityEngine.Experimental.Networking;

/// <summary>
/// One download slot of the patch: it fetches a bundle into the temp folder (retrying a failed
/// try RetryCountWithoutQuery times, then asking through WWWQuery), checks its size and CRC,
/// and hands it to its own extract thread, which unpacks it into the bundle folder.
/// </summary>
public class RetryWebDownload
{
	public const int RetryCountWithoutQuery = 3;

	private readonly WWWQuery m_wwwQuery;
	private readonly AssetBundleExtractThread m_extractThread;
	private UnityWebRequest m_request;
	private FileStreamDownloadHandleScript m_handler;
	private string m_url;
	private string m_assetBundleName;
	private Hash128 m_hash;
	private uint m_crc;
	private long m_fileSize;
	private int m_tryCount;
	private bool m_waitQuery;
	private bool m_abort;

	public RetryWebDownload(WWWQuery wwwQuery, CompleteExtractCounter completeExtractCounter)
	{
		m_wwwQuery = wwwQuery;
		m_extractThread = new AssetBundleExtractThread(completeExtractCounter);
		IsIdle = true;
	}

	public bool IsIdle { get; private set; }
	public bool IsDone { get; private set; }
	public string ErrorMsg { get; private set; }
	public DownloadErrorType ErrorType { get; private set; }

	/// <summary>Every bundle handed over is unpacked (after RequestExtractEnd).</summary>
	public bool ExtractIsEnd
	{
		get { return !m_extractThread.IsAlive; }
	}

	/// <summary>The download has stopped after RequestAbort.</summary>
	public bool IsAbort
	{
		get { return m_abort && m_request == null && !m_extractThread.IsAlive; }
	}

	private string TempPath
	{
		get { return AssetBundlePaths.TempPath + m_assetBundleName; }
	}

	public void Download(string url, string assetBundleName, Hash128 hash, uint crc, long fileSize)
	{
		m_url = url;
		m_assetBundleName = assetBundleName;
		m_hash = hash;
		m_crc = crc;
		m_fileSize = fileSize;
		m_tryCount = 0;
		IsIdle = false;
		IsDone = false;
		ErrorMsg = null;
		ErrorType = DownloadErrorType.None;
		Start();
	}

	private void Start()
	{
		++m_tryCount;
		AssetBundleUtil.CreateFileDirectory(TempPath);
		m_handler = new FileStreamDownloadHandleScript(TempPath);
		m_request = UnityWebRequest.Get(m_url);
		m_request.downloadHandler = m_handler;
		m_request.Send();
	}

	public void Update()
	{
		if (m_abort || m_waitQuery || IsDone || m_request == null || !m_request.isDone)
		{
			return;
		}

		m_handler.CloseStream();
		DownloadErrorType error = DownloadErrorType.None;
		if (m_request.isError || m_request.responseCode >= 400)
		{
			error = DownloadErrorType.NoResponse;
		}
		else if (m_handler.DownloadBytes != m_fileSize)
		{
			error = DownloadErrorType.FileSizeMismatch;
		}
		else if (m_handler.Crc != m_crc)
		{
			error = DownloadErrorType.CRC;
		}
		m_request.Dispose();
		m_request = null;

		if (error == DownloadErrorType.None)
		{
			m_extractThread.Request(TempPath, AssetBundleUtil.AssetBundleFullPath(m_assetBundleName), m_hash.ToString());
			IsDone = true;
			return;
		}

		if (m_tryCount < RetryCountWithoutQuery)
		{
			Start();
		}
		else if (m_wwwQuery != null)
		{
			m_waitQuery = true;
			m_wwwQuery.QueryRetry(m_url, error, () =>
			{
				m_waitQuery = false;
				m_tryCount = 0;
				Start();
			});
		}
		else
		{
			ErrorType = error;
			ErrorMsg = string.Format("{0} ({1} tries)", error, m_tryCount);
		}
	}

	/// <summary>The bytes of the bundle received so far (all of them once done).</summary>
	public long GetDownloadBytes(long needDownloadBytes)
	{
		if (IsDone)
		{
			return needDownloadBytes;
		}
		return m_handler != null ? m_handler.DownloadBytes : 0;
	}

	/// <summary>Ready for the next bundle.</summary>
	public void Idle()
	{
		IsIdle = true;
		IsDone = false;
	}

	public void RequestExtractEnd()
	{
		m_extractThread.RequestEnd();
	}

	public void RequestAbort()
	{
		m_abort = true;
		if (m_request != null)
		{
			m_request.Abort();
			m_request.Dispose();
			m_request = null;
		}
		if (m_handler != null)
		{
			m_handler.CloseStream();
		}
		m_extractThread.RequestAbort();
	}
}
