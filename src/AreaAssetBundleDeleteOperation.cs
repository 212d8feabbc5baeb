/// <summary>
/// 消去オペレーション
/// </summary>
public abstract class AreaAssetBundleDeleteOperation : AssetBundleLoadOperation {
    /// <summary>
    /// Comparing completed with total gives the deletion progress.
    /// </summary>
    public abstract int TotalCount { get; }
    public abstract int CompleteCount { get; }
}
