using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The maps (stages, dungeons, towers, arenas) by id (see MapInfo). Maps are grouped in
	/// categories (MapInfoKey: category and level), in id order within a category.
	/// </summary>
	public static class MapTable
	{
		/// <summary>The strength a map is made for; a weaker player gets bonuses up to it.</summary>
		public struct Recommend
		{
			public int RecommendLevel;
			public int RecommendOffence;
			public int RecommendDeffence;
			public int RecommendMaxDeffence;

			/// <summary>
			/// The percents to add to the player's offence and defence to reach the recommended
			/// values (0 when already there), and the defence the player may have at most.
			/// </summary>
			public void AdjustMapRecommandGap(CreatureStat stat, out int offenceAdd, out int defenceAdd, out int maxDefence)
			{
				offenceAdd = Gap(stat.FinalOffenceValue, RecommendOffence);
				defenceAdd = Gap(stat.FinalDefenceValue, RecommendDeffence);
				maxDefence = RecommendMaxDeffence > 0 ? RecommendMaxDeffence : int.MaxValue;
			}

			private static int Gap(int value, int recommend)
			{
				return value > 0 && value < recommend ? (recommend - value) * 100 / value : 0;
			}
		}

		/// <summary>
		/// A map: columns ID, Category, MapLevel, MapType, CombatType, DisplayType (its world map
		/// screen, a WorldMapDisplayType), SceneName, AddSceneName, MapName, DisplayName, MapDesc,
		/// MapDescTitle, Npc, PreviousMap (the map to clear first, -1: none), NextUnLockMapIds
		/// (ids split by '|'), RequireLevel, SpendTicket, RecommendLevel, RecommendOffence,
		/// RecommendDeffence, RecommendMaxDeffence, BlessCondition, InfinityTowerLevel, RegionID,
		/// EnterUsingGem, IconXPosition, IconYPosition (its place on the world map) and the golds
		/// of its kills MonsterGold, SemiGold, BossGold, ToadGold, BoxGold.
		/// </summary>
		public class MapInfo
		{
			public MapID ID;
			public MapInfoKey Key;
			public MapType MapType;
			public CombatType CombatType;
			public WorldMapDisplayType GetMapDisplayType;
			public string SceneName;
			public string AddSceneName;
			public string MapName;
			public string DisplayName;
			public string MapDesc;
			public string MapDescTitle;
			public string Npc;
			public int PreviousMap;
			public MapID[] NextUnLockMapIds;
			public int RequireLevel;
			public int SpendTicket;
			public Recommend RecommendInfo;
			public int BlessCondition;
			public int InfinityTowerLevel;
			public int RegionID;
			public int EnterUsingGem;
			public float IconXPosition;
			public float IconYPosition;
			public int MonsterGold;
			public int SemiGold;
			public int BossGold;
			public int ToadGold;
			public int BoxGold;

			public MapInfo(CSVRow row)
			{
				ID = new MapID(row.GetInt("ID"));
				Key = new MapInfoKey(row.GetInt("Category"), row.SafeGetInt("MapLevel"));
				MapType = row.SafeGetEnum("MapType", MapType.Normal);
				CombatType = row.SafeGetEnum("CombatType", CombatType.Normal);
				GetMapDisplayType = row.SafeGetEnum("DisplayType", WorldMapDisplayType.None);
				SceneName = row.GetString("SceneName");
				AddSceneName = row.SafeGetString("AddSceneName");
				MapName = row.SafeGetString("MapName");
				DisplayName = row.SafeGetString("DisplayName", MapName);
				MapDesc = row.SafeGetString("MapDesc");
				MapDescTitle = row.SafeGetString("MapDescTitle");
				Npc = row.SafeGetString("Npc");
				PreviousMap = row.SafeGetInt("PreviousMap", -1);
				List<MapID> next = CSVRow.ParseList<int>(row.SafeGetString("NextUnLockMapIds"), int.TryParse).ConvertAll(id => new MapID(id));
				if (next.Count == 0)
				{
					next.Add(MapID.Invalid);
				}
				NextUnLockMapIds = next.ToArray();
				RequireLevel = row.SafeGetInt("RequireLevel");
				SpendTicket = row.SafeGetInt("SpendTicket");
				RecommendInfo.RecommendLevel = row.SafeGetInt("RecommendLevel");
				RecommendInfo.RecommendOffence = row.SafeGetInt("RecommendOffence");
				RecommendInfo.RecommendDeffence = row.SafeGetInt("RecommendDeffence");
				RecommendInfo.RecommendMaxDeffence = row.SafeGetInt("RecommendMaxDeffence");
				RegionID = row.SafeGetInt("RegionID");
				EnterUsingGem = row.SafeGetInt("EnterUsingGem");
				IconXPosition = row.SafeGetInt("IconXPosition");
				IconYPosition = row.SafeGetInt("IconYPosition");
				BlessCondition = row.SafeGetInt("BlessCondition");
				InfinityTowerLevel = row.SafeGetInt("InfinityTowerLevel");
				MonsterGold = row.SafeGetInt("MonsterGold");
				SemiGold = row.SafeGetInt("SemiGold");
				BossGold = row.SafeGetInt("BossGold");
				ToadGold = row.SafeGetInt("ToadGold");
				BoxGold = row.SafeGetInt("BoxGold");
			}

			public int Category
			{
				get { return Key.Category; }
			}

			public int MapLevel
			{
				get { return Key.MapLevel; }
			}
		}

		private static readonly SortedDictionary<int, MapInfo> s_infos = new SortedDictionary<int, MapInfo>();

		public static void Load(Stream stream)
		{
			s_infos.Clear();
			foreach (MapInfo info in TableUtil.LoadList(stream, row => new MapInfo(row)))
			{
				s_infos[info.ID.RawValue] = info;
			}
		}

		public static MapInfo Get(MapID status)
		{
			MapInfo info;
			return s_infos.TryGetValue(status.RawValue, out info) ? info : null;
		}

		public static MapInfo[] Get(CombatType combatType)
		{
			return GetCombatTypeToInfos(combatType);
		}

		public static MapInfo[] GetCombatTypeToInfos(CombatType combatType)
		{
			List<MapInfo> infos = new List<MapInfo>();
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.CombatType == combatType)
				{
					infos.Add(info);
				}
			}
			return infos.ToArray();
		}

		/// <summary>The map before (in id order) of the same combat type, or MapID.Invalid.</summary>
		public static MapID FindPrevMapInfo(MapID mapID, CombatType combatType)
		{
			MapID previous = MapID.Invalid;
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.ID.RawValue >= mapID.RawValue)
				{
					break;
				}
				if (info.CombatType == combatType)
				{
					previous = info.ID;
				}
			}
			return previous;
		}

		/// <summary>The map after (in id order) of the same combat type, or MapID.Invalid.</summary>
		public static MapID FindNextMapInfo(MapID mapID, CombatType combatType)
		{
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.ID.RawValue > mapID.RawValue && info.CombatType == combatType)
				{
					return info.ID;
				}
			}
			return MapID.Invalid;
		}

		public static MapID[] GetNextMapIds(MapID mapID)
		{
			MapInfo info = Get(mapID);
			return info != null ? info.NextUnLockMapIds : new MapID[0];
		}

		/// <summary>Whether the player may enter a map: the player's level suffices and the map is open.</summary>
		public static bool IsCanOpenDungeon(MapInfo info)
		{
			if (info == null)
			{
				return false;
			}
			CreatureInfo player = Engine.Instance.PlayerInfo;
			return (player == null || player.Level.RawValue >= info.RequireLevel) && Engine.Instance.IsOpenedMap(info.ID);
		}

		/// <summary>Whether any map of a combat and map type may be entered.</summary>
		public static bool IsCanOpenDungeon(CombatType combatType, MapType mapType)
		{
			foreach (MapInfo info in GetCombatTypeToInfos(combatType))
			{
				if (info.MapType == mapType && IsCanOpenDungeon(info))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>A world map screen is open when the first map shown on it is open.</summary>
		public static bool CheckGameModeUnLock(WorldMapDisplayType displayType)
		{
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.GetMapDisplayType == displayType)
				{
					return Engine.Instance.IsOpenedMap(info.ID);
				}
			}
			return false;
		}

		public static int GetInfinityTowerLevelByMapID(MapID mapID)
		{
			MapInfo info = Get(mapID);
			return info != null ? info.InfinityTowerLevel : 0;
		}

		/// <summary>The maps of a category.</summary>
		public static MapID[] GetInCategory(MapInfoKey key)
		{
			return GetInCategory(key, null).ToArray();
		}

		/// <summary>The maps of a category of the given map types (all types without a filter).</summary>
		public static List<MapID> GetInCategory(MapInfoKey key, MapType[] mapTypes)
		{
			List<MapID> ids = new List<MapID>();
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.Key == key && (mapTypes == null || System.Array.IndexOf(mapTypes, info.MapType) >= 0))
				{
					ids.Add(info.ID);
				}
			}
			return ids;
		}

		/// <summary>The categories of the normal stages.</summary>
		public static MapInfoKey[] GetAllCategoryIndices()
		{
			List<MapInfoKey> keys = new List<MapInfoKey>();
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.CombatType == CombatType.Normal && !keys.Contains(info.Key))
				{
					keys.Add(info.Key);
				}
			}
			return keys.ToArray();
		}

		public static bool IsLastMapInCategory(MapID mapID, MapInfoKey key)
		{
			MapID[] ids = GetInCategory(key);
			return ids.Length > 0 && ids[ids.Length - 1] == mapID;
		}

		/// <summary>The names of the maps of a category not cleared yet, split by ", ".</summary>
		public static string GetNotClearStageString(MapInfoKey key)
		{
			List<string> names = new List<string>();
			foreach (MapID id in GetInCategory(key, null))
			{
				if (!Engine.Instance.IsClearedMap(id))
				{
					names.Add(Get(id).DisplayName);
				}
			}
			return string.Join(", ", names.ToArray());
		}

		/// <summary>
		/// The stars earned and the stars there are (3 a map) on a world map screen's maps of a
		/// level.
		/// </summary>
		public static void GetNormalStageTotalStarCount(WorldMapDisplayType displayType, int level, out int earned, out int total)
		{
			List<MapID> ids = new List<MapID>();
			foreach (MapInfo info in s_infos.Values)
			{
				if (info.GetMapDisplayType == displayType && info.MapLevel == level)
				{
					ids.Add(info.ID);
				}
			}
			total = ids.Count * 3;
			earned = Engine.Instance.GetMapClearLevelInCategory(ids.ToArray());
		}
	}
}
