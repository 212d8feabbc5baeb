/*
 * Wraps an asset already loaded synchronously as an IAssetRequest that is always done with
 * progress 1, matching the async wrapper's interface.
 */
using UnityEngine;
using Assets.Script.Engine;

public class AssetRequestSyncFull : IAssetRequest
{
    private readonly Object m_asset;

    public AssetRequestSyncFull(Object asset)
    {
        m_asset = asset;
    }

    public bool IsDone
    {
        get { return true; }
    }

    public UnityEngine.Object Asset
    {
        get
        {
            return m_asset;
        }
    }

    public float Progress
    {
        get { return 1f; }
    }
}
