/// <summary>
/// アセットバンドルパッチチェックのオペレーション.
/// </summary>
public abstract class AssetBundlePatchCheckOperation : AssetBundleLoadOperation {
    /// <summary>
    /// 総ダウンロード数.
    /// </summary>
    public abstract int TotalCount { get; }
    /// <summary>
    /// 完了したダウンロード数.
    /// </summary>
    public abstract int CompleteCount { get; }
    /// <summary>
    /// ダウンロード必要バイト数
    /// </summary>
    public abstract long NeedDownloadBytes { get; }
    /// <summary>
    /// ダウンロード必要数
    /// </summary>
    public abstract int NeedDownloadCounts { get; }
    /// <summary>
    /// ダウンロードが必要なアセット名.
    /// </summary>
    public abstract string[] NeedDownloadAssetBundles { get; }
    /// <summary>
    /// ダウンロード可能なエリア.
    /// </summary>
    public abstract int[] DownloadableAreas { get; }
}
