/*
 * Names three animator interpolation kinds, numbered 0 to 2 in the listed order.
 */
namespace Assets.Script.Engine
{
	public enum AnimatorInterpolate
	{
		Constant,
		Linear,
		Curve
	}
}
