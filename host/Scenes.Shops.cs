using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>The prefabs of the shops beyond the main shop: gacha, packages, black market, goods bar shops, mileage.</summary>
	public static partial class Scenes
	{
		/// <summary>What the main shop's prefab holds beyond a blank (RegisterPrefabs sets it).</summary>
		static System.Action<GameObject> s_shopDialog;

		/// <summary>The flat-rate package's product in the sequence of offers (SequentialShopProductTableID).</summary>
		const int FlatRateSequentialID = 1;

		/// <summary>What the village's HUD holds of the shops.</summary>
		static void VillageShops(VillageHUDScene hud)
		{
			hud.m_flatRateSequentialID = FlatRateSequentialID;
		}

		/// <summary>The shop's prefab: the main shop's parts and the mileage gauge of three steps, its reward button wired.</summary>
		static void ShopPrefab(GameObject prefab)
		{
			s_shopDialog(prefab);
			ShopDialog shop = prefab.GetComponent<ShopDialog>();
			Items(shop, "m_gaugeLabel", 3);
			foreach (string marks in new[] { "m_gaugeMark", "m_gaugeRewardIcon" })
			{
				GameObject[] objects = new GameObject[3];
				for (int i = 0; i < objects.Length; i++)
					objects[i] = Child(prefab.transform, marks + i);
				Set(shop, marks, objects);
			}
			Wire((UIButton)Get(shop, "m_mileageRewardButton"), shop, "OnMileageRewardButton");
		}

		/// <summary>A dialog that any button closes has one of its own, over its whole screen.</summary>
		static void CloseButton(GameObject prefab)
		{
			Child(prefab.transform, "CloseButton").AddComponent<UIButton>();
		}

		static void RegisterShopPrefabs()
		{
			// The goods bars' shop buttons open the main shop at its ticket and gold tabs (the gem tab is the code's).
			foreach (string bar in new[] { "TopGoodsBar", "VillageTypeTopGoodsBar" })
			{
				StandInHost.RegisterPrefab(bar, prefab =>
				{
					typeof(TopGoodsBar).GetField("TicketTabNumber", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab.GetComponent<TopGoodsBar>(), 2);
					typeof(TopGoodsBar).GetField("GoldTabTabNumber", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab.GetComponent<TopGoodsBar>(), 3);
				});
			}
			// The offer of a single product: the flat-rate package's layout, its buy button's price label.
			StandInHost.RegisterPrefab("NoticeShopDialog", prefab =>
			{
				NoticeShopDialog dialog = prefab.GetComponent<NoticeShopDialog>();
				FieldInfo datas = typeof(NoticeShopDialog).GetField("noticeShopDatas", BindingFlags.Instance | BindingFlags.NonPublic);
				Array layouts = Array.CreateInstance(datas.FieldType.GetElementType(), 1);
				object layout = layouts.GetValue(0);
				Set(layout, "shopTableId", ShopDataManager.GEM_28DAYS_SHOP_TABLE_ID);
				Set(layout, "backgroundTextureName", "FlatRatePackageBG");
				Set(layout, "purchaseButtonRect", new Rect(0f, -200f, 240f, 80f));
				layouts.SetValue(layout, 0);
				datas.SetValue(dialog, layouts);
				Items(dialog.m_buyButton, "labels", 1);
				Icons(prefab.transform);
			});
			// The main shop also holds the mileage gauge; the gacha menu is the shop's dialog in a prefab of its own.
			StandInHost.RegisterPrefab("ShopDialog", ShopPrefab);
			StandInHost.RegisterPrefab("GachaMenuDialog", prefab =>
			{
				Fill(prefab.AddComponent<ShopDialog>(), 0);
				ShopPrefab(prefab);
			});
			// The growth package's list; a row shows the rewards of its level, two pictures and names.
			StandInHost.RegisterPrefab("GrowthPackagePopupDialog", prefab => Icons(prefab.transform));
			StandInHost.RegisterPrefab("GrowthPackageItemRenderer", prefab =>
			{
				Items(prefab.GetComponent<GrowthPackageItemRenderer>(), "m_itemIconSprites", 2);
				Items(prefab.GetComponent<GrowthPackageItemRenderer>(), "m_itemNameLabels", 2);
				Icons(prefab.transform);
			});
			// A purchase event's attendance: a week of days, each with its title, reward picture, reward
			// and a check mark (hidden until the day is attended) that says so.
			StandInHost.RegisterPrefab("AttendPurchaseDialog", prefab =>
			{
				AttendPurchaseDialog dialog = prefab.GetComponent<AttendPurchaseDialog>();
				foreach (string days in new[] { "m_valueSprites", "m_dayTitleLabels", "m_valueLabels", "m_checkMarkSprites", "m_checkCompleteLabels" })
					Items(dialog, days, 7);
				for (int day = 0; day < 7; day++)
				{
					dialog.m_checkCompleteLabels[day].transform.SetParent(dialog.m_checkMarkSprites[day].transform, false);
					dialog.m_checkMarkSprites[day].gameObject.SetActive(false);
				}
				Icons(prefab.transform);
				CloseButton(prefab);
			});
			// What a purchase gave: an item slot, or ten.
			StandInHost.RegisterPrefab("ItemBuyResultDialog", prefab =>
			{
				ItemSlot(prefab.GetComponent<ItemBuyResultDialog>().m_itemRenderer);
				CloseButton(prefab);
			});
			StandInHost.RegisterPrefab("ItemMultiBuyResultDialog", prefab =>
			{
				CloseButton(prefab);
				Items(prefab.GetComponent<ItemMultiBuyResultDialog>(), "m_itemRenderers", 10);
				foreach (InventoryRenderer slot in prefab.GetComponent<ItemMultiBuyResultDialog>().m_itemRenderers)
					ItemSlot(slot);
			});
		}
	}
}
