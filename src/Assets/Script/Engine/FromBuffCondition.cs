/*
 * When a from-side buff condition applies: at start, first hit or every hit.
 */
namespace Assets.Script.Engine
{
	public enum FromBuffCondition
	{
		Start,
		FirstHit,
		EveryHit
	}
}
