/*
 * Graphics quality options, High as 0 through Low as 2.
 */
namespace Assets.Script.Engine
{
	public enum GraphicQualityOption
	{
		High,
		Middle,
		Low
	}
}
