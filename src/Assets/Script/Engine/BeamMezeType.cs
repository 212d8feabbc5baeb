namespace Assets.Script.Engine
{
	/// <summary>What a beam does to a target it has hit often enough.</summary>
	public enum BeamMezeType
	{
		None,
		Stun,
		Knockback,
		Knockdown
	}
}
