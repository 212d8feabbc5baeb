using UnityEngine;

namespace Host
{
	/// <summary>The prefabs of the shops beyond the main shop: gacha, packages, black market, goods bar shops, mileage.</summary>
	public static partial class Scenes
	{
		/// <summary>What the main shop's prefab holds beyond a blank (RegisterPrefabs sets it).</summary>
		static System.Action<GameObject> s_shopDialog;

		static void RegisterShopPrefabs()
		{
			// The gacha menu is the shop's dialog in a prefab of its own.
			StandInHost.RegisterPrefab("GachaMenuDialog", prefab =>
			{
				Fill(prefab.AddComponent<ShopDialog>(), 0);
				s_shopDialog(prefab);
			});
			// The growth package's list; a row shows the rewards of its level, two pictures and names.
			StandInHost.RegisterPrefab("GrowthPackagePopupDialog", prefab => Icons(prefab.transform));
			StandInHost.RegisterPrefab("GrowthPackageItemRenderer", prefab =>
			{
				Items(prefab.GetComponent<GrowthPackageItemRenderer>(), "m_itemIconSprites", 2);
				Items(prefab.GetComponent<GrowthPackageItemRenderer>(), "m_itemNameLabels", 2);
				Icons(prefab.transform);
			});
			// What a purchase gave: an item slot, or ten.
			StandInHost.RegisterPrefab("ItemBuyResultDialog", prefab => ItemSlot(prefab.GetComponent<ItemBuyResultDialog>().m_itemRenderer));
			StandInHost.RegisterPrefab("ItemMultiBuyResultDialog", prefab =>
			{
				Items(prefab.GetComponent<ItemMultiBuyResultDialog>(), "m_itemRenderers", 10);
				foreach (InventoryRenderer slot in prefab.GetComponent<ItemMultiBuyResultDialog>().m_itemRenderers)
					ItemSlot(slot);
			});
		}
	}
}
