/// <summary>
/// None at 0, User at 1 and Creature at 2.
/// </summary>
public enum PurchaseRestrictionType
{
	None,
	User,
	Creature
}
