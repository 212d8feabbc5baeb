namespace Assets.Script.Engine
{
	/// <summary>Which camera animation wins when two want the camera: the higher one.</summary>
	public enum CameraAnimationPriority
	{
		Low,
		Skill,
		Event,
		Casting,
		High
	}
}
