/// <summary>
/// Five string fields in a value-type struct, each null until set.
/// </summary>
public struct PurchaseParam
{
	public string productId;
	public string price;
	public string currencyCode;
	public string transactionId;
	public string receipt;
}
