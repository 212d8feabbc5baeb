/// <summary>The result codes the server gives to a check (e.g. of a guild name); None means it passed.</summary>
public enum ErrorCode
{
	None = 0,
}
