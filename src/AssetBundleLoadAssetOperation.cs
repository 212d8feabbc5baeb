/*
 * Abstract base for loading one asset from a bundle. It exposes the asset, a progress value and
 * the bundle name, which subclasses set through m_assetBundleName.
 */
using UnityEngine;

/// <summary>
/// アセットバンドルのオペレーション.
/// </summary>
public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation {
    /// <summary>
    /// アセット取得.
    /// </summary>
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
    public abstract UnityEngine.Object GetAsset();
    public abstract float Progress { get; }

    protected string m_assetBundleName;
    public string AssetBundleName {
        get { return m_assetBundleName; }
    }
}
