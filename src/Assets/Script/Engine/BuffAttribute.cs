/*
 * Buff attributes, with None at 0 followed by nine kinds.
 */
namespace Assets.Script.Engine
{
	public enum BuffAttribute
	{
		None,
		Poisoning,
		Flame,
		Stone,
		Frost,
		Freezing,
		Electric,
		Curse,
		Heal,
		Haste
	}
}
