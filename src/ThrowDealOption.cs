/// <summary>
/// Explosion at 0 is the default, and Melee is 2.
/// </summary>
public enum ThrowDealOption
{
	Explosion,
	MeleeMulti,
	Melee
}
