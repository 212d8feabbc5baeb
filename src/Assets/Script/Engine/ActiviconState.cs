/*
 * Names four activicon states: a victory pose and three non-battle gestures.
 */
namespace Assets.Script.Engine
{
	public enum ActiviconState
	{
		victory,
		nonbattle_applause,
		nonbattle_smile,
		nonbattle_hello
	}
}
