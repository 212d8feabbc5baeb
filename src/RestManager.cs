/// <summary>
/// Rest time: seconds the character has rested (off line), counted up to a full rest whose
/// reward the player can then take.
/// </summary>
public class RestManager
{
	/// <summary>Seconds of a full rest.</summary>
	public const int FullRestSeconds = 8 * 60 * 60;

	public int RestTime { get; set; }

	public bool RestTimeFull
	{
		get { return RestTime >= FullRestSeconds; }
	}

	/// <summary>0 to 1.</summary>
	public float GetRestPercent
	{
		get { return RestTime >= FullRestSeconds ? 1f : (float)RestTime / FullRestSeconds; }
	}
}
