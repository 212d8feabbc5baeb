/// <summary>
/// 有効チェックのオペレーション.
/// </summary>
public abstract class AreaAssetBundleValidateCheckOperation : AssetBundleLoadOperation {
    /// <summary>
    /// Sums up an area's bundles: all valid, a mix, or none present.
    /// </summary>
    public enum State {
        AllValid, // 全て有効
        Mixed, // 混在
        AllNotExist, // 全て無い        
    }
    public abstract int TotalCount { get; }
    /// <summary>
    /// The three arrays split the checked bundles by status: valid, old version, or not existing.
    /// </summary>
    public abstract string[] ValidAssetBundles { get; }
    public abstract string[] OldVersionAssetBundles { get; }
    public abstract string[] NotExistAssetBundles { get; }
    public abstract State GetState { get; }
    public abstract int Area { get; }
}
