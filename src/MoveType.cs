/// <summary>
/// Walk at 0 is the default, and Run is 1.
/// </summary>
public enum MoveType
{
	Walk,
	Run,
}
