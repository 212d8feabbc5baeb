namespace Assets.Script.Engine
{
	/// <summary>Why a skill growth can or cannot be mastered, one bit a reason (none: it can).</summary>
	[System.Flags]
	public enum GrownQueryFlag
	{
		Mastered = 1 << 0,
		Locked = 1 << 1,
		NotEnoughSp = 1 << 2,
		RequirePreMastered = 1 << 3,
	}
}
