/// <summary>
/// Text roles, from TabName at 0 to Desc at 3.
/// </summary>
public enum TextType
{
	TabName,
	SubTabName,
	Title,
	Desc
}
