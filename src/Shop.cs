/// <summary>Names of the shop's parts.</summary>
public static class Shop
{
	/// <summary>Tab positions in the pack shop's tab list.</summary>
	public enum SubTabType : byte
	{
		EquipItem = 4,
		Accesory = 5,
	}
}
