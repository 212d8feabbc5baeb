using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>The shop products a dialog's shop link offers: columns LinkType (a LinkShopInfo.ShopLinkType name) and ShopTableID.</summary>
public static class LinkShopTable
{
	private static readonly Dictionary<LinkShopInfo.ShopLinkType, List<int>> s_links = new Dictionary<LinkShopInfo.ShopLinkType, List<int>>();

	public static void Load(Stream stream)
	{
		s_links.Clear();
		foreach (CSVRow row in TableUtil.LoadList(stream, row => row))
		{
			LinkShopInfo.ShopLinkType type = row.GetEnum<LinkShopInfo.ShopLinkType>("LinkType");
			List<int> ids;
			if (!s_links.TryGetValue(type, out ids))
			{
				ids = new List<int>();
				s_links.Add(type, ids);
			}
			ids.Add(row.GetInt("ShopTableID"));
		}
	}

	/// <summary>The shop's products of a link, those the shop knows.</summary>
	public static List<WrapShopItemInfo> GetShopItemInfoList(LinkShopInfo.ShopLinkType type)
	{
		List<WrapShopItemInfo> items = new List<WrapShopItemInfo>();
		List<int> ids;
		if (s_links.TryGetValue(type, out ids))
		{
			foreach (int id in ids)
			{
				WrapShopItemInfo item = Engine.Instance.ShopDataManager.GetShopItem(id);
				if (item != null)
				{
					items.Add(item);
				}
			}
		}
		return items;
	}
}
