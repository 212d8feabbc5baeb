// Stand-in for the game's servers: their small data file (ServerData.json beside this file): the
// client version the web server accepts, the placeholder bundles it serves, the ports of the game
// and village servers, and the accounts with their characters, items and mail. Accounts made by
// the login stand-in are kept in memory only.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace StandInServer
{
	public class ServerData
	{
		public class Bundle
		{
			public string Name;
			/// <summary>The content area it belongs to (0: the base game, which every install has).</summary>
			public int Area;
		}

		public class Item
		{
			public long ItemID;
			public int ItemTableID;
			public int EquipIndex;
			public bool Equip;
			public int Level;
		}

		public class Character
		{
			public int ClassID;
			public int Level = 1;
			public long Exp;
			public List<Item> Items = new List<Item>();
			/// <summary>The maps cleared, with the clear level (stars) reached.</summary>
			public List<MapClear> MapClears = new List<MapClear>();
			/// <summary>The stacked items held (StackItemTable's ids) and their counts.</summary>
			public List<StackItem> StackItems = new List<StackItem>();
			/// <summary>The skill points held, and the masteries learned (in the mastery set A).</summary>
			public int SP;
			public List<SkillMastery> SkillMasteries = new List<SkillMastery>();
		}

		/// <summary>A character away on a dispatch map (DispatchMapTable's id) until End (unix seconds).</summary>
		public class Dispatch
		{
			public int MapID;
			public int ClassType;
			public long End;
		}

		/// <summary>A dispatch map: the minutes a dispatch there takes and the gold it brings back.</summary>
		public class DispatchMap
		{
			public int MapID;
			public int Minutes;
			public int Gold;
		}

		/// <summary>A skill tab's masteries learned, one a slot (-1: none).</summary>
		public class SkillMastery
		{
			public int TabIndex;
			public int[] IDs = { -1, -1, -1, -1 };
		}

		public class MapClear
		{
			public int MapID;
			public int Level = 1;
		}

		public class Mail
		{
			public long MailNO;
			public string Sender;
			public string Message;
			/// <summary>What the mail carries, a ServerLibrary MailType (1: gold).</summary>
			public int MailType = 1;
			public int Value;
		}

		public class Mission
		{
			/// <summary>A ServerLibrary MissionType name (MISSION_TYPE_DIARY...).</summary>
			public string Type;
			/// <summary>The first mission of its chain (the root key's ID) and the one reached.</summary>
			public int RootID;
			public int CurrentID;
			public int RepeatCount;
			/// <summary>A ServerLibrary MissionStatusType name (MISSION_STATUS_TYPE_IN_PROGRESS...).</summary>
			public string Status;
			/// <summary>What finishing it earns: a RewardType name (Gold, Gem, Honor, RewardExp) and its amount, and royal rank exp.</summary>
			public string RewardType;
			public int Reward;
			public int RoyalRankExp;
		}

		public class StackItem
		{
			public int StackItemTableID;
			public int Count;
		}

		/// <summary>A kingdom stone material: the exp it gives a stone and the gold it costs to use.</summary>
		public class KingdomMaterial
		{
			public int StackItemTableID;
			public int Exp;
			public int Gold;
		}

		/// <summary>A treasure chest held: opening in a release slot (OpenSlotIndex 0...) until its OpenEnd (unix seconds), or waiting (-1).</summary>
		public class TreasureBox
		{
			public int SortNum;
			public int ItemTableID;
			public int OpenSlotIndex = -1;
			public long OpenEnd;
		}

		/// <summary>What a chest (TreasureBox_RewardTable's id) holds, the seconds it takes to open and the gems that open it at once.</summary>
		public class TreasureBoxReward
		{
			public int ItemTableID;
			public int Gold;
			public int OpenSeconds;
			public int Cost;
		}

		public class KingdomStone
		{
			public int KingdomStoneID;
			public int Level;
			public int Exp;
		}

		/// <summary>An account's records in the challenge modes; the rankings are made from all accounts' records.</summary>
		public class Challenge
		{
			public int LeagueClass;
			public long LeagueScore;
			public int SuccessiveWin;
			public int TotalWin;
			public int TotalLose;
			public long FreeForAllScore;
			public int MaxSerialKill;
			public long EliteRaidScore;
			public int EliteRaidWins;
			public long DefenceScore;
			public int StrategyPoint;
			public int StrategyRewardCount;
			public long TowerScore;
			public int TowerStage;
			public int TowerLevel;
			public int TowerPlayTime;
			/// <summary>The day dungeons' entries left, by ServerLibrary WeekdayType name (Everyday: the gold dungeon).</summary>
			public Dictionary<string, int> WeekdayDungeons = new Dictionary<string, int>();
		}

		public class Account
		{
			/// <summary>The name typed at the PC login; the client sends it as its access token.</summary>
			public string LoginName;
			public long UserID;
			/// <summary>The account's (knightage) name.</summary>
			public string Name;
			public long Gold;
			public int Gem;
			public int HonorPoint;
			/// <summary>The battle (PVE) tickets held.</summary>
			public int PveTickets;
			/// <summary>The tickets held of each mode, by TicketType name (PVE, COOP, DEFENCE, PVP, FREE_FOR_ALL, GUILD_BATTLE; ELITE_RAID and INFINITY_TOWER come with their modes' info); a mode not named holds none.</summary>
			public Dictionary<string, int> Tickets = new Dictionary<string, int>();
			/// <summary>The class played last.</summary>
			public int ClassID = -1;
			public List<Character> Characters = new List<Character>();
			public List<Mail> Mail = new List<Mail>();
			public List<Mission> Missions = new List<Mission>();
			public Challenge Challenge = new Challenge();
			public int RoyalRank = 1;
			public long RoyalRankExp;
			public sbyte RoyalRankSkillIndex;
			public int EquippedTitle;
			public List<TreasureBox> TreasureBoxes = new List<TreasureBox>();
			/// <summary>The release slots opened for chests.</summary>
			public int TreasureBoxSlots = 1;
			/// <summary>The kingdom stones owned (KingdomStoneTable's ids), with their level and exp.</summary>
			public List<KingdomStone> KingdomStones = new List<KingdomStone>();
			public List<Dispatch> Dispatches = new List<Dispatch>();
		}

		public string ClientVersion;
		public string MarketUrl;
		public int GamePort;
		public int VillagePort;
		public int VillageID = 1;
		public List<Bundle> Bundles = new List<Bundle>();
		/// <summary>The maps of this week's elite raid.</summary>
		public List<int> EliteRaidMaps = new List<int>();
		/// <summary>The exp that each level of a kingdom stone needs to rise, by stone id.</summary>
		public Dictionary<int, List<int>> KingdomStoneExps = new Dictionary<int, List<int>>();
		public List<KingdomMaterial> KingdomMaterials = new List<KingdomMaterial>();
		public List<TreasureBoxReward> TreasureBoxRewards = new List<TreasureBoxReward>();
		/// <summary>The royal rank exp that each rank (1, 2...) needs to rise to the next.</summary>
		public List<long> RoyalRankExps = new List<long>();
		/// <summary>The class level at which a character may be reborn a guardian (the client's Max_Class_Level).</summary>
		public int MaxClassLevel;
		/// <summary>The skill points that each mastery (SkillMasteryTable's id) takes, the gems a skill point costs, and the gold a reset of a tab or of all tabs costs.</summary>
		public Dictionary<int, int> SkillMasterySP = new Dictionary<int, int>();
		public int SkillPointGem;
		public int SkillTabResetGold;
		public int SkillAllResetGold;
		public List<DispatchMap> DispatchMaps = new List<DispatchMap>();
		public List<Account> Accounts = new List<Account>();

		public static ServerData Load(string path)
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			options.ReadCommentHandling = JsonCommentHandling.Skip;
			options.AllowTrailingCommas = true;
			return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(path), options);
		}

		public Account FindByLoginName(string loginName)
		{
			return Accounts.Find(a => a.LoginName == loginName);
		}

		public Account FindByName(string name)
		{
			return Accounts.Find(a => a.Name == name);
		}

		public Account FindByUserID(long userID)
		{
			return Accounts.Find(a => a.UserID == userID);
		}
	}
}
