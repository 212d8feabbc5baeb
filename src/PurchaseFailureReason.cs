/// <summary>
/// Reasons a purchase can fail, stored as int; Unknown is the only value and also the default.
/// </summary>
public enum PurchaseFailureReason : int
{
	Unknown,
}
