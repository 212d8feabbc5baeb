/*
 * Names two audio listener types, Target as 0 and Camera as 1.
 */
namespace Assets.Script.Engine
{
	public enum AudioListenerType
	{
		Target,
		Camera
	}
}
