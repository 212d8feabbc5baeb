namespace Assets.Script.Engine
{
	/// <summary>Whether a deal counts as a close or a ranged hit (guards and reflection tell them apart).</summary>
	public enum RangeType
	{
		Auto,
		Short,
		Long
	}
}
