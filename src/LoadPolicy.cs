/// <summary>
/// Block is 0 and SyncAsset aliases it, so the two compare equal and ToString may give either name.
/// </summary>
public enum LoadPolicy
{
	Block,
	AsyncAsset,
	AsyncAll,
	SyncAsset = Block
}
