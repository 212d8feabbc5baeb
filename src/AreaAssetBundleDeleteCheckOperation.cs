/// <summary>
/// エリアアセットバンドル削除可チェックのオペレーション.
/// </summary>
public abstract class AreaAssetBundleDeleteCheckOperation : AssetBundleLoadOperation {
    /// <summary>
    /// 総削除数.
    /// </summary>
    public abstract int TotalCount { get; }
    /// <summary>
    /// 総容量.
    /// </summary>
    public abstract long TotalBytes { get; }
    /// <summary>
    /// 削除対象のアセット名.
    /// </summary>
    public abstract string[] TargetAssetBundles { get; }
    /// <summary>
    /// 削除可能なエリア.
    /// </summary>
    public abstract int[] DeletableAreas { get; }
}
