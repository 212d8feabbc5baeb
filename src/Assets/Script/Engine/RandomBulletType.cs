namespace Assets.Script.Engine
{
	/// <summary>How a random bullet picks its direction: any way round, or within a fan ahead.</summary>
	public enum RandomBulletType
	{
		Circle,
		Fan
	}
}
