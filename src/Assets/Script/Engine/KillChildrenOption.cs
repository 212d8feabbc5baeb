namespace Assets.Script.Engine
{
	/// <summary>What happens to a summoned creature when its parent dies.</summary>
	public enum KillChildrenOption
	{
		None,
		Die,
		DestroyImmediately
	}
}
