// Stand-in for the game's servers: their small data file (ServerData.json beside this file): the
// client version the web server accepts, the placeholder bundles it serves, the ports of the game
// and village servers, and the accounts with their characters, items and mail. Accounts made by
// the login stand-in are kept in memory only. The stages give their tickets' cost and rewards.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ServerLibrary.Packets;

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
			/// <summary>The character's own name once renamed (else the account's).</summary>
			public string Name;
			public int Level = 1;
			public long Exp;
			public List<Item> Items = new List<Item>();
			/// <summary>The last tutorial guide cleared: -1 none yet (a new character's), -3 no tutorial.</summary>
			public int TutorialSequence = -3;
			/// <summary>The maps cleared, with the clear level reached (0 to 2: one star to three).</summary>
			public List<MapClear> MapClears = new List<MapClear>();
			/// <summary>The stacked items held (StackItemTable's ids) and their counts.</summary>
			public List<StackItem> StackItems = new List<StackItem>();
		}

		public class MapClear
		{
			public int MapID;
			public int Level;
		}

		/// <summary>A stage (a map of the client's MapTable): the battle tickets it takes and the reward of its clear.</summary>
		public class Stage
		{
			public int MapID;
			public int Tickets;
			/// <summary>The gems an entry costs instead of its tickets (the free-for-all's).</summary>
			public int Gem;
			public long Gold;
			public long Exp;
			/// <summary>The items it gives (their table ID and place; the item ID is the account's next).</summary>
			public List<Item> Items = new List<Item>();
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

		/// <summary>What a product or a reward gives: a ProductType name (Gold, Gem, HonorPoint, Ticket: battle tickets; Gacha: draws, each an item of the gacha list at random) and how many.</summary>
		public class Reward
		{
			public string ProductType;
			public int Value;
		}

		/// <summary>A product of the shops that the game server sells for gold, gems or honor (ShopPurchase).</summary>
		public class Product : Reward
		{
			public int ShopTableID;
			/// <summary>What it costs, a PurchaseType name (Gold, Gem, HonorPoint, Akkad); a Cash product is the store's, never sold here.</summary>
			public string PurchaseType;
			public int Price;
		}

		/// <summary>A level of the growth package: its mission, the level it asks, its rewards, the mission after it (0: none).</summary>
		public class GrowthStep
		{
			public int MissionID;
			public int Level;
			public List<Reward> Rewards = new List<Reward>();
			public int NextMissionID;
		}

		/// <summary>A step of the shop's mileage: the points it asks and the mail it sends.</summary>
		public class MileageStep
		{
			public int Step;
			public int Point;
			public Mail Reward;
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
			/// <summary>The explorers' coin, the black market's money.</summary>
			public int Akkad;
			/// <summary>The shop's mileage points and the last of its reward steps taken.</summary>
			public int MileagePoint;
			public int MileageRewardStep;
			/// <summary>The purchase events whose attendance runs (AttendCount days attended of EventRewardTableID's rewards).</summary>
			public List<AuthorizeConfirmPacket.AttendInfo> PurchaseAttends = new List<AuthorizeConfirmPacket.AttendInfo>();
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
			/// <summary>The attendance board the account is on (an AttendRewards RewardID; 0: none), the days taken and the last day taken (yyyy-MM-dd).</summary>
			public int AttendRewardID;
			public int AttendCount;
			public string AttendDate;
		}

		/// <summary>One day's reward of an attendance board, sent as a mail (MailType as in Mail).</summary>
		public class AttendReward
		{
			public int RewardID;
			public int Day;
			public int MailType = 1;
			public int Value;
		}

		/// <summary>A party room that an account hosts, open to be joined by its number.</summary>
		public class OpenRoom
		{
			public int RoomID;
			public int MapID;
			public long UserID;
		}

		/// <summary>What a league match's win and loss move: the rank score and the honor earned.</summary>
		public class LeagueRule
		{
			public int WinScore;
			public int LoseScore;
			public int WinHonor;
			public int LoseHonor;
		}

		public string ClientVersion;
		public string MarketUrl;
		public int GamePort;
		public int VillagePort;
		public int VillageID = 1;
		/// <summary>The village's channels (VillageIDs) that a player may move to.</summary>
		public List<int> Channels = new List<int>();
		public List<Bundle> Bundles = new List<Bundle>();
		/// <summary>The maps of this week's elite raid.</summary>
		public List<int> EliteRaidMaps = new List<int>();
		/// <summary>The exp that each level of a kingdom stone needs to rise, by stone id.</summary>
		public Dictionary<int, List<int>> KingdomStoneExps = new Dictionary<int, List<int>>();
		public List<KingdomMaterial> KingdomMaterials = new List<KingdomMaterial>();
		public List<TreasureBoxReward> TreasureBoxRewards = new List<TreasureBoxReward>();
		/// <summary>The royal rank exp that each rank (1, 2...) needs to rise to the next.</summary>
		public List<long> RoyalRankExps = new List<long>();
		public List<Account> Accounts = new List<Account>();
		public List<Product> Products = new List<Product>();
		/// <summary>What a draw of the gacha gives: one of these items at random.</summary>
		public List<Item> Gacha = new List<Item>();
		public List<GrowthStep> GrowthPackage = new List<GrowthStep>();
		public List<MileageStep> Mileage = new List<MileageStep>();
		/// <summary>The products offered one after another (the flat-rate package's among them).</summary>
		public List<SequentialShopProduct> SequentialShopProducts = new List<SequentialShopProduct>();
		/// <summary>The web server's pages (the notice board, the event page) by path under its address.</summary>
		public Dictionary<string, string> Pages = new Dictionary<string, string>();
		public List<AttendReward> AttendRewards = new List<AttendReward>();
		public List<Stage> Stages = new List<Stage>();
		/// <summary>The gems a revive in battle costs.</summary>
		public int ReviveGem;
		/// <summary>The party rooms open (a challenge map's Stage gives the tickets of its mode that it takes, and its clear's reward).</summary>
		public List<OpenRoom> Rooms = new List<OpenRoom>();
		public LeagueRule League = new LeagueRule();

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
