namespace Assets.Script.Engine
{
	/// <summary>Who stays in sight while a camera animation plays: everyone as they are, or all shown.</summary>
	public enum CameraAnimationCasting
	{
		Stay,
		All,
		OnlyTarget
	}
}
