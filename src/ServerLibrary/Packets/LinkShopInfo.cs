namespace ServerLibrary.Packets
{
	/// <summary>
	/// Names the shop that a dialog links to when the player lacks an item it needs.
	/// </summary>
	public class LinkShopInfo
	{
		public enum ShopLinkType
		{
			ItemLevel,
			ItemGrade_Weapon,
			ItemGrade_Armor,
			Pet,
			Rune,
			Kingdomstone,
		}
	}
}
