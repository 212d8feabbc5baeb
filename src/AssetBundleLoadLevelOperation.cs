/// <summary>
/// アセットバンドルのオペレーション.
/// </summary>
public abstract class AssetBundleLoadLevelOperation : AssetBundleLoadOperation {
}
