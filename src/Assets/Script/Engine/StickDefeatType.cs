namespace Assets.Script.Engine
{
	/// <summary>How a creature stuck by a stick deal falls when it is let go.</summary>
	public enum StickDefeatType
	{
		None,
		Defeat,
		KnockBack,
		KnockDown
	}
}
