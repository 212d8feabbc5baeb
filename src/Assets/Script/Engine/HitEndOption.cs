/*
 * Hit end options choosing whether to stop now or at the next step, depending on whether anything
 * was hit.
 */
namespace Assets.Script.Engine
{
	public enum HitEndOption
	{
		None,
		StopWhenNoHit,
		StopWhenHit,
		StopNextWhenNoHit,
		StopNextWhenHit
	}
}
