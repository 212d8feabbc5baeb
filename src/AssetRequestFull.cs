/*
 * Adapts a Unity AssetBundleRequest to IAssetRequest, passing through completion and the loaded
 * asset; Progress reports exactly 1 once the request is done.
 */
using UnityEngine;
using Assets.Script.Engine;

public class AssetRequestFull : IAssetRequest
{
    private readonly AssetBundleRequest m_request;

    public AssetRequestFull(AssetBundleRequest request)
    {
        m_request = request;
    }

    public bool IsDone
    {
        get { return m_request.isDone; }
    }

    public UnityEngine.Object Asset
    {
        get { return m_request.asset; }
    }

    public float Progress
    {
        get { return IsDone ? 1f : m_request.progress; }
    }
}
