/// <summary>
/// High is 0 and so the default; Low is 2.
/// </summary>
public enum ResolutionOption
{
	High,
	Middle,
	Low
}
