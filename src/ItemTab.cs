/// <summary>
/// The inventory's tabs, in the order they are shown.
/// </summary>
public enum ItemTab
{
	Weapon,
	Defence,
	Accessory,
	Stack,
	Costume,
	Pet,
}
