/// <summary>
/// None at 0, followed by two reset rules at 1 and 2.
/// </summary>
public enum PurchaseCountResetType
{
	None,
	AfterSomeDays,
	SpecificDayOfMonth
}
