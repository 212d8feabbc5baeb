/// <summary>
/// The icon values of the dialogs, given as their depth argument (Normal keeps the prefab's).
/// </summary>
public static class IconOption
{
	public const int Normal = 0;
}
