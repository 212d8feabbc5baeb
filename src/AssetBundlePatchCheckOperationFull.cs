/*
 * Works out which manifest bundles must be downloaded, running as an incremental state machine
 * that its owning core polls each frame. The full check first downloads FileInfo.dat and stores
 * the parsed infos on the core. The area check instead reuses the infos already stored there and
 * counts only the requested areas. Each bundle's local hash file is compared with the manifest
 * hash, within a time budget per frame. The sizes of stale bundles are then summed, outdated local
 * files are deleted, and the operation finishes, with Error set if any step failed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class AssetBundlePatchCheckOperationFull : AssetBundlePatchCheckOperation
{
	private enum State
	{
		DownloadFileInfo,
		CalculateDownloadCount,
		CalculateDownloadBytes,
		DeleteUnusedAssetBundles,
		Done
	}

	private readonly string m_baseDownloadingUrl;

	private int m_completeCount;

	private readonly string[] m_assetBundleNames;

	private readonly AssetBundleManagerCore m_core;

	private readonly WWWQuery m_wwwQuery;

	private readonly AssetBundleManifest m_assetBundleManifest;

	private RetryWWW m_fileInfoDownload;

	private long m_needDownloadBytes;

	private string m_error;

	private readonly int[] m_downloadableAreas;

	/// <summary>
	/// The constructor always overwrites this by choosing the first stage.
	/// </summary>
	private State m_state = State.CalculateDownloadCount;

	private readonly List<string> m_needDownloadAssetBundles = new List<string>();

	private bool ForArea => m_downloadableAreas != null;

	public override int TotalCount => m_assetBundleNames.Length;

	public override int CompleteCount => m_completeCount;

	public override long NeedDownloadBytes => m_needDownloadBytes;

	public override int NeedDownloadCounts => m_needDownloadAssetBundles.Count;

	public override string[] NeedDownloadAssetBundles => m_needDownloadAssetBundles.ToArray();

	public override int[] DownloadableAreas => m_downloadableAreas;

	public override string Error => m_error;

	/// <summary>
	/// Clears the temporary download path before choosing the first stage: area checks skip the
	/// FileInfo.dat download, and full checks start with it.
	/// </summary>
	public AssetBundlePatchCheckOperationFull(string baseDownloadingUrl, string[] assetBundleNames, AssetBundleManagerCore core, int[] downloadableAreas = null, WWWQuery wwwQuery = null)
	{
		m_baseDownloadingUrl = baseDownloadingUrl;
		m_assetBundleNames = assetBundleNames;
		m_core = core;
		m_wwwQuery = wwwQuery;
		m_assetBundleManifest = core.AssetBundleManifestObject;
		m_downloadableAreas = downloadableAreas;
		m_completeCount = 0;
		m_needDownloadBytes = 0L;
		AssetBundleUtil.DeleteTempPath();
		if (ForArea)
		{
			StartCalculateDownloadCount();
		}
		else
		{
			StartDownloadFileInfo();
		}
	}

	public AssetBundlePatchCheckOperationFull(string baseDownloadingUrl, string[] assetBundleNames, AssetBundleManagerCore core, WWWQuery wwwQuery = null)
		: this(baseDownloadingUrl, assetBundleNames, core, null, wwwQuery)
	{
	}

	/// <summary>
	/// Runs one step of the current stage and returns true while work remains, so the core keeps it
	/// queued until it reaches Done.
	/// </summary>
	public override bool Update()
	{
		switch (m_state)
		{
		case State.Done:
			return false;
		case State.DownloadFileInfo:
			UpdateDownloadFileInfo();
			break;
		case State.CalculateDownloadCount:
			UpdateCalculateDownloadCount();
			break;
		case State.CalculateDownloadBytes:
			UpdateCalculateDownloadBytes();
			break;
		case State.DeleteUnusedAssetBundles:
			UpdateDeleteUnusedAssetBundles();
			break;
		}
		return !IsDone();
	}

	/// <summary>
	/// A download error ends the check with a message. On success the text is parsed into
	/// AssetBundleFileInfos and stored on the core, where later area, delete and validate
	/// operations read it.
	/// </summary>
	private void UpdateDownloadFileInfo()
	{
		m_fileInfoDownload.Update();
		if (!string.IsNullOrEmpty(m_fileInfoDownload.error))
		{
			m_error = $"FileInfo Downlaod Error:{m_fileInfoDownload.error}";
			StartDone();
		}
		else if (m_fileInfoDownload.isDone)
		{
			AssetBundleFileInfos assetBundleFileInfos = new AssetBundleFileInfos(m_fileInfoDownload.text);
			m_core.AssetBundleFileInfos = assetBundleFileInfos;
			m_fileInfoDownload.Dispose();
			m_fileInfoDownload = null;
			StartCalculateDownloadCount();
		}
	}

	/// <summary>
	/// Resumes at m_completeCount and stops for this frame after 0.05 s of real time. The budget is
	/// checked only after a non-empty name has been handled, and empty names are counted as
	/// complete and skipped. When nothing needs downloading, local cleanup runs and the byte and
	/// delete stages are skipped.
	/// </summary>
	private void UpdateCalculateDownloadCount()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		while (true)
		{
			if (m_completeCount >= m_assetBundleNames.Length)
			{
				Util.DevLog("********* CHECK DONE *********");
				m_needDownloadBytes = 0L;
				if (m_needDownloadAssetBundles.Count == 0)
				{
					DeleteAssetBundlesWithFileInfo();
					StartDone();
				}
				else
				{
					StartCalculateDownloadBytes();
				}
				break;
			}
			string text = m_assetBundleNames[m_completeCount];
			m_completeCount++;
			if (!string.IsNullOrEmpty(text))
			{
				Hash128 assetBundleHash = m_assetBundleManifest.GetAssetBundleHash(text);
				string text2 = AssetBundleUtil.AssetBundleFullPath(text);
				// A manifest bundle with no file-list entry ends the check with an error.
				AssetBundleFileInfo assetBundleFileInfo = m_core.AssetBundleFileInfos.Get(text);
				if (assetBundleFileInfo == null)
				{
					m_error = $"AssetBundle FileInfo NotExist. File:{text}";
					Debug.LogError(m_error);
					StartDone();
					return;
				}
				if (CheckDownloadableArea(assetBundleFileInfo.Area) && !IsVersionCached(text2, assetBundleHash, assetBundleFileInfo.FileSize))
				{
					m_needDownloadAssetBundles.Add(text);
				}
				float num = Time.realtimeSinceStartup - realtimeSinceStartup;
				if (num > 0.05f)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Area -1 is never accepted in area mode and always accepted in full mode. For example, with
	/// areas [2, 5], area 5 passes and -1 fails; in full mode any other area passes only if it is
	/// installed.
	/// </summary>
	private bool CheckDownloadableArea(int area)
	{
		if (ForArea)
		{
			if (area == -1)
			{
				return false;
			}
			return m_downloadableAreas.Contains(area);
		}
		if (area == -1)
		{
			return true;
		}
		return InstallState.IsInstalled(area);
	}

	/// <summary>
	/// Sums every file size in a single frame; a missing info entry ends the check with an error.
	/// </summary>
	private void UpdateCalculateDownloadBytes()
	{
		for (int i = 0; i < m_needDownloadAssetBundles.Count; i++)
		{
			string filename = m_needDownloadAssetBundles[i];
			AssetBundleFileInfo assetBundleFileInfo = m_core.AssetBundleFileInfos.Get(filename);
			if (assetBundleFileInfo == null)
			{
				m_error = $"AssetBundle FileInfo NotExist. File:{filename}";
				Debug.LogError(m_error);
				StartDone();
				return;
			}
			m_needDownloadBytes += assetBundleFileInfo.FileSize;
		}
		StartDeleteUnusedAssetBundles();
	}

	/// <summary>
	/// With no bundle root directory nothing is on disk to remove. Otherwise stale files are
	/// removed and the old copies of bundles about to be downloaded are deleted.
	/// </summary>
	private void UpdateDeleteUnusedAssetBundles()
	{
		if (!Directory.Exists(AssetBundlePaths.RootFullPath))
		{
			StartDone();
			return;
		}
		DeleteAssetBundlesWithFileInfo();
		for (int i = 0; i < m_needDownloadAssetBundles.Count; i++)
		{
			string text = m_needDownloadAssetBundles[i];
			string path = AssetBundleUtil.AssetBundleFullPath(text);
			AssetBundleUtil.DeleteAssetBundleAndHashFile(path);
		}
		StartDone();
	}

	/// <summary>
	/// Full mode only: each local .ab path is turned into a lowercase bundle name with forward
	/// slashes and the root stripped. Files that have no info entry, or whose area is not
	/// installed, are deleted.
	/// </summary>
	private void DeleteAssetBundlesWithFileInfo()
	{
		if (!ForArea)
		{
			string[] files = Directory.GetFiles(AssetBundlePaths.RootFullPath, "*.ab", SearchOption.AllDirectories);
			foreach (string path in files)
			{
				string text = path.Replace("\\", "/");
				text = text.Replace(AssetBundlePaths.RootFullPath, string.Empty);
				text = text.ToLower();
				AssetBundleFileInfo assetBundleFileInfo = m_core.AssetBundleFileInfos.Get(text);
				if (assetBundleFileInfo == null || !InstallState.IsInstalled(assetBundleFileInfo.Area))
				{
					AssetBundleUtil.DeleteAssetBundleAndHashFile(path);
				}
			}
		}
	}

	/// <summary>
	/// A bundle counts as cached only when both the bundle and its hash file exist and the stored
	/// hash text parses to the manifest hash.
	/// </summary>
	private bool IsVersionCached(string path, Hash128 hash, long fileSize)
	{
		string hashFilePath = AssetBundlePaths.GetHashFilePath(path);
		if (!File.Exists(path) || !File.Exists(hashFilePath))
		{
			return false;
		}
		using (FileStream stream = new FileStream(hashFilePath, FileMode.Open, FileAccess.Read))
		{
			using (StreamReader streamReader = new StreamReader(stream))
			{
				Hash128 b = Hash128.Parse(streamReader.ReadToEnd());
				if (!b.Equals(hash))
				{
					return false;
				}
			}
		}
		return true;
	}

	private void StartDownloadFileInfo()
	{
		m_fileInfoDownload = new RetryWWW(m_baseDownloadingUrl + "FileInfo.dat", m_wwwQuery);
		m_state = State.DownloadFileInfo;
	}

	private void StartCalculateDownloadCount()
	{
		m_state = State.CalculateDownloadCount;
	}

	private void StartCalculateDownloadBytes()
	{
		m_state = State.CalculateDownloadBytes;
	}

	private void StartDeleteUnusedAssetBundles()
	{
		m_state = State.DeleteUnusedAssetBundles;
	}

	private void StartDone()
	{
		m_state = State.Done;
	}

	public override bool IsDone()
	{
		return m_state == State.Done;
	}
}
