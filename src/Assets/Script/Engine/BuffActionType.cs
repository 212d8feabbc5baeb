namespace Assets.Script.Engine
{
	/// <summary>What kind of action a buff carries out.</summary>
	public enum BuffActionType
	{
		Timing,
		Toggle,
		Area
	}
}
