/*
 * Loads a named asset of a given type from an asset bundle obtained through the core. In
 * synchronous mode the constructor fetches the loaded bundle and requests the asset at once. In
 * asynchronous mode Update polls the core on each call until the bundle is available, then issues
 * a non-blocking request and stops. IsDone, Progress and GetAsset all read the shared request and
 * the error string that the core reports.
 */
using System;
using UnityEngine;
using Assets.Script.Engine;

public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{		
	string m_AssetName;
	string m_DownloadingError;
	Type m_Type;
    protected IAssetRequest m_Request;

    protected readonly AssetBundleManagerCore m_core;

    public AssetBundleLoadAssetOperationFull(
    string assetBundleName, string assetName, Type type, AssetBundleManagerCore core, bool async
    )
    {
        m_assetBundleName = assetBundleName;
        m_AssetName = assetName;
        m_Type = type;
        m_core = core;

        if (!async)
        {
            // The blocking load runs inside the constructor, so the request, or a logged failure,
            // exists before the caller gets the object.
            BlockLoad();
        }
    }

    void BlockLoad()
    {
        AssetBundleRef bundleRef = m_core.GetLoadedAssetBundle(m_assetBundleName, out m_DownloadingError);
        if(bundleRef == null)
        {
            Debug.LogErrorFormat(
                "[GetLoadedAssetBundle Fail] AssetBundle:{0} Asset:{1}"
                ,m_assetBundleName
                ,m_AssetName
            );
            return;
        }
        m_Request = bundleRef.GetRequest(m_AssetName, m_Type, false);
        if (m_Request == null)
        {
            Debug.LogErrorFormat(
                "[bundleRef.GetRequest Fail] AssetBundle:{0} Asset:{1}"
                , m_assetBundleName
                , m_AssetName
            );
        }
    }
		
	// Returns the asset bundle object.
	public override T GetAsset<T>() 
	{
		// An error reported by the core wins even when a request exists; the asset is returned
		// only with no error and a finished request.
		if (m_DownloadingError != null)
			return default(T);

		// shortcut
		if(m_Request != null && m_Request.IsDone)
			return m_Request.Asset as T;
		else
			return default(T);
	}

	// Returns the asset bundle object.
	public override UnityEngine.Object GetAsset ()
	{
		if (m_DownloadingError != null)
			return null;
		
		// shortcut
		if(m_Request != null && m_Request.IsDone)
			return m_Request.Asset;
		else
			return null;
	}
		
	public override float Progress 
	{ 
		get 
		{ 
			// Notice : this is not the exact progress of asset.
			if(IsDone())
				return 1f;
			else if(m_Request == null)
				return 0f;
			else
				return m_Request.Progress;
		}
	}

	public override bool Update()
	{
		// Once a request has been issued, Update has nothing left to do; completion is then read
		// through IsDone.
		if (m_Request != null)
			return false;
		
		AssetBundleRef bundleRef = m_core.GetLoadedAssetBundle (m_assetBundleName, out m_DownloadingError);
		if (bundleRef != null)
		{
			m_Request = bundleRef.GetRequest(m_AssetName, m_Type, true);
			return false;
		}
		// True here means the bundle is not loaded yet and Update must be called again.
		return true;
	}

	// Returns true if the loading is finished.
	public override bool IsDone() 
	{
        // Return if meeting downloading error.
        // m_DownloadingError might come from the dependency downloading.
        if (m_Request == null && m_DownloadingError != null)
        {
            Debug.LogError(m_DownloadingError);
            return true;
        }

		return m_Request != null && m_Request.IsDone;
	}

    public override string Error
    {
        get { return m_DownloadingError; }
    }
}
