/*
 * Frame-rate options, High as 0 through Low as 2.
 */
namespace Assets.Script.Engine
{
	public enum FramerateOption
	{
		High,
		Middle,
		Low
	}
}
