/// <summary>
/// A dialog style, given as its index and depth argument (C keeps the prefab's depth).
/// </summary>
public static class DialogSet
{
	public const int C = 0;
}
