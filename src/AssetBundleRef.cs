/*
 * Holds one asset bundle with a reference count. The bundle comes from a finished WWW download, a
 * synchronous file load, or an asynchronous file load. For the WWW and async paths, the owner
 * polls CheckDownloadDone until it returns true; at that point the bundle is moved into
 * m_AssetBundle and Loaded becomes true. AddRef and SubRef track users, and when SubRef returns
 * true the bundle can be released with Destroy, which unloads it once.
 */
using UnityEngine;
using Assets.Script.Engine;

public class AssetBundleRef
{
    private readonly string m_assetBundleName;
    private readonly string m_filePath;
    private WWW m_download;
    private AssetBundle m_AssetBundle;
    private int m_refCount;
    private bool m_destroyed;
    private string m_error;
    private AssetBundleCreateRequest m_request;

    /// <summary>
    /// Takes over the WWW: the bundle is read from it in CheckDownloadDone, and it is disposed
    /// there or in Destroy. Starts with one reference.
    /// </summary>
    public AssetBundleRef(string assetBundleName, WWW download)
    {
        m_assetBundleName = assetBundleName;
        m_filePath = string.Empty;
        m_download = download;
        m_refCount = 1;
    }

    /// <summary>
    /// With async set, only the create request is kept and CheckDownloadDone collects the bundle;
    /// otherwise the bundle is loaded here and no polling is needed.
    /// </summary>
    public AssetBundleRef(string assetBundleName, string filePath, bool async)
    {
        m_filePath = filePath;
        if (string.IsNullOrEmpty(filePath))
        {
            Debug.LogErrorFormat("[AssetBundleRef] filePath is null. assetbundleName:{0}", assetBundleName);
        }
        m_assetBundleName = assetBundleName;
        if (async)
        {
            m_request = AssetBundle.LoadFromFileAsync(filePath);
            if(m_request == null)
            {
                Debug.LogErrorFormat("[AssetBundleRef] LoadFromFileAsync fail. assetbundleName:{0} filePath:{1}", assetBundleName, filePath);
            }
        }
        else
        {
            m_AssetBundle = AssetBundle.LoadFromFile(filePath);
            if(m_AssetBundle == null)
            {
                Debug.LogErrorFormat("[AssetBundleRef] LoadFromFile fail. assetbundleName:{0} filePath:{1}", assetBundleName, filePath);
            }
        }
        m_refCount = 1;
    }

    public bool Loaded
    {
        get
        {
            return m_AssetBundle != null;
        }
    }

    public string Error
    {
        get
        {
            return m_error;
        }
    }

	public int RefCount
	{
		get
		{
			return m_refCount;
		}
	}

    /// <summary>
    /// Needs the bundle to be loaded. The async form wraps a Unity load request that completes over
    /// later frames; the sync form loads at once and reports done immediately.
    /// </summary>
    public IAssetRequest GetRequest(string assetName, System.Type assetType, bool async)
    {
        if (async)
        {
            return new AssetRequestFull(m_AssetBundle.LoadAssetAsync(assetName, assetType));
        }
        return new AssetRequestSyncFull(m_AssetBundle.LoadAsset(assetName, assetType));
    }


    /// <summary>
    /// Guarded by m_destroyed, so repeated calls, including through ForceDestroy, release the
    /// bundle only once. Passing true to Unload also unloads assets already loaded from the bundle.
    /// </summary>
    public void Destroy(bool unloadAllLoadedAsset)
    {
        if (m_destroyed)
            return;

        m_destroyed = true;

        if (m_download != null)
        {
            m_download.Dispose();
            m_download = null;
        }

        if (m_request != null)
        {
            // Reading assetBundle waits for a load still in progress, so that bundle is unloaded
            // below.
            m_AssetBundle = m_request.assetBundle;
            m_request = null;
        }

        if (m_AssetBundle != null)
        {
            m_AssetBundle.Unload(unloadAllLoadedAsset);
            m_AssetBundle = null;
        }

        Util.EditorDebugModeLogFormat("[AssetBundle Destroy] {0}", m_assetBundleName);
    }

    public void ForceDestroy()
    {
        Destroy(true);
    }

    public void AddRef()
    {
        m_refCount++;
    }

    /// <summary>
    /// Returns true only on the step from 1 to 0; a further call takes the count to -1 and returns
    /// false.
    /// </summary>
    public bool SubRef()
    {
        m_refCount--;
        if (m_refCount == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when nothing is left to wait for: the ref is destroyed, the bundle was loaded
    /// synchronously, the download failed, or the download or request completed.
    /// </summary>
    public bool CheckDownloadDone()
    {
        if (m_destroyed)
            return true;

        if (m_download == null && m_request == null)
            return true;

        // The constructors set at most one of m_download and m_request, so only one of the two
        // branches below applies to a given instance.
        if (m_download != null)
        {
            // m_error is overwritten on every poll, so it holds the last WWW error seen and stays
            // set after the failed download is disposed.
            m_error = m_download.error;
            if (m_error != null)
            {
                m_download.Dispose();
                m_download = null;
                return true;
            }

            if (m_download.isDone)
            {
                m_AssetBundle = m_download.assetBundle;

                if(m_AssetBundle == null)
                {
                    Debug.LogErrorFormat("[CheckDownloadDone] m_download.assetBundle is null. assetbundleName:{0}", m_assetBundleName);
                }
                m_download.Dispose();
                m_download = null;
                return true;
            }
        }

        if (m_request != null)
        {
            if(m_request.isDone)
            {
                m_AssetBundle = m_request.assetBundle;
                if(m_AssetBundle == null)
                {
                    Debug.LogErrorFormat("[CheckDownloadDone] m_request.assetBundle is null. assetbundleName:{0}", m_assetBundleName);
                }
                m_request = null;
                return true;
            }
        }
        return false;
    }
}
