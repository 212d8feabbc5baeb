/*
 * Room IDs are eight-digit strings built from and parsed back into a combat type, a map and a raw
 * room number. The first digit is the combat type's key, the next three are the map's index among
 * that type's maps sorted by map ID, and the last four are the raw room number. For example,
 * Defence, the map at sorted index 5 and raw room 42 give "2" + "005" + "0042" = "20050042". The
 * sorted map arrays are built once for each combat type and cached in a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;


namespace Script.UIScripts
{
	public class RoomIDUtil
	{
		private const int ROOMID_LENGTH = 8;
		private static readonly Dictionary<CombatType, MapTable.MapInfo[]> OrderedMapInfo
			= new Dictionary<CombatType, MapTable.MapInfo[]>();
		private static readonly Dictionary<CombatType, string> CombatTypeKeys = new Dictionary<CombatType, string>()
		{
			{ CombatType.EliteRaid, "1" },
			{ CombatType.Defence, "2" },
			{ CombatType.Exploration, "3" },
			{ CombatType.FreeForAll, "4" },
			{ CombatType.GuildBattle, "5" }
		};

		public static string GetRoomID(CombatType combatType, MapID mapID, int rawRoomID)
		{
			string combatTypeKey = GetCombatTypeKey(combatType);
			string mapInfoKey = GetMapKey(combatType, mapID);
			// D4 only pads to at least four digits; a raw ID above 9999 makes the string longer
			// than eight characters, and parsing would reject it.
			string rawIDKey = string.Format("{0:D4}", rawRoomID);

			// Returns an empty string for a combat type with no key or a map not found among that
			// type's maps.
			if (combatTypeKey == null || mapInfoKey == null)
			{
				return string.Empty;
			}

			return combatTypeKey + mapInfoKey + rawIDKey;
		}

		public static void GetRoomInfoFromRoomID(string roomID, out CombatType combatType, out MapTable.MapInfo mapInfo, out int rawRoomID)
		{
			// checking if string is valid
			int parsedRoomID;
			// The string must be exactly eight characters and must parse as an int, so any letter
			// in it gives Invalid, null and -1.
			if (roomID.Length != ROOMID_LENGTH || !int.TryParse(roomID, out parsedRoomID))
			{
				combatType = CombatType.Invalid;
				mapInfo = null;
				rawRoomID = -1;
				return;
			}

			// getting roominfo
			combatType = GetCombatType(roomID.Substring(0, 1));
			if (combatType == CombatType.Invalid)
			{
				mapInfo = null;
				rawRoomID = -1;
				return;
			}

			// The map can still be null when the three-digit index is past the end of the cached
			// array, even though the combat type is valid.
			mapInfo = GetMapInfo(combatType, roomID.Substring(1, 3));
			rawRoomID = int.Parse(roomID.Substring(4, 4));
		}

		private static CombatType GetCombatType(string combatTypeKey)
		{
			if (!CombatTypeKeys.ContainsValue(combatTypeKey))
			{
				return CombatType.Invalid;
			}

			// This is a reverse lookup on values; it works because each key digit appears once in
			// the table.
			return CombatTypeKeys.First(x => x.Value.Equals(combatTypeKey)).Key;
		}

		private static string GetCombatTypeKey(CombatType combatType)
		{
			string combatTypeKey;
			if (!CombatTypeKeys.TryGetValue(combatType, out combatTypeKey))
			{
				return null;
			}

			return combatTypeKey;
		}

		private static string GetMapKey(CombatType combatType, MapID mapID)
		{
			var mapInfoArray = LazyGetOrderedMapInfos(combatType);
			int mapIndex = mapInfoArray.FindIndex((info) => info.ID == mapID);
			if (mapIndex == -1)
			{
				return null;
			}
    
			return string.Format("{0:D3}", mapIndex);    
		}
		
		private static MapTable.MapInfo GetMapInfo(CombatType combatType, string mapKeyString)
		{
			int mapKey;
			if (!int.TryParse(mapKeyString, out mapKey))
			{
				return null;
			}

			var mapInfoArray = LazyGetOrderedMapInfos(combatType);
			if (mapKey < 0 || mapInfoArray.Length <= mapKey)
			{
				return null;
			}
    
			var mapInfo = mapInfoArray[mapKey];
			return mapInfo;
		}

		private static MapTable.MapInfo[] LazyGetOrderedMapInfos(CombatType combatType)
		{
			MapTable.MapInfo[] orderedMapInfo;
			if (!OrderedMapInfo.TryGetValue(combatType, out orderedMapInfo)) {
        
				// The sorted array is made and cached on first use, so later changes to the map
				// table are not reflected, and map keys depend on ID order.
				orderedMapInfo = MapTable.Get(combatType).ToArray();
				Array.Sort(orderedMapInfo, (a, b) =>
				{
					return a.ID.CompareTo(b.ID);
				});

				OrderedMapInfo.Add(combatType, orderedMapInfo);
			}

			return orderedMapInfo;
		}
	}
}
