/*
 * Holds banner rows loaded from CSV, keyed by banner ID, and decides whether a banner is currently
 * shown. BannerTable.Load parses each row, including its two date cells, into a BannerItemInfo.
 * Get and GetAll read the stored entries, and CheckBanner on an entry compares its date window
 * with the game clock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class BannerItemInfo
{
	public int			m_bannerID;
	public string		m_bn_name;
	public bool			m_use;
	public string		m_type;
	public DateTime		m_dateFrom;
	public DateTime		m_dateTo;
	public string		m_category;

	public string		m_value;

	public BannerItemInfo(int bannerID, string bn_name, bool use, string type, DateTime dateFrom, DateTime dateTo, string category, string value)
	{
		m_bannerID  = bannerID;
		m_bn_name   = bn_name;
		m_use       = use;
		m_type      = type;
		m_dateFrom  = dateFrom;
		m_dateTo    = dateTo;
		m_category  = category;
		m_value     = value;
	}

	public BannerItemInfo()
	{
	}
	
	/// <summary>
	/// There are two groups of string constants, and several share the same text; for example,
	/// TYPE_SHOP and SHOP are both "shop".
	/// </summary>
	public const string TYPE_HOME = "home";
	public const string TYPE_SHOP = "shop";
	public const string TYPE_GACHA = "gacha";
	public const string TYPE_EXPLORE = "explore";
	public const string TYPE_GUILD = "guild";
	public const string TYPE_IOSREVIEW = "ios";
	
	
	public const string NOTICE  = "notice";
	public const string SHOP    = "shop";
	public const string GACHA   = "gacha";
	public const string EXPLORE = "explore";
	public const string GUILD   = "guild";
	public const string EVENT = "event";
	public const string WEB   = "web";

	public bool CheckBanner()
	{
		// True only when the banner is enabled and the game time lies inside the inclusive window,
		// so a time equal to m_dateFrom or m_dateTo still counts. The clock is read twice, so the
		// two comparisons may see slightly different times.
		return m_use && m_dateFrom <= Util.GetGameTimeSince() && Util.GetGameTimeSince() <= m_dateTo;
	}
}

public class BannerTable
{
	const string _BannerID			= "ID";
	const string _Bn_name			= "Bn_Name";
	const string _Use				= "Use";
	const string _Type				= "Type";
	const string _Date_From			= "Date_From";
	const string _Date_To			= "Date_To";
	const string _Category			= "Category";
	const string _Value				= "Value";

	private static readonly Dictionary<int, BannerItemInfo> m_elements = new Dictionary<int, BannerItemInfo>();

	public static void Load(Stream stream)
	{
		CSVData csv = CSVLoader.Load(stream);

		for( int i = 0; i < csv.RowCount; i++ )
		{
			CSVRow row = csv.GetRow(i);

			int        bannerID   = row.GetInt(_BannerID);

			// DateTime.Parse uses current-culture rules and throws FormatException on an
			// unparseable date cell, which stops the rest of the load.
			BannerItemInfo info = new BannerItemInfo(bannerID,
				                                     row.GetString(_Bn_name),
				                                     row.GetBool(_Use),
			                                         row.GetString(_Type),
				                                     DateTime.Parse(row.GetString(_Date_From)),
				                                     DateTime.Parse(row.GetString(_Date_To)),
				                                     row.GetString(_Category),
			                                         row.GetString(_Value));

			// A repeated ID throws on Add, so Clear must run before loading again.
			m_elements.Add(bannerID, info);
		}
	}

	/// <summary>
	/// Returns null for an unknown ID instead of throwing.
	/// </summary>
	public static BannerItemInfo Get(int itemIndex)
	{
		if (m_elements.ContainsKey(itemIndex))
		{
			return m_elements[itemIndex];
		}

		return null;
	}

	public static Dictionary<int, BannerItemInfo> GetAll()
	{
		// Returns the live dictionary, so any change a caller makes alters the table itself.
		return m_elements;
	}
	
	public static void Clear()
	{
		m_elements.Clear();
	}
}
