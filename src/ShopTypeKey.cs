/// <summary>
/// Four keys, from Package at 0 to Honor at 3.
/// </summary>
public enum ShopTypeKey
{
	Package,
	Gem,
	Ticket,
	Honor
}
