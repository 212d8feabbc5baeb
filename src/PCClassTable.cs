/// <summary>The class ids of the player classes.</summary>
public static class PCClassTable
{
	public const int WARRIOR = 0;
	public const int THIEF = 1;
	public const int MAGE = 2;
}
