/*
 * Loads a level's asset bundle and then, if one is named, an additional level bundle. The
 * constructor asks the callback to start loading the base bundle, and Update polls the core until
 * that bundle is available. It then starts the additional bundle and waits for it too. A
 * three-value state tracks progress, and IsDone is true once Done is reached or whenever the last
 * poll left an error string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleLoadLevelOperationFull : AssetBundleLoadLevelOperation
{
    enum UpdateState
    {
        BaseLoad,
        AddLoad,
        Done,
    }

    protected string m_levelAssetBundleName;
    protected string m_addLevelAssetBundleName;
    readonly List<string> m_pinnedAssetBundles;

    readonly Action<string, bool, bool> m_onLoadAssetBundle;

    protected string m_DownloadingError;
    UpdateState m_updateState;
    readonly AssetBundleManagerCore m_core;

    public AssetBundleLoadLevelOperationFull(
        string levelAssetBundleName,
        string addLevelAssetBundleName,
        Action<string, bool, bool> onLoadAssetBundle,
        AssetBundleManagerCore core
    )
    {
        m_levelAssetBundleName = levelAssetBundleName;
        m_addLevelAssetBundleName = addLevelAssetBundleName;

        m_onLoadAssetBundle = onLoadAssetBundle;
        m_core = core;

        // The base load is requested here, so even the first Update call may already find the
        // bundle loaded.
        m_onLoadAssetBundle.Invoke(m_levelAssetBundleName, false, true);
    }

    // Temporaly workaround to start download asset bundle from LoadLevelAsync(LoadLevel) operation
    // This needs to be updated if we decide to have support of downloading asset bundle,
    // without using assetBundleManager.
    public override bool Update()
    {
        if (m_updateState == UpdateState.Done)
        {
            return false;
        }
        switch (m_updateState)
        {
            case UpdateState.BaseLoad:
                {
                    AssetBundleRef bundleRef = m_core.GetLoadedAssetBundle(m_levelAssetBundleName, out m_DownloadingError);
                    if (bundleRef != null)
                    {
                        // With a null or empty additional name, the operation finishes as soon as
                        // the base bundle is loaded.
                        if (string.IsNullOrEmpty(m_addLevelAssetBundleName))
                        {
                            m_updateState = UpdateState.Done;
                            return false;
                        }
                        // AddLevelの読み込みへ
                        m_onLoadAssetBundle.Invoke(m_addLevelAssetBundleName, false, true);
                        m_updateState = UpdateState.AddLoad;
                    }
                    // Returns true even right after switching to AddLoad, so the additional bundle
                    // is checked on the next call at the earliest.
                    return true;
                }
            case UpdateState.AddLoad:
                {
                    AssetBundleRef bundleRef = m_core.GetLoadedAssetBundle(m_addLevelAssetBundleName, out m_DownloadingError);
                    if (bundleRef != null)
                    {
                        // おわり
                        m_updateState = UpdateState.Done;
                        return false;
                    }
                    return true;
                }
            default:
                {
                    return true;
                }
        }
    }

    public override bool IsDone()
    {
        // Return if meeting downloading error.
        // m_DownloadingError might come from the dependency downloading.

        if (m_DownloadingError != null)
        {
            Debug.LogWarning(m_DownloadingError);
            return true;
        }

        return m_updateState == UpdateState.Done;
    }
}
