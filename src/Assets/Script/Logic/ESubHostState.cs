/*
 * A two-value on/off state in which OFF, as the first member, is the default value.
 */
namespace Assets.Script.Logic
{
	public enum ESubHostState
	{
		OFF,
		ON
	}
}
