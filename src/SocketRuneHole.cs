/// <summary>
/// The kinds of an item's rune sockets, by socket index.
/// </summary>
public enum SocketRuneHole
{
	Normal,
	Special,
}
