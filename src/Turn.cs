/// <summary>
/// NotChange at 0 is the default, then TurnOn at 1 and TurnOff at 2.
/// </summary>
public enum Turn
{
	NotChange,
	TurnOn,
	TurnOff
}
