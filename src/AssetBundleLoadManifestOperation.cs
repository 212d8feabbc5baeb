/*
 * Loads the asset bundle manifest asynchronously through the base asset load, then hands it to the
 * core and unloads its bundle immediately. Either Update or IsDone can trigger that hand-off, and
 * a flag makes it run only once.
 */
using System;
using UnityEngine;
using Assets.Script.Engine;

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
    bool m_setManifestDone;

    public AssetBundleLoadManifestOperation(
    string bundleName, string assetName, Type type, AssetBundleManagerCore core)
        : base(bundleName, assetName, type, core, true)
    {}

    public override bool Update()
    {
        base.Update();

        if (m_Request != null && m_Request.IsDone)
        {
            SetManifestToCore();
            return false;
        }
        return true;
    }

    public override bool IsDone()
    {
        bool isDone = base.IsDone();

        if (isDone)
        {
            SetManifestToCore();
        }
        return isDone;
    }

    void SetManifestToCore()
    {
        if (m_setManifestDone)
        {
            return;
        }
        m_setManifestDone = true;
        // When the finish came from an error, GetAsset yields null, and that is what the core
        // receives.
        m_core.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
        m_core.UnloadAssetBundle(m_assetBundleName, DeleteMode.Immidiate);
    }
}
