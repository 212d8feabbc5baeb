/*
 * Names three animator wrap modes, Loop as 0 through PingPong as 2.
 */
namespace Assets.Script.Engine
{
	public enum AnimatorWrapMode
	{
		Loop,
		Clamp,
		PingPong
	}
}
