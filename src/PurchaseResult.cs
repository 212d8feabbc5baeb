/*
 * A serializable value struct for a purchase outcome, holding a success flag, receipt, failure
 * reason, currency, price, pay type and long payload.
 */
using Assets.Script.Engine;
using System;

[Serializable]
public struct PurchaseResult
{
	public bool Success;
	public string Receipt;
	public PurchaseFailureReason FailureReason;
	public string CurrencyCode;
	public string PriceString;
	public string PayType;
	public long Payload;
}
