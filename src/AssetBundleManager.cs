/*
 * A static front that forwards every asset bundle request to a single IAssetBundleManagerCore,
 * which is set once through SetCore. The forwarded calls cover loading assets and levels,
 * releasing or force-unloading bundles, scene unload sequences, patch and area checks, deletion
 * and validation, and flushing deletes. Most methods call the core directly, so SetCore must run
 * first. ClearCore and the three scene unload methods instead do nothing when no core is set.
 * ClearCore asks the core to release its state but keeps the reference, so a later SetCore still
 * cannot swap it.
 */
using System;
using UnityEngine;
using Assets.Script.Engine;


/// <summary>
/// アセットバンドル・マネージャ
/// </summary>
public static class AssetBundleManager {
    public enum CoreType {
        Simulator, // シミュレーターのコア
        Full, // 完全版のコア.
        Resource, // リソースのみ用コア
    }

    static IAssetBundleManagerCore m_core;

    public static IAssetBundleManagerCore Core {
        get { return m_core; }
    }
    public static CoreType GetCoreType() {
        // Throws NullReferenceException if called before SetCore, as do the other unguarded
        // forwarders.
        return m_core.GetCoreType();
    }

    public static void SetCore( IAssetBundleManagerCore core ) {
        // The first core wins: a second call, even with a different core, leaves the existing one
        // in place.
        if ( m_core != null ) {
            return;
        }
        m_core = core;
    }

    /// <summary>
    /// コアを開放
    /// </summary>
    public static void ClearCore() {
        if ( m_core == null ) {
            return;
        }
        // m_core is not set to null here, so GetCoreType and the other calls keep reaching the
        // same core.
        m_core.ClearCore();
    }

    /// <summary>
    /// アセットの読み込み予約.
    /// </summary>
    public static AssetBundleLoadAssetOperation LoadAsset( string assetBundleName, string assetPath, System.Type type, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset ) {
        return m_core.LoadAsset( assetBundleName, assetPath, type, loadPolicy );
    }

    /// <summary>
    /// アセットの破棄
    /// </summary>
    public static void ReleaseAssetOperation( ref AssetBundleLoadAssetOperation op, DeleteMode deleteMode ) {
        // Passed by ref, so the core may replace or clear the caller's reference.
        m_core.ReleaseAssetOperation( ref op, deleteMode );
    }

    /// <summary>
    /// 危険：所有カウント無視アンロード
    /// </summary>
    public static void UnsafeUnloadAsset( string assetBundleName, DeleteMode deleteMode ) {
        // Goes straight to UnloadAssetBundle by bundle name, bypassing the per-operation path that
        // ReleaseAssetOperation uses.
        m_core.UnloadAssetBundle( assetBundleName, deleteMode );
    }

    /// <summary>
    /// レベルアセットの読み込み予約.
    /// </summary>
    public static AssetBundleLoadLevelOperation LoadLevelAsset( bool managing, string levelName, string addLevelName = null ) {
        return m_core.LoadLevelAsset( managing, levelName, addLevelName );
    }

    /// <summary>
    /// アセットバンドルのアンロード.
    /// </summary>
    public static void UnloadSceneAssetBundles( DeleteMode deleteMode = DeleteMode.Delay ) {
        // Guarded, so scene teardown can run before any core exists.
        if ( m_core != null ) {
            m_core.UnloadSceneAssetBundles( deleteMode );
        }
    }

    /// <summary>
    /// レベルシーンシーケンス用のアンロード.
    /// </summary>
    public static void UnloadLevelSceneAssetBundles( DeleteMode deleteMode = DeleteMode.Delay ) {
        if ( m_core != null ) {
            m_core.UnloadLevelSceneAssetBundles( deleteMode );
        }
    }

    /// <summary>
    /// Bgシーンシーケンス用のアンロード.
    /// </summary>
    public static void UnloadBgSceneAssetBundles( DeleteMode deleteMode = DeleteMode.Delay ) {
        if ( m_core != null ) {
            m_core.UnloadBgSceneAssetBundles( deleteMode );
        }
    }

    #region アセットバンドルパッチ.

    /// <summary>
    /// パッチのオペレーション.
    /// </summary>
    public static AssetBundlePatchOperation PatchAssetBundles( string[] downloadAssetBundles, long needDownloadBytes, WWWQuery wwwQuery = null ) {
        return m_core.PatchAssetBundles( downloadAssetBundles, needDownloadBytes, wwwQuery );
    }

    /// <summary>
    /// パッチのチェックのオペレーション.
    /// </summary>
    public static AssetBundlePatchCheckOperation PatchCheckOperation( WWWQuery wwwQuery = null ) {
        return m_core.PatchCheckOperation( wwwQuery );
    }

    /// <summary>
    /// エリアパッチのチェックのオペレーション.
    /// </summary>
    public static AssetBundlePatchCheckOperation PatchCheckForAreaOperation( int[] checkAreas, WWWQuery wwwQuery = null ) {
        // checkAreas limits the check to the given area numbers. The returned operation reports
        // what must be downloaded and which areas can be downloaded.
        return m_core.PatchCheckForAreaOperation( checkAreas, wwwQuery );
    }

    /// <summary>
    /// エリア削除可のチェックのオペレーション.
    /// </summary>
    public static AreaAssetBundleDeleteCheckOperation DeleteCheckOperation( int[] deletableAreas ) {
        return m_core.DeleteCheckOperation( deletableAreas );
    }

    /// <summary>
    /// エリア分割版のアセットバンドル消去オペレーション
    /// </summary>
    public static AreaAssetBundleDeleteOperation DeleteOperation( string[] targetAssetBundles ) {
        return m_core.DeleteOperation( targetAssetBundles );
    }

    /// <summary>
    /// エリア分割版のアセットバンドル有効確認
    /// </summary>
    public static AreaAssetBundleValidateCheckOperation ValidateCheckOperation( int checkArea ) {
        return m_core.ValidateCheckOperation( checkArea );
    }

    #endregion

    /// <summary>
    /// 全アセットバンドルのロード
    /// </summary>
    public static void LoadAllAssetBundles() {
        m_core.LoadAllAssetBundles();
    }

    /// <summary>
    /// 格納情報更新の強制.
    /// </summary>
    public static void ForceUpdate() {
        m_core.ForceUpdate();
    }

    /// <summary>
    /// 即削除.
    /// </summary>
    public static void FlushDeleteRequests( bool unloadAllLoadedAsset = false ) {
        m_core.FlushDeleteRequests( unloadAllLoadedAsset );
    }
}
