/// <summary>
/// Original at 0 is the default, then NearByPlayer at 1 and NearByTarget at 2.
/// </summary>
public enum SpawnPositionOption
{
	Original,
	NearByPlayer,
	NearByTarget
}
