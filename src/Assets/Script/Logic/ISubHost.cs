namespace Assets.Script.Logic
{
	/// <summary>Something that may act as a host of its own part while the game host runs.</summary>
	public interface ISubHost
	{
		ESubHostState SubHostState { get; set; }
	}
}
