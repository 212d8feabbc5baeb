/*
 * Names four buff targets, relative to the To and From sides.
 */
namespace Assets.Script.Engine
{
	public enum BuffTarget
	{
		To,
		From,
		ThisSideFrom,
		OtherSideFrom
	}
}
