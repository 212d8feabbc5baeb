/*
 * Loads dispatch map definitions from CSV into a dictionary keyed by MapID and serves lookups on
 * it. Map_ID is read without a default, while every other column is read with a fallback value.
 * The info constructor stores the time column as a value sixty times larger.
 */
using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

public class DispatchMapTableInfo
{
	public enum DispatchMapType
	{
		Normal = 0,
		Event = 1,
		Lock = 2
	}

	public MapID m_Map_ID;
	public string m_Map_Name;
	public DispatchMapType m_Map_Type;
	public int m_Map_Time;	// 60을 곱한후 넣어줌
	public MapID m_MapRequireID;
	public string m_Map_Desc;
	public int m_Use_Ticket;
	public string m_Map_Image;

	/// <summary>
	/// Parameter order differs from field naming only in useTicket; Load supplies the values in
	/// this order.
	/// </summary>
	public DispatchMapTableInfo(MapID mapID, string map_Name, DispatchMapType map_Type, int map_Time, MapID mapRequireID,
	                            string map_Desc, int useTicket, string map_Image)
	{
		m_Map_ID = mapID;
		m_Map_Name = map_Name;
		m_Map_Type = map_Type;
		// For example, a Map_Time of 30 is stored as 1800, and the missing-column default -1
		// becomes -60. A check for -1 on m_Map_Time therefore never matches a defaulted row.
		m_Map_Time = map_Time * 60;
		m_MapRequireID = mapRequireID;
		m_Map_Desc = map_Desc;
		m_Use_Ticket = useTicket;
		m_Map_Image = map_Image;
	}
}

public class DispatchMapTable
{
	private const string _Map_ID		= "Map_ID";
	private const string _Map_Name		= "Map_Name";
	private const string _Map_Type		= "Map_Type";
	private const string _Map_Time		= "Map_Time";
	private const string _Map_RequireID = "Map_RequireID";
	private const string _Map_Desc		= "Map_Desc";
	private const string _Use_Ticket	= "Use_Ticket";
	private const string _Map_Image		= "Map_Image";

	private static readonly Dictionary<MapID, DispatchMapTableInfo> m_elements
		= new Dictionary<MapID, DispatchMapTableInfo>();

	public static void Load(MemoryStream stream)
	{
		CSVData csv = CSVLoader.Load(stream);

		for (int i = 0; i < csv.RowCount; i++)
		{
			CSVRow row = csv.GetRow(i);

			MapID mapID = MapID.Parse(row.GetString(_Map_ID));
			DispatchMapTableInfo info
				= new DispatchMapTableInfo(mapID,
				                           row.SafeGetString(_Map_Name, string.Empty),
				                           row.SafeGetEnum(_Map_Type, DispatchMapTableInfo.DispatchMapType.Normal),
				                           row.SafeGetInt(_Map_Time, -1),
				                           MapID.Parse(row.SafeGetString(_Map_RequireID, "-1")),
				                           row.SafeGetString(_Map_Desc, string.Empty),
				                           row.SafeGetInt(_Use_Ticket, -1),
				                           row.SafeGetString(_Map_Image, string.Empty));

			// A repeated Map_ID throws on Add, so Clear must run before reloading.
			m_elements.Add(mapID, info);
		}
	}

	public static DispatchMapTableInfo GetDispatchMapInfo(MapID mapid)
	{
		// Returns null for an unknown map instead of throwing.
		if (!m_elements.ContainsKey(mapid))
		{
			return null;
		}

		return m_elements[mapid];
	}

	public static IEnumerable<DispatchMapTableInfo> GetDispatchMaps()
	{
		// Returns a live view of the dictionary values, so enumerating it while Load or Clear
		// changes the table throws InvalidOperationException.
		return m_elements.Values;
	}

	public static void Clear()
	{
		m_elements.Clear();
	}
}
