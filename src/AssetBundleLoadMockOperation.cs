/// <summary>
/// An operation that is already complete, so a coroutine yielding it finishes at once.
/// </summary>
public class AssetBundleLoadMockOperation : AssetBundleLoadOperation {
    public override bool Update() {
        return false;
    }
    public override bool IsDone() {
        return true;
    }
}
