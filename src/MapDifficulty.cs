/// <summary>The difficulties of a normal stage; they index the per-difficulty map ranges.</summary>
public enum MapDifficulty
{
	Easy,
	Normal,
	Hard,
}
