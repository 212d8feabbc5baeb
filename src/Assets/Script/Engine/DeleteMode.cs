/*
 * Deletion timing choices: immediate with a full unload, immediate, or Delay, which asset
 * unloading calls take as default.
 */
namespace Assets.Script.Engine
{
	public enum DeleteMode
	{
		ImmidiateAndUnloadAll,
		Immidiate,
		Delay
	}
}
