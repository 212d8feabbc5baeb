/*
 * Names two buff area action types, both explosion variants.
 */
namespace Assets.Script.Engine
{
	public enum BuffAreaActionType
	{
		Explosion,
		ExplosionFixed
	}
}
