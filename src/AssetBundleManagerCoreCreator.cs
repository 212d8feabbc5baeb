/*
 * Sets up the paths, creates the core for their download URL and returns the core's initialize
 * operation. Init must run first because Create reads DownloadURL.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// アセットバンドル・マネージャのコアの作成
/// </summary>
public static class AssetBundleManagerCoreCreator {
    /// <summary>
    /// コアを作る
    /// </summary>
    public static AssetBundleLoadOperation CreateCore() {
        AssetBundlePaths.Init();
        AssetBundleManagerCore core = AssetBundleManagerCore.Create( AssetBundlePaths.DownloadURL );
        AssetBundleLoadOperation op = core.Initialize( AssetBundleUtil.PlatformFolderForAssetBundles );
        return op;
    }
}
